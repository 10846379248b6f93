using System;
using UnityEngine;

/// <summary>
/// The player's getting in and out of cars. It runs the player character's VisualGetInCar from
/// the car button, takes a car out of the traffic into the player's hands and gives it back
/// parked, and tells the rest of the game through its events.
/// </summary>
public class CrUsMoveScrN
{
    #region Event
    public event Action<VechInfN> InVeh;
    public event Action<VechInfN> OutVeh;
    /// <summary>
    /// Raised with the car near enough to get in, or null when there is none.
    /// </summary>
    public event Action<VechInfN> SetVeh;
    /// <summary>
    /// Raised with true when the player starts driving and with false when he stops.
    /// </summary>
    public event Action<bool> ActivityVehicle;
    #endregion Event

    #region PrivateField
    CharAbout player;
    VisualGetInCar getIn;
    bool isDetect;
    bool isWalking;
    string carTag;
    #endregion PrivateField

    #region PublicStuff
    public void Init(CharAbout character)
    {
        player = character;
        getIn = character.GetCarControl;
        getIn.SetVehicle += OnSetVehicle;
        getIn.InVehicle += OnInVehicle;
        getIn.OutVehicle += OnOutVehicle;
        getIn.EndSeat += OnSeatEnd;
        getIn.BrakeSeat += OnSeatEnd;
        UserInterfaceCallback.ClickButtonCar += OnClickButtonCar;
        DetectVehicle(true);
    }

    /// <summary>
    /// Turns the looking for a car near the player on or off; while on, it starts again each
    /// time the player gets out.
    /// </summary>
    public void DetectVehicle(bool state)
    {
        isDetect = state;
        if (getIn == null) return;
        if (state)
            getIn.BeginDetectVehicle();
        else
            getIn.DisableDetect();
    }

    /// <summary>
    /// Puts the player straight into the car, with no walk to its door.
    /// </summary>
    public bool ForceSeatInVehicle(VechInfN veh)
    {
        return getIn != null && getIn.ForceSeatInVehicle(veh);
    }

    public void GetOutOfVehicle()
    {
        if (getIn != null)
            getIn.GetOutOfVehicle();
    }

    public bool IsPlayerCar(VechInfN veh)
    {
        return getIn != null && veh != null && getIn.GetCurrentVehicle() == veh;
    }
    #endregion PublicStuff

    #region PrivateMethod
    /// <summary>
    /// In a car the button gets the player out; on foot his AI walks him to the door of the car
    /// found near him.
    /// </summary>
    void OnClickButtonCar()
    {
        if (getIn == null) return;

        if (getIn.CharInVehicle)
        {
            GetOutOfVehicle();
            return;
        }

        PlCtrl.I.SetAIControl();
        isWalking = getIn.SeatInVehicle();
        if (!isWalking)
            PlCtrl.I.SetUserControl();
    }

    void OnSeatEnd()
    {
        if (!isWalking) return;
        isWalking = false;
        PlCtrl.I.SetUserControl();
    }

    void OnSetVehicle(VechInfN veh)
    {
        if (SetVeh != null)
            SetVeh(veh);
    }

    /// <summary>
    /// The car leaves the traffic: its AI and lane navigation stop, and its controller takes the
    /// player's input. It is tagged as the player, and the player is followed through it.
    /// </summary>
    void OnInVehicle(VechInfN veh)
    {
        AboutCar car = veh as AboutCar;
        if (car != null)
        {
            if (car.Navigation != null)
            {
                car.Navigation.UnreserveAll(true);
                car.Navigation.enabled = false;
            }
            if (car.AI != null)
                car.AI.enabled = false;
            CarCtrlStyleTGA controller = car.Controller;
            if (controller != null)
            {
                controller.AIController = false;
                controller.gasInput = controller.brakeInput = controller.steerInput = controller.handbrakeInput = 0f;
            }
        }

        carTag = veh.GO.tag;
        veh.GO.tag = "Player";
        PlScrN.CurrentObjectPlayerControl = veh.TF;

        if (InVeh != null)
            InVeh(veh);
        if (ActivityVehicle != null)
            ActivityVehicle(true);
    }

    /// <summary>
    /// The car is left parked with its handbrake on.
    /// </summary>
    void OnOutVehicle(VechInfN veh)
    {
        AboutCar car = veh as AboutCar;
        if (car != null && car.Controller != null)
        {
            CarCtrlStyleTGA controller = car.Controller;
            controller.gasInput = controller.brakeInput = controller.steerInput = 0f;
            controller.handbrakeInput = 1f;
            controller.AIController = car.AI != null;
        }

        if (veh != null && veh.GO != null && carTag != null)
            veh.GO.tag = carTag;
        PlScrN.CurrentObjectPlayerControl = player.TF;

        if (OutVeh != null)
            OutVeh(veh);
        if (ActivityVehicle != null)
            ActivityVehicle(false);

        if (isDetect)
            getIn.BeginDetectVehicle();
    }
    #endregion PrivateMethod
}
