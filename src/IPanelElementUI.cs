/*
 * Base for UI panels that show or hide their own object. Each real change of visibility is
 * reported, with the panel's ID, to OnActive listeners.
 */
using System;
using UnityEngine;

/// <summary>
/// интерфейс для работы с эл-ом UI
/// </summary>
public abstract class IPanelElementUI: MonoBehaviour
{
    [HideInInspector]
    public int ID = 0;

    /// <summary>
    /// -1 matches neither 0 nor 1, so the first Active call always applies and raises OnActive.
    /// </summary>
    protected int isActive = -1;

    public event Action<int, bool> OnActive;

    public void Active(bool state)
    {
        int inputState = (state ? 1 : 0);

        if (this.isActive == inputState)
            return;

        this.isActive = inputState;

        this.gameObject.SetActive(state);

        if (this.OnActive != null)
            this.OnActive(this.ID, state);
    }
}
