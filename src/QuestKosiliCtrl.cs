using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class QuestKosiliCtrl : MonoBehaviour
{
    public CtrlQuestUIn MissionUI;
    public static QuestKosiliCtrl I;
    public string Mission1, Mission2;
    int currentMission;
    public bool haveMission = false;

    public void COMPLETE_MISSION(int id)
    {
        PlayerPrefs.SetString("COMPLETE_MISSION" + id, "1");
        UserAnalytics.PushMessageSent("CHECKPOINTS:{ Mission_"+ id + " - Complete } ");
        CheckState();
    }

    void Awake()
    {
        I = this;
        haveMission = false;
        OSMMissionControl.Clear();
    }

    void Start()
    {
        CheckState();
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps the handler attached only while
        // this component is enabled.
        GlobalEventInGame.PlayerRespawn += MissionUI.Deactive;
    }

    void OnDisable()
    {
        GlobalEventInGame.PlayerRespawn -= MissionUI.Deactive;
    }

    public void ActivateMission2()
    {
        Caller caller = new Caller("Zed");
        caller.ID = 1;
        caller.Part = 0;
        CellarPhCtrlN.I.AddCallerToList(caller);
        // CreateMISSION2 runs when this caller's conversation ends.
        caller.EndTalkingEvent += CreateMISSION2;
    }

    private void OnMissionFail()
    {
        CheckState();
    }

    public void CreateMISSION2()
    {
        // The resource at Mission2 must be a GameObject with Quest2MainLineN, or the cast or the
        // GetComponent call fails.
        MissionUI.Deactive();
        ((GameObject)Instantiate(Resources.Load(Mission2))).GetComponent<Quest2MainLineN>().StartMission();
    }

    private void CreateMISSION1()
    {
        MissionUI.Deactive();
        Instantiate(Resources.Load(Mission1));
    }

    private void CheckState()
    {
        // Mission 1 is not played on this level: the first check marks it complete and gives each
        // weapon 100 rounds; later checks give nothing.
        if (!PlayerPrefs.HasKey("COMPLETE_MISSION1"))
        {
            PlayerPrefs.SetString("COMPLETE_MISSION1", "1");
            PlCtrl.I.ControlWeapon.AddWeaponAllAmmo(100);
        }

        if (PlayerPrefs.HasKey("COMPLETE_MISSION1"))
        {
            if (PlayerPrefs.HasKey("COMPLETE_MISSION2"))
            {
                // Only this component is destroyed, not its GameObject; OnDisable then removes the
                // respawn handler.
                Destroy(this);
            }
            else
            {
                currentMission = 2;
                ActivateMission2();
            }
            return;
        }

        currentMission = 1;
        CreateMISSION1();
    }
}
