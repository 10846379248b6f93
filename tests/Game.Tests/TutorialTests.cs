/*
 * Drives the tutorial and story levels through the test engine and checks their events, states and
 * saved data. Each test builds objects while they are inactive, fills private fields with Set, and
 * then switches them on. It then feeds touches, button presses and time steps, and asserts on what
 * the game reports. The tutorial test follows the look, move, door and parking events in order,
 * then presses skip, which loads scene 2 through a registered scene factory. Other tests cover the
 * loaded level's story mission and the ammo given on load, the hallway fight that stops and
 * restarts the city controllers, and the parking and tutorial cover fights. The helpers at the end
 * build the player with joystick and look pad, the route arrow, checkpoints, gunmen and a parking
 * fight.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

/// <summary>
/// The tutorial level (its lessons, route and hand-over to the game level) and a story mission run
/// to its end.
/// </summary>
public class TutorialTests : GameTest
{
    [Fact]
    public void TutorialLessonsAndRouteAdvanceAsThePlayerGoesAndItsEndOpensTheGameLevel()
    {
        // The joystick and look area are handed out so the test can send pointer events to them
        // directly.
        var player = MakeTutorialPlayer(out var joystick, out var lookArea);
        var hints = new[] { new GameObject("LookHint"), new GameObject("MoveHint") };
        var tutor = new GameObject("Tutor");
        // The tutor object stays off while its hint fields are set; TutHandlerScr's Awake is
        // deferred until it is switched on, so it already sees both hints.
        tutor.SetActive(false);
        var handler = tutor.AddComponent<TutHandlerScr>();
        Set(handler, "lookHint", hints[0]);
        Set(handler, "moveHint", hints[1]);
        tutor.SetActive(true);
        // The arrow and pause panel must exist before the route controller is switched on.
        MakeArrow();
        // The player starts at the origin, so the door at z=6 and the parking at z=12 both lie
        // ahead along +z, where the forward push drives him.
        var door = Point("Door", new Vector3(0, 0, 6));
        var parking = Point("Parking", new Vector3(0, 0, 12));
        var route = new GameObject("TutorialMission");
        route.SetActive(false);
        var tutorial = route.AddComponent<TutorialMissionController>();
        Set(tutorial, "points", new[] { door, parking });
        // doorPoint and part2Point are indexes into points: 0 is the door and 1 is the parking.
        Set(tutorial, "doorPoint", 0);
        Set(tutorial, "part2Point", 1);
        route.SetActive(true);
        var skip = new GameObject("Skip").AddComponent<Button>();
        skip.onClick.AddListener(tutorial.SkipLevel);
        // done records the order in which the events fire; whole-sequence asserts fail on any
        // missing, repeated or out-of-order event.
        var done = new List<string>();
        handler.OnLooktutorialComplete += () => done.Add("look");
        handler.OnMovetutorialComplete += () => done.Add("move");
        tutorial.eDoor += () => done.Add("door");
        tutorial.ePart2 += () => done.Add("parking");
        bool fromTutorial = false;
        GameController level = null;
        // The factory runs when scene 2 loads. It captures ChangeTutorialOnGame at that moment,
        // before any GameController exists, and then creates the level's GameController.
        Engine.RegisterScene(2, () =>
        {
            fromTutorial = StaticData.ChangeTutorialOnGame;
            level = new GameObject("GameController").AddComponent<GameController>();
        });
        // One frame lets Start run: the look hint shows, the door point is active and the parking
        // point waits off.
        Engine.Step(Engine.FrameTime);
        Assert.True(hints[0].activeSelf);
        Assert.True(door.gameObject.activeSelf);
        Assert.False(parking.gameObject.activeSelf);

        // Looking around: a finger slides right on the look pad, then back.
        Drag(lookArea, 0.25f * Screen.width);
        // Across both drags the look event must fire exactly once, so the return drag must not
        // raise it again.
        Drag(lookArea, -0.25f * Screen.width);
        // The move hint appears only after the look lesson ends.
        Assert.Equal(new[] { "look" }, done);
        Assert.True(hints[1].activeSelf);

        // Walking: the joystick pushed forward takes the player past the door to the parking.
        joystick.OnPointerDown(new PointerEventData(null) { pointerId = 2, position = new Vector2(100, 100) });
        // The drag goes one joystick Radius straight up from the down point, a full push forward
        // held for the runs that follow.
        joystick.OnDrag(new PointerEventData(null) { pointerId = 2, position = new Vector2(100, 100 + joystick.Radius) });
        // After 2.5 s the player must have passed the door at z=6; the parking point is then
        // switched on and the move hint hidden.
        Engine.Run(2.5f);
        Assert.Equal(new[] { "look", "move", "door" }, done);
        Assert.False(hints[1].activeSelf);
        Assert.True(parking.gameObject.activeSelf);
        // Another 2.5 s carries him through the parking trigger at z=12.
        Engine.Run(2.5f);
        Assert.Equal(new[] { "look", "move", "door", "parking" }, done);
        Assert.True(player.TF.position.z > 12f);

        // Invoking onClick runs SkipLevel just as a tap on the button would.
        skip.onClick.Invoke();
        Engine.Step(Engine.FrameTime);
        Assert.True(fromTutorial);
        // The scene load is logged to AnalyticsService.Events with exactly this string.
        Assert.Contains("SCENE_LOAD:{ Scene_2 } ", AnalyticsService.Events);
        Assert.True(level != null);
        // A second frame lets the new GameController run; by then the hand-over flag has been
        // cleared.
        Engine.Step(Engine.FrameTime);
        // The game level takes the hand-over: the tutorial car keeps its colour there.
        Assert.False(StaticData.ChangeTutorialOnGame);
        Assert.Equal(1f, StaticData.TutorialCarColor.a);
        NoExceptions();
    }

    [Fact]
    public void StoryMissionRunsItsScenesAndFightToTheEndAndIsRecordedComplete()
    {
        // LoadLevel builds the whole game level, which the test reaches through Level and the
        // singletons.
        LoadLevel();
        var ui = QuestKosiliCtrl.I.MissionUI;
        var player = Level.Player;
        // 5.5 s of play lets the incoming call reach the phone screen.
        Engine.Run(5.5f);
        // The player answers Zed's call on the phone screen; the mission starts when the talk ends.
        var phone = UnityEngine.Object.FindObjectOfType<CellarPhoneUI>();
        Assert.Equal("Zed", phone.CallerNameText.text);
        // Button 0 of the phone's buttons answers the call.
        Press(phone.Buttons, 0);
        // Zed's words show in the subtitles on the canvas.
        Engine.Run(1f);
        var subtitles = DialogViewer.I.MiniDialog;
        Assert.True(OnCanvas(subtitles));
        Assert.StartsWith("Zed: ", subtitles.Text.text);
        Engine.Run(5f);
        Assert.True(QuestKosiliCtrl.I.haveMission);
        // Table[1] is the main-tree entry whose state the test follows from Start to the end.
        var info = StaticMissionData.MainTreeMissions.Table[1].Core;
        Assert.Equal(MissionState.Start, info.State);

        // The first scene ends and the hallway fight begins at the cover facing the gunman: a tap
        // on him takes him as the target, and the attack button fires till he falls.
        Engine.Run(10f);
        var gunman = UnityEngine.Object.FindObjectOfType<HWenemy>();
        Assert.True(gunman.gameObject.activeInHierarchy);
        // The player is moved to exactly the quest's StartPoint position, so the compare is exact.
        Assert.Equal(UnityEngine.Object.FindObjectOfType<HWquest>().StartPoint.transform.position, player.TF.position);
        // The tap aims at a point one unit above the gunman's origin, projected to screen space
        // through the free-look camera.
        Vector2 at = FreeLookCam.I.cam.WorldToScreenPoint(gunman.transform.position + Vector3.up);
        // A tap is one frame with a Began touch and one with an Ended touch at the same spot.
        // Clearing the touches afterwards stops it from repeating.
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
        Engine.Step(Engine.FrameTime);
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
        Engine.Step(Engine.FrameTime);
        Input.SetTouches();
        // The tap must have made the gunman's transform the crosshair's TARGET before the attack
        // button is used.
        Assert.Same(gunman.transform, CrshPlayer.Instance.TARGET);
        Press(UIGamePanel.I.AttackButton.Button, 0, 3f);
        Assert.True(gunman.IsDead());
        // The closing scene plays its talk, then the mission ends.
        Engine.Run(12f);
        Assert.Equal(MissionState.Complite, info.State);
        Assert.False(QuestKosiliCtrl.I.haveMission);
        Assert.True(OnCanvas(ui.Completed));
        // Completion is saved in PlayerPrefs under COMPLETE_MISSION2 as the string "1".
        Assert.Equal("1", PlayerPrefs.GetString("COMPLETE_MISSION2"));
        Assert.Contains("CHECKPOINTS:{ Mission_2 - Complete } ", AnalyticsService.Events);
        // The player ends within 0.5 of (30,0,30), and the limousine stands 5 units further along
        // x at (35,0,30).
        Assert.True(Vector3.Distance(player.TF.position, new Vector3(30, 0, 30)) < 0.5f, player.TF.position.ToString());
        // The player is left by the limousine the mission gives.
        var car = GameObject.Find("Limousine(Clone)");
        Assert.Equal(new Vector3(35, 0, 30), car.transform.position);
        NoExceptions();
    }

    [Fact]
    public void TheLevelGivesItsStartingAmmoOnceAndNotOnEachLoad()
    {
        LoadLevel();
        Engine.Run(1f);
        // Clone copies the int array, so the later compare is not made against the same array the
        // reload could change in place.
        var ammo = (int[])StaticData.PD.CountAmmoWeapons.Clone();

        // Reloading scene 2 runs the level's start-up again; the ammo must match the first load,
        // so the starting ammo is not added a second time.
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        Engine.Run(1f);
        Assert.Equal(ammo, StaticData.PD.CountAmmoWeapons);
        NoExceptions();
    }

    [Fact]
    public void TheHallwayFightGivesTheCityBackWhenItIsWon()
    {
        var player = MissionTests.MakePlayer();
        GiveRifle(player);
        StoryTests.MakeBloodPool();
        StoryTests.MakeCutsceneRig();
        // The city controllers are made idle, so only the fight changes their enabled flags and
        // the pedestrians' distance spawning.
        var police = Idle<CopContrlN>("Police");
        var gangs = Idle<BandContrl>("Bandits");
        var traffic = Idle<TStraffSpawnItN>("Traffic");
        var people = Idle<WMetaCtrlN>("Pedestrians");
        // The level's mission-2 hallway, switched on by itself.
        Level.Mission2();
        // The controller is taken out of the Mission2Part1 prefab (inactive children included),
        // unparented and switched on alone.
        var part = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Missions/MissionPrefabs/Mission2/Mission2Part1"));
        var fight = part.GetComponentInChildren<TestHallwayController>(true);
        fight.transform.SetParent(null);
        fight.gameObject.SetActive(true);
        Engine.Run(0.2f);

        fight.StartMission();
        // Starting the fight must switch off the police, gangs and traffic, and stop pedestrian
        // spawning on distance.
        Assert.False(police.enabled || gangs.enabled || traffic.enabled || people.IsSpawningOnDistance);
        // FindObjectOfType finds the hallway gunman, and 150 damage from the player ends the
        // fight. The win must turn every controller back on and let the police add stars again.
        UnityEngine.Object.FindObjectOfType<HWenemy>().selfHealther.TakeDamage(150, false, player.GO);
        Assert.True(police.enabled && police.CanAddStars && gangs.enabled && traffic.enabled && people.IsSpawningOnDistance);
        NoExceptions();
    }

    [Fact]
    public void AHallwayFightWonWhileTheCameraFliesLetsItsNextFightTakeSwipes()
    {
        var player = MissionTests.MakePlayer();
        GiveRifle(player);
        StoryTests.MakeBloodPool();
        StoryTests.MakeCutsceneRig();
        // A linear 0-to-1 curve makes the flying camera's progress even over its flight.
        Set(FlyingCamImproved.I, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        Idle<CopContrlN>("Police");
        Idle<BandContrl>("Bandits");
        player.GO.AddComponent<TargetCrosshair>();
        player.GO.AddComponent<CrshPlayer>();
        // The attack button is rebuilt with one trigger and a ButtonAttack component.
        UIGamePanel.I.AttackButton = Buttons(new GameObject("Attack"), 1).gameObject.AddComponent<ButtonAttack>();
        // The swipe pad's area, wired as the scene does.
        var area = new GameObject("SwipeArea").AddComponent<TouchArea>();
        // Disabling and re-enabling the pad runs its OnDisable and OnEnable with the new
        // TouchAreas array already in place.
        TouchPad.I.enabled = false;
        TouchPad.I.TouchAreas = new[] { area };
        TouchPad.I.enabled = true;
        Level.Mission2();
        var part = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Missions/MissionPrefabs/Mission2/Mission2Part1"));
        var fight = part.GetComponentInChildren<TestHallwayController>(true);
        fight.transform.SetParent(null);
        fight.gameObject.SetActive(true);
        // Missions[0] is the hallway quest whose current cover the test follows.
        var quest = fight.Missions[0];
        // A free cover right of the start one, with a point that the camera flies to.
        var right = Make<CoverPoint>("RightCover", c => c.CameraPointTransform = At("RightCam", new Vector3(3, 2, -4)));
        right.transform.position = quest.StartPoint.transform.position + new Vector3(3, 0, 0);
        quest.StartPoint.RightNode = right;
        Engine.Run(0.2f);

        // The fight is won while the camera flies to the right cover; then it is fought again.
        fight.StartMission();
        // After 1 s the player is at the start cover, ready for a swipe.
        Engine.Run(1f);
        SwipeRight(area);
        Assert.Same(right, quest.CurrentCoverPoint);
        // The swipe has just started the camera's flight to the right cover, and the gunman is
        // killed before that flight ends.
        UnityEngine.Object.FindObjectOfType<HWenemy>().selfHealther.TakeDamage(150, false, player.GO);
        // Setting AVAILABLE lets StartMission run the same quest again.
        quest.MissionState = HallwayMissionState.AVAILABLE;
        fight.StartMission();
        Engine.Run(1f);
        // The second start must put the player back at StartPoint, and a swipe must still move him
        // right. The earlier mid-flight win must not leave swipes blocked.
        Assert.Same(quest.StartPoint, quest.CurrentCoverPoint);
        SwipeRight(area);
        Assert.Same(right, quest.CurrentCoverPoint);
        NoExceptions();
    }

    [Fact]
    public void TheParkingFightsEndStartsTheFinalCutscene()
    {
        var player = MakeTutorialPlayer(out _, out _);
        StoryTests.MakeCutsceneRig();
        var parking = new GameObject("ParkingFight");
        parking.SetActive(false);
        var fight = parking.AddComponent<CoverSysScr>();
        // Setting parkingCover ties the tutor handler to this cover system's combat end.
        Make<TutHandlerScr>("Tutor", h => Set(h, "parkingCover", fight));
        var end = Make<CtSc_3>("FinalCutscene", c =>
        {
            // Every cutscene point is the same Place at (0,0,5), so the cutscene has all its
            // targets.
            c.camPos1 = c.playerPos1 = c.ZedPos = c.LookAtZed = At("Place", new Vector3(0, 0, 5));
            c.mCam = At("CutsceneCam", Vector3.zero);
            c.TPCam = FreeLookCam.I.transform;
            c.jakeCS = new GameObject("Jake");
            c.bagCS = new GameObject("Bag");
            c.playerGO = player.GO;
            c.Zed = MissionTests.MakeCharacter("Zed", Vector3.zero).GetComponent<ImprovedAICharacterControl>();
        });
        // endScene makes the route controller own the final cutscene.
        Make<TutorialMissionController>("TutorialMission", t => Set(t, "endScene", end));
        Engine.Step(Engine.FrameTime);

        // The parking fight ends as its cover system tells it, after the last line falls.
        ((UnityEngine.Events.UnityAction)FieldOf(fight, "OnCombatEnd").GetValue(fight))();
        Assert.True(end.jakeCS.activeSelf);
        Assert.False(player.GO.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void TheParkingFightWithoutAShootButtonStartsAtItsGivenCover()
    {
        var player = MakeTutorialPlayer(out _, out _);
        // The fight starts at cover index 1 of its three covers.
        var fight = MakeParkingFight(player, 1);
        // 0.3 s after the player is moved into the fight's trigger, combat must have begun at
        // cover 1.
        Engine.Run(0.3f);

        Assert.True(fight.IsInCombat());
        Assert.Equal(1, fight.GetCoverIndex());
        NoExceptions();
    }

    [Fact]
    public void TheParkingTapHintStaysUpTillAnEnemyIsChosen()
    {
        var player = MakeTutorialPlayer(out _, out _);
        var fight = MakeParkingFight(player, 1);
        var hints = Make<Tutor2ndPartGraphicsController>("Hints", h =>
        {
            // Each named field gets a plain GameObject, so the hints controller has every object
            // it switches.
            foreach (var f in new[] { "textForMovement", "textForShooting", "tapText", "shootText", "moveText", "moveLeftImg", "moveRightImg", "shootLeftImg", "shootRightImg", "shootUpImg" })
                Set(h, f, new GameObject(f));
            h.CS2 = fight;
            h.scripted = true;
        });
        hints.enabled = true;
        Engine.Run(0.5f);

        // Half a second in, the first enemy of the first line is highlighted and the tap hint is
        // still shown, because no enemy has been chosen.
        Assert.True(fight.combatLines[0].lineEnemies[0].highlighted);
        Assert.True(hints.tapText.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void TheTutorialFightEndsWhenItsSecondLineFalls()
    {
        var player = MakeTutorialPlayer(out _, out _);
        player.GO.AddComponent<Animator>();
        player.GO.AddComponent<CoverCombatMainCharController>();
        MakeArrow();
        // The route controller exists but is disabled, so it takes no part in the fight.
        new GameObject("TutorialMission").AddComponent<TutorialMissionController>().enabled = false;
        new GameObject("Images").AddComponent<ImgViewScr>();
        StoryTests.MakeBloodPool();
        var handler = Make<TutHandlerScr>("Tutor");
        // Two gunmen, at z=20 and z=30, one for each combat line.
        var cops = new[] { Cop("Cop1", new Vector3(0, 0, 20)), Cop("Cop2", new Vector3(0, 0, 30)) };
        var shoot = new GameObject("Shoot");
        shoot.SetActive(false);
        shoot.AddComponent<EventTrigger>();
        shoot.AddComponent<AnimationsInCanvas>();
        var fight = Make<TutorialCoverSystem>("TutorialFight", f =>
        {
            f.player = player.GO;
            f.handler = handler;
            f.tpad = new GameObject("CoverPad").AddComponent<CoverControlTouchPad>();
            f.targeter = Idle<TargeterController>("Targeter");
            f.MoveToLeftShelvingTutor = new GameObject("SwipeLeft");
            f.ShootButton = shoot;
            f.ButtonFireText = new GameObject("FireText").AddComponent<Text>();
            // Two lines, each with one cover (the gunman's own) and one enemy.
            f.combatLines = new TutorialCoverSystem.CoverLine[2];
            for (int i = 0; i < 2; i++)
                f.combatLines[i] = new TutorialCoverSystem.CoverLine { linePoints = new[] { cops[i].coverPos.GetComponent<CoverPoint>() }, lineEnemies = new[] { cops[i] } };
        });
        int ended = 0;
        // ended counts OnCombatEnd calls, so both a missing end and a repeated end fail.
        fight.OnCombatEnd += () => ended++;
        foreach (var cop in cops)
        {
            // coverSystem is set while each gunman is still off, so it is in place when his object
            // is switched on.
            cop.coverSystem = fight;
            cop.gameObject.SetActive(true);
        }
        Engine.Step(Engine.FrameTime);

        foreach (var cop in cops)
        {
            // 200 damage to each gunman in turn, with a frame after each so every fall is handled.
            // The end must fire once, after the second line.
            cop.GetComponent<HealScr>().TakeDamage(200);
            Engine.Step(Engine.FrameTime);
        }
        Assert.Equal(1, ended);
        NoExceptions();
    }

    // ---- scene parts ----

    /// <summary>A controller of the city, awake but idle: its object is off, so it runs no frames.</summary>
    static T Idle<T>(string name) where T : Behaviour
    {
        // The component is added while its object is still active, so its Awake runs before the
        // object is switched off.
        var controller = new GameObject(name).AddComponent<T>();
        controller.gameObject.SetActive(false);
        return controller;
    }

    /// <summary>The player's fists and weapons: a rifle, which the fight takes up.</summary>
    static void GiveRifle(CharAbout player)
    {
        // Level.Gun adds the M16 to the player's weapon data.
        Level.Gun(player.GO.AddComponent<WeapDatN>(), WeaponsKinds.RifleM16);
        player.WeaponControl = player.GO.AddComponent<WeapScrN>();
        player.DamagerControl = player.GO.AddComponent<DmgScr>();
    }

    /// <summary>The player, the joystick and the free-look camera with its look pad.</summary>
    static CharAbout MakeTutorialPlayer(out MobileJoystick joystick, out TouchArea lookArea)
    {
        var go = new GameObject("Player");
        // The player stays off while his components are added, so their Awake calls run together
        // once all are present.
        go.SetActive(false);
        go.tag = "Player";
        var player = go.AddComponent<CharAbout>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<HealScr>();
        go.AddComponent<ImprovedAICharacterControl>().Agent = go.AddComponent<NavMeshAgent>();
        go.SetActive(true);
        // PlCtrl drives this player.
        new GameObject("PlayerControl").AddComponent<PlCtrl>().PlayerTarget = player;
        joystick = new GameObject("Joystick").AddComponent<MobileJoystick>();

        var pad = new GameObject("LookPad");
        // The pad and the rig stay off until the camera's private TPad is set.
        pad.SetActive(false);
        lookArea = MissionTests.Child<TouchArea>(pad, "Area");
        var rig = new GameObject("CameraRig");
        rig.SetActive(false);
        var pivot = new GameObject("Pivot");
        pivot.transform.SetParent(rig.transform, false);
        MissionTests.Child<Camera>(pivot, "Camera");
        var cam = rig.AddComponent<FreeLookCam>();
        cam.Smooth = false;
        Set(cam, "TPad", pad.AddComponent<TouchPad>());
        // The pad is switched on before the rig, so TouchPad's Awake and OnEnable run before
        // FreeLookCam's.
        pad.SetActive(true);
        rig.SetActive(true);
        return player;
    }

    /// <summary>The tutorial's parking fight, 5 m ahead of the player, who then walks into it: one
    /// line of three covers far ahead, an enemy at each, and no shoot button; the player starts at
    /// cover start.</summary>
    static CoverSysScr MakeParkingFight(CharAbout player, int start)
    {
        player.GO.AddComponent<CoverCombatMainCharController>();
        MakeArrow();
        new GameObject("TutorialMission").AddComponent<TutorialMissionController>().enabled = false;
        var go = new GameObject("ParkingFight");
        go.SetActive(false);
        // The fight's trigger box sits 5 units ahead of the player along z.
        go.transform.position = player.TF.position + new Vector3(0, 0, 5);
        go.AddComponent<BoxCollider>().isTrigger = true;
        var fight = go.AddComponent<CoverSysScr>();
        fight.player = player.GO;
        fight.TPCam = new GameObject("CombatCam").AddComponent<Camera>();
        fight.tpad = new GameObject("CoverPad").AddComponent<CoverControlTouchPad>();
        fight.joystick = new GameObject("Joystick");
        fight.lookTpad = new GameObject("LookPad");
        fight.targeter = Idle<TargeterController>("Targeter");
        fight.defaultStartingPointIndex = start;
        // One line of three covers with an enemy slot for each.
        var line = new CoverSysScr.CoverLine { linePoints = new CoverPoint[3], lineEnemies = new EnStrangerScr[3] };
        for (int i = 0; i < 3; i++)
        {
            // The covers stand at x = 0, 2 and 4, at z=100, far from the player.
            line.linePoints[i] = At("Cover" + i, new Vector3(i * 2f, 0, 100)).gameObject.AddComponent<CoverPoint>();
            var enemy = new GameObject("Enemy" + i);
            // The enemies stay inactive and are never switched on here.
            enemy.SetActive(false);
            line.lineEnemies[i] = enemy.AddComponent<EnStrangerScr>();
        }
        fight.combatLines = new[] { line };
        go.SetActive(true);
        // One frame with the fight set up, then the player is placed inside its trigger.
        Engine.Step(Engine.FrameTime);
        player.TF.position = go.transform.position;
        return fight;
    }

    /// <summary>A tutorial gunman at his cover, with his gun and marker, off until his fight is set.</summary>
    static TutorialEnemyDude Cop(string name, Vector3 at)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.transform.position = at;
        go.AddComponent<HealScr>();
        go.AddComponent<Animator>();
        var gun = Child(go, "Gun");
        gun.AddComponent<AudioSource>();
        gun.AddComponent<GunfireScrN>();
        var cop = go.AddComponent<TutorialEnemyDude>();
        // The cover point is made at the gunman's own position.
        cop.coverPos = At(name + "Cover", at).gameObject.AddComponent<CoverPoint>().transform;
        cop.selfTargetMarker = new GameObject(name + "Marker");
        return cop;
    }

    /// <summary>A quick swipe of a finger to the right across the area.</summary>
    static void SwipeRight(TouchArea area)
    {
        // Down at x=100 and up at x=400 on the same row: 300 px to the right, with no frame in
        // between.
        area.OnPointerDown(new PointerEventData(null) { pointerId = 1, position = new Vector2(100f, 300f) });
        area.OnPointerUp(new PointerEventData(null) { pointerId = 1, position = new Vector2(400f, 300f) });
    }

    /// <summary>A finger goes down on the area, slides dx pixels over a few frames and lifts.</summary>
    internal static void Drag(TouchArea area, float dx)
    {
        // The drag starts at the horizontal centre of the screen, 300 px up.
        var start = new Vector2(Screen.width / 2f, 300f);
        area.OnPointerDown(new PointerEventData(null) { pointerId = 1, position = start });
        // Five frames each add a fifth of dx. With dx = 0.25 * Screen.width on a 1280-px screen,
        // that is 320 px in steps of 64 px.
        for (int i = 1; i <= 5; i++)
        {
            Input.SetTouches(new Touch { fingerId = 1, position = start + new Vector2(dx * i / 5f, 0f) });
            Engine.Step(Engine.FrameTime);
        }
        // The finger lifts at the end point, the touches are cleared, and one more frame runs with
        // no touch.
        area.OnPointerUp(new PointerEventData(null) { pointerId = 1, position = start + new Vector2(dx, 0f) });
        Input.SetTouches();
        Engine.Step(Engine.FrameTime);
    }

    /// <summary>The route's arrow over the next point, with its pool and the pause panel it hides with.</summary>
    static void MakeArrow()
    {
        new GameObject("PausePanel").AddComponent<UIPausePanel>();
        var arrow = new GameObject("CheckPointArrow");
        arrow.AddComponent<RectTransform>();
        // Code that loads "Game/CheckPointArrow" gets this RectTransform object as the prefab.
        Engine.RegisterPrefab("Game/CheckPointArrow", arrow);
        var go = new GameObject("Arrows");
        go.SetActive(false);
        // ParentArrows is set while the Arrows object is off.
        Set(go.AddComponent<MiniPullCheckArrow>(), "ParentArrows", MissionTests.Child<RectTransform>(go, "Parent"));
        go.AddComponent<CheckPointArrow>();
        go.SetActive(true);
    }

    /// <summary>
    /// A trigger box with TutorChkPos, which the player reaches by walking into it.
    /// </summary>
    static TutorChkPos Point(string name, Vector3 at)
    {
        var go = new GameObject(name);
        go.transform.position = at;
        go.AddComponent<BoxCollider>().isTrigger = true;
        return go.AddComponent<TutorChkPos>();
    }
}
