/*
 * Adds up damage dealt to people and to cars toward TargetCount and completes the mission when the
 * total reaches it. It fails on player death or, in Limited mode, when the timer runs out.
 */
using System;
using UnityEngine;
using OSM;

public class OSMMissionRampage : OSMMissionTemplate
{
    private Predicate<InfoAboutDeathUnit> ConditionsForKill;

    public OSMMissionRampage(OSMMissionInfo _info)
    {
        info = _info;
    }

    /// <summary>
    /// Damage is truncated before it is added, so 2.9 adds 2 and any hit under 1 adds nothing.
    /// Change is still raised either way.
    /// </summary>
    private void KillSecured(float dmg)
    {
        info.CurrentCount+=(int)dmg;
        OnChange();
        if (info.CurrentCount >= info.TargetCount)
        {
            CompleteMission();
        }
    }
    protected override void AddMission()
    {
        if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
        {
            OSMTimeController.I.ActivateTimer(info.CurrentTimer, false);
            OSMTimeController.I.TimedEvent += ChangeTime;
        }

        // People damage and car damage both feed the same counter.
        HealScr.GlobalTakeDamage += KillSecured;
        CrLScrN.GlobalCarTakeDamage += KillSecured;
        PlScrN.Info.LifeControl.OnDeath += PlayerIsDead;
        OnChange();
    }

    /// <summary>
    /// Stores the tick, notifies listeners, and fails the mission once no time is left.
    /// </summary>
    private void ChangeTime(TimeSpan newTimer)
    {
        info.CurrentTimer = newTimer;
        OnChange();
        if (info.CurrentTimer.TotalSeconds <= 0)
        {
            FailMission();
        }
    }

    protected override void EndMission()
    {
        HealScr.GlobalTakeDamage -= KillSecured;
        CrLScrN.GlobalCarTakeDamage -= KillSecured;
        PlScrN.Info.LifeControl.OnDeath -= PlayerIsDead;

        if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
        {
            OSMTimeController.I.DeactivateTimer();
            OSMTimeController.I.TimedEvent -= ChangeTime;
        }
    }

    private void PlayerIsDead(GameObject sender)
    {
        FailMission();
    }
}
