/*
 * Reports tutorial progress to analytics and, at two steps, tries to show an ad. Start subscribes
 * to tutorial events and starts the level clock. Most handlers remove themselves first so each
 * step is reported once, then pass a fixed message to ShowAdWithAnalytics. Finishing the cover
 * step adds listeners for shooting input, which stay until the second cop is killed.
 */
using UnityEngine;
using UnityEngine.UI;
using Advertising;

public class TuturAnalizeN : MonoBehaviour
{
    /// <summary>
    /// Incremented inside the reward video callbacks, once for each callback that runs.
    /// </summary>
    int RewardVideo;

    void Start()
    {
        TutHandlerScr.I.OnLooktutorialStart += Event_LookTutorial_Begin;
        TutHandlerScr.I.OnLooktutorialComplete += Event_LookTutorial_End;
        TutHandlerScr.I.OnMovetutorialComplete += Event_OnMovetutorial_End;
        TutHandlerScr.I.OnCombatTutorial += Event_CombatTutorial_End;

        TutHandlerScr.I.OnTargetTutComplete += Event_TargetTutComplete_End;

        TutHandlerScr.I.OnMoveTutComplete += Event_OnMoveTutComplete_End;

        TutHandlerScr.I.OnEventFirstMoveInCoverSystem += Event_EventFirstMoveInCoverSystem_End;

        TutHandlerScr.I.OnEndPart2Tutorial += Event_EndPart2Tutorial_End;

        TutorialCoverSystem.I.KillOneCop += Event_OnKillOneCop_End;//EVENT
        TutorialCoverSystem.I.KillTwoCop += Event_OnKillTwoCop_End;//EVENT

        TutorialMissionController.Instance.eDoor += Event_Door_End;
        TutorialMissionController.Instance.ePart2 += Event_Part2_Begin;

        TutorialMissionController.Instance.ENDENDEND += Event_Level_End;

        TutorialMissionController.Instance.eSkipLevel += Event_SkipLevel_End;//Event

        // Starts the clock that Event_TimeToCompleteLevel reads when the level ends.
        TestTimeThisMission.SetTime();

    }

    //1
    void Event_LookTutorial_Begin()
    {
        TutHandlerScr.I.OnLooktutorialStart -= Event_LookTutorial_Begin;

        UserAnalytics.PushMessageSent("Событие на сцене tutorial: обучение поворота камеры началось");

        // Promo runs only when a GameController instance exists; the analytics message is sent
        // either way.
        if (GameController.Instance != null)
            GameController.Instance.Promo();
    }
    //2
    void Event_LookTutorial_End()
    {
        TutHandlerScr.I.OnLooktutorialComplete -= Event_LookTutorial_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: обучение поворота камеры завершено", false, false, true);


    }
    //3
    void Event_OnMovetutorial_End()
    {
        TutHandlerScr.I.OnMovetutorialComplete -= Event_OnMovetutorial_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: обучение движению завершено",false,false,true);
    }
    //4
    void Event_CombatTutorial_End()
    {
        TutHandlerScr.I.OnCombatTutorial -= Event_CombatTutorial_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: дошел до обучения стрельбе с укрытиями", false, false, true);
    }
    //5
    void Event_TargetTutComplete_End()
    {
        TutHandlerScr.I.OnTargetTutComplete -= Event_TargetTutComplete_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: обучение прицеливанию завершено", false, false, true);
    }
    //6
    void Event_OnMoveTutComplete_End()
    {
        TutHandlerScr.I.OnMoveTutComplete -= Event_OnMoveTutComplete_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: обучение укрытиям завершено", false, false, true);

        // These listeners report each shooting action before the second cop falls.
        // Event_OnKillTwoCop_End removes them and clears OnTestKostili again.
        TutorialCoverSystem.I.ClickChooseCop += new UnityEngine.Events.UnityAction<bool>(Event_ClickChooseCop);
        TutorialCoverSystem.I.ClickButtonFire += new UnityEngine.Events.UnityAction<bool, bool>(Event_ClickButtonFire);
        TutorialCoverSystem.I.PlayerBeginShoot += Event_PlayerBeginShoot;
        TutorialCoverSystem.I.HoldButtonFire += new UnityEngine.Events.UnityAction<bool>(Event_HoldButtonFire);
        // A second KillTwoCop listener, in addition to the one added in Start, that handles a fire
        // button still held at that moment.
        TutorialCoverSystem.I.KillTwoCop += Event_TESTOnKillTwoCop_End;
        TutorialCoverSystem.I.OnTestKostili = true;


    }

