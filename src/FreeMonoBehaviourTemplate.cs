/*
 * Base component that maps Unity's Awake, Start, OnEnable and OnDisable to overridable hooks,
 * holding SetEnable back until Start has run.
 */
using UnityEngine;

public abstract class FreeMonoBehaviourTemplate : MonoBehaviour
{
    protected FreeMonoBehaviourTemplate()
    {
    }

    private bool isInit;

    public virtual void InitAwake() { }
    public virtual void InitStart() { }
    public virtual void SetEnable() { }
    public virtual void SetDisable() { }
    
    private void Awake()
    {
        InitAwake();
    }

    private void OnEnable()
    {
        // Skips the first OnEnable, which Unity calls before Start.
        if (isInit)
        {
            SetEnable();
        }
    }

    private void Start()
    {
        InitStart();
        isInit = true;
    }

    private void OnDisable()
    {
        SetDisable();
    }
}
