/*
 * Runs a mission that is won by staying alive until the timer ends. In Limited mode a countdown
 * starts and reaching zero completes the mission, while the player's death at any time fails it.
 * EndMission removes the death handler and, in Limited mode, stops the timer and drops its
 * handler.
 */
using System;
using UnityEngine;

namespace OSM
{
    public class OSMMissionChaosWalker : OSMMissionTemplate
    {
        public OSMMissionChaosWalker(OSMMissionInfo _info)
        {
            info = _info;
        }

        protected override void AddMission()
        {
            if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
            {
                OSMTimeController.I.ActivateTimer(info.CurrentTimer, false);
                OSMTimeController.I.TimedEvent += ChangeTime;
            }
            PlScrN.Info.LifeControl.OnDeath += PlayerIsDead;
            OnChange();
        }

        private void ChangeTime(TimeSpan newTimer)
        {
            info.CurrentTimer = newTimer;
            OnChange();
            // Running out of time counts as success here, the opposite of the car-steal mission.
            if (info.CurrentTimer.TotalSeconds <= 0)
            {
                Debug.Log("AA");
                CompleteMission();
            }
        }

        protected override void EndMission()
        {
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
