/*
 * Drives a quest panel with a countdown and a progress bar. SetMissionPanel stores the time limit
 * and goal, resets progress, shows the panel and restarts RunTask. Every 0.1 s, RunTask lowers the
 * remaining time and refreshes both sliders and texts. The loop ends when progress reaches the
 * goal or time runs out, and running out of time also hides the panel. Enabling and disabling the
 * component resumes or stops the countdown while a quest is running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuestPanN : MonoBehaviour
{
    public GameObject QuestPanel;

    public Slider MissionProgressSlider;
    public Slider MissionTimeSlider;

    public Text MissionTimeText;
    public Text MissionProgressText;
    public Image MissionIcon;

    public Image MiniMissionIcon;

    [Header("Sprites:")]
    public Sprite[] MissionSprites;

    private float iniSlidTim;
    private float crntTime;
    private float crntPrgss;
    private float needUpdN;
    private bool isQuestBegin = false;

    void Start()
    {
        // Starts a default quest with a 20 second limit and a goal of 20.
        SetMissionPanel(20f, 20f);
    }

    void OnEnable()
    {
        // The coroutine starts from its beginning, but crntTime keeps its value, so the countdown
        // continues where it stopped.
        if (isQuestBegin) 
            StartCoroutine("RunTask");
    }

    private void OnDisable()
    {
        if (isQuestBegin)
            StopCoroutine("RunTask");
    }

    public void SetMissionPanel(float time, float val)
    {
        MissionTimeSlider.value = 1f;
        iniSlidTim = time;
        crntTime = time;

        needUpdN = val;
        crntPrgss = 0f;
        MissionProgressSlider.value = crntPrgss / needUpdN;
        MissionProgressText.text = crntPrgss.ToString("0") + "/" + needUpdN.ToString("#0");

        QuestPanel.SetActive(true);

        isQuestBegin = true;
        // Started and stopped by name, so a new setup or disabling the panel ends the running countdown.
        StopCoroutine("RunTask");
        StartCoroutine("RunTask");
    }

    IEnumerator RunTask()
    {
        while (crntTime > 0)
        {
            // Time drops by a fixed 0.1 per wait, so a 20 second limit takes about 200 steps.
            yield return new WaitForSeconds(0.1f);
            crntTime -= 0.1f;
            // The cast applies before the division, so 75.3 seconds gives 1 minute and 15 seconds,
            // shown as 01:15.
            int cmin = (int)crntTime / 60;
            int cs = (int)crntTime % 60;
            MissionTimeSlider.value = crntTime / iniSlidTim;
            MissionTimeText.text = (cmin >= 10 ? cmin.ToString("00") : "0" + cmin.ToString("0")) + ":" + (cs >= 10 ? cs.ToString("00") : "0" + cs.ToString("0"));
            MissionProgressSlider.value = crntPrgss / needUpdN;
            MissionProgressText.text = crntPrgss.ToString("0") + "/" + needUpdN.ToString("#0");

            if (crntPrgss >= needUpdN)
            {
                Debug.LogError("Congratulations!");
                isQuestBegin = false;
                break;
            }

            if (crntTime <= 0)
            {
                Debug.LogError("Fail, fuckin bastard!");
                isQuestBegin = false;
                QuestPanel.SetActive(false);
                break;
            }
        }
    }
}
