/*
 * Base class for one-shot missions. It holds an OSMMissionInfo and drives the mission's lifecycle
 * through the write-only State property. Start, cancel, fail and complete requests all go through
 * State. State records the new value, sets the global haveMission flag, calls AddMission or
 * EndMission, and raises ChangeState. Subclasses override AddMission to subscribe to game events
 * and EndMission to remove those subscriptions.
 */
using UnityEngine;
using UnityEngine.Events;
using LANBEVIA;

namespace OSM
{
    public class OSMMissionTemplate : OneShotMission
    {
        protected OSMMissionInfo info;
        /// <summary>
        /// Raised through OnChange when a subclass updates progress or the timer.
        /// </summary>
        public event UnityAction Change;
        public event UnityAction ChangeState;

        public OSMMissionState State
        {
            set
            {
                // The state is stored before the hook runs, so AddMission and EndMission already
                // see it.
                info.State = value;
                // Start calls AddMission. Cancel, Fail and Complete each clear haveMission and
                // call EndMission. Any other value is only stored and announced.
                switch (value)
                {
                    case OSMMissionState.Cancel:
                        QuestKosiliCtrl.I.haveMission = false;
                        EndMission();
                        break;
                    case OSMMissionState.Start:
                        QuestKosiliCtrl.I.haveMission = true;
                        AddMission();
                        break;
                    case OSMMissionState.Fail:
                        QuestKosiliCtrl.I.haveMission = false;
                        EndMission();
                        break;
                    case OSMMissionState.Complete:
                        QuestKosiliCtrl.I.haveMission = false;
                        EndMission();
                        break;
                }
                // Raised after the hook has finished.
                if (ChangeState != null)
                {
                    ChangeState();
                }
            }
        }
        protected void OnChangeState()
        {
            if (ChangeState != null)
            {
                ChangeState();
            }
        }
        protected void OnChange()
        {
            if (Change != null)
            {
                Change();
            }
        }
        public OSMMissionInfo Info
        {
            get { return info; }
        }

        public void StartMission()
        {
            State = OSMMissionState.Start;
        }
        public void CancelMission()
        {
            State = OSMMissionState.Cancel;
        }

        protected virtual void EndMission() { }
        protected virtual void AddMission() { }
        /// <summary>
        /// Called from subclass event handlers. Because EndMission unsubscribes them, later events
        /// stop reaching the mission.
        /// </summary>
        protected void FailMission()
        {
            State = OSMMissionState.Fail;
        }
        protected void CompleteMission()
        {
            State = OSMMissionState.Complete;
        }
    }
}
