using UnityEngine;

public class CtrlMainQuest : MonoBehaviour
{
    public static CtrlMainQuest I;

    /// <summary>
    /// Always sized exactly to lenghtCtrl; Register and UnRegister replace it with a new array
    /// instead of resizing it in place.
    /// </summary>
    private IControllerMission[] controllersMission;
    private IControllerMission currentActive;
    private int lenghtCtrl;
    public bool ActiveMission;
    public bool CloseOpenMissions;
    private bool actQuest;
    private bool closeQuest;

    public void ActiveMissions(bool state)
    {
        if (actQuest && state) return;
        CloseOpenMissions = closeQuest = state;
        for(int i= lenghtCtrl-1; i>= 0; i--)
        {
            controllersMission[i].Active(state);
        }
    }

    private void StartQuest()
    {       
        CloseOpenMissions = closeQuest = true;
        // A MissionStart from any controller closes the missions of every registered controller,
        // its own included; EndQuest reopens them the same way.
        ActiveMissions(false);
    }

     private void EndQuest()
    {        
        CloseOpenMissions = closeQuest = false;
        ActiveMissions(true);
    }




    public void Register(IControllerMission control)
    {
        // Registering the same controller twice stores it twice and subscribes its events twice.
        IControllerMission[] temp = new IControllerMission[lenghtCtrl+1];
        for (int i = lenghtCtrl - 1; i >= 0; i--)
        {
            temp[i] = controllersMission[i];
        }
        temp[lenghtCtrl] = control;
        controllersMission = temp;
        control.MissionStart += StartQuest;
        control.MissionEnd += EndQuest;
        lenghtCtrl++;
    }

    public void UnRegister(IControllerMission control)
    {
        // Only the first match is removed: with [A, B, C] and B, temp becomes [A, C]. The index
        // guard keeps an absent control from overflowing the shorter array, and in that case
        // nothing is changed.
        IControllerMission[] temp = new IControllerMission[lenghtCtrl > 0 ? lenghtCtrl -1 : 0];
        bool found = false;
        int index = 0;
        for(int i = 0; i < lenghtCtrl; i++)
        {
            if (!found && controllersMission[i] == control)
            {
                found = true;
                continue;
            }
            if (index < temp.Length)
                temp[index++] = controllersMission[i];
        }
        if (!found) return;
        control.MissionStart -= StartQuest;
        control.MissionEnd -= EndQuest;
        lenghtCtrl--;
        controllersMission = temp;
    }

    private void DeathPlayer(GameObject sender)
    {
        if (currentActive != null)
            currentActive.BreakMission();
    }

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        PlScrN.Info.LifeControl.OnDeath += DeathPlayer;
    }
}
