/*
 * Base checkpoint that the other checkpoint types build on. It tracks whether the point is active
 * and completed, and exposes its transform, icon and target point. It also carries the OnChecked
 * and OnFailChecked callbacks that subclasses raise.
 */
using UnityEngine;
using System;

/// <summary>
/// Base class for Checkpoints
/// </summary>
public class CheckPoint : MonoBehaviour
{
    public Action<GameObject> OnChecked;
    public Action<GameObject> OnFailChecked;
    public int ID;
    public int Index;
    public CheckPointType type;
    public bool isCompleted;

    public Texture icon;
    private Transform ThisTrans;
    private bool isActive;

    void Start()
    {
        // ThisTrans is set only here, so GetTransform returns null until this object has started.
        ThisTrans = transform;
    }

    public virtual Transform GetTransform()
    {
        return ThisTrans;
    }

    public virtual void SetActive()
    {
        gameObject.SetActive(true);
        isActive = true;
    }

    public virtual void SetInActive()
    {
        gameObject.SetActive(false);
        isActive = false;
    }

    public virtual bool IsActive()
    {
        return isActive;
    }

    public virtual void Check()
    {
        isCompleted = true;
    }

    public virtual Transform GetPointPosition()
    {
        // The base class has no point of its own; subclasses return theirs.
        return null;
    }

    public virtual Texture GetIcon()
    {
        return icon;
    }
}
