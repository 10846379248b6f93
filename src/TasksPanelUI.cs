using OSM;
using UnityEngine;

/// <summary>
/// Shows the running side mission on its card (MissionTaskPanel), refreshed on every change of
/// count or time, and hides the card when the mission ends; the card's skip button cancels it.
/// </summary>
public class TasksPanelUI : MonoBehaviour
{
    public MissionTaskPanel Panel;

    private OSMMissionTemplate mission;

    void Awake()
    {
        Panel.Init(this);
        Panel.Hide();
    }

    void OnEnable()
    {
        OSMMissionControl.MissionStart += Show;
        OSMMissionControl.MissionComplete += OnComplete;
        OSMMissionControl.MissionFail += Close;
        OSMMissionControl.MissionCancel += Close;
        // The card comes back with its panel (after a pause or a cutscene) while its mission runs.
        if (mission != null && mission == OSMMissionControl.Current)
            Show(mission.Info);
    }

    void OnDisable()
    {
        OSMMissionControl.MissionStart -= Show;
        OSMMissionControl.MissionComplete -= OnComplete;
        OSMMissionControl.MissionFail -= Close;
        OSMMissionControl.MissionCancel -= Close;
        if (mission != null)
            mission.Change -= Refresh;
        Panel.Hide();
    }

    public void ClickSkipButton()
    {
        OSMMissionControl.CancelMission();
    }

    private void Show(OSMMissionInfo info)
    {
        Close();
        mission = OSMMissionControl.Current;
        mission.Change += Refresh;
        Refresh();
    }

    /// <summary>
    /// Progress is the count over the target (a target of 0 shows none); the time is shown only
    /// for a Limited mission.
    /// </summary>
    private void Refresh()
    {
        OSMMissionInfo info = mission.Info;
        MissionTaskInfo task = info.Task;
        task.Progress = info.TargetCount > 0 ? (float)info.CurrentCount / info.TargetCount : 0f;
        task.Timed = info.TypeMissionMod == OSMTypeMissionMod.Limited;
        task.Timer = task.Timed ? OSMTimeController.TimeToString(info.CurrentTimer) : string.Empty;
        Panel.Show(task);
    }

    private void OnComplete(OSMMissionInfo info)
    {
        Close();
    }

    private void Close()
    {
        if (mission != null)
        {
            mission.Change -= Refresh;
            mission = null;
        }
        Panel.Hide();
    }
}
