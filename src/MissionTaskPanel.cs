/*
 * Fills and shows a mission card from a MissionTaskInfo, or hides it. Show turns the object on,
 * takes the icon from IconsData, then sets the texts, rewards, progress and timer. Init must
 * supply the owning TasksPanelUI before Skip is used.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionTaskPanel : MonoBehaviour {
    public Text Name;
    public Text Description;
    public Text Timer;
    public Text PercentProgress;
    public Text Giver;
    public Image MissionIcon;
    public Text[] RewardText;
    public Slider ProgressCount;

    TasksPanelUI panel;
	public void Init (TasksPanelUI Panel) {
        panel = Panel;
	}
    void Active(bool state)
    {
        gameObject.SetActive(state);
    }
	public void Hide() {
        Active(false);
    }
    public void Show(MissionTaskInfo Info) {
        Active(true);

        MissionIcon.sprite=IconsData.GetSpriteIconFormID(Info.icon);

        Name.text = Info.Name;
        Giver.text = Info.Giver;
        Description.text = Info.Description;

        int rew = Info.Reward.Length;

        

        // Reward labels pair with Info.Reward by index: with 3 labels and 2 rewards, the first two
        // show "+value" and the third is hidden. Rewards beyond the label count are not shown.
        int i = 0;
        foreach(Text txt in RewardText)
        {
            if (i < rew)
            {
                if (!txt.IsActive())
                    txt.gameObject.SetActive(true);
                txt.text = "+"+Info.Reward[i];
            }
            else
            {
                if (txt.IsActive())
                    txt.gameObject.SetActive(false);
            }
            i++;
        }

        ProgressCount.value = Info.Progress;
        // Reads the slider back after setting it, so slider clamping applies, and truncates the
        // result: 0.456 shows as "45%".
        PercentProgress.text = ((int)(ProgressCount.value*100)).ToString()+"%";
        // The timer label is shown only for timed missions.
        if (Info.Timed)
        {
            if (!Timer.IsActive())
                Timer.gameObject.SetActive(true);
            Timer.text = Info.Timer;
        }
        else
        {
            if (Timer.IsActive())
                Timer.gameObject.SetActive(false);
        }
    }
    public void Skip()
    {
        panel.ClickSkipButton();
    }
}
