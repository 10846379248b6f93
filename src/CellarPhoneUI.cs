/*
 * Shows the incoming call screen with the caller's name, repeats the ring every 10 seconds while
 * the screen is open, and forwards the player's answer or reject choice to CellarPhCtrlN.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CellarPhoneUI : MonoBehaviour
{
    public GameObject MobilePhonePanel;
    public UIPointerDownUpElements Buttons;
    public Text CallerNameText;
    private AudioSource PhoneAudioSource;
    private string defaultName = "-";
    private YieldInstruction yi = new WaitForSeconds(10f);

    void Awake()
    {
        PhoneAudioSource = GetComponent<AudioSource>();
        if (PhoneAudioSource != null)
        {
            AudioController.RegisterSource(PhoneAudioSource);
        }
        MobilePhonePanel.SetActive(false);
    }

    void Start()
    {
        Buttons.Callback += OnClickButtons;
    }

    void OnEnable()
    {
        CellarPhCtrlN.ViewPanel += SetPanel;
    }

    void OnDisable()
    {
        CellarPhCtrlN.ViewPanel -= SetPanel;
    }

    void OnClickButtons(int id, bool state)
    {
        // Acts on release only: 0 answers and 1 rejects.
        if (state) return;    
        switch (id)
        {
            case 0: Answer(); break;
            case 1: Reject(); break;
        }
    }

    void SetPanel(string name)
    {
        // An empty name shows "-" instead.
        CallerNameText.text = (name.Length > 0) ? name : defaultName;
        MobilePhonePanel.SetActive(true);
        StartCoroutine(PhoneRingingCoroutine());
    }

    IEnumerator PhoneRingingCoroutine()
    {
        // The loop ends by itself once the panel is hidden, which is checked every 10 seconds; the
        // ring plays only when Sound is exactly 1.
        while (MobilePhonePanel.activeSelf)
        {
            if (StaticData.PD.Sound == 1f)
                Ringing(true);
            yield return yi;
        }
    }

    private void Ringing (bool isCall)
    {
        if (PhoneAudioSource && PhoneAudioSource.clip != null)
        {
            if (isCall)  
                PhoneAudioSource.Play(); 
            else PhoneAudioSource.Stop();
        }
    }

    public void Reject()
    {
        DisablePanel();
        CellarPhCtrlN.RejectCall();
    }

    public void Answer()
    {
        // While QuestKosiliCtrl reports a mission in progress, answering counts as rejecting, so
        // the caller is rotated and rings again later.
        if (QuestKosiliCtrl.I.haveMission)
        {
            Reject();
        }
        else
        {
            DisablePanel();
            CellarPhCtrlN.AnswerToCall();
        }
    }

    void DisablePanel()
    {
        StopCoroutine(PhoneRingingCoroutine());
        Ringing(false);
        if (MobilePhonePanel != null && MobilePhonePanel.activeSelf)
        {
            MobilePhonePanel.SetActive(false);
        }
    }

}
