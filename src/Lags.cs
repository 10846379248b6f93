/*
 * Removes this component from its GameObject as soon as Start runs.
 */
using UnityEngine;

public class Lags : MonoBehaviour
{
    public bool IsLags;
    public int Count;
    public bool IsSpeedTime;
    public float TimeScale = 1;

    private void Start()
    {
        Destroy(this);
    }
}
