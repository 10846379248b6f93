using System;

/// <summary>
/// What a mission card (MissionTaskPanel) shows: name, giver, description, icon id, rewards, and
/// the progress (0..1) and remaining time of a running mission.
/// </summary>
[Serializable]
public class MissionTaskInfo
{
    public string Name;
    public string Giver;
    public string Description;
    public int icon;
    public int[] Reward = new int[0];

    [NonSerialized] public float Progress;
    [NonSerialized] public bool Timed;
    [NonSerialized] public string Timer;
}
