/*
 * Tests weapon choice, shooting, the sniper scope and the pause weapon panel on a WeaponScene.
 * WeaponScene puts the player, controller, camera rig, touch pad, game panel and weapon switch
 * buttons under one inactive Scene object. Each test sets ammo in StaticData.PD and adds guns, an
 * enemy or a scope, then calls Start to switch everything on and run one frame. It then presses UI
 * triggers, sets touches and steps time, and checks the weapon in hand, enemy HP, clip and reserve
 * counts, scope cameras, the player's heading and the panel buttons. The last test fires
 * GunfireScrN alone at a box on a given layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static GameTest;

/// <summary>
/// Choosing a weapon and shooting, the sniper scope and zoom, and the weapon rules they rest on.
/// </summary>
public class WeaponTests : GameTest
{
    [Fact]
    public void NextWeaponButtonTakesThePistolAndTheAttackButtonShootsTheEnemy()
    {
        // The pistol's reserve is set before the scene is built, so the weapon data starts from
        // 24.
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 24;
        var s = new WeaponScene(WeaponsKinds.DefaultPistol);
        HealScr enemy = s.Enemy(new Vector3(0f, 0f, 10f));
        s.Start();

        // ChooseButtons trigger 1 moves to the next weapon; from fists that is the pistol.
        Press(s.ChooseButtons, 1);
        Assert.Equal(WeaponsSubTypes.PISTOLS, s.Weapon.CurrentTypeWeapon);

        WeaponScene.Press(s.AttackButton, 0, true);
        Engine.Run(1f);
        // After the release, a second more runs, so no shot may follow the finger going up.
        WeaponScene.Press(s.AttackButton, 0, false);
        Engine.Run(1f);

        // 0.3 s between shots: shots at 0, 0.3, 0.6 and 0.9 s, 20 damage each.
        Assert.Equal(100 - 4 * 20, enemy.HP);
        PropertiesWeapon pistol = s.Gun(WeaponsKinds.DefaultPistol);
        // Both the reserve (24 - 4 = 20) and the clip (12 - 4 = 8) drop by one per shot.
        Assert.Equal(24 - 4, pistol.OverAllAmmo);
        Assert.Equal(12 - 4, pistol.CurCountAmmoInCage);
    }

    [Fact]
    public void SniperRifleInHandOpensTheScopeAndTheSliderZooms()
    {
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.SniperRifle] = 10;
        var s = new WeaponScene(WeaponsKinds.SniperRifle);
        SniperRifleControl sniper = s.Sniper();
        s.Start();

        // The rifle is chosen directly, and one frame lets the scope switch to On.
        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.SNIPER_RIFLES);
        Engine.Step(Engine.FrameTime);
        Assert.Equal(SniperRifleControl.SniperControlState.On, sniper.State);

        // CharButtons trigger 0 puts the scope into Aim.
        Press(s.CharButtons, 0); // the aim button
        Assert.Equal(SniperRifleControl.SniperControlState.Aim, sniper.State);
        Assert.False(sniper.MainCamera.enabled);
        Assert.True(sniper.FirstCamera.enabled);
        Assert.True(sniper.SniperRifleUI.gameObject.activeSelf);

        // The slider at 1 gives a field of view of 20 and a zoom text of "3.0". Leaving the rifle
        // resets the slider to 0 and the text to "1.0".
        sniper.SniperRifleUI.ZoomRifleSlider.value = 1f;
        Assert.Equal(20f, sniper.FirstCamera.fieldOfView, 3);
        Assert.Equal("3.0", sniper.SniperRifleUI.ZoomText.text);

        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.FISTS);
        Engine.Step(Engine.FrameTime);
        Assert.Equal(SniperRifleControl.SniperControlState.Off, sniper.State);
        Assert.True(sniper.MainCamera.enabled);
        Assert.False(sniper.FirstCamera.enabled);
        Assert.False(sniper.SniperRifleUI.gameObject.activeSelf);
        Assert.Equal(0f, sniper.SniperRifleUI.ZoomRifleSlider.value);
        Assert.Equal("1.0", sniper.SniperRifleUI.ZoomText.text);
    }

    [Fact]
    public void PistolFiresItsClipReloadsFromTheReserveAndStopsWhenEmpty()
    {
        // 14 rounds is a full clip of 12 plus 2 in reserve.
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 14;
        var s = new WeaponScene(WeaponsKinds.DefaultPistol);
        HealScr enemy = s.Enemy(new Vector3(0f, 0f, 10f), 1000);
        s.Start();
        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.PISTOLS);

        WeaponScene.Press(s.AttackButton, 0, true);
        Engine.Run(4f);
        // 12 shots of the clip (0 to 3.3 s), then the empty clip reloads for 1.2 s.
        Assert.Equal(1000 - 12 * 20, enemy.HP);
        // By 8 s the last 2 rounds are fired too: 14 shots of 20 take 280 HP.
        Engine.Run(4f);
        Assert.Equal(1000 - 14 * 20, enemy.HP);
        Assert.Equal(0, s.Gun(WeaponsKinds.DefaultPistol).OverAllAmmo);

        // Saving writes the spent reserve, 0, back to the player data.
        StaticData.SavePlayerData();
        Assert.Equal(0, StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol]);
    }

    [Fact]
    public void NextAndPreviousButtonsCycleThroughAvailableWeaponsAndFists()
    {
        var s = new WeaponScene(WeaponsKinds.DefaultPistol, WeaponsKinds.SniperRifle);
        s.Start();

        var seen = new List<WeaponsSubTypes>();
        // Three presses of next and one of previous: fists, then pistol, rifle, fists, and back to
        // the rifle.
        for (int i = 0; i < 3; i++)
        {
            Press(s.ChooseButtons, 1);
            seen.Add(s.Weapon.CurrentTypeWeapon);
        }
        Press(s.ChooseButtons, 0);
        seen.Add(s.Weapon.CurrentTypeWeapon);

        Assert.Equal(new[] { WeaponsSubTypes.PISTOLS, WeaponsSubTypes.SNIPER_RIFLES, WeaponsSubTypes.FISTS, WeaponsSubTypes.SNIPER_RIFLES }, seen);
        // Only the weapon in hand is active.
        Assert.False(s.Gun(WeaponsKinds.DefaultPistol).gameObject.activeSelf);
        Assert.True(s.Gun(WeaponsKinds.SniperRifle).gameObject.activeSelf);
    }

    [Fact]
    public void WithFistsTheAttackButtonPunchesAndWithAGunItOnlyShoots()
    {
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 12;
        var s = new WeaponScene(WeaponsKinds.DefaultPistol);
        s.Start();
        var fists = s.Player.DamagerControl;

        // With fists in hand at start, the attack press turns on FightMode.
        WeaponScene.Press(s.AttackButton, 0, true);
        Assert.True(fists.FightMode);
        WeaponScene.Press(s.AttackButton, 0, false);

        // Fists chosen again while in hand (a cutscene does so), then the pistol.
        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.FISTS);
        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.PISTOLS);
        WeaponScene.Press(s.AttackButton, 0, true);
        // Once the pistol is in hand, the attack press must not turn on FightMode, even after
        // fists were chosen twice in a row.
        Assert.False(fists.FightMode);
    }

    [Fact]
    public void APistolInHandWhenTheLevelStartsShootsWithTheAttackButton()
    {
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 12;
        var s = new WeaponScene(WeaponsKinds.DefaultPistol);
        HealScr enemy = s.Enemy(new Vector3(0f, 0f, 10f));
        // currentTypeWeapon is set before Start, as if the level began with the pistol in hand.
        Set(s.Weapon, "currentTypeWeapon", WeaponsSubTypes.PISTOLS);
        s.Start();

        WeaponScene.Press(s.AttackButton, 0, true);
        Engine.Run(0.1f);
        // Within 0.1 s of the press, exactly one 20-point shot lands.
        Assert.Equal(100 - 20, enemy.HP);
    }

    [Fact]
    public void WhileAimingASwipeInTheLookAreaTurnsThePlayerAndTouchesOnTheButtonRowDoNot()
    {
        var s = new WeaponScene(WeaponsKinds.SniperRifle);
        SniperRifleControl sniper = s.Sniper();
        s.Start();
        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.SNIPER_RIFLES);
        Engine.Step(Engine.FrameTime);
        Press(s.CharButtons, 0);

        // A tenth of an inch to the right (16 px at 160 dpi) in the middle of the screen.
        Swipe(new Vector2(640f, 360f), new Vector2(656f, 360f));
        float yaw = s.Player.transform.eulerAngles.y;
        // The 16-px swipe must turn the player between 1 and 18 degrees.
        Assert.InRange(yaw, 1f, 18f);

        // The finger put down again elsewhere in the look area and held still.
        Swipe(new Vector2(400f, 500f), new Vector2(400f, 500f));
        Assert.Equal(yaw, s.Player.transform.eulerAngles.y, 3);

        // The bottom 15% of the screen holds buttons.
        Swipe(new Vector2(640f, 50f), new Vector2(800f, 50f));
        Assert.Equal(yaw, s.Player.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void OnFootWithNoScopeASwipeLeavesThePlayersHeadingAlone()
    {
        var s = new WeaponScene(WeaponsKinds.SniperRifle);
        s.Sniper();
        s.Start();
        s.Player.transform.rotation = Quaternion.Euler(0f, 90f, 0f);

        Swipe(new Vector2(640f, 360f), new Vector2(656f, 360f));
        // With no scope open, the heading stays at 90 degrees after the swipe.
        Assert.Equal(90f, s.Player.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void ATappedTargetFarOffThePlayersHeadingTurnsHimTowardItSmoothly()
    {
        var s = new WeaponScene(WeaponsKinds.DefaultPistol);
        s.Sniper();
        HealScr enemy = s.Enemy(new Vector3(0f, 0f, 6f));
        enemy.tag = "AI";
        // The camera over the player's head, as in the level, so that the enemy's feet are in
        // the tap area.
        Transform pivot = s.Rig.transform.GetChild(0);
        // The pivot is 1.5 units up and the camera 4 units behind it.
        pivot.localPosition = new Vector3(0f, 1.5f, 0f);
        pivot.GetChild(0).localPosition = new Vector3(0f, 0f, -4f);
        s.Start();
        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.PISTOLS);
        // Heading 300 while the enemy is straight ahead along +z (heading 0) puts him 60 degrees
        // off.
        s.Player.transform.rotation = Quaternion.Euler(0f, 300f, 0f);

        // The tap lands 0.2 above the enemy's feet.
        Vector2 at = FreeLookCam.I.cam.WorldToScreenPoint(enemy.transform.position + Vector3.up * 0.2f);
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Began });
        Engine.Step(Engine.FrameTime);
        Input.SetTouches(new Touch { position = at, phase = TouchPhase.Ended });
        Engine.Step(Engine.FrameTime);
        Input.SetTouches();

        // 60 degrees off: the first frame turns him part of the way.
        Assert.InRange(s.Player.transform.eulerAngles.y, 305f, 355f);
    }

    /// <summary>
    /// A swipe is one Began frame, one Moved frame, then a frame with no touches, so each swipe
    /// gives a single move.
    /// </summary>
    static void Swipe(Vector2 from, Vector2 to)
    {
        Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
        Engine.Step(Engine.FrameTime);
        Input.SetTouches(new Touch { position = to, phase = TouchPhase.Moved });
        Engine.Step(Engine.FrameTime);
        Input.SetTouches();
        Engine.Step(Engine.FrameTime);
    }

    [Fact]
    public void PausePanelUnlocksOnlyAvailableWeaponsShowsTheirAmmoAndChoosesOne()
    {
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 20;
        var s = new WeaponScene(WeaponsKinds.DefaultPistol);
        // Root puts the panel under Scene, so it is switched on with everything else in Start.
        GameObject go = s.Root("PausePanel");
        var panel = go.AddComponent<UIPanelChooseWeaponInPause>();
        panel.ButtonsChooseWeaponPanel = Buttons(go, 4);
        panel.ButtonsChooseWeaponPanels = new UIButtonChooseWeapon[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject b = Child(go, "Button" + i);
            var button = panel.ButtonsChooseWeaponPanels[i] = b.AddComponent<UIButtonChooseWeapon>();
            // Button i has type (WeaponsSubTypes)i, so an array index equals the weapon type cast
            // to int.
            button.TypeButton = (WeaponsSubTypes)i;
            button.Label = b.AddComponent<Text>();
            button.ChooseImage = Child(b, "Choose").AddComponent<Image>();
            button.Images = new[] { Child(b, "Icon").AddComponent<Image>() };
        }
        s.Start();
        panel.Init(s.Weapon);
        panel.OnUpdateUIPanelChooseWeaponInPause();

        UIButtonChooseWeapon pistols = panel.ButtonsChooseWeaponPanels[(int)WeaponsSubTypes.PISTOLS];
        UIButtonChooseWeapon rifles = panel.ButtonsChooseWeaponPanels[(int)WeaponsSubTypes.RIFLES];
        // A reserve of 20 shows as "12/8": a full clip of 12 and 8 more.
        Assert.Equal("12/8", pistols.Label.text);
        Assert.Equal(1f, pistols.Images[0].color.a);
        // Rifles are not available, so their icon is drawn at half alpha; the pistol's is at full
        // alpha.
        Assert.Equal(0.5f, rifles.Images[0].color.a);
        Assert.True(panel.ButtonsChooseWeaponPanels[0].ChooseImage.enabled); // fists in hand

        // Pressing the unavailable rifles keeps the fists in hand; pressing the pistols picks
        // them.
        Press(panel.ButtonsChooseWeaponPanel, (int)WeaponsSubTypes.RIFLES);
        Assert.Equal(WeaponsSubTypes.FISTS, s.Weapon.CurrentTypeWeapon);
        Press(panel.ButtonsChooseWeaponPanel, (int)WeaponsSubTypes.PISTOLS);
        Assert.Equal(WeaponsSubTypes.PISTOLS, s.Weapon.CurrentTypeWeapon);
    }

    /// <summary>
    /// The cover gun (GunfireScrN) hurts bodies on layer 10; on layer 29 a shot never kills.
    /// </summary>
    [Theory]
    [InlineData(10, 100, 85)]
    [InlineData(29, 100, 85)]
    [InlineData(29, 10, 10)]
    public void CoverGunShotHurtsByLayerAndUsesARound(int layer, int health, int left)
    {
        GameObject target = new GameObject("Target");
        target.layer = layer;
        target.transform.position = new Vector3(10f, 0f, 0f);
        var box = target.AddComponent<BoxCollider>();
        // The box spans x 9.5 to 10.5, y 0 to 2 and z -1 to 3 around the target at x=10.
        box.center = new Vector3(0f, 1f, 1f);
        box.size = new Vector3(1f, 2f, 4f);
        target.SetActive(false);
        // Health is set while the target is off, so HealScr's start-up sees it.
        target.AddComponent<HealScr>().Health = health;
        target.SetActive(true);

        GameObject g = new GameObject("Gun");
        g.AddComponent<AudioSource>();
        var gun = g.AddComponent<GunfireScrN>();
        gun.accuracy = 0f;
        Engine.Step(Engine.FrameTime);

        // One shot leaves 85 of 100 on layer 10 and on layer 29. On layer 29 a target at 10 stays
        // at 10, and every case uses one round from the clip.
        gun.FireShot(0);
        Assert.Equal(left, target.GetComponent<HealScr>().HP);
        Assert.Equal(gun.clipSize - 1, gun.currentAmmo);
    }
}

/// <summary>
/// What the level scene holds for the player: the character with its weapons, the player controller,
/// the camera rig, the joystick and touch pad, the game panel with the attack and aim buttons, and the
/// weapon switch buttons. Objects are made inactive and switched on together, as a scene loads.
/// </summary>
internal sealed class WeaponScene
{
    /// <summary>The scene: switched on at once, so that every object is active when the first Awake runs.</summary>
    public readonly GameObject Scene = new GameObject("Scene");
    public readonly CharAbout Player;
    public readonly WeapDatN Data;
    public readonly WeapScrN Weapon;
    /// <summary>
    /// Trigger groups: AttackButton has one trigger, ChooseButtons two (1 is next, 0 previous),
    /// CharButtons three (0 aims).
    /// </summary>
    public readonly UIPointerDownUpElements AttackButton, ChooseButtons, CharButtons;
    public readonly FreeLookCam Rig;

    public WeaponScene(params WeaponsKinds[] guns)
    {
        // Scene is switched off first. Every object is made under it through Root, so no Awake
        // runs until Start.
        Scene.SetActive(false);
        GameObject callbacks = Root("UserInterfaceCallback");
        callbacks.AddComponent<UserInterfaceCallback>();

        GameObject p = Root("Player");
        p.tag = "Player";
        p.AddComponent<Animator>();
        p.AddComponent<Rigidbody>();
        p.AddComponent<CapsuleCollider>();
        var agent = p.AddComponent<NavMeshAgent>();
        p.AddComponent<ThirdPersonCharacter>();
        p.AddComponent<HealScr>();
        p.AddComponent<DmgScr>();
        Data = p.AddComponent<WeapDatN>();
        Weapon = p.AddComponent<WeapScrN>();
        Weapon.data = Data;
        Player = p.AddComponent<CharAbout>();
        var ai = p.AddComponent<ImprovedAICharacterControl>();
        ai.Agent = agent;
        ai.Character = Player;
        // Each kind is added to Data by Level.Gun; Gun finds it later by its Type.
        foreach (WeaponsKinds kind in guns)
            Level.Gun(Data, kind);

        Root("PlayerController").AddComponent<PlCtrl>().PlayerTarget = Player;

        GameObject rig = Root("CameraRig");
        Rig = rig.AddComponent<FreeLookCam>();
        // Main camera under Pivot under the rig. Sniper reaches it with GetChild(0).GetChild(0),
        // so this nesting must stay.
        Child(Child(rig, "Pivot"), "MainCamera").AddComponent<Camera>();
        TouchPad pad = Root("TouchPad").AddComponent<TouchPad>();
        // The rig's private TPad field is set by reflection.
        Set(Rig, "TPad", pad);
        Root("Joystick").AddComponent<MobileJoystick>();

        GameObject panel = Root("GamePanel");
        var ui = panel.AddComponent<UIGamePanel>();
        CharButtons = ui.ButtonsCharControl = Buttons(Child(panel, "CharButtons"), 3);
        AttackButton = Buttons(Child(panel, "Attack"), 1);
        ui.AttackButton = AttackButton.gameObject.AddComponent<ButtonAttack>();
        ui.AttackButton.Button = AttackButton;
        ui.ButtonMiniMap = Buttons(Child(panel, "MiniMap"), 1);
        ui.ButtonCar = Buttons(Child(panel, "Car"), 1);
        ui.Char = Child(panel, "CharControls");
        ui.Car = Child(panel, "CarControls");
        Root("Packages").AddComponent<PackagesControl>();
        GameObject packages = Child(panel, "Packages");
        ui.PackagesPanel = packages.AddComponent<UIPanelPackage>();
        // The packages panel gets a trigger group with no buttons.
        ui.PackagesPanel.Buttons = Buttons(packages, 0);
        GameObject ceb = Child(panel, "CarEnter");
        ceb.AddComponent<Image>();
        ui.CEB = ceb.AddComponent<CarEnterButton>();

        GameObject choose = Root("ChooseWeapon");
        ChooseButtons = Buttons(choose, 2);
        choose.AddComponent<ChWeapCtrlN>().ButtonsChooseWeapon = ChooseButtons;
    }

    public PropertiesWeapon Gun(WeaponsKinds kind)
    {
        // Find returns null for a kind that was not passed to the constructor.
        return Data.CurrentWeapons.Find(w => w.Type == kind);
    }

    /// <summary>A standing man with a body collider, feet at pos.</summary>
    public HealScr Enemy(Vector3 pos, int health = 100)
    {
        GameObject e = Root("Enemy");
        e.transform.position = pos;
        var box = e.AddComponent<BoxCollider>();
        // The collider runs from the feet at y=0 to y=2 and is one unit wide and deep.
        box.center = new Vector3(0f, 1f, 0f);
        box.size = new Vector3(1f, 2f, 1f);
        var heal = e.AddComponent<HealScr>();
        heal.Health = health;
        return heal;
    }

    /// <summary>The scope: the crosshair on the player, a first-person camera under it, and the zoom panel.</summary>
    public SniperRifleControl Sniper()
    {
        Player.gameObject.AddComponent<TargetCrosshair>();
        var crosshair = Player.gameObject.AddComponent<CrshPlayer>();
        GameObject first = Child(Player.gameObject, "FirstCamera");
        var firstCam = first.AddComponent<Camera>();
        // The first-person camera starts off; only aiming turns it on and the main camera off.
        firstCam.enabled = false;

        GameObject panel = Root("SniperRifleUI");
        var rifleUI = panel.AddComponent<SniperRifleUI>();
        rifleUI.ZoomRifleSlider = Child(panel, "Zoom").AddComponent<Slider>();
        rifleUI.ZoomText = Child(panel, "ZoomText").AddComponent<Text>();

        var sniper = Root("SniperRifle").AddComponent<SniperRifleControl>();
        // The main camera is taken from the rig's hierarchy, as laid out in the constructor.
        sniper.MainCamera = Rig.transform.GetChild(0).GetChild(0).GetComponent<Camera>();
        sniper.FirstCamera = firstCam;
        sniper.LookCam = Rig;
        sniper.Crosshair = crosshair;
        sniper.TargetCrosshair = Player.GetComponent<TargetCrosshair>();
        sniper.SniperRifleUI = rifleUI;
        return sniper;
    }

    /// <summary>Switches the scene on (Awake and OnEnable of all) and runs its first frame (Start).</summary>
    public void Start()
    {
        // Switching Scene on runs Awake and OnEnable of every child; the step then runs Start.
        Scene.SetActive(true);
        Engine.Step(Engine.FrameTime);
    }

    public GameObject Root(string name)
    {
        return Child(Scene, name);
    }

    /// <summary>A finger going down (true) or up (false) on a button.</summary>
    public static void Press(UIPointerDownUpElements buttons, int id, bool down)
    {
        // The trigger of button id gets a bare pointer event, the way a finger down or up reaches
        // it.
        var trigger = buttons.Triggers[id].GetComponent<EventTrigger>();
        if (down)
            trigger.OnPointerDown(new PointerEventData(null));
        else
            trigger.OnPointerUp(new PointerEventData(null));
    }
}
