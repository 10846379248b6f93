/*
 * Runs the side-mission flow in simulated time and checks its results. A giver with a trigger
 * collider starts its mission when the player stands in it. Kills, damage, timers, a car delivered
 * to a base or checkpoints passed in order then end the mission. Each test checks the result
 * panels, the giver's state and the player's money. Scenes come from the static helpers at the
 * bottom, which often build objects inactive, fill their fields and only then activate them, so
 * the components start up with the fields already set. Time advances only through Engine.Run or
 * Engine.Step, so each assertion depends on how many simulated seconds came before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using OSM;

public class MissionTests : GameTest
{
    [Fact]
    public void SideMissionFromGiverPaysRewardWhenKillsReachTarget()
    {
        // Unlike the other tests, this one loads the full level, so the player, the mission UI and
        // the task card come from the level instead of from the helpers below.
        LoadLevel();
        var player = Level.Player;
        var ui = QuestKosiliCtrl.I.MissionUI;
        var card = Object.FindObjectOfType<TasksPanelUI>().Panel;
        // The giver needs two kills and pays 500 coins; the two people stand 20 m and more away
        // from it.
        var giver = MakeGiver(new Vector3(10, 0, 0), TypeOSMMission.KillingPeople, 2, 500);
        var a = MakePerson(new Vector3(30, 0, 0));
        var b = MakePerson(new Vector3(32, 0, 0));
        Engine.Run(0.5f);
        // The money baseline is read after the scene has started, so the later check is exactly
        // the baseline plus the reward.
        int money = PlCtrl.I.ControlMoney.Money;

        // Putting the player on the giver's position puts him inside its trigger box; after half a
        // second the giver is Busy and a mission runs.
        player.TF.position = giver.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(OSMQuestGiverState.Busy, giver.Info.State);
        Assert.True(QuestKosiliCtrl.I.haveMission);

        // One kill of the two needed shows 50% on the card, and about two seconds into the
        // 60-second limit set by MakeGiver the timer reads 00:58.
        a.TakeDamage(200, false, player.GO);
        Engine.Run(2f);
        Assert.True(OnCanvas(card));
        Assert.Equal("50%", card.PercentProgress.text);
        Assert.Equal("00:58", card.Timer.text);
        // A pause hides the game panel; back in the game, the card is there again.
        Press(UIGamePanel.I.ButtonMiniMap, 0);
        // The Resume button is found by its name among the buttons under the pause info panel, and
        // its click handlers are invoked directly.
        UIGamePanel.I.InfoGame.GetComponentsInChildren<Button>().First(x => x.name == "Resume").onClick.Invoke();
        Assert.True(card.gameObject.activeInHierarchy);
        // The second kill reaches the target of 2, so the mission completes within the next half
        // second.
        b.TakeDamage(200, false, player.GO);
        Engine.Run(0.5f);

        // Completion pays the 500 coins, shows them on the completed panel, clears haveMission,
        // makes the giver Ready again and hides the task card.
        Assert.Equal(money + 500, PlCtrl.I.ControlMoney.Money);
        Assert.True(OnCanvas(ui.Completed));
        Assert.Equal("500", ui.Completed.RewardCoinsText.text);
        Assert.False(QuestKosiliCtrl.I.haveMission);
        Assert.Equal(OSMQuestGiverState.Ready, giver.Info.State);
        Assert.False(card.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void ALevelRestartedDuringASideMissionCanStartOneAgain()
    {
        // The lambda reassigns this variable each time scene 2 loads, so after the reload it
        // refers to the new giver and not to the destroyed one.
        OSMQuestGiver giver = null;
        // The builder registered here runs on every load of scene index 2, so both loads get a
        // fresh player, mission scene and giver.
        Engine.RegisterScene(2, () =>
        {
            MakePlayer();
            MakeMissionScene();
            // The player from MakePlayer and this giver both stand at the origin, so the player is
            // inside the trigger from the start and the mission begins without any movement.
            giver = MakeGiver(Vector3.zero, TypeOSMMission.ChaosWalker, 0, 100);
        });
        SceneManager.LoadScene(2);
        Engine.Run(0.5f);
        Assert.Equal(OSMMissionState.Start, giver.Info.Mission.State);

        // The restart reloads the level while the mission runs; the new giver's mission starts.
        SceneManager.LoadScene(2);
        Engine.Run(0.5f);
        // This checks the giver built by the second load: its mission must start even though the
        // first load's mission was still running when the scene was replaced.
        Assert.Equal(OSMMissionState.Start, giver.Info.Mission.State);
        NoExceptions();
    }

    [Fact]
    public void SideMissionFailsWhenTimeRunsOutAndPaysNothing()
    {
        MakePlayer();
        var ui = MakeMissionScene();
        var giver = MakeGiver(Vector3.zero, TypeOSMMission.KillingPeople, 2, 500);
        // The limit is cut from the 60 s set by MakeGiver to 3 s before the first run, which is
        // when the mission starts.
        giver.Info.Mission.TimeLimit = 3;
        Engine.Run(0.5f);
        int money = PlCtrl.I.ControlMoney.Money;
        // Half a second plus three seconds takes the mission past its 3-second limit with no kills
        // made, so it fails.
        Engine.Run(3f);
        Assert.Equal(OSMMissionState.Fail, giver.Info.Mission.State);
        Assert.True(ui.Failed.gameObject.activeSelf);
        // A failed mission leaves the money exactly at the baseline.
        Assert.Equal(money, PlCtrl.I.ControlMoney.Money);
        // The result panel hides itself after five seconds.
        Engine.Run(5.5f);
        // The extra half second over the five-second hide delay leaves a margin for frame timing.
        Assert.False(ui.Failed.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void ChaosMissionIsWonBySurvivingTheTime()
    {
        MakePlayer();
        MakeMissionScene();
        // A ChaosWalker mission gets a target of 0: nothing has to be counted, and it is won once
        // its time has passed.
        var giver = MakeGiver(Vector3.zero, TypeOSMMission.ChaosWalker, 0, 300);
        giver.Info.Mission.TimeLimit = 2;
        Engine.Run(0.5f);
        int money = PlCtrl.I.ControlMoney.Money;
        // 2.5 s is past the 2-second limit, and this time the mission completes and pays the 300
        // coins.
        Engine.Run(2.5f);
        Assert.Equal(OSMMissionState.Complete, giver.Info.Mission.State);
        Assert.Equal(money + 300, PlCtrl.I.ControlMoney.Money);
        NoExceptions();
    }

    [Fact]
    public void RampageCountsWholeDamageToPeopleAndCars()
    {
        MakePlayer();
        MakeMissionScene();
        // Rampage needs 50 points of damage; the car is created at the origin with no other setup.
        var giver = MakeGiver(Vector3.zero, TypeOSMMission.Rampage, 50, 100);
        var person = MakePerson(new Vector3(20, 0, 0));
        var car = new GameObject("Car").AddComponent<CrLScrN>();
        Engine.Run(0.5f);
        // The damage calls take effect without any engine step, so the count is checked straight
        // after them.
        person.TakeDamage(30);
        car.SetDamage(19.9f);
        // 30 points to the person plus 19.9 to the car leave the count at 49, not 49.9, one short
        // of the target of 50, so the mission still runs.
        Assert.Equal(49, giver.Info.Mission.CurrentCount);
        Assert.Equal(OSMMissionState.Start, giver.Info.Mission.State);
        // One more point of car damage reaches 50 and completes the mission at once.
        car.SetDamage(1f);
        Assert.Equal(OSMMissionState.Complete, giver.Info.Mission.State);
        NoExceptions();
    }

    [Fact]
    public void SkipOnTheCardCancelsAndPlayerDeathFails()
    {
        var player = MakePlayer();
        var ui = MakeMissionScene();
        var card = MakeCard();
        var giver = MakeGiver(Vector3.zero, TypeOSMMission.KillingPeople, 5, 100);
        Engine.Run(0.5f);
        // Skip on the task card cancels the mission, shows the Canceled panel and frees the giver.
        card.Skip();
        Assert.Equal(OSMMissionState.Cancel, giver.Info.Mission.State);
        Assert.True(ui.Canceled.gameObject.activeSelf);
        Assert.Equal(OSMQuestGiverState.Ready, giver.Info.State);

        // Walking out and back in starts it again; the player's death then fails it.
        player.TF.position = new Vector3(50, 0, 0);
        Engine.Run(0.2f);
        player.TF.position = Vector3.zero;
        Engine.Run(0.2f);
        Assert.Equal(OSMMissionState.Start, giver.Info.Mission.State);
        // 1000 damage kills the player; the Failed panel replaces the Canceled one that was still
        // showing from the skip.
        player.LifeControl.TakeDamage(1000, true);
        Assert.Equal(OSMMissionState.Fail, giver.Info.Mission.State);
        Assert.True(ui.Failed.gameObject.activeSelf);
        Assert.False(ui.Canceled.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void ResultPanelLeavesOtherTimersAlone()
    {
        MakePlayer();
        var ui = MakeMissionScene();
        MakeGiver(Vector3.zero, TypeOSMMission.KillingPeople, 5, 100);
        Engine.Run(0.5f);
        bool fired = false;
        // This unrelated 2-second timer is added before the cancel starts the result panel's own
        // hide delay; it must still fire.
        TimCtrlN.Instance.AddTimer(2f, () => fired = true);
        OSMMissionControl.CancelMission();
        Assert.True(ui.Canceled.gameObject.activeSelf);
        // At 2.5 s the unrelated timer has fired, but the Canceled panel is still showing.
        Engine.Run(2.5f);
        Assert.True(fired);
        // After 5.5 s in total the panel's five-second hide delay has passed as well.
        Engine.Run(3f);
        Assert.False(ui.Canceled.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void QuestPanelCountsDownOnceAfterAPauseOrANewSetup()
    {
        // The panel's sliders and texts are assigned in the setup callback before the component
        // starts.
        var quest = Make<QuestPanN>("Quest", q =>
        {
            q.QuestPanel = new GameObject("QuestPanel");
            q.MissionProgressSlider = Child(q.gameObject, "Progress").AddComponent<Slider>();
            q.MissionTimeSlider = Child(q.gameObject, "Time").AddComponent<Slider>();
            q.MissionProgressText = Child(q.gameObject, "ProgressText").AddComponent<Text>();
            q.MissionTimeText = Child(q.gameObject, "TimeText").AddComponent<Text>();
        });
        // One short step lets the panel start up; disabling and enabling it afterwards must not
        // start a second countdown.
        Engine.Step(0.05f);
        quest.enabled = false;
        quest.enabled = true;
        Engine.Run(5f);
        // A single countdown over 20 s leaves 15/20 = 0.75 after 5 s, while two countdowns running
        // at once would take it to about 0.5; the range accepts only the single one.
        Assert.InRange(quest.MissionTimeSlider.value, 0.7f, 0.8f);

        // Setting the panel up again, with both values 20, must also replace the running countdown
        // and not add a second one.
        quest.SetMissionPanel(20f, 20f);
        Engine.Run(5f);
        Assert.InRange(quest.MissionTimeSlider.value, 0.7f, 0.8f);
    }

    [Fact]
    public void AFiredTimersNumberStopsNoNewerTimer()
    {
        new GameObject("Timers").AddComponent<TimCtrlN>();
        // The first timer fires within the one-second run, so its number belongs to a timer that
        // has already ended.
        int first = TimCtrlN.Instance.AddTimer(0.5f, () => { });
        Engine.Run(1f);
        bool fired = false;
        TimCtrlN.Instance.AddTimer(2f, () => fired = true);
        // Stopping by that old number comes after the 2-second timer was added, and it must leave
        // that newer timer running.
        first = TimCtrlN.Instance.StopTimer(first);
        Engine.Run(2.5f);
        Assert.True(fired);
    }

    [Fact]
    public void GiverRefusesWhileAnotherMissionRuns()
    {
        MakePlayer();
        MakeMissionScene();
        var first = MakeGiver(Vector3.zero, TypeOSMMission.KillingPeople, 5, 100);
        // Both givers stand at the origin with the player, so both are entered at once.
        var second = MakeGiver(Vector3.zero, TypeOSMMission.Rampage, 5, 100);
        Engine.Run(0.5f);
        // Only one of them may become Busy; which one wins is not fixed, so the test picks
        // whichever is Busy.
        Assert.NotEqual(first.Info.State, second.Info.State);
        var running = first.Info.State == OSMQuestGiverState.Busy ? first : second;
        OSMMissionControl.CancelMission();
        Assert.Equal(OSMQuestGiverState.Ready, running.Info.State);
        NoExceptions();
    }

    [Fact]
    public void CarStealIsWonByDrivingTheMarkedCarToTheBaseAndLostWithTheCar()
    {
        // This scene uses the fuller player from PlayerScene, which can walk to a car and get in.
        var player = PlayerScene.Build(0f, out _, out _);
        MakeMissionScene();
        MakeMissionCars();
        TrafficTests.BuildCourse();
        var yard = new GameObject("WaypointsCars");
        // The yard stays inactive while Base and Parking are added as children, so WaypointsCars
        // starts up with both already in place.
        yard.SetActive(false);
        var baseZone = At("Base", new Vector3(0, 0, 60), yard.transform).gameObject;
        // Base is an 8 x 4 x 8 trigger box with a TriggerZone, which the delivered car has to
        // enter.
        baseZone.AddComponent<BoxCollider>().isTrigger = true;
        baseZone.GetComponent<BoxCollider>().size = new Vector3(8, 4, 8);
        baseZone.AddComponent<TriggerZone>();
        var parking = At("Parking", new Vector3(30, 0, 0), yard.transform);
        yard.AddComponent<WaypointsCars>();
        yard.SetActive(true);
        var giver = MakeGiver(new Vector3(-10, 0, 0), TypeOSMMission.CarSteal, 0, 400);
        Engine.Run(0.5f);
        int money = PlCtrl.I.ControlMoney.Money;

        // The mission car appears at Parking, and starting the mission shows the base zone.
        var car = StartAndBoard(player, giver);
        Assert.Equal(parking.position, car.TF.position);
        Assert.True(baseZone.activeSelf);
        // Moving the car onto the base enters the zone; the mission completes, pays 400 coins,
        // puts the player out of the car and destroys the car, which Unity's == then reports as
        // null.
        car.TF.position = baseZone.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(OSMMissionState.Complete, giver.Info.Mission.State);
        Assert.Equal(money + 400, PlCtrl.I.ControlMoney.Money);
        Assert.False(player.GetCarControl.CharInVehicle);
        Assert.True(car == null);

        // The next run is lost once the marked car is wrecked, before it reaches the base.
        car = StartAndBoard(player, giver);
        // 1000 damage wrecks the new marked car before it reaches the base, so this run fails, the
        // money stays at the earlier total and the base zone is hidden.
        car.LifeControlVehicle.SetDamage(1000);
        Engine.Run(0.5f);
        Assert.Equal(OSMMissionState.Fail, giver.Info.Mission.State);
        Assert.Equal(money + 400, PlCtrl.I.ControlMoney.Money);
        Assert.False(baseZone.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void CheckpointRaceIsWonThroughTheCheckpointsInOrderAndLostWithTheCar()
    {
        var player = PlayerScene.Build(0f, out _, out _);
        MakeMissionScene();
        MakeMissionCars();
        var course = TrafficTests.BuildCourse();
        // The first three children of the course's first child serve as the race checkpoints, in
        // order.
        var points = new[] { 0, 1, 2 }.Select(i => course.transform.GetChild(0).GetChild(i)).ToArray();
        var giver = MakeGiver(new Vector3(-10, 0, 0), TypeOSMMission.CheckPoints, 0, 250);
        Engine.Run(0.5f);
        int money = PlCtrl.I.ControlMoney.Money;

        // The car waits on the first checkpoint: getting in passes it and lights the second.
        var car = StartAndBoard(player, giver);
        // Only the next checkpoint is shown: the first is hidden once it has been passed by
        // getting in.
        Assert.False(points[0].gameObject.activeSelf);
        Assert.True(points[1].gameObject.activeSelf);
        // Skipping ahead to the last one counts for nothing.
        car.TF.position = points[2].position;
        Engine.Run(0.3f);
        // Jumping to the third checkpoint while the second is still due leaves the mission
        // running.
        Assert.Equal(OSMMissionState.Start, giver.Info.Mission.State);
        DriveThrough(car, points);
        Assert.Equal(OSMMissionState.Complete, giver.Info.Mission.State);
        Assert.Equal(money + 250, PlCtrl.I.ControlMoney.Money);
        Assert.True(car == null);

        // A run given up, then a race from another giver won, leave the given-up run as it ended.
        StartAndBoard(player, giver);
        OSMMissionControl.CancelMission();
        // The second giver stands 40 m away on z so that the two triggers do not overlap; its
        // reward of 0 keeps the money check below unchanged.
        var other = MakeGiver(new Vector3(-10, 0, 40), TypeOSMMission.CheckPoints, 0, 0);
        DriveThrough(StartAndBoard(player, other), points);
        Assert.Equal(OSMMissionState.Complete, other.Info.Mission.State);
        // Winning the other giver's race must not change the first giver's mission, which stays
        // Cancel.
        Assert.Equal(OSMMissionState.Cancel, giver.Info.Mission.State);

        // The next run is lost with its car.
        car = StartAndBoard(player, giver);
        car.LifeControlVehicle.SetDamage(1000);
        Engine.Run(0.5f);
        Assert.Equal(OSMMissionState.Fail, giver.Info.Mission.State);
        Assert.Equal(money + 250, PlCtrl.I.ControlMoney.Money);
        NoExceptions();
    }

    /// <summary>The car driven up to each checkpoint after the first, in order.</summary>
    static void DriveThrough(AboutCar car, Transform[] points)
    {
        // The loop starts at index 1 because the first checkpoint is passed when the player gets
        // into the car.
        for (int i = 1; i < points.Length; i++)
        {
            // Each checkpoint is first approached from 10 m before it on z and then reached, so
            // the car moves into it instead of already standing on it.
            car.TF.position = points[i].position + new Vector3(0, 0, -10);
            Engine.Run(0.3f);
            car.TF.position = points[i].position;
            Engine.Run(0.3f);
        }
    }

    /// <summary>The player walks into the giver, then up to the mission's marked car, and gets in
    /// with the car button.</summary>
    static AboutCar StartAndBoard(CharAbout player, OSMQuestGiver giver)
    {
        // Placing the player 20 m away first means that moving onto the giver is a new entry into
        // the trigger, even if the previous run ended with him standing there.
        player.TF.position = giver.transform.position + new Vector3(0, 0, -20);
        Engine.Run(0.3f);
        player.TF.position = giver.transform.position;
        Engine.Run(0.5f);
        Assert.Equal(OSMMissionState.Start, giver.Info.Mission.State);
        // The mission's car is found by the single ElterexCarRotate in the scene; Single throws if
        // there is none or more than one.
        var car = Object.FindObjectsOfType<ElterexCarRotate>().Single().GetComponent<AboutCar>();
        // 2.5 m to the car's side is within reach of the car button, which then has two seconds to
        // walk him to the door and seat him.
        player.TF.position = car.TF.position + new Vector3(-2.5f, 0, 0);
        Engine.Run(0.5f);
        UserInterfaceCallback.OnClickButtonCar();
        Engine.Run(2f);
        Assert.True(PlCtrl.I.CarControl.IsPlayerCar(car));
        return car;
    }

    /// <summary>The cars the side missions spawn, their explosion, and the icon that marks theirs.</summary>
    static void MakeMissionCars()
    {
        TrafficTests.CarPrefabs();
        // The explosion and icon prefabs are registered under the paths the spawned cars and their
        // markers load them from.
        Engine.RegisterPrefab("Game/VisualEffects/Explosion", new GameObject("CarExplosion"));
        var icon = new GameObject("Icon");
        icon.AddComponent<IconFollower>();
        Engine.RegisterPrefab("Maps/Icon", icon);
    }

    /// <summary>What the level holds for missions: timers, the mission controller with its
    /// result panels, the phone, and the side missions' countdown.</summary>
    internal static CtrlQuestUIn MakeMissionScene()
    {
        // Timers are created first, before the controllers that add timers to them.
        new GameObject("Timers").AddComponent<TimCtrlN>();
        new GameObject("OSMTime").AddComponent<OSMTimeController>();
        new GameObject("Phone").AddComponent<CellarPhCtrlN>();
        var uiGo = new GameObject("MissionUI");
        // The UI stays inactive until all its result panels and their texts are assigned.
        uiGo.SetActive(false);
        var ui = uiGo.AddComponent<CtrlQuestUIn>();
        ui.Completed = Child<UIMissionCompletedInfo>(uiGo, "Completed");
        ui.Completed.RewardCoinsText = Child<Text>(ui.Completed.gameObject, "Coins");
        ui.Completed.RewardAmmoText = Child<Text>(ui.Completed.gameObject, "Ammo");
        ui.Completed.RewardCoinsImage = Child<Image>(ui.Completed.gameObject, "CoinsIcon");
        ui.Completed.RewardAmmoImage = Child<Image>(ui.Completed.gameObject, "AmmoIcon");
        ui.Failed = Child<UIMissionFailedInfo>(uiGo, "Failed");
        ui.Failed.FailedText = Child<Text>(ui.Failed.gameObject, "Text");
        ui.Canceled = Child<UIMissionCanceledInfo>(uiGo, "Canceled");
        var q = new GameObject("Quests");
        // The quest controller stays inactive until it has its MissionUI; the UI is activated
        // before it.
        q.SetActive(false);
        q.AddComponent<QuestKosiliCtrl>().MissionUI = ui;
        uiGo.SetActive(true);
        q.SetActive(true);
        return ui;
    }

    static MissionTaskPanel MakeCard()
    {
        var go = new GameObject("Tasks");
        go.SetActive(false);
        var card = Child<MissionTaskPanel>(go, "Card");
        // Each of these five text fields is assigned by its name through Set.
        foreach (var n in new[] { "Name", "Description", "Timer", "PercentProgress", "Giver" })
            Set(card, n, Child<Text>(card.gameObject, n));
        card.MissionIcon = Child<Image>(card.gameObject, "Icon");
        // The reward texts are ordered coins first, then ammo.
        card.RewardText = new[] { Child<Text>(card.gameObject, "Coins"), Child<Text>(card.gameObject, "Ammo") };
        card.ProgressCount = Child<Slider>(card.gameObject, "Progress");
        go.AddComponent<TasksPanelUI>().Panel = card;
        go.SetActive(true);
        return card;
    }

    internal static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }

    static OSMQuestGiver MakeGiver(Vector3 at, TypeOSMMission type, int target, int coins)
    {
        var go = new GameObject("Giver");
        go.transform.position = at;
        go.AddComponent<BoxCollider>().isTrigger = true;
        var giver = go.AddComponent<OSMQuestGiver>();
        giver.Info.Mission = new OSMMissionInfo
        {
            Type = type, TypeMissionMod = OSMTypeMissionMod.Limited, TimeLimit = 60, TargetCount = target
        };
        // The first entry of the reward is the coins shown on the completed panel and added to the
        // money; the second is left at 0.
        giver.Info.Mission.Task.Reward = new[] { coins, 0 };
        return giver;
    }

    internal static HealScr MakePerson(Vector3 at)
    {
        var go = new GameObject("Person");
        go.transform.position = at;
        return go.AddComponent<HealScr>();
    }

    /// <summary>A walking character as the level's prefabs hold one.</summary>
    internal static CharAbout MakeCharacter(string name, Vector3 at)
    {
        var go = new GameObject(name);
        // The character stays inactive until all its components are added and the AI has its
        // NavMeshAgent.
        go.SetActive(false);
        go.transform.position = at;
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Animator>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<HealScr>();
        var agent = go.AddComponent<NavMeshAgent>();
        var about = go.AddComponent<CharAbout>();
        go.AddComponent<ImprovedAICharacterControl>().Agent = agent;
        go.SetActive(true);
        return about;
    }

    internal static CharAbout MakePlayer()
    {
        var about = MakeCharacter("Player", Vector3.zero);
        // The Player tag is set before PlCtrl starts.
        about.GO.tag = "Player";
        var pl = new GameObject("PlCtrl");
        // PlCtrl starts only after its PlayerTarget is assigned; the camera rig starts after its
        // touch pad is set, and after PlCtrl.
        pl.SetActive(false);
        pl.AddComponent<PlCtrl>().PlayerTarget = about;
        var joy = new GameObject("Joystick");
        joy.AddComponent<MobileJoystick>();
        var cam = new GameObject("FreeLookCam");
        cam.SetActive(false);
        var pivot = new GameObject("Pivot");
        pivot.transform.SetParent(cam.transform);
        var c = new GameObject("Camera");
        c.AddComponent<Camera>();
        c.transform.SetParent(pivot.transform);
        Set(cam.AddComponent<FreeLookCam>(), "TPad", joy.AddComponent<TouchPad>());
        pl.SetActive(true);
        cam.SetActive(true);
        return about;
    }
}