    /// <summary>
    /// Does not remove itself, so every target choice is reported until Event_OnKillTwoCop_End
    /// unsubscribes it.
    /// </summary>
    void Event_ClickChooseCop(bool targ)
    {
        ShowAdWithAnalytics("Событие на сцене tutorial:(перед вторым копом) выбор цели, цель выбрана "+ targ, false, false, true);


    }

    void Event_ClickButtonFire(bool state, bool targ)
    {
        ShowAdWithAnalytics("Событие на сцене tutorial:(перед вторым копом) нажатие кнопки стрельбы " + state + ", цель выбрана " + targ, false, false, true);

    }

    void Event_PlayerBeginShoot()
    {
        ShowAdWithAnalytics("Событие на сцене tutorial:(перед вторым копом) персонаж начал стрелять", false, false, true);

    }

    void Event_HoldButtonFire(bool targ)
    {
        ShowAdWithAnalytics("Событие на сцене tutorial:(перед вторым копом) пользователь удерживал кнопку стрельбы дольше 1.5 сек, цель выбрана " + targ, false, false, true);

    }

    void Event_TESTOnKillTwoCop_End()
    {
        TutorialCoverSystem.I.KillTwoCop -= Event_TESTOnKillTwoCop_End;
        // If the fire button is still pressed when the second cop dies, Event_ClickButtonFire
        // reports it as a release (state false) with a target selected.
        if (TutorialCoverSystem.I.pressed)
        {
            Event_ClickButtonFire( false, true);
        }

    }
    //7
    void Event_EventFirstMoveInCoverSystem_End()
    {
        TutHandlerScr.I.OnEventFirstMoveInCoverSystem -= Event_EventFirstMoveInCoverSystem_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: перебежал от одной машины к другой", false, false, true);

    }
    //8
    void Event_EndPart2Tutorial_End()
    {
        TutHandlerScr.I.OnEndPart2Tutorial -= Event_EndPart2Tutorial_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: убил всех копов на парковке", false, false, true);
    }
   
    //9
    void Event_OnKillOneCop_End()
    {
        TutorialCoverSystem.I.KillOneCop -= Event_OnKillOneCop_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: обучение стрельбе - убит первый коп", false, false, true);

    }
    //10
    void Event_OnKillTwoCop_End()
    {
        TutorialCoverSystem.I.KillTwoCop -= Event_OnKillTwoCop_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: обучение стрельбе завершено - убит второй коп", false, false, true);

        TutorialCoverSystem.I.ClickChooseCop -= Event_ClickChooseCop;
        TutorialCoverSystem.I.ClickButtonFire -= Event_ClickButtonFire;
        TutorialCoverSystem.I.PlayerBeginShoot -= Event_PlayerBeginShoot;
        TutorialCoverSystem.I.HoldButtonFire -= Event_HoldButtonFire;
        // Reverts the flag that was set when the shooting listeners were added.
        TutorialCoverSystem.I.OnTestKostili = false;


    }
    //11
    void Event_Door_End()
    {
        TutorialMissionController.Instance.eDoor -= Event_Door_End;

        ShowAdWithAnalytics("Событие на сцене tutorial: зашел в дверь", false, false, true);
    }
    //12
    void Event_Part2_Begin()
    {
        TutorialMissionController.Instance.ePart2 -= Event_Part2_Begin;

        // One of the two steps that request an ad: with isReward and isInter both true, a reward
        // video is tried first and an interstitial only if that fails.
        ShowAdWithAnalytics("Событие на сцене tutorial: дошел до сцены на парковке",true,true,true);

        
    }
    //13
    void Event_Level_End()
    {
        TutorialMissionController.Instance.ENDENDEND -= Event_Level_End;

        // Runs before the level-end message, so the timing report is sent first.
        Event_TimeToCompleteLevel();

        ShowAdWithAnalytics("Событие на сцене tutorial: переход на game сцену", false, false, true);

    }

