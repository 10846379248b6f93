/*
 * Runs a steal-the-car mission. AddMission spawns a random car at a waypoint with a follower icon,
 * points the checkpoint arrow at it, and subscribes to vehicle, player, checkpoint and optional
 * timer events. Getting into that car swaps the arrow for the main checkpoint, getting out swaps
 * it back, and entering the checkpoint completes the mission. The car's death, the player's death
 * or the timer running out fail the mission. EndMission removes the subscriptions, ejects the
 * player, destroys the car and may spawn car 5 at a fixed point.
 */
using UnityEngine;

namespace OSM
{
    public class OSMMissionCarSteal : OSMMissionTemplate
    {
        private VechInfN curVeh;
        private IconFollower iconTF;

        public OSMMissionCarSteal(OSMMissionInfo _info)
        {
            info = _info;
        }

        private void CreateAuto()
        {
            Vector3 pos = new Vector3(0, 0, 0);
            Quaternion rots = new Quaternion();
            rots.eulerAngles = new Vector3(0, 270, 0);
            // Random.Range with int arguments excludes the upper bound, so the car ID is 1 to 7;
            // the zero position is replaced below by a waypoint.
            curVeh = StaticCarData.CreateCarByIDAtPosition(Random.Range(1, 8), pos, rots).GetComponent<VechInfN>();

            // For TRAF vehicles, the spawned car's TsNavN and TScarsAITraff components are turned
            // off.
            if (curVeh.VehicleType == TipVehN.TRAF)
            {
                TsNavN curTsNav = curVeh.GO.GetComponent<TsNavN>();
                TScarsAITraff curAITraff = curVeh.GO.GetComponent<TScarsAITraff>();
                curTsNav.enabled = false;
                curAITraff.enabled = false;
            }

            curVeh.TF.position = WaypointsCars.I.GetWaypoint().position;
            // The icon instance is scaled up 30 times and set to follow the car's transform.
            Transform icon = GameObject.Instantiate(PrefabsData.Get("Icon")).transform;
            icon.localScale = Vector3.one * 30;
            iconTF = icon.gameObject.GetComponent<IconFollower>();
            iconTF.InitScr(curVeh.transform);

            if (!curVeh.GO.activeSelf)
                curVeh.GO.SetActive(true);

            curVeh.GO.AddComponent<ElterexCarRotate>();
        }

        protected override void AddMission()
        {
            if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
            {
                // Only Limited missions get a countdown; ChangeTime then receives each new
                // remaining time.
                OSMTimeController.I.ActivateTimer(info.CurrentTimer, false);
                OSMTimeController.I.TimedEvent += ChangeTime;
            }
            CreateAuto();
            CheckPointArrow.Instance.AddTarget(curVeh.TF);
            curVeh.LifeControlVehicle.OnDeath += CarDestroyed;
            WaypointsCars.I.MainCheckPoint.Enter += CompleteMission;
            PlCtrl.I.CarControl.InVeh += EnterVehicle;
            PlCtrl.I.CarControl.OutVeh += ExitVehicle;
            PlScrN.Info.LifeControl.OnDeath += PlayerIsDead;
            OnChange();
        }

        private void PlayerIsDead(GameObject sender)
        {
            FailMission();
        }

        private void ExitVehicle(VechInfN sender)
        {
            // These vehicle events fire for any vehicle, so only the mission car moves the arrow
            // and toggles the checkpoint.
            if (curVeh == sender)
            {
                CheckPointArrow.Instance.AddTarget(curVeh.TF);
                WaypointsCars.I.InActiveMainCheckPoint();
            }
        }
        private void EnterVehicle(VechInfN sender)
        {
            if (curVeh == sender)
            {
                CheckPointArrow.Instance.Remove(sender.transform);
                WaypointsCars.I.ActiveMainCheckPoint();
            }
        }

        private void CarDestroyed(GameObject sender)
        {
            FailMission();
        }

        private void ChangeTime(System.TimeSpan newTimer)
        {
            info.CurrentTimer = newTimer;
            OnChange();
            // Zero or negative remaining time fails the mission, after the UI has been refreshed
            // with that final value.
            if (info.CurrentTimer.TotalSeconds <= 0)
            {
                FailMission();
            }
        }

        protected override void EndMission()
        {
            if (curVeh != null)
            {
                curVeh.LifeControlVehicle.OnDeath -= CarDestroyed;
            }
            CheckPointArrow.Instance.Clear();
            WaypointsCars.I.InActiveMainCheckPoint();
            WaypointsCars.I.MainCheckPoint.Enter -= CompleteMission;
            PlCtrl.I.CarControl.InVeh -= EnterVehicle;
            PlCtrl.I.CarControl.OutVeh -= ExitVehicle;
            PlCtrl.I.CarControl.GetOutOfVehicle();
            PlScrN.Info.LifeControl.OnDeath -= PlayerIsDead;
            GameObject.Destroy(curVeh.GO);
            if (info.TypeMissionMod == OSMTypeMissionMod.Limited)
            {
                OSMTimeController.I.DeactivateTimer();
                OSMTimeController.I.TimedEvent -= ChangeTime;
            }
            // Car 5 is spawned at this point only if no collider tagged TrafficCar lies within 5
            // units of it, so a new car is not placed on top of one already there.
            bool isOccupied = false;
            Vector3 pos = new Vector3(-327f, 21f, 694);
            Collider[] hits = Physics.OverlapSphere(pos, 5);
            foreach (Collider hit in hits)
            {
                if (hit.gameObject.tag == "TrafficCar")
                {
                    isOccupied = true;
                }
            }
            if (!isOccupied) StaticCarData.CreateCarByIDAtPosition(5, pos, Quaternion.identity);
        }
    }
}
