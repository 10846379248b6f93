/*
 * Runs a checkpoint-driving mission. AddMission spawns a mission car, points the checkpoint arrow
 * at it, and subscribes to car, checkpoint, player and optional timer events. Getting into the car
 * arms the main checkpoint, and getting out points the arrow back at the car. Each checkpoint
 * reached adds time to the timer, and the course's Finish event completes the mission. Destroying
 * the car, player death or the timer running out fails it. EndMission removes every subscription,
 * destroys the car and requests a new course.
 */
using System;
using UnityEngine;

namespace OSM
{
    public class OSMMissionCheckPoints : OSMMissionTemplate
    {
        /// <summary>
        /// Mission car made by CreateAuto. The vehicle handlers compare each event's sender with
        /// it, so other vehicles are ignored.
        /// </summary>
        private VechInfN curVeh;
        /// <summary>
        /// Icon that follows the mission car, set up in CreateAuto.
        /// </summary>
        private IconFollower iconTF;

        public OSMMissionCheckPoints(OSMMissionInfo _info)
        {
            info = _info;
        }

        /// <summary>
        /// Spawns car ID 5 at the origin, rotated 270 degrees around Y, then moves it onto the main
        /// checkpoint. The origin position is only used for the spawn call.
        /// </summary>
        private void CreateAuto()
        {
            Vector3 pos = new Vector3(0,0,0);
            Quaternion rot= new Quaternion(); rot.eulerAngles = new Vector3(0, 270, 0);
            curVeh= StaticCarData.CreateCarByIDAtPosition(5, pos, rot).GetComponent<VechInfN>();

            // For a Player-type car, its navigation and traffic AI components are disabled.
            if (curVeh.VehicleType == HFCarState.Player)
            {
                var nav = curVeh.GO.GetComponent<TsNavN>();
                var ai = curVeh.GO.GetComponent<TScarsAITraff>();
                nav.enabled = false;
                ai.enabled = false;

            }

            curVeh.transform.position = CheckpointsCars.I.MainCheckPoint.transform.position;
            // The icon is scaled by 30 and bound to the car's transform through InitScr.
            var icon = UnityEngine.Object.Instantiate(PrefabsData.Get("Icon")).transform;
            icon.localScale = Vector3.one * 30;
            iconTF = icon.gameObject.GetComponent<IconFollower>();
            iconTF.InitScr(curVeh.transform);

            // Activates the car in case the spawn returned it inactive.
            if (!curVeh.GO.activeSelf)
            {
                curVeh.GO.SetActive(true);
            }
            curVeh.GO.AddComponent<ElterexCarRotate>();

        }
        protected override void AddMission()
        {
            // In Limited mode the timer starts from info.CurrentTimer, and each tick reaches
            // ChangeTime.
            if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
            {
                OSMTimeController.I.ActivateTimer(info.CurrentTimer, false);
                OSMTimeController.I.TimedEvent += ChangeTime;
            }
            // The car has to exist before the arrow targets it and before its OnDeath is
            // subscribed.
            CreateAuto();
            CheckPointArrow.Instance.AddTarget(curVeh.TF);

            curVeh.LifeControlVehicle.OnDeath += CarDestroyed;

            CheckpointsCars.I.MainCheckPoint.Enter += AddTime;
            CheckpointsCars.I.Finish += CompleteMission;
            PlCtrl.I.CarControl.InVeh += EnterVeh;
            PlCtrl.I.CarControl.OutVeh += ExitVeh;

            PlScrN.Info.LifeControl.OnDeath += PlayerIsDead;

            // Sends the starting state to Change listeners.
            OnChange();
        }

        private void AddTime()
        {
            // Unsubscribes first so the re-add below leaves exactly one handler. After the last
            // checkpoint, no handler is left.
            CheckpointsCars.I.MainCheckPoint.Enter -= AddTime;
            CheckpointsCars.I.ReachedActiveMainCheckPoint();
            // The time to the next checkpoint is truncated to whole seconds, so 12.8 adds 12 s.
            OSMTimeController.I.AddTimeToTimer(new TimeSpan(0, 0, (int)CheckpointsCars.I.GetTimeToNextCheckPoint()));
            if (!CheckpointsCars.I.IsFinish())
            {
                CheckpointsCars.I.MainCheckPoint.Enter += AddTime;
            }
        }

        private void PlayerIsDead(GameObject sender)
        {
            FailMission();
        }

        /// <summary>
        /// When the player leaves the mission car, the arrow switches from the checkpoint back to
        /// the car and the checkpoint is deactivated.
        /// </summary>
        private void ExitVeh(VechInfN sender)
        {
            if (sender == curVeh)
            {
                CheckPointArrow.Instance.Remove(CheckpointsCars.I.MainCheckPoint.transform);
                CheckPointArrow.Instance.AddTarget(sender.TF);
                CheckpointsCars.I.DeactivateMainCheckPoint();
            }
        }

        /// <summary>
        /// Getting back into the mission car removes the car as an arrow target and re-arms the
        /// main checkpoint.
        /// </summary>
        private void EnterVeh(VechInfN sender)
        {
            if(sender == curVeh)
            {
                CheckPointArrow.Instance.Remove(sender.TF);
                CheckpointsCars.I.ActivateMainCheckPoint();
            }
        }

        private void CarDestroyed(GameObject sender)
        {
            FailMission();
        }

        /// <summary>
        /// Stores each timer tick and notifies listeners. The mission fails once the timer reaches
        /// zero or goes below it.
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
            if (curVeh != null)
                 curVeh.LifeControlVehicle.OnDeath -= CarDestroyed;
            CheckPointArrow.Instance.Clear();
            CheckpointsCars.I.MainCheckPoint.Enter -= AddTime;
            CheckpointsCars.I.Finish -= CompleteMission;
            PlCtrl.I.CarControl.InVeh -= EnterVeh;
            PlCtrl.I.CarControl.OutVeh -= ExitVeh;
            // Forces the player out of any vehicle before the mission car is destroyed.
            PlCtrl.I.CarControl.GetOutOfVehicle();
            PlScrN.Info.LifeControl.OnDeath -= PlayerIsDead;
            
            UnityEngine.Object.Destroy(curVeh.GO);
            if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
            {
                OSMTimeController.I.DeactivateTimer();
                OSMTimeController.I.TimedEvent -= ChangeTime;
            }
            
            // Prepares a fresh course for the next run.
            CheckpointsCars.I.GetNewCourse();
            
        }
    }
}