    void Event_TimeToCompleteLevel()
    {
        // Seconds since SetTime in Start; for example, 175 falls into the 150-200 bucket.
        float time = TestTimeThisMission.GetdDeltaTime();
        // Exactly 100 and 150 seconds go to the 100-150 bucket, 300 to 200-300.
        if (time < 100)
        {
            ShowAdWithAnalytics("Событие на сцене tutorial: сцена пройдена меньше, чем за 100 секунд(читер)", false, false, true);
        }
        else if (time >= 100 && time <= 150)
        {
            ShowAdWithAnalytics("Событие на сцене tutorial: сцена пройдена за 100-150 секунд", false, false, true);
        }
        else if (time > 150 && time <= 200)
        {
            ShowAdWithAnalytics("Событие на сцене tutorial: сцена пройдена за 150-200 секунд", false, false, true);
        }
        else if (time > 200 && time <= 300)
        {
            ShowAdWithAnalytics("Событие на сцене tutorial: сцена пройдена за 200-300 секунд", false, false, true);
        }
        else if (time > 300)
        {
            ShowAdWithAnalytics("Событие на сцене tutorial: сцена пройдена больше, чем за 300 секунд", false, false, true);
        }

    }

   
    //14
    void Event_SkipLevel_End()
    {
        TutorialMissionController.Instance.eSkipLevel -= Event_SkipLevel_End;

        // Requests an ad with the same reward-then-interstitial fallback as the parking step.
        ShowAdWithAnalytics("Событие на сцене tutorial: пропустил сцену", true, true, true);


    }

    /// <summary>
    /// Sends eventName to analytics when analyticsEvent is true, then stops unless an ad is
    /// requested. Both ad branches try a reward video first. The interstitial is tried only when
    /// isInter is true and the video was not shown, and "Nothing" is logged when neither is shown.
    /// </summary>
    public void ShowAdWithAnalytics(string eventName, bool isReward, bool isInter, bool analyticsEvent)
    {
        if (analyticsEvent)
        {
            UserAnalytics.PushMessageSent(eventName);
        }
        


        // Most callers pass false for both flags, so they only log.
        if (isReward==false && isInter == false)
        {
            return;
        }

        // Prefix for the outcome messages, which append RewardedVideo, Interstitial or Nothing.
        string eventSend = ("AD : { "+eventName + " } : ");

        if (isReward)
        {
            // A false return is taken to mean the video was not shown; the reward is counted and
            // logged only inside the callback.
            if (!AdCernel.ShowRewardVideoWithCallback(() =>
            {
                RewardVideo++;
                UserAnalytics.PushMessageSent(eventSend + "RewardedVideo");
            }))
            {
                if (isInter)
                {
                    if (!AdCernel.ShowInterstitialWithCallback(() =>
                    {
                        UserAnalytics.PushMessageSent(eventSend + "Interstitial");
                    }))
                    {
                        UserAnalytics.PushMessageSent(eventSend + "Nothing");
                    }
                }
                    
            }

          
        }
        else
        {
            // With isReward false but isInter true, the reward video is still tried first. Such a
            // call gets the same fallback chain as one with both flags set.
            if (isInter)
            {
                if (!AdCernel.ShowRewardVideoWithCallback(() =>
                {
                    RewardVideo++;
                    UserAnalytics.PushMessageSent(eventSend + "RewardedVideo");
                }))
                {
                    if (!AdCernel.ShowInterstitialWithCallback(() =>
                    {
                        UserAnalytics.PushMessageSent(eventSend + "Interstitial");
                    }))
                    {
                        UserAnalytics.PushMessageSent(eventSend + "Nothing");
                    }
                }
            }
        }
    }


}
