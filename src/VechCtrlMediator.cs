/*
 * Each frame, feeds gas, steering and brake values to the car the player is driving, using either
 * touch buttons or keyboard axes. Button callbacks set four held flags, and car enter and exit
 * events set or clear the target car. Update turns the current input into the car's three inputs.
 */
using UnityEngine;

public class VechCtrlMediator : MonoBehaviour
{
    public static VechCtrlMediator I;
    private CarCtrlStyleELRIVIO thisVech;
    [Header("Input controller params")]
    private float cLeftN;
    private float cRightN;
    public bool TouchControl = true;
    /// <summary>
    /// A held steer button adds 1.5 × TmngrScr.TimeDeltaTime per frame, and a released one
    /// subtracts the same amount.
    /// </summary>
    private float steerSpeed = 1.5f;
    private bool itLeftN, itRightN, itForwN, itBackN;

    void Start()
    {
        TouchControl = true;
        I = this;
        UIGamePanel.I.ButtonsCarControl.Callback += OnControlButtons;
    }
    void OnEnable()
    {
        PlCtrl.I.CarControl.InVeh += OnInCar;
        PlCtrl.I.CarControl.OutVeh += OnOutCar;
    }
    void OnDisable()
    {
        PlCtrl.I.CarControl.InVeh -= OnInCar;
        PlCtrl.I.CarControl.OutVeh -= OnOutCar;
    }
    void Update()
    {
        // With no car, nothing is written and the previous inputs stay on the old car.
        if (thisVech==null) return;

        float h,v;
        if (TouchControl)
        {
            float steerStep = TmngrScr.TimeDeltaTime*steerSpeed;
            // For example, with steerStep at 0.03, holding right raises cRightN by 0.03 each frame until
            // it reaches 1, and releasing lowers it back to 0.
            cRightN = Mathf.Clamp01(cRightN + (itRightN ? steerStep : -steerStep));
            cLeftN = Mathf.Clamp01(cLeftN + (itLeftN ? steerStep : -steerStep));
            // v is always -1, 0 or 1, and holding both buttons gives 0.
            v = (itForwN ? 1 : 0) - (itBackN ? 1 : 0);
            // With both steer buttons held, the two ramps cancel toward 0.
            h = cRightN - cLeftN;
        } else
        {
            v = Input.GetAxis("Vertical");
            h = Input.GetAxis("Horizontal");
        }

        // Input against the gear's direction also becomes brake: in forward gear v = -1 gives
        // brake 1 while gas stays -1.
        float BreakInput = 0f;
        if (thisVech.reverseGear)
        {
            if (v > 0)
            {
                BreakInput = v;
            }
        }
        else
        {
            if (v < 0)
            {
                BreakInput = -v;
            }
        }
        thisVech.gasInput = v;
        thisVech.steerInput = h;
        thisVech.brakeInput = BreakInput;
    }


    /// <summary>
    /// Clears held touch state so gas and steering fall to zero on the next Update; keyboard mode
    /// is left alone.
    /// </summary>
    void LossControlGame()
    {
        if (TouchControl)
        {
            itLeftN=itRightN=itForwN=itBackN=false;
            cRightN = cLeftN = 0;
        }
    }
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
            LossControlGame();
    }
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
            LossControlGame();
    }

    void OnInCar(VechInfN sender)
    {
        // Only cars get a controller; other vehicle types leave thisVech unchanged.
        if(sender.VehicleType == VechInfN.VechType.Car)
        thisVech = sender.GO.GetComponent<CarCtrlStyleELRIVIO>();
    }
    void OnOutCar(VechInfN sender)
    {
        thisVech = null;
    }

    /// <summary>
    /// Ids 0..3 are forward, back, left and right; other ids are ignored.
    /// </summary>
    public void OnControlButtons(int id, bool state)
    {
        switch (id)
        {
            case 0:itForwN = state;break;
            case 1:itBackN = state; break;
            case 2:itLeftN = state; break;
            case 3:itRightN = state; break;
        }
    }
}
