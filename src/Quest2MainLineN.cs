using System;
using UnityEngine;

/// <summary>
/// Mission 2's controller: walks the mission's parts in the order of the mission tree, creating
/// each part from its prefab and starting it, and completes the mission after the last part.
/// </summary>
public class Quest2MainLineN : MonoBehaviour
{
    /// <summary>
    /// The characters and the car that the parts share.
    /// </summary>
    [Serializable]
    public class GlobalData
    {
        public CharAbout Tommy;
        public CharAbout Z;
        public Transform CarTommy;
    }

    /// <summary>
    /// Mission 2's entry in StaticMissionData.MainTreeMissions.Table.
    /// </summary>
    const int TreeIndex = 1;

    public GlobalData Global;

    private MissionInfo info;
    private int curIDPart;
    private Quest2part3 currentPart;

    public void StartMission()
    {
        QuestKosiliCtrl.I.haveMission = true;
        info = StaticMissionData.MainTreeMissions.Table[TreeIndex].Core;
        info.State = MissionState.Start;
        // -1 makes the first NextTask ask info for the first part.
        curIDPart = -1;
        NextTask();
    }

    /// <summary>
    /// A part reports its own id when it is done; the next part in the tree follows it.
    /// </summary>
    public void TaskComplete(int id)
    {
        if (currentPart != null)
            currentPart.TaskRelease();

        curIDPart = id;
        NextTask();
    }

    private void NextTask()
    {
        curIDPart = info.NextPart(curIDPart);

        string path;
        if (curIDPart > -1 && info.Data.GetPartPath(curIDPart, out path))
        {
            currentPart = Instantiate<GameObject>(StaticMissionData.Get(path)).GetComponent<Quest2part3>();
            currentPart.TaskStart(this);
        }
        else
        {
            CompleteMission();
        }
    }

    private void CompleteMission()
    {
        info.State = MissionState.Complite;
        currentPart = null;
        Destroy(gameObject);

        QuestKosiliCtrl.I.haveMission = false;
        QuestKosiliCtrl.I.MissionUI.Completed.Set();
        QuestKosiliCtrl.I.COMPLETE_MISSION(2);
    }
}
