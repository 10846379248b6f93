using System;
using UnityEngine;

namespace OSM
{
    /// <summary>
    /// Whether a quest giver has a side mission to hand out (Ready) or its mission is being played.
    /// </summary>
    public enum OSMQuestGiverState
    {
        Ready,
        Busy
    }

    /// <summary>
    /// The character that hands out a side mission: when the player walks into its trigger while
    /// it is Ready and no mission runs, its mission starts; the giver is Ready again once that
    /// mission has ended, whatever the outcome.
    /// </summary>
    public class OSMQuestGiver : MonoBehaviour
    {
        [Serializable]
        public class GiverInfo
        {
            public OSMQuestGiverState State;
            public OSMMissionInfo Mission;
        }

        public GiverInfo Info;

        private OSMMissionTemplate mission;

        void OnTriggerEnter(Collider other)
        {
            if (Info.State != OSMQuestGiverState.Ready || !other.CompareTag("Player"))
                return;

            if (!OSMMissionControl.StartMission(Info.Mission))
                return;

            // A mission can end while it is being set up; then the giver stays Ready.
            if (OSMMissionControl.Current == null)
                return;

            Info.State = OSMQuestGiverState.Busy;
            mission = OSMMissionControl.Current;
            mission.ChangeState += OnMissionState;
        }

        private void OnMissionState()
        {
            if (mission.Info.State == OSMMissionState.Start)
                return;

            mission.ChangeState -= OnMissionState;
            mission = null;
            Info.State = OSMQuestGiverState.Ready;
        }
    }
}
