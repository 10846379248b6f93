/*
 * Drives a tutorial mission as a chain of parts, where each part is a prefab carrying an ITask
 * component. Start blacks the screen, waits one frame, initialises from the first main-tree
 * mission and starts it. NextTask asks the mission info for the next part index, spawns that part
 * and hands it this object. The part reports back through TaskComplete or TaskFail. When no part
 * is left, or a part's path is missing, CompleteMission hands out the reward and destroys this
 * object. The Global field lets parts share the player car, crane and container.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QuestTutorMainN : MonoBehaviour, IMission<MissionInfo>,
    ITaskProgress<QuestTutorMainN.GlobalData>
{
    /// <summary>
    /// Holds objects that the parts share. It is recreated on each InitMission.
    /// </summary>
    public class GlobalData
    {
        public AboutCar           PlayerCar;
        public GameObject         Crane;
        public GameObject         Container;
        public Transform[]        ContainerDoors;
    }

    IEnumerator Start()
    {
        BlackColScr.Instance.Show(-1f, null, false);
        yield return new WaitForEndOfFrame();
        InitMission(StaticMissionData.MainTreeMissions.Table[0].Core, null);
        StartMission();
    }

    private MissionInfo             info;
    private int                     curIDPart;
    private ITask<QuestTutorMainN>  currentPart;
    public  GlobalData              Global;
    private IControllerMission      controller;

    public void InitMission(MissionInfo _info, IControllerMission control)
    {
        info = _info;
        Global = new GlobalData();

        info.State = MissionState.Init;
        controller = control;
    }

    public void CloseMission ()
    {
        // Only an open mission can be blocked.
        if (info.State == MissionState.Open)
            info.State = MissionState.Block;
    }

    public void OpenMission()
    {
        // Opening is allowed only from Block or Init, and it restarts the mission from its first
        // part.
        if (info.State != MissionState.Block && info.State != MissionState.Init)
            return;

        info.State = MissionState.Open;
        StartMission();
    }

    public void StartMission()
    {
        QuestKosiliCtrl.I.haveMission = true;
        // Set to -1 so that the first call to NextPart begins from the start.
        curIDPart = -1;

        // Before the player respawns, the running part is told to break.
        WlkLifeCtrlN.I.SetManualRespawnActions(OnPreRespawnPlayer, null, null);


        info.State = MissionState.Start;
        NextTask();
    }

    void OnPreRespawnPlayer()
    {
        currentPart.TaskBreak();
    }

    public void CompleteMission()
    {
        WlkLifeCtrlN.I.SetManualRespawnActions(null, null, null);

        // Destroy takes effect at the end of the frame, so the rest of this method still runs.
        if (Global.PlayerCar != null)
            Destroy(Global.PlayerCar.GO);

        Destroy(gameObject);

        // These are the mission reward values: 20000 money and 200 ammo for every weapon. The same
        // numbers are shown in the UI.
        PlCtrl.I.ControlMoney.Money += 20000;
        PlCtrl.I.ControlWeapon.AddWeaponAllAmmo(200);
        QuestKosiliCtrl.I.MissionUI.Completed.Set(20000, 200);
        QuestKosiliCtrl.I.COMPLETE_MISSION(1);
        QuestKosiliCtrl.I.haveMission = false;
    }

    public void BreakMission()
    {

    }


    public void TaskComplete()
    {
        MainIterator();
    }

    private void NextTask()
    {
        curIDPart = info.NextPart(curIDPart);

        if (curIDPart > -1)
        {
            string path;
            if (info.Data.GetPartPath(curIDPart, out path))
            {
                // The spawned prefab must carry an ITask<QuestTutorMainN> component.
                currentPart = Instantiate<GameObject>(StaticMissionData.Get(path)).GetComponent<ITask<QuestTutorMainN>>();
                currentPart.TaskStart(this);
            }
            else
            {
                EditorDebugError.AnyError(GetType(), "ID " + curIDPart + " part not exist", true);
                CompleteMission();
            }
        }
        else
        {
            CompleteMission();
        }
    }

    private void MainIterator()
    {
        // The finished part is released before the next one is spawned.
        currentPart.TaskRelease();

        NextTask();
    }

    public void TaskFail()
    {
        // When part 0 fails, the index is reset to -1. When part 1 fails, it is set back to 0 so
        // that NextTask moves on from there. A failure in any other part does nothing.
        switch (curIDPart)
        {
            case 0:
                {
                    curIDPart = -1;
                    currentPart.TaskRelease();
                    NextTask();
                }
                break;

            case 1:
                {
                    curIDPart = 0;
                    currentPart.TaskRelease();
                    NextTask();
                }
                break;
        }
    }

    public void FailMission()
    {

    }

    public void CancelMission()
    {
    }


}
