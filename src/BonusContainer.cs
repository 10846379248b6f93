/*
 * Holds the state and display of timed and instant bonuses. Activating a BonusContainer runs the
 * supplied callback and then restarts its timer. While it is active, each CheckState call advances
 * CurrentTime by one, which reports progress through GetBothTimeEvent and raises TimeIsOutEvent
 * when the full time is reached. BonPan is the panel showing one bonus; its take button tries a
 * rewarded video and then an interstitial ad, handing the bonus callback to the ad call.
 * UniqueBonus pairs a game object with an end-of-bonus event.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UniqueBonus
{
    public GameObject BonusObject;
    public event UnityAction<BonusType> EndBonusEvent;

    public UniqueBonus(GameObject obj)
    {
        BonusObject = obj;
    }

    public UniqueBonus(GameObject obj, UnityAction<BonusType> callback)
    {
        BonusObject = obj;
        if (callback != null)
            EndBonusEvent = callback;
    }

    /// <summary>
    /// Always reports BonusType.ByTime, whatever kind of bonus this is.
    /// </summary>
    public void EndBonusActivate()
    {
        if (EndBonusEvent != null)
            EndBonusEvent(BonusType.ByTime);
    }
}

public class BonPan : MonoBehaviour
{
    public GameObject MainContainer;
    public Button TakeBonusButton;
    public Text NameText;
    public Text NumberText;
    public Image BonusImage;
    public Slider TimeSlider;
    public Text TimeText;
    private Action _callback;

    public Sprite ButtonOn;
    public Sprite ButtonOff;
    public Image FillImage;
    private Color clrStart = Color.white;
    /// <summary>
    /// Translucent tint for FillImage while the take button is disabled; clrStart restores it.
    /// </summary>
    private Color clrWithAlpha = new Color(0.396f, 0.793f, 0.89f, 0.5f);

    public void Active(bool isActive)
    {
        if (!MainContainer)
            MainContainer = gameObject;
        MainContainer.SetActive(isActive);
    }

    public void SetPanel(string name, int number, Sprite imageSprite, int timeInSeconds, Action callback)
    {
        if (NameText)
            NameText.text = name;
        if (NumberText)
            NumberText.text = number != 0 ? number.ToString() : string.Empty;
        if (BonusImage)
            BonusImage.sprite = imageSprite;
        TimeText.text = string.Empty;
        _callback = callback;
        if (TakeBonusButton)
        {
            // Old listeners are cleared so a reused panel cannot trigger a previous bonus; without
            // a callback the button is left with no action.
            TakeBonusButton.onClick.RemoveAllListeners();
            if (callback != null)
            {
                TakeBonusButton.onClick.AddListener(DeactiveButtonOnAD);
            }
        }
        TimeSlider.value = 1;
    }

    public void SetStartCondition(BonusType type)
    {
        if (FillImage)
            FillImage.color = clrStart;
        if (TimeSlider)
            TimeSlider.value = 1;
        ActivateButton();

        switch (type)
        {
            case BonusType.ByTime:
                break;
            case BonusType.InMoment:
                break;
        }
    }

    public void SetTimeSlider(int curTime, int intervalTime)
    {
        // Progress as a fraction of the interval, guarded against division by zero and floored at
        // 0.12. For example, 30 of 120 seconds gives 0.25 and 90 seconds of remaining text, while
        // 6 of 120 gives 0.05, which is shown as 0.12.
        var val = intervalTime == 0 ? 0 : ((float)curTime / intervalTime);
        TimeSlider.value = val >= 0.12f ? val : 0.12f;
        SetTimeText(intervalTime - curTime);
    }

    private void SetTimeText(int seconds)
    {
        // Two-digit minutes and seconds, so 90 becomes 01:30; zero or negative values leave the
        // text blank.
        TimeText.text = seconds > 0 ? $"{seconds / 60:00}:{seconds % 60:00}" : string.Empty;
    }

    private void DeactiveButtonOnAD()
    {
        // The interstitial is tried only if the rewarded video call returns false; the button is
        // disabled only when one of the calls returns true.
        if (Advertising.AdCernel.ShowRewardVideoWithCallback(_callback) || Advertising.AdCernel.ShowInterstitialWithCallback(_callback))
            DeactivateButton();
    }

    public void CheckIfAdNoLoaded()
    {
        if (Advertising.AdCernel.IsLoadedRewardedVideoOrInterstitial())
            ActivateButton();
        else
            DeactivateButton();
    }

    public void DeactivateButton()
    {
        if (TakeBonusButton)
        {
            TakeBonusButton.enabled = false;
            // Without an off sprite, the button image is tinted grey instead.
            if (ButtonOff != null)
            {
                TakeBonusButton.image.sprite = ButtonOff;
            }
            else
            {
                TakeBonusButton.image.color = Color.gray;
            }
        }

        if(FillImage)
            FillImage.color = clrWithAlpha;
    }

    public void ActivateButton()
    {
        if (TakeBonusButton)
        {
            TakeBonusButton.enabled = true;
            if (ButtonOn != null)
            {
                TakeBonusButton.image.sprite = ButtonOn;
            }
            else
            {
                TakeBonusButton.image.color = Color.white;
            }
        }

        if (FillImage)
            FillImage.color = clrStart;
    }
}

public class BonusContainer
{
    public event UnityAction<BonusType> TimeIsOutEvent;
    public event UnityAction<int, int> GetBothTimeEvent;
    public event UnityAction BonusCallback;
    public string Name;
    public int Numbers = 1;
    public int mainTime;
    public GiftType Type;
    public BonusType bonusType;
    private bool isActive;
    private int currentTime;

    /// <summary>
    /// The callback is wired only when given; ActivateBonus then runs it before SetResetTime. A
    /// bonus built without a callback therefore never becomes active. Both times stay zero until
    /// SetTime.
    /// </summary>
    public BonusContainer(string name, GiftType type, BonusType bType, int nums = 0, UnityAction callback = null)
    {
        Name = name;
        Type = type;
        bonusType = bType;
        Numbers = nums;
        mainTime = currentTime = 0;

        if (callback != null)
        {
            BonusCallback += callback;
            BonusCallback += SetResetTime;
        }
    }

    public void ActivateBonus()
    {
        if (BonusCallback != null)
            BonusCallback();
    }

    public int CurrentTime
    {
        get
        {
            return currentTime;
        }
        set
        {
            // Clamps into 0..mainTime and reports the pair. On reaching mainTime it raises
            // TimeIsOutEvent, deactivates the bonus and reports again. Example: with mainTime 60,
            // setting 61 clamps to 60, fires the timeout and stops further ticks.
            currentTime = Mathf.Clamp(value, 0, mainTime);
            if (GetBothTimeEvent != null)
                GetBothTimeEvent(currentTime, mainTime);
            if (currentTime >= mainTime)
            {
                if (TimeIsOutEvent != null)
                    TimeIsOutEvent(bonusType);
                isActive = false;
                currentTime = mainTime;

                if (GetBothTimeEvent != null)
                    GetBothTimeEvent(currentTime, mainTime);
            }
        }
    }

    private void SetResetTime()
    {
        isActive = true;
        currentTime = 0;
    }

    public bool CheckAvailable()
    {
        return isActive;
    }

    public void SetTime(int time)
    {
        // An InMoment bonus counts up from zero. A ByTime bonus starts already at the full time,
        // so it reads as finished until activated; no event fires here, because the field is set
        // directly.
        currentTime = bonusType == BonusType.InMoment ? 0 : time;
        mainTime = time;
    }

    /// <summary>
    /// While active, each call advances CurrentTime by one through its setter, so progress and
    /// timeout events fire, and then returns true; an inactive bonus returns false.
    /// </summary>
    public bool CheckState()
    {
        if (isActive)
        {
            CurrentTime++;
            return true;
        }
        return false;
    }
}
