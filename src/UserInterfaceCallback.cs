/*
 * Static events that on-screen buttons raise through the OnClick methods, so any script can
 * subscribe without holding a reference to the button.
 */
using UnityEngine;
using UnityEngine.Events;

public class UserInterfaceCallback : MonoBehaviour
{
    public static event UnityAction ClickJump;
    public static event UnityAction ClickAttack;
    public static event UnityAction ClickCrouch;
    public static event UnityAction ClickAim;
    public static event UnityAction ChooseGun;
    public static event UnityAction ClickButtonCar;


    public static void OnClickJump()
    {
      // The event is raised only when at least one handler is attached.
      if (ClickJump != null)
            ClickJump();
   }
    
    public static void OnClickCrouch()
    {
        if (ClickCrouch != null)
            ClickCrouch();
    }

    public static void OnClickAim()
    {
        if (ClickAim != null)
            ClickAim();
    }

    public static void OnClickButtonCar()
    {  
        if (ClickButtonCar != null)
            ClickButtonCar();
    }

    /// <summary>
    /// Static events outlive this object, so clearing them here drops handlers that belong to
    /// objects that may since have been destroyed.
    /// </summary>
    private void OnDestroy()
    {
        ClickButtonCar = null;
        ChooseGun = null;
        ClickAim = null;
        ClickCrouch = null;
        ClickAttack = null;
        ClickJump = null;
    }
}
