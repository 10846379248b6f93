using System;

/// <summary>
/// A line of story missions that CtrlMainQuest registers: it opens or closes its missions on
/// Active, breaks the running one on BreakMission, and tells when one starts and ends.
/// </summary>
public interface IControllerMission
{
    event Action MissionStart;
    event Action MissionEnd;

    void Active(bool state);
    void BreakMission();
}
