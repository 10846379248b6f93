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
        }

        /// <summary>
        /// Running out of time completes this mission instead of failing it.
        /// </summary>
        private void ChangeTime(TimeSpan newTimer)
        {
            info.CurrentTimer = newTimer;
            OnChange();
            if (info.CurrentTimer.TotalSeconds <= 0)
            {
                Debug.Log("AA");
                CompleteMission();
            }
        }

        /// <summary>
        /// AddMission subscribes nothing, so there is nothing to unsubscribe here.
        /// </summary>
        protected override void EndMission()
        {

        }

        private void PlayerIsDead(GameObject sender)
        {
            FailMission();
        }
    }
}
