using System;
using OSM;

/// <summary>
/// Runs one side mission at a time: makes it from its info, starts it, pays the reward when it is
/// completed, shows the result panel, and reports the start and the end.
/// </summary>
public static class OSMMissionControl
{
    public static event Action<OSMMissionInfo> MissionStart;
    public static event Action<OSMMissionInfo> MissionComplete;
    public static event Action MissionFail;
    public static event Action MissionCancel;

    private static OSMMissionTemplate current;

    /// <summary>
    /// The mission being played, or null.
    /// </summary>
    public static OSMMissionTemplate Current
    {
        get { return current; }
    }

    /// <summary>
    /// Refused (false) while a side or story mission runs. The count and the timer start afresh.
    /// </summary>
    public static bool StartMission(OSMMissionInfo info)
    {
        if (current != null || QuestKosiliCtrl.I.haveMission)
            return false;

        info.CurrentCount = 0;
        info.CurrentTimer = TimeSpan.FromSeconds(info.TimeLimit);

        current = Create(info);
        current.ChangeState += OnChangeState;
        current.StartMission();
        return true;
    }

    /// <summary>
    /// Drops the mission of the level left behind: a level that loads starts with none running.
    /// </summary>
    public static void Clear()
    {
        if (current != null)
            current.ChangeState -= OnChangeState;
        current = null;
    }

    public static void CancelMission()
    {
        if (current != null)
            current.CancelMission();
    }

    private static OSMMissionTemplate Create(OSMMissionInfo info)
    {
        switch (info.Type)
        {
            case TypeOSMMission.CarSteal:
                return new OSMMissionCarSteal(info);
            case TypeOSMMission.ChaosWalker:
                return new OSMMissionChaosWalker(info);
            case TypeOSMMission.CheckPoints:
                return new OSMMissionCheckPoints(info);
            case TypeOSMMission.KillingPeople:
                // Every death counts toward the target.
                return new OSMMissionKillingPeople(info, death => true);
            default:
                return new OSMMissionRampage(info);
        }
    }

    private static void OnChangeState()
    {
        OSMMissionTemplate mission = current;
        OSMMissionInfo info = mission.Info;

        if (info.State == OSMMissionState.Start)
        {
            if (MissionStart != null)
                MissionStart(info);
            return;
        }

        // The mission has ended: it is dropped before anyone hears of it, so a new one can start.
        mission.ChangeState -= OnChangeState;
        current = null;

        switch (info.State)
        {
            case OSMMissionState.Complete:
                int[] reward = info.Task.Reward;
                int coins = reward.Length > 0 ? reward[0] : 0;
                int ammo = reward.Length > 1 ? reward[1] : 0;
                PlCtrl.I.ControlMoney.Money += coins;
                if (ammo > 0)
                    PlCtrl.I.ControlWeapon.AddWeaponAllAmmo(ammo);
                QuestKosiliCtrl.I.MissionUI.Completed.Set(coins, ammo);
                if (MissionComplete != null)
                    MissionComplete(info);
                break;
            case OSMMissionState.Fail:
                QuestKosiliCtrl.I.MissionUI.Failed.Set(null);
                if (MissionFail != null)
                    MissionFail();
                break;
            case OSMMissionState.Cancel:
                QuestKosiliCtrl.I.MissionUI.Canceled.Set();
                if (MissionCancel != null)
                    MissionCancel();
                break;
        }
    }
}
