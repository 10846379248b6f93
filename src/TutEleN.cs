/*
 * Tutorial highlight for a button: it drives a TutorialAnimations component to draw attention and
 * lets callers attach click handlers.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TutEleN : MonoBehaviour
{
    [Header("TutorialElement objects:")]
    public Button SelfButton;
    public TutorialAnimations AnimatedComponent;
    public SelItByOnclickN ButtonElement;

    /// <summary>
    /// Unassigned references are taken from the same GameObject, and the animation starts stopped.
    /// </summary>
    void Awake()
    {
        if (!SelfButton)
            SelfButton = GetComponent<Button>();
        if (!ButtonElement)
            ButtonElement = GetComponent<SelItByOnclickN>();
        if (!AnimatedComponent)
            AnimatedComponent = GetComponent<TutorialAnimations>();
        SetForeground(false);
    }
    /// <summary>
    /// Activation fixes both timings at 0.5 seconds and sets the animation type, default
    /// SwipeImage, then enables the component; PlayAnim is called here only when PlayOnEnable is
    /// off.
    /// </summary>
    public void SetForeground(bool active, AnimationsInCanvas.TypeAnimation typeAnimation = AnimationsInCanvas.TypeAnimation.SwipeImage)
    {
        if (AnimatedComponent)
        {
            if (active)
            {
                AnimatedComponent.SpeedPlayAnim = AnimatedComponent.SpeedBetweenAnim = 0.5f;
                AnimatedComponent.TA = typeAnimation;
                if (!AnimatedComponent.enabled)
                    AnimatedComponent.enabled = true;
                if (!AnimatedComponent.PlayOnEnable)
                    AnimatedComponent.PlayAnim();
            }
            else
                AnimatedComponent.StopAnim();
        }
    }
    /// <summary>
    /// Looks the button up again in case this runs before Awake.
    /// </summary>
    public void SetCallback(UnityAction action)
    {
        if (!SelfButton)
            SelfButton = GetComponent<Button>();
        if (SelfButton)
            SelfButton.onClick.AddListener(action);
    }
    public void RemoveCallback(UnityAction action)
    {
        if (SelfButton)
            SelfButton.onClick.RemoveListener(action);
    }
}
