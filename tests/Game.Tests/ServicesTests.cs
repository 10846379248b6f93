/*
 * Checks the game's ad, bonus, text localization, notification, house banner and analytics classes
 * as they run in the test engine. In the ad tests no ad can be shown, so the offers must answer
 * no, pay nothing and log no errors. The localization and notification tests set
 * Application.systemLanguage first and then activate the component, which picks its texts and
 * removes itself. Banner and analytics results are read from Application.OpenedURLs,
 * AnalyticsService.Events and AndroidJavaObject.Calls.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Advertising;
using OSM;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Ads and ad rewards, Russian/English texts, local notifications, the house banner and analytics,
/// through the game's own classes.
/// </summary>
public class ServicesTests : GameTest
{
    public ServicesTests()
    {
        // The side-mission counter used in analytics is static, so it is reset for each test; that
        // makes every test's first report "MiniMission 1".
        ElterexAnalitics.osmNumMussion = 0;
    }

    // ---------- ads and ad rewards ----------

    [Fact]
    public void AdBonusOfferPaysNothingWhenNoAdCanBeShown()
    {
        Make<InitAdCernel>("Ads", a => a.AppodealKey = "key");
        Make<SpriteData>("Sprites");
        Make<AdGenerator>("AdGenerator");
        var bonus = Make<ControllerAdBonus>("AdBonus");
        Engine.Step(0.1f);

        var answers = new List<bool>();
        // With no ad available, the callback is answered false during the SetBonus call itself.
        bonus.SetBonus("Money", null, answers.Add);

        Assert.Equal(new[] { false }, answers);
        Assert.False(AdGenerator.I.ShowAnyAD(true));
        Assert.Empty(Errors);
    }

    [Fact]
    public void BonusPanelButtonGivesNoRewardWithoutAnAdAndTurnsGrey()
    {
        Make<InitAdCernel>("Ads", a => a.AppodealKey = "key");
        var button = Make<Button>("Take");
        button.gameObject.AddComponent<Image>();
        var panel = Make<BonPan>("Panel", p =>
        {
            p.TakeBonusButton = button;
            p.TimeSlider = new GameObject("Slider").AddComponent<Slider>();
            p.TimeText = new GameObject("Time").AddComponent<Text>();
        });
        int rewards = 0;
        // The reward callback only counts, so the check shows that a click without an ad pays
        // nothing.
        panel.SetPanel("Money", 1000, null, 300, () => rewards++);

        button.onClick.Invoke();
        Assert.Equal(0, rewards);
        Assert.True(button.enabled);

        // The button stays clickable until this check, which then disables it and turns it grey.
        panel.CheckIfAdNoLoaded();
        Assert.False(button.enabled);
        Assert.Equal(Color.gray, button.image.color);
    }

    [Fact]
    public void AdGeneratorKeepsRetryingItsPeriodicAdWithoutErrors()
    {
        Make<InitAdCernel>("Ads", a => a.AppodealKey = "key");
        // The periodic ad is set to come every two to three seconds, so 40 seconds give it many
        // attempts.
        Make<AdGenerator>("AdGenerator", g => { Set(g, "MinTimeRewardVideo", 2f); Set(g, "MaxTimeRewardVideo", 3f); });
        var shown = new List<AdType>();
        Action<AdType> onShow = shown.Add;
        AdCernel.AdShow += onShow;
        try
        {
            Engine.Run(40f);
        }
        finally
        {
            // The handler is removed from the static AdShow event in finally, so it does not stay
            // attached for later tests even if the run throws.
            AdCernel.AdShow -= onShow;
        }
        Assert.Empty(shown);
        Assert.Empty(Errors);
        Assert.False(AdGenerator.I.ShowInterstitial(true));
    }

    [Fact]
    public void TakenBonusCountsItsTimeThenEndsAndIsOfferedAgain()
    {
        int paid = 0;
        var bonus = new BonusContainer("Money", GiftType.Money, BonusType.InMoment, 1000, () => paid++);
        // With a time of 3, each CheckState call after activation counts down one unit.
        bonus.SetTime(3);
        var ended = new List<BonusType>();
        bonus.TimeIsOutEvent += ended.Add;
        // Before activation, the bonus is not running.
        Assert.False(bonus.CheckState());

        bonus.ActivateBonus();
        Assert.Equal(1, paid);
        Assert.True(bonus.CheckAvailable());
        Assert.True(bonus.CheckState());
        Assert.True(bonus.CheckState());
        Assert.Empty(ended);
        // The third call still returns true but raises TimeIsOutEvent with the bonus type; after
        // that the bonus is neither available nor running.
        Assert.True(bonus.CheckState());

        Assert.Equal(new[] { BonusType.InMoment }, ended);
        Assert.False(bonus.CheckAvailable());
        Assert.False(bonus.CheckState());
    }

    // ---------- Russian/English texts ----------

    [Theory]
    [InlineData(SystemLanguage.Russian, "Да")]
    [InlineData(SystemLanguage.English, "Yes")]
    public void LabelTakesTheTextOfTheSystemLanguageOnce(SystemLanguage language, string expected)
    {
        Application.systemLanguage = language;
        var label = Make<Text>("Label");
        label.gameObject.SetActive(false);
        var loc = label.gameObject.AddComponent<TxtLocalize>();
        // The first entry is the Russian text and the second the English one; the component is
        // inactive until they are set.
        Set(loc, "RuEn", new[] { "Да", "Yes" });
        label.gameObject.SetActive(true);
        Engine.Step(0.1f);

        Assert.Equal(expected, label.text);
        // After one step the label holds the chosen text and the component has removed itself, so
        // the text is taken only once.
        Assert.Null(label.GetComponent<TxtLocalize>());
    }

    [Fact]
    public void LabelWithoutBothTextsIsLeftAsItIsAndAnErrorLogged()
    {
        var label = Make<Text>("Label");
        label.text = "x";
        label.gameObject.SetActive(false);
        var loc = label.gameObject.AddComponent<TxtLocalize>();
        Set(loc, "RuEn", new[] { "Да" });
        label.gameObject.SetActive(true);

        Assert.Equal("x", label.text);
        // The error is logged on activation, with no step needed, and the text stays as it was.
        Assert.Single(Errors);
    }

    [Fact]
    public void MessagePanelOpensShowsItsTextAndClosesAgain()
    {
        // A local helper makes a rect at the given x; the panel's edges lie 10 to each side of the
        // centre.
        RectTransform Rect(string name, float x) { var r = new GameObject(name).AddComponent<RectTransform>(); r.localPosition = new Vector3(x, 0, 0); return r; }
        var message = Rect("Message", 0);
        message.gameObject.AddComponent<Text>();
        var center = Rect("Center", 0);
        var panel = Make<AboutPanN>("Panel", p =>
        {
            p.LeftEdgeRect = Rect("Left", -10);
            p.RightEdgeRect = Rect("Right", 10);
            p.CenterRect = center;
            p.AchievmentMessageRect = message;
        });
        var text = message.GetComponent<Text>();
        panel.SetPanelText(Application.systemLanguage == SystemLanguage.Russian ? "Задание выполнено" : "Mission complete");
        var start = center.position;

        panel.StartPanel();
        Engine.Run(3f);
        Assert.True(text.enabled);
        Assert.Equal("Mission complete", text.text);
        // Three seconds after starting, the text is shown and the centre rect has moved down.
        Assert.True(center.position.y < start.y);

        Engine.Run(8f);
        Assert.False(text.enabled);
        // Eight seconds later the text is hidden and the centre is back at its starting height, to
        // three decimals; the panel can then be started again.
        Assert.Equal(start.y, center.position.y, 3);
        panel.StartPanel();
        Engine.Run(3f);
        Assert.True(text.enabled);
    }

    // ---------- local notifications ----------

    const string Receiver = "com.aottanks.localnotifications.LocalNotificationReceiver";

    [Fact]
    public void ReminderIsScheduledOnTheDeviceWithTheTextsOfTheLanguage()
    {
        Application.systemLanguage = SystemLanguage.Russian;
        var go = new GameObject("Notifications");
        go.SetActive(false);
        var n = go.AddComponent<LocalNotifications>();
        Set(n, "RusTexts", new[] { "Город ждёт", "Заходи" });
        Set(n, "EngTexts", new[] { "The city waits" });
        // TypeSignal is a non-public nested enum, so its Vibrate value is parsed by name through
        // reflection.
        Set(n, "TypeSignalNotify", Enum.Parse(n.GetType().GetNestedType("TypeSignal", BindingFlags.NonPublic), "Vibrate"));
        go.SetActive(true);
        Engine.Step(0.1f);

        // With Russian set, the call carries the title twice, then the two Russian texts, then
        // 43200, 1 for Vibrate and True; the component then removes itself.
        Assert.Equal(new[] { Receiver + ".ShowNotification([Game, Game, Город ждёт, Заходи], 43200, 1, True)" }, AndroidJavaObject.Calls);
        Assert.Null(go.GetComponent<LocalNotifications>());
    }

    [Fact]
    public void ReminderWithoutTextsFallsBackToOne()
    {
        Make<LocalNotifications>("Notifications");

        // With no texts set, the call carries a single default English text and a signal value of
        // 0.
        Assert.Contains(Receiver + ".ShowNotification([Game, Game, Go to play!], 43200, 0, True)", AndroidJavaObject.Calls);
    }

    // ---------- house banner ----------

    BannerController MakeBannerScene(string url = "https://example.com/game")
    {
        var menu = new GameObject("GameMenu");
        menu.SetActive(false);
        var gm = menu.AddComponent<GameMenu>();
        gm.Canvas = new GameObject("Canvas").AddComponent<Canvas>();
        gm.CanvasRoot = gm.Canvas.gameObject.AddComponent<RectTransform>();
        menu.SetActive(true);
        // GameMenu is disabled after it starts, so only its Instance, Canvas and CanvasRoot are
        // used.
        gm.enabled = false;

        var banner = new GameObject("Banner");
        var rt = banner.AddComponent<RectTransform>();
        var picture = new GameObject("Picture");
        picture.AddComponent<Image>();
        picture.transform.SetParent(rt);
        banner.AddComponent<BannerOpener>();
        // The banner prefab has a Picture child with an Image and a BannerOpener, under the path
        // the controller loads it from.
        Engine.RegisterPrefab("Banners/Banner", banner);

        return Make<BannerController>("BannerController", b => b.TargetURL = url);
    }

    [Fact]
    public void HouseBannerPausesOverTheMenuAndATapOpensTheLinkAndResumes()
    {
        Application.systemLanguage = SystemLanguage.Russian;
        var controller = MakeBannerScene();

        Assert.True(controller.ShowBanner());
        var shown = GameMenu.Instance.CanvasRoot.GetChild(0);
        Assert.Equal("RU", shown.GetChild(0).GetComponent<Image>().sprite.name);
        // With Russian set, the banner's picture uses the sprite named RU, and the game is paused
        // at time scale 0.
        Assert.Equal(0f, Time.timeScale);

        shown.GetComponent<BannerOpener>().URLOpen();
        // One step after the tap, the link is open, the banner is gone from the canvas and time
        // runs again.
        Engine.Step(0.1f);

        Assert.Equal(new[] { "https://example.com/game" }, Application.OpenedURLs);
        Assert.Equal(0, GameMenu.Instance.CanvasRoot.childCount);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "Manual banner: WAS SHOW", "Manual banner: WAS Clicked" }, AnalyticsService.Events);
    }

    [Fact]
    public void HouseBannerShowsEverySecondCallAndClosingWithoutALinkOpensNothing()
    {
        var controller = MakeBannerScene("");

        Assert.True(controller.ShowBanner());
        // Close, called on any BannerOpener, resumes time.
        new GameObject("Close").AddComponent<BannerOpener>().Close();
        Assert.Equal(1f, Time.timeScale);
        // The second call shows nothing and does not pause; the third shows the banner again.
        Assert.False(controller.ShowBanner());
        Assert.Equal(1f, Time.timeScale);
        Assert.True(controller.ShowBanner());
        // With an empty link, URLOpen opens nothing but still resumes time, and no click event is
        // reported.
        controller.URLOpen();

        Assert.Empty(Application.OpenedURLs);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "Manual banner: WAS SHOW", "Manual banner: WAS SHOW" }, AnalyticsService.Events);
    }

    [Fact]
    public void HouseBannerWithoutMenuCanvasIsNotShown()
    {
        var controller = Make<BannerController>("BannerController");

        Assert.False(controller.ShowBanner());
        Assert.Equal(1f, Time.timeScale);
        // With no menu canvas, nothing is paused and only the error event is reported.
        Assert.Equal(new[] { "ERROR BannerController: Manual banner: Canvas not found" }, AnalyticsService.Events);
    }

    // ---------- analytics ----------

    void MakeMissionScene()
    {
        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<HealScr>();
        var about = player.AddComponent<CharAbout>();
        // The player controller is disabled after it starts, so it does not update during these
        // tests.
        Make<PlCtrl>("PlayerControl", p => p.PlayerTarget = about).enabled = false;
        var quests = Make<QuestKosiliCtrl>("Quests", q =>
        {
            q.MissionUI = new GameObject("MissionUI").AddComponent<CtrlQuestUIn>();
            // Canceled is the only result panel this UI gets, which is enough for cancel reports.
            q.MissionUI.Canceled = new GameObject("Canceled").AddComponent<UIMissionCanceledInfo>();
        });
        quests.enabled = false;
        Make<ElterexAnalitics>("Analytics");
        Engine.Step(0.1f);
    }

    static OSMMissionInfo Chaos() { return new OSMMissionInfo { Type = TypeOSMMission.ChaosWalker }; }

    [Fact]
    public void SideMissionStartAndCancelAreReported()
    {
        MakeMissionScene();

        Assert.True(OSMMissionControl.StartMission(Chaos()));
        OSMMissionControl.CancelMission();

        // The start and the cancel are each reported with mission number 1, and the Canceled panel
        // is shown.
        Assert.Equal(new[] { "MiniMission 1 START", "MiniMission 1 CANCEL" }, AnalyticsService.Events);
        Assert.True(QuestKosiliCtrl.I.MissionUI.Canceled.gameObject.activeSelf);
    }

    [Fact]
    public void ReportingStopsAtTheFifthSideMissionStart()
    {
        MakeMissionScene();

        for (int i = 0; i < 6; i++)
        {
            OSMMissionControl.StartMission(Chaos());
            OSMMissionControl.CancelMission();
        }
        Engine.Run(2f);

        // Four start-and-cancel pairs make 8 events, and the fifth start makes the ninth; after it
        // the analytics object removes itself, so the fifth cancel and the sixth pair are not
        // reported.
        Assert.Equal(9, AnalyticsService.Events.Count);
        Assert.Equal("MiniMission 5 START", AnalyticsService.Events[8]);
        // The two-second run lets the destruction take effect before the check.
        Assert.Null(UnityEngine.Object.FindObjectOfType<ElterexAnalitics>());
    }

    [Fact]
    public void SideMissionLeftRunningWhenTheGameGoesIsReportedAbandoned()
    {
        MakeMissionScene();
        OSMMissionControl.StartMission(Chaos());

        UnityEngine.Object.Destroy(UnityEngine.Object.FindObjectOfType<ElterexAnalitics>().gameObject);
        // The step lets the destruction happen while the mission is still running; it is reported
        // as ABANDONED, and the later cancel adds no report.
        Engine.Step(0.1f);
        OSMMissionControl.CancelMission();

        Assert.Equal(new[] { "MiniMission 1 START", "MiniMission 1 ABANDONED" }, AnalyticsService.Events);
    }
}
