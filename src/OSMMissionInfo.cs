using System;

/// <summary>
/// State of a side mission (OSMMissionInfo.State), as OSM.OSMMissionTemplate.State sets it.
/// </summary>
public enum OSMMissionState
{
    None,
    Start,
    Complete,
    Fail,
    Cancel
}

/// <summary>
/// Whether a side mission runs against a time limit (Limited) or without one.
/// </summary>
public enum OSMTypeMissionMod
{
    Unlimited,
    Limited
}

/// <summary>
/// Kind of side mission that OSMMissionControl makes from an OSMMissionInfo.
/// </summary>
public enum TypeOSMMission
{
    CarSteal,
    ChaosWalker,
    CheckPoints,
    KillingPeople,
    Rampage
}

/// <summary>
/// Data of one side mission: its kind, time mode and limit, target and reward as a quest giver
/// holds them, and the running state, count and remaining time while it is played.
/// </summary>
[Serializable]
public class OSMMissionInfo
{
    public TypeOSMMission Type;
    public OSMTypeMissionMod TypeMissionMod;
    /// <summary>
    /// Time limit in seconds for a Limited mission; CurrentTimer starts from it.
    /// </summary>
    public int TimeLimit;
    public int TargetCount;
    /// <summary>
    /// What the task panel shows; Task.Reward holds the coins and the ammo paid on completion.
    /// </summary>
    public MissionTaskInfo Task = new MissionTaskInfo();

    [NonSerialized] public OSMMissionState State;
    [NonSerialized] public int CurrentCount;
    [NonSerialized] public TimeSpan CurrentTimer;
}
