/*
 * Counts deaths that pass a predicate supplied by the caller. The mission completes when the count
 * reaches TargetCount. It fails on player death or, in Limited mode, when the timer reaches zero.
 * AddMission subscribes to the global death, player death and timer events, and EndMission removes
 * them.
 */
using System;
using UnityEngine;

namespace OSM
{
    public class OSMMissionKillingPeople : OSMMissionTemplate
    {
        /// <summary>
        /// Decides whether a given death counts toward the target.
        /// </summary>
        private Predicate<InfoAboutDeathUnit> ConditionsForKill;

        public OSMMissionKillingPeople(OSMMissionInfo _info, Predicate<InfoAboutDeathUnit> Conditions)
        {
            info = _info;
            ConditionsForKill = Conditions;
        }

        /// <summary>
        /// Deaths that don't match change nothing and raise no Change. For example, with
        /// CurrentCount 4 and TargetCount 5, the next matching death makes it 5 and completes the
        /// mission.
        /// </summary>
        private void KillSecured(InfoAboutDeathUnit infoDeath)
        {
            if (ConditionsForKill(infoDeath))
            {
                info.CurrentCount++;
                OnChange();
                if (info.CurrentCount >= info.TargetCount)
                {
                    CompleteMission();
                }
            }
        }
        protected override void AddMission()
        {
            if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
            {
                OSMTimeController.I.ActivateTimer(info.CurrentTimer, false);
                OSMTimeController.I.TimedEvent += ChangeTime;
            }

            HealScr.GlobalOnDeath += KillSecured;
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
            HealScr.GlobalOnDeath -= KillSecured;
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
}
