using UnityEngine;

/// <summary>
/// A car's parts for the code that drives, spawns and fights it: its traffic AI, its drive
/// controller, its lane navigation and its body, besides what every vehicle shows.
/// </summary>
public class AboutCar : VechInfN
{
    TScarsAITraff ai;
    CarCtrlStyleTGA controller;
    TsNavN navigation;
    Rigidbody rb;

    public TScarsAITraff AI { get { if ((object)ai == null) ai = GetComponent<TScarsAITraff>(); return ai; } }
    public CarCtrlStyleTGA Controller { get { if ((object)controller == null) controller = GetComponent<CarCtrlStyleTGA>(); return controller; } }
    public TsNavN Navigation { get { if ((object)navigation == null) navigation = GetComponent<TsNavN>(); return navigation; } }
    public Rigidbody RB { get { if ((object)rb == null) rb = GetComponent<Rigidbody>(); return rb; } }
    public VehicleDetails Details { get { return DetailsVehicle; } }
    public CrLScrN LifeControl { get { return LifeControlVehicle; } }
}
