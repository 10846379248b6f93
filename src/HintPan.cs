/*
 * Text hint panel that reports its own visibility: enabling or disabling its game object raises
 * Activity with true or false. Init must run before SetText, which fills the child Text and shows
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class HintPan : MonoBehaviour
{
    private Text HintText;

    public event System.Action<bool> Activity;

    public void Active(bool status)
    {
        gameObject.SetActive(status);
    }

    public void Init()
    {
        HintText = GetComponentInChildren<Text>();
    }

    public void SetText(string text)
    {
        HintText.text = text;
        Active(true);
    }

    private void OnEnable()
    {
        if (Activity != null)
        {
            Activity(true);
        }
    }

    private void OnDisable()
    {
        if (Activity != null)
        {
            Activity(false);
        }
    }
}
