using UnityEngine;

/// <summary>
/// What HealScr.GlobalOnDeath tells about a death: the unit that died and the object that dealt
/// the last damage (null when unknown).
/// </summary>
public class InfoAboutDeathUnit
{
    public GameObject Unit;
    public GameObject Killer;

    public InfoAboutDeathUnit(GameObject unit, GameObject killer)
    {
        Unit = unit;
        Killer = killer;
    }
}
