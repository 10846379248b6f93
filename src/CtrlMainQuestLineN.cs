/*
 * Builds mission objects from StaticMissionData.CurrentMission and hands each one its MissionInfo
 * and this controller. It then opens them until one of them reports that it started. While enabled
 * it is registered with CtrlMainQuest, which can close or reopen all its missions through Active.
 */
using System;
using UnityEngine;

public class CtrlMainQuestLineN : MonoBehaviour, IControllerMission
{
    public CtrlQuestUIn ControllerUI;
    private IMission<MissionInfo>[] openMissions;
    /// <summary>
    /// Stays 0 until InitMissions runs, so an Active call between OnEnable and Start loops zero
    /// times and never touches the still-null openMissions.
    /// </summary>
    private int lenghtStartedQuests;

    private enum State { Undefined, Ready, Stop, Start }
    private State innterState;

    void OnEnable()
    {
        CtrlMainQuest.I.Register(this);

    }

    void OnDisable()
    {
        CtrlMainQuest.I.UnRegister(this);
    }

    void Start()
    {
        InitMissions();
    }

    public bool StartMission()
    {
        return false;
    }

    public void InitMissions()
    {
        innterState = State.Ready;

        MissionInfo[] localStartedMissions = StaticMissionData.CurrentMission;
        lenghtStartedQuests = localStartedMissions.Length;
        
        openMissions = new IMission<MissionInfo>[lenghtStartedQuests];
        for (int i = lenghtStartedQuests - 1; i >= 0; i--)
        {
            MissionInfo info = localStartedMissions[i];
            // info.Create() must yield an object carrying an IMission<MissionInfo> component,
            // since the result is used directly.
            var mission = info.Create().GetComponent<IMission<MissionInfo>>();
            openMissions[i] = mission;
            mission.InitMission(info, this);
        }

        // Opens from the last mission to the first. If a mission reports MissionState.Start
        // through OnChangeMission while it is being opened, innterState changes and the remaining
        // missions stay closed.
        for(int i = lenghtStartedQuests - 1; i>= 0; i--)
        {
            if (innterState == State.Ready)
                openMissions[i].OpenMission();
            else
                break;
        }

    }

    public void OnChangeMission(MissionInfo info)
    {
        // Only the Start state changes anything here; every other state leaves innterState as it
        // was.
        switch (info.State)
        {
            case MissionState.Ready:
                break;
            case MissionState.Start:
                innterState = State.Start;
                break;
            case MissionState.Stop:
                break;
            case MissionState.Complite:
                break;
            case MissionState.Failed:
                break;
            default:
                break;
        }
    }

    public void Active(bool state)
    {
        for (int i = lenghtStartedQuests - 1; i >= 0; i--)
        {
            if (state)
            {
                // Reopening is skipped once a mission has started, while closing reaches every
                // mission.
                if (innterState == State.Ready)
                    openMissions[i].OpenMission();
            }
            else
            {
                openMissions[i].CloseMission();
            }
        }
    }

    public void BreakMission()
    {
    }

    public event Action MissionStart;
    public event Action MissionEnd;
}
