/*
 * Tests the story systems: dialogs with timed subtitles and voices, phone calls from a queue of
 * callers, a scripted cutscene and its camera, the hallway shootout mission, and starting mission
 * 2 from a call. Scenes come from MissionTests' player and mission builders and from the helpers
 * at the end here, which mostly build an object inactive, fill in its fields and then activate it.
 * Voice clips are registered with fixed lengths, so tests can run the engine for set spans and
 * check what shows before and after each clip ends.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests : GameTest
{
    [Fact]
    public void DialogShowsSubtitlesInTurnAndPlaysEachVoiceOnItsTime()
    {
        MissionTests.MakePlayer();
        MissionTests.MakeMissionScene();
        var viewer = MakeDialogViewer();
        // The first line's voice lasts 1.6 s and the second's 2.0 s, 3.6 s in all.
        var s1 = Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D1_S1", 1.6f);
        var s2 = Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D1_S2", 2.0f);
        bool shown = false, called = false;
        viewer.OnDialogWasShown += () => shown = true;
        // One step runs first, so the new objects have run a frame before the dialog is asked for.
        Engine.Step(0.02f);

        // Dialog 1, part 0 is expected to hold the two lines below, and the callback has to wait
        // until both are done.
        QuestMsgN.PlayDialog(1, 0, () => called = true);
        Engine.Run(0.1f);
        Assert.Equal("Zed: I have a bone to pick with you.", viewer.MiniDialog.Text.text);
        Assert.True(Playing(s1));
        Assert.False(Playing(s2));

        // 0.1 + 1.7 = 1.8 s is past the first clip's 1.6 s, so the second line and its voice are
        // on, but the 3.6 s total is not yet reached.
        Engine.Run(1.7f);
        Assert.Equal("Jack: Okay. On my way!", viewer.MiniDialog.Text.text);
        Assert.True(Playing(s2));
        Assert.False(called);

        // At 3.8 s both clips have ended: the shown event and the callback have fired, and the
        // mini dialog is hidden.
        Engine.Run(2f);
        Assert.True(shown);
        Assert.True(called);
        Assert.False(viewer.MiniDialog.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void PhoneRingsAnsweredCallPlaysDialogThenEnds()
    {
        // Both story missions done: only this call is queued.
        PlayerPrefs.SetString("COMPLETE_MISSION2", "1");
        MissionTests.MakePlayer();
        MissionTests.MakeMissionScene();
        var viewer = MakeDialogViewer();
        var phone = MakePhoneUI();
        // The answered call's dialog voice lasts 3.2 s.
        Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D2_S1", 3.2f);
        bool ended = false;
        // ID 1 and Part 1 pick the dialog whose line is checked after answering; EndTalkingEvent
        // marks the end of the call.
        var caller = new Caller("Boss") { ID = 1, Part = 1, EndTalkingEvent = () => ended = true };
        Engine.Step(0.02f);

        CellarPhCtrlN.I.AddCallerToList(caller);
        // The phone is still quiet 4.5 s after queueing and has rung by 5.5 s.
        Engine.Run(4.5f);
        Assert.False(phone.MobilePhonePanel.activeSelf);
        Engine.Run(1f);
        Assert.True(phone.MobilePhonePanel.activeSelf);
        Assert.Equal("Boss", phone.CallerNameText.text);

        // Button 0 answers the call and closes the phone panel.
        Press(phone.Buttons, 0);
        Assert.False(phone.MobilePhonePanel.activeSelf);
        Engine.Run(0.1f);
        Assert.Equal("Zed: I found that guy, let's take guns and go to him.", viewer.MiniDialog.Text.text);
        // 0.1 + 3.5 = 3.6 s is past the 3.2 s voice, so the talk has ended and the phone
        // controller is no longer in action.
        Engine.Run(3.5f);
        Assert.True(ended);
        Assert.False(CellarPhCtrlN.I.InAction);
        // The caller is gone: no more rings.
        Engine.Run(35f);
        Assert.False(phone.MobilePhonePanel.activeSelf);
        NoExceptions();
    }

    /// <summary>
    /// Boss, Max and Tony queued; Boss is answered and talks for a while (his dialog takes 3.2 s).
    /// A death passes the current caller's turn on: Max's after the call, Boss's during it.
    /// </summary>
    [Theory]
    [InlineData(3.6f, false, "Max")]
    [InlineData(3.6f, true, "Tony")]
    [InlineData(1f, true, "Max")]
    public void AfterAnAnsweredCallTheNextQueuedCallerRings(float talk, bool dies, string next)
    {
        PlayerPrefs.SetString("COMPLETE_MISSION2", "1");
        MissionTests.MakePlayer();
        MissionTests.MakeMissionScene();
        MakeDialogViewer();
        var phone = MakePhoneUI();
        Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D2_S1", 3.2f);
        Engine.Step(0.02f);
        // The three callers share ID and part, so only their names tell them apart on the phone.
        foreach (var name in new[] { "Boss", "Max", "Tony" })
            CellarPhCtrlN.I.AddCallerToList(new Caller(name) { ID = 1, Part = 1 });
        // By 5.5 s Boss rings, as in the single-caller test, and he is answered.
        Engine.Run(5.5f);
        Press(phone.Buttons, 0);
        // 3.6 s is past the 3.2 s dialog; 1 s falls in the middle of it.
        Engine.Run(talk);

        if (dies)
        {
            // As the game panel does on death, the dialog is hidden.
            DialogViewer.I.Hide();
            GlobalEventInGame.PlayerIsDeath();
            GlobalEventInGame.PlayerRespawn();
        }
        // The next ring is expected between 29 s and 30.5 s after this point.
        Engine.Run(29f);
        Assert.False(phone.MobilePhonePanel.activeSelf);
        Engine.Run(1.5f);
        Assert.True(phone.MobilePhonePanel.activeSelf);
        Assert.Equal(next, phone.CallerNameText.text);
        NoExceptions();
    }

    [Fact]
    public void CutsceneTakesControlRunsItsStepsAndGivesControlBack()
    {
        var player = MissionTests.MakePlayer();
        MissionTests.MakeMissionScene();
        MakeDialogViewer();
        MakeCutsceneRig();
        Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D6_S1", 2.5f);
        var tommy = MissionTests.MakeCharacter("Tommy", new Vector3(0, 0, 5));
        var car = new GameObject("TommyCar").transform;
        // The car place is (20, 0, 20); the two follow legs end at z -2 and z -6, and the player
        // is expected within 1 m of the last one.
        var scene = MakeCutsceneM2_2(new Vector3(20, 0, 20));
        bool ended = false;
        scene.EndCutScene += () => ended = true;
        Engine.Run(0.2f);

        // Starting the scene hides the HUD, makes the player invulnerable, moves the car to the
        // car place and swaps the free look camera for the flying camera.
        scene.MainStart(tommy, player, car);
        Engine.Run(0.2f);
        Assert.False(UIGamePanel.I.gameObject.activeSelf);
        Assert.True(player.LifeControl.isInvulnerable);
        Assert.Equal(new Vector3(20, 0, 20), car.position);
        Assert.True(FlyingCamImproved.I.enabled);
        Assert.False(FreeLookCam.I.enabled);

        // The scene gets 10 s to run through both steps before the end state is checked.
        Engine.Run(10f);
        Assert.True(ended);
        Assert.False(tommy.GO.activeSelf);
        Assert.True(Vector3.Distance(player.TF.position, new Vector3(0, 0, -6)) < 1f, player.TF.position.ToString());
        Assert.True(UIGamePanel.I.gameObject.activeSelf);
        Assert.False(player.LifeControl.isInvulnerable);
        Assert.True(FreeLookCam.I.enabled);
        NoExceptions();
    }

    [Fact]
    public void AShotWithOnlyItsEndCutsThereAndCallsBack()
    {
        MakeCutsceneRig();
        // A shot with only its end point set.
        var shot = new CamMovement { end = At("Cam", new Vector3(0, 3, -5)) };
        bool done = false;

        // The callback is expected to have run before DoMovement returns, with the camera already
        // at the end point.
        shot.DoMovement(() => done = true);
        Assert.True(done);
        Assert.Equal(new Vector3(0, 3, -5), FlyingCamImproved.I.transform.position);
    }

    [Fact]
    public void AFlightAskedForDuringAFasterOneLeavesTheDefaultSpeed()
    {
        MakeCutsceneRig();
        var cam = FlyingCamImproved.I;
        // A linear 0-to-1 curve is written into the camera's _curve field.
        Set(cam, "_curve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
        cam.enabled = true;

        // The first flight is asked for with 2 and the second, 0.1 s into it, with 4; 1.5 s later
        // FlySpeed is expected at 1.
        cam.FlyFromTo(At("Far", new Vector3(0, 0, 10)), 2f);
        Engine.Run(0.1f);
        cam.FlyFromTo(At("Back", Vector3.zero), 4f);
        Engine.Run(1.5f);
        Assert.Equal(1f, cam.FlySpeed);
        NoExceptions();
    }

    [Fact]
    public void HallwayShootoutClearsLineAfterLineThenCompletes()
    {
        var player = MissionTests.MakePlayer();
        MakeBloodPool();
        var hall = new GameObject("Hallway").AddComponent<HWquest>();
        // Two gunmen 10 m apart, each alone on his own cover line.
        var first = MakeHallwayEnemy(new Vector3(0, 0, 10));
        var second = MakeHallwayEnemy(new Vector3(0, 0, 20));
        hall.Lines = new[] { Line(first), Line(second) };
        bool done = false;
        hall.MissionCompleteEvent += () => done = true;
        Engine.Run(0.2f);

        // Activating the lines switches both gunmen on, since they are built inactive, and sets
        // the state to PROCESS.
        hall.ActivateMobsAndLines();
        Assert.Equal(HallwayMissionState.PROCESS, hall.MissionState);
        Assert.True(first.gameObject.activeSelf && second.gameObject.activeSelf);

        // 150 damage kills a gunman; 1.5 s is run so the death is handled, and one cleared line
        // does not complete the mission.
        first.selfHealther.TakeDamage(150, false, player.GO);
        Engine.Run(1.5f);
        Assert.True(first.IsDead());
        Assert.False(done);

        second.selfHealther.TakeDamage(150, false, player.GO);
        // Killing the last gunman completes the mission at once, with no engine run in between,
        // and switches him off.
        Assert.True(done);
        Assert.Equal(HallwayMissionState.COMPLETE, hall.MissionState);
        Assert.False(second.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void StoryMissionStartsFromTheCallWithItsFirstPartFromTheTree()
    {
        var player = MissionTests.MakePlayer();
        MakeDialogViewer();
        var phone = MakePhoneUI();
        MakeCutsceneRig();
        Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D1_S1", 1.6f);
        Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D1_S2", 2.0f);
        Voice("Missions/MissionSounds/ENG/M_2/ENG_M2_D6_S1", 2.5f);
        Level.Mission2();

        var ui = MissionTests.MakeMissionScene();
        // The quest controller is given the resource path of mission 2.
        QuestKosiliCtrl.I.Mission2 = "Missions/Mission2";
        // By 5.5 s the call from Zed rings, and no mission is running yet.
        Engine.Run(5.5f);
        Assert.Equal("Zed", phone.CallerNameText.text);
        Assert.False(QuestKosiliCtrl.I.haveMission);

        Press(phone.Buttons, 0);
        // 4 s covers both dialog voices, 1.6 + 2.0 = 3.6 s, after which the mission is expected to
        // have started.
        Engine.Run(4f);
        Assert.True(QuestKosiliCtrl.I.haveMission);
        Assert.Equal(MissionState.Start, StaticMissionData.MainTreeMissions.Table[1].Core.State);
        // Single throws unless exactly one active Quest2part3 exists.
        var running = UnityEngine.Object.FindObjectsOfType<Quest2part3>().Single(q => q.gameObject.activeInHierarchy);
        Assert.True(running.CutScene1.gameObject.activeSelf);
        Assert.False(UIGamePanel.I.gameObject.activeSelf);
        Assert.False(ui.Completed.gameObject.activeSelf);
        NoExceptions();
    }

    // ---- scene parts ----

    internal static void MakeBloodPool()
    {
        // Built inactive, so Unity defers the pool's Awake until HitPrefabs and BloodPrefab are
        // set.
        var go = new GameObject("Pool");
        go.SetActive(false);
        var pool = go.AddComponent<BullHitCtrlPool>();
        pool.HitPrefabs = new GameObject[0];
        var blood = new GameObject("Blood");
        blood.AddComponent<ParticleSystem>();
        pool.BloodPrefab = blood;
        go.SetActive(true);
    }

    internal static NewCoverLine Line(HWenemy enemy)
    {
        // A line holding the one enemy and his cover point.
        return new NewCoverLine { EnemiesInLine = new[] { enemy }, LinePoints = new[] { enemy.coverPoint } };
    }

    /// <summary>A hallway gunman at his cover point, as the mission's prefab holds him.</summary>
    internal static HWenemy MakeHallwayEnemy(Vector3 at)
    {
        var point = new GameObject("Cover").AddComponent<CoverPoint>();
        point.transform.position = at;
        var go = new GameObject("Gunman");
        // Left inactive; in the test the hallway quest switches the gunman on.
        go.SetActive(false);
        go.transform.position = at;
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Animator>();
        var health = go.AddComponent<HealScr>();
        go.AddComponent<EnemyHallwayAnimator>();
        // Adds a child named Gun with a GunFireReworkN.
        MissionTests.Child<GunFireReworkN>(go, "Gun");
        var enemy = go.AddComponent<HWenemy>();
        enemy.coverPoint = point;
        enemy.selfHealther = health;
        return enemy;
    }


    /// <summary>The cutscene camera, the black screen and the HUD that a cutscene hides.</summary>
    internal static void MakeCutsceneRig()
    {
        var fly = new GameObject("FlyingCam");
        // Inactive while the pivot and cam fields are written, so the component wakes with them
        // set.
        fly.SetActive(false);
        var pivot = new GameObject("Pivot").transform;
        pivot.SetParent(fly.transform);
        var cam = new GameObject("Cam");
        cam.AddComponent<Camera>();
        cam.transform.SetParent(pivot);
        var flying = fly.AddComponent<FlyingCamImproved>();
        Set(flying, "pivot", pivot);
        Set(flying, "cam", cam.transform);
        fly.SetActive(true);
        // The flying camera starts off; the cutscene test expects it on once a cutscene starts.
        flying.enabled = false;

        var black = new GameObject("Black");
        black.SetActive(false);
        black.AddComponent<BlackColScr>().Image = MissionTests.Child<Image>(black, "Image");
        black.SetActive(true);

        // The HUD's own buttons are not part of these scenes: its Start is kept from running.
        var hud = new GameObject("HUD").AddComponent<UIGamePanel>();
        hud.enabled = false;
    }

    /// <summary>Mission 2's chase-end scene: Tommy runs off, the player follows in two legs.</summary>
    static CutSceneM2_2 MakeCutsceneM2_2(Vector3 carPlace)
    {
        var go = new GameObject("CutScene1");
        go.SetActive(false);
        var scene = go.AddComponent<CutSceneM2_2>();
        // Two steps with lengths 3 and 1, each with a camera move; Tommy runs to his door, and the
        // follow movements take two legs.
        scene.stepLength = new[] { 3, 1 };
        scene.camMoves = new[] { new CamMovement { end = At("Cam1", new Vector3(0, 3, -5)) }, new CamMovement { end = At("Cam2", new Vector3(0, 3, 5)) } };
        scene.movements = new[]
        {
            new CutsceneCharMovememnts { movements = new[] { new CharMovement { end = At("TommyDoor", new Vector3(0, 0, 8)), movementType = MovementType.Run } } },
            new CutsceneCharMovememnts { movements = new[] { new CharMovement { end = At("Follow1", new Vector3(0, 0, -2)) }, new CharMovement { end = At("Follow2", new Vector3(0, 0, -6)) } } },
        };
        // The tCP field holds where the car is placed.
        Set(scene, "tCP", At("CarPlace", carPlace));
        return scene;
    }


    internal static DialogViewer MakeDialogViewer()
    {
        var go = new GameObject("Dialogs");
        // The viewer's object stays inactive until both dialog panels are attached.
        go.SetActive(false);
        var viewer = go.AddComponent<DialogViewer>();
        viewer.MiniDialog = MissionTests.Child<UIPanelMiniDialog>(go, "Mini");
        viewer.MiniDialog.Text = MissionTests.Child<Text>(viewer.MiniDialog.gameObject, "Text");
        var macro = MissionTests.Child<UIPanelMacroDialog>(go, "Macro");
        macro.gameObject.SetActive(false);
        macro.Text = MissionTests.Child<Text>(macro.gameObject, "Text");
        macro.Icon = MissionTests.Child<Image>(macro.gameObject, "Icon");
        // The macro dialog's skip is a single touch button.
        macro.SkipButton = TriggerButtons(macro.gameObject, 1);
        macro.gameObject.SetActive(true);
        viewer.MacroDialog = macro;
        go.SetActive(true);
        return viewer;
    }

    static CellarPhoneUI MakePhoneUI()
    {
        var go = new GameObject("PhoneUI");
        go.SetActive(false);
        var ui = go.AddComponent<CellarPhoneUI>();
        ui.MobilePhonePanel = new GameObject("Panel");
        ui.MobilePhonePanel.transform.SetParent(go.transform);
        ui.CallerNameText = MissionTests.Child<Text>(ui.MobilePhonePanel, "Name");
        // Two phone buttons; the tests press index 0 to answer.
        ui.Buttons = TriggerButtons(ui.MobilePhonePanel, 2);
        go.SetActive(true);
        return ui;
    }

    /// <summary>Buttons held down and released by touch (UIPointerDownUpElements).</summary>
    static UIPointerDownUpElements TriggerButtons(GameObject parent, int count)
    {
        var go = new GameObject("Buttons");
        go.SetActive(false);
        go.transform.SetParent(parent.transform);
        var b = go.AddComponent<UIPointerDownUpElements>();
        // One child Image per trigger; Visuals is left as an empty array.
        b.Triggers = Enumerable.Range(0, count).Select(i => MissionTests.Child<Image>(go, "Button" + i)).ToArray();
        b.Visuals = new Image[0];
        go.SetActive(true);
        return b;
    }

    internal static AudioClip Voice(string path, float length)
    {
        // The loaded clip gets the given length and is registered under its path, so the dialog
        // timing in the tests follows these lengths.
        var clip = Resources.Load<AudioClip>(path);
        clip.length = length;
        Engine.RegisterAsset(path, clip);
        return clip;
    }

    static bool Playing(AudioClip clip)
    {
        // True if any AudioSource in the scene has this clip and is playing.
        return UnityEngine.Object.FindObjectsOfType<AudioSource>().Any(s => s.clip == clip && s.isPlaying);
    }
}
