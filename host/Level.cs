using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Scene 2, the game level, built in code as the engine would load it from the scene file: the
/// project's own components on plain objects, their inspector references set, then switched on.
/// </summary>
public static class Level
{
    static readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>The player's character.</summary>
    public static CharAbout Player;

    /// <summary>Builds the level; every object is made inactive and switched on at the end.</summary>
    public static void Build()
    {
        roots.Clear();
        Prefabs();

        Add<Terrain>(Root("Terrain"));
        var managers = Root("Managers");
        Add<GameController>(managers);
        Add<TimCtrlN>(managers);
        Add<SavDatCtrlN>(managers);
        Add<PackagesControl>(managers);

        var panel = BuildMenu();
        Player = BuildPlayer(new Vector3(0f, 0f, 0f));
        var camera = BuildCamera(panel.LookTouchPad);
        var health = Root("EnemyHealthCanvas");
        Add<Canvas>(health);
        var healthBars = Add<EnemyHealCtrlN>(health);
        healthBars.MotionCamera = camera.gameObject;
        healthBars.MotionCameraTransform = camera.transform;
        Parts(healthBars);
        BuildMap();
        var controllers = new List<Component>();
        foreach (var t in new[] { typeof(ChWeapCtrlN), typeof(BonusPickup.PickUpSpawnerN), typeof(ControllerAdBonus),
            typeof(GarCtrlNN), typeof(BullHitCtrlPool), typeof(ShootCtrlSctN), typeof(CondContrlScr), typeof(DialogViewer),
            typeof(OSMTimeController), typeof(ControllerTerrain), typeof(GameMaps.MpObjCtrl),
            typeof(MultitargetPointer), typeof(GoToHousePanN), typeof(AudioListenerController), typeof(HBonScN),
            typeof(BonCotrlScrN), typeof(CameraSwitcher), typeof(CoverSysReworkedN), typeof(CheckPointArrow), typeof(SpriteData),
            typeof(ElterexTextures), typeof(ClCtrlN), typeof(ControllerMessageForUser), typeof(CtrlGoToBild), typeof(BlackColScr),
            typeof(AdGenerator), typeof(ControllerShopCars), typeof(DestroyedVechN), typeof(BannerController), typeof(IconsData),
            typeof(VechCtrlMediator), typeof(CellarPhCtrlN), typeof(QuestKosiliCtrl), typeof(CtrlMainQuest),
            typeof(CtrlHouseN), typeof(ControllerHintMessage), typeof(WlkLifeCtrlN), typeof(UserDialogMessage.ControllerUserDialogMessage),
            typeof(UserInterfaceCallback), typeof(test_console2), typeof(LocalNotifications), typeof(ElterexAnalitics), typeof(InitAdCernel) })
            controllers.Add(Root(t.Name).AddComponent(t));
        // What the scene file points at the camera, the player and the game panel.
        Get<ChWeapCtrlN>().ButtonsChooseWeapon = Buttons(panel.Char, "ChooseWeapon", 2);
        Set(Get<MultitargetPointer>(), "FLCam", camera.transform);
        Get<MultitargetPointer>().basePos = Player.TF;
        Get<CheckPointArrow>().ViewCam = camera;
        Get<ClCtrlN>().HeadPoint = Child(Player.gameObject, "Head").transform;
        SceneUI(panel);
        SceneData();
        foreach (var c in controllers) Parts(c);
        BuildSniperRifle(panel, camera);
        BuildTraffic(camera.transform.parent.parent);
        BuildWalkers();

        var police = Add<CopContrlN>(Root("Police"));
        police.PolicePrefabs = new[] { copPrefab };
        Parts(police);
        var bandits = Add<BandContrl>(Root("Bandits"));
        bandits.BanditPrefabs = new[] { banditPrefab };
        bandits.BanditStartPoints = new Transform[4];
        // The gangs' bases: inside the block, off the road.
        for (int i = 0; i < 4; i++)
        {
            bandits.BanditStartPoints[i] = Child(bandits.gameObject, "Start" + i).transform;
            bandits.BanditStartPoints[i].position = corners[i] * 0.5f;
        }

        // The player's controller wakes first: the level's scripts reach the player through it.
        var control = roots.Find(r => r.name == "PlayerControl");
        roots.Remove(control);
        roots.Insert(0, control);

        PathsAndArt();
        foreach (var go in roots) go.SetActive(true);
    }

    /// <summary>One status line: time, player position, money, health, wanted stars, and the
    /// traffic cars, pedestrians and police alive.</summary>
    public static string Status()
    {
        var p = Player != null ? Player.TF.position : Vector3.zero;
        var pl = PlCtrl.I;
        return string.Format(System.Globalization.CultureInfo.InvariantCulture,
            "t={0,5:0.0} pos=({1:0.0}, {2:0.0}, {3:0.0}) money={4} health={5} stars={6} cars={7} walkers={8} police={9}",
            Time.time, p.x, p.y, p.z,
            pl != null ? pl.ControlMoney.Money : 0,
            Player != null && Player.LifeControl != null ? Player.LifeControl.HP : 0,
            CopContrlN.Instance != null ? CopContrlN.Instance.Stars : 0, TrafficCars(), Alive<WlkrMainCtrl>(), Alive<CopNPC>());
    }

    static int Alive<T>() where T : WlkrMainCtrl
    {
        int n = 0;
        foreach (var w in Object.FindObjectsOfType<T>())
            if (w.GetType() == typeof(T) && w.AI.Character.LifeControl.isLived) n++;
        return n;
    }

    static int TrafficCars()
    {
        int n = 0;
        if (TStraffSpawnItN.I != null)
            foreach (var car in TStraffSpawnItN.I.AllCars) if (car != null && car.GO.activeSelf) n++;
        return n;
    }

    // ---- the player ----

    static CharAbout BuildPlayer(Vector3 at)
    {
        var go = Root("Player");
        go.tag = "Player";
        go.transform.position = at;
        var about = CharacterParts(go, MovementType.Run);
        // The player's weapons: fists and a gun of each kind in the catalogue.
        var weapons = Add<WeapDatN>(go);
        foreach (WeaponsKinds kind in System.Enum.GetValues(typeof(WeaponsKinds)))
            if (StaticDataObjects.Weapons.GetInfo((int)kind) != null) Gun(weapons, kind);
        about.WeaponControl.data = weapons;

        Add<TargetCrosshair>(go);
        Add<CrshPlayer>(go);
        Add<PlCtrl>(Root("PlayerControl")).PlayerTarget = about;
        return about;
    }

    /// <summary>A gun of the weapon list, put away and ready to choose, as the player's prefab holds it.</summary>
    public static PropertiesWeapon Gun(WeapDatN weapons, WeaponsKinds kind)
    {
        var gun = Child(weapons.gameObject, kind.ToString());
        gun.SetActive(false);
        var pw = Add<PropertiesWeapon>(gun);
        pw.Type = kind;
        pw.Info = StaticDataObjects.Weapons.GetInfo((int)kind);
        pw.SubType = (WeaponsSubTypes)pw.Info.Type;
        weapons.CurrentWeapons.Add(pw);
        weapons.AvailableWeapons.Add(pw);
        return pw;
    }

    /// <summary>A character's parts, as every character prefab has them.</summary>
    static CharAbout CharacterParts(GameObject go, MovementType move)
    {
        Add<Rigidbody>(go);
        var cld = Add<CapsuleCollider>(go);
        cld.center = new Vector3(0f, 1f, 0f);
        Add<Animator>(go);
        Add<NavMeshAgent>(go);
        Add<ImprovedAICharacterControl>(go);
        Add<Character>(go);
        Add<ThirdPersonCharacter>(go);
        Add<HealScr>(go);
        Add<DmgScr>(go);
        Add<WeapScrN>(go);
        Add<VisualGetInCar>(go);
        var about = Add<CharAbout>(go);
        var ai = go.GetComponent<ImprovedAICharacterControl>();
        ai.Character = about;
        ai.Agent = go.GetComponent<NavMeshAgent>();
        ai.TypeMove = move;
        // The character's parts as its prefab's inspector holds them.
        about.AI = ai;
        about.Anim = go.GetComponent<Animator>();
        about.Character = go.GetComponent<Character>();
        about.CLD = cld;
        about.DamagerControl = go.GetComponent<DmgScr>();
        about.GetCarControl = go.GetComponent<VisualGetInCar>();
        about.LifeControl = go.GetComponent<HealScr>();
        about.MoveControl = go.GetComponent<ThirdPersonCharacter>();
        about.RB = go.GetComponent<Rigidbody>();
        about.WeaponControl = go.GetComponent<WeapScrN>();
        return about;
    }

    static Camera BuildCamera(TouchPad pad)
    {
        var rig = Root("FreeLookCameraRig");
        var pivot = Child(rig, "Pivot");
        pivot.transform.localPosition = new Vector3(0f, 1.5f, 0f);
        // The camera sits behind the pivot, looking over the player's head.
        var cam = Child(pivot, "Main Camera");
        cam.transform.localPosition = new Vector3(0f, 0f, -4f);
        cam.tag = "MainCamera";
        Set(Add<FreeLookCam>(rig), "TPad", pad);
        return Add<Camera>(cam);
    }

    /// <summary>
    /// The UI that the level's controllers show, under the Canvas: the death dialog and the pause
    /// message, hidden until shown; the hint text, empty until a hint; the house-entrance panel
    /// with its text and buttons; the bonuses panel among the pause panel's elements, its cards
    /// and Cancel, opened by the + row of the game panel; the minimap's icons and player arrow;
    /// the subtitles, the mission results, the side mission's card, the shop window and the fade.
    /// </summary>
    static void SceneUI(UIGamePanel panel)
    {
        var canvas = panel.transform.parent.gameObject;
        var dialog = Add<UserDialogMessage.UIUserDialogMessage>(Child(canvas, "UIDialog"));
        dialog.gameObject.SetActive(false);
        Parts(dialog);
        Get<UserDialogMessage.ControllerUserDialogMessage>().UIDialog = dialog;
        var message = Add<UImsgFUserN>(Child(canvas, "UIMessagePanel"));
        message.gameObject.SetActive(false);
        Parts(message);
        Get<ControllerMessageForUser>().UIMessagePanel = message;
        var hint = Add<HintPan>(Child(canvas, "Hint"));
        Add<Text>(Child(hint.gameObject, "Text"));
        Get<ControllerHintMessage>().UI = hint;

        var house = Get<GoToHousePanN>();
        house.EnterPanelUI = Add<EnterToBuildingPanelUI>(Child(canvas, "EnterPanel"));
        house.EnterPanelText = Add<Text>(Child(house.EnterPanelUI.gameObject, "Text"));
        house.EnterButton = Button(house.EnterPanelUI.gameObject, "Enter");
        house.ExitButton = Button(house.EnterPanelUI.gameObject, "Exit");

        var bonuses = Get<BonCotrlScrN>();
        bonuses.PlusButton = Buttons(panel.gameObject, "PlusButton", 1);
        var bonusesPanel = Add<UIBonusesPanel>(Child(canvas.GetComponent<GameMenu>().PausePanel.gameObject, "Bonuses"));
        // A card for each bonus that BonCotrlScrN offers: money, health, armour.
        bonusesPanel.QuickBonusesContainers = new BonPan[3];
        for (int i = 0; i < 3; i++)
        {
            var card = Add<BonPan>(Child(bonusesPanel.gameObject, "Bonus" + i));
            card.TakeBonusButton = Button(card.gameObject, "TakeBonusButton");
            Parts(card);
            bonusesPanel.QuickBonusesContainers[i] = card;
        }
        Button(bonusesPanel.gameObject, "Cancel", bonusesPanel.OnClickCancelButton);
        Parts(bonusesPanel);
        bonuses.BonusesPanel = bonusesPanel;

        var icons = Get<GameMaps.MpObjCtrl>();
        icons.minimapIconsRoot = Add<RectTransform>(Child(panel.MiniMap, "Icons"));
        icons.playerMinimapArrow = Add<RectTransform>(Child(panel.MiniMap, "PlayerArrow"));

        var dialogs = Get<DialogViewer>();
        dialogs.MiniDialog = Add<UIPanelMiniDialog>(Child(canvas, "MiniDialog"));
        dialogs.MacroDialog = Add<UIPanelMacroDialog>(Child(canvas, "MacroDialog"));
        foreach (Component subtitles in new Component[] { dialogs.MiniDialog, dialogs.MacroDialog })
        {
            subtitles.gameObject.SetActive(false);
            Parts(subtitles);
        }
        var results = Add<CtrlQuestUIn>(Child(canvas, "MissionUI"));
        Parts(results);
        Get<QuestKosiliCtrl>().MissionUI = results;

        // The side mission's card on the game panel: two reward lines (coins, ammo) and its skip button.
        var tasks = Add<TasksPanelUI>(Child(panel.gameObject, "Tasks"));
        tasks.Panel = Add<MissionTaskPanel>(Child(tasks.gameObject, "Card"));
        tasks.Panel.RewardText = new[] { Add<Text>(Child(tasks.Panel.gameObject, "Coins")), Add<Text>(Child(tasks.Panel.gameObject, "Ammo")) };
        Button(tasks.Panel.gameObject, "Skip", tasks.Panel.Skip);
        Parts(tasks.Panel);

        // The shop window, hidden until the shop shows it: a tab for each car category.
        var shop = Add<SetUIShopNhouse>(Child(canvas, "ShopUI"));
        shop.Container = Add<ContainerUI>(Child(shop.gameObject, "Container"));
        shop.Container.gameObject.SetActive(false);
        shop.Container.BackButton = Button(shop.Container.gameObject, "BackButton").gameObject;
        Parts(shop.Container);
        shop.Categories = new SetUIShopContN[System.Enum.GetValues(typeof(CategoryCar)).Length];
        for (int i = 0; i < shop.Categories.Length; i++)
        {
            shop.Categories[i] = Add<SetUIShopContN>(Child(shop.gameObject, "Category" + i));
            shop.Categories[i].Button = Button(shop.Categories[i].gameObject, "Button").GetComponent<Image>();
            Parts(shop.Categories[i]);
        }
        Parts(shop);
        Get<ControllerShopCars>().UI = shop;

        // The fade, black, over the rest.
        var fade = Add<Image>(Child(canvas, "BlackScreen"));
        fade.color = Color.black;
        Get<BlackColScr>().Image = fade;
    }

    /// <summary>
    /// What the scene's inspector holds: the pause message's and the reminders' texts, the pickups
    /// and where they lie, and the blood that bleeding enemies leave.
    /// </summary>
    static void SceneData()
    {
        Get<ControllerMessageForUser>().RusEng_AppPause = new[] { "ИГРА НА ПАУЗЕ", "GAME PAUSED" };
        Set(Get<LocalNotifications>(), "RusTexts", new[] { "Город ждёт тебя!" });
        Set(Get<LocalNotifications>(), "EngTexts", new[] { "The city is waiting for you!" });

        // Health, armour and antipolice pickups, at the middle of each sidewalk.
        var pickups = Get<BonusPickup.PickUpSpawnerN>();
        Set(pickups, "prefabPickups", pickupPrefabs.ToArray());
        var points = new Vector3[4];
        for (int i = 0; i < 4; i++) points[i] = (corners[i] + corners[(i + 1) % 4]) * 0.45f;
        Set(pickups, "spawnpoints", points);

        Get<BullHitCtrlPool>().BloodPrefab = bloodPrefab;
    }

    /// <summary>The map: one sprite over the whole level, lying flat, under an orthographic camera
    /// looking down.</summary>
    static void BuildMap()
    {
        var map = Add<GameMaps.NMCtrlN>(Root("Map"));
        map.miniMapMaterial = new Material((Shader)null);
        map.SpritesMap = Child(map.gameObject, "SpritesMap");
        var sprite = Child(map.SpritesMap, "City");
        sprite.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        sprite.transform.localScale = new Vector3(100f, 100f, 1f);
        Add<SpriteRenderer>(sprite).sprite = Resources.Load<Sprite>("Maps/City");
        map.mapCam = Add<Camera>(Child(map.gameObject, "MapCamera"));
        map.mapCam.orthographic = true;
        map.mapCam.orthographicSize = 50f;
        map.mapCam.transform.position = new Vector3(0f, 100f, 0f);
        map.mapCam.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Parts(map);
    }

    /// <summary>The sniper scope: its own camera, and the scope panel of the game panel.</summary>
    static void BuildSniperRifle(UIGamePanel panel, Camera camera)
    {
        var scope = Add<SniperRifleControl>(Root("SniperRifle"));
        scope.MainCamera = camera;
        scope.FirstCamera = Add<Camera>(Child(scope.gameObject, "ScopeCamera"));
        scope.LookCam = camera.GetComponentInParent<FreeLookCam>();
        scope.Crosshair = Player.GetComponent<CrshPlayer>();
        scope.TargetCrosshair = Player.GetComponent<TargetCrosshair>();
        scope.SniperRifleUI = panel.UISniperRiflePanel;
    }

    // ---- traffic: four lanes round a block, joined at the corners, and a light ----

    /// <summary>Corners of the block, driven round anticlockwise.</summary>
    static readonly Vector3[] corners = { new Vector3(-35f, 0f, -35f), new Vector3(35f, 0f, -35f), new Vector3(35f, 0f, 35f), new Vector3(-35f, 0f, 35f) };

    static void BuildTraffic(Transform follow)
    {
        var lanes = new TSLaneInfo[4];
        for (int i = 0; i < 4; i++)
        {
            Vector3 a = corners[i], b = corners[(i + 1) % 4], dir = (b - a).normalized;
            lanes[i] = new TSLaneInfo { points = Points(a + dir * 5f, b - dir * 5f, 4f) };
        }
        for (int i = 0; i < 4; i++)
        {
            int next = (i + 1) % 4;
            var from = lanes[i].points[lanes[i].CountPoints - 1].point;
            var to = lanes[next].points[0].point;
            lanes[i].connectors = new[] { new TSLaneConnector
            {
                conectorA = from, conectorB = to, nextLane = next, previousLane = i,
                points = Points(from, to, 2f), direction = TSLaneConnector.Direction.Left
            } };
        }
        var manager = Add<TSmngrN>(Root("TrafficSystem"));
        manager.lanes = lanes;
        Add<TrafficLightSpace.TSTlightCtrl>(manager.gameObject);

        var light = Root("TrafficLight");
        light.transform.position = corners[1];
        Add<MeshRenderer>(light);
        var tl = Add<TrafficLightSpace.TSTrafficLight>(light);
        tl.manager = manager;
        tl.lights.Add(new TrafficLightSpace.TSLight { lightType = TrafficLightType.Green, lightTime = 8f });
        tl.lights.Add(new TrafficLightSpace.TSLight { lightType = TrafficLightType.Yellow, lightTime = 2f });
        tl.lights.Add(new TrafficLightSpace.TSLight { lightType = TrafficLightType.Red, lightTime = 6f });
        tl.pointsNormalLight.Add(new TrafficLightSpace.TSPointReference { lane = 0, connector = 0, point = 0, isConnector = 0 });

        // The spawner rides with the camera rig, so cars appear round the player.
        var spawner = Child(follow.gameObject, "TrafficSpawner");
        Add<TStraffSpawnItN>(spawner).manager = manager;
    }

    static TSPoints[] Points(Vector3 a, Vector3 b, float step)
    {
        int n = Mathf.Max(2, Mathf.RoundToInt(Vector3.Distance(a, b) / step) + 1);
        var points = new TSPoints[n];
        for (int i = 0; i < n; i++) points[i] = new TSPoints { point = Vector3.Lerp(a, b, i / (n - 1f)) };
        return points;
    }

    // ---- pedestrians: sidewalks round the block, the walker spawner ----

    static void BuildWalkers()
    {
        var root = Root("WalkerLanes");
        var lanes = new LaneController[4];
        for (int i = 0; i < 4; i++)
        {
            var lane = Child(root, "Lane" + i);
            Vector3 a = corners[i] * 0.9f, b = corners[(i + 1) % 4] * 0.9f;
            for (int j = 0; j <= 16; j++) Child(lane, "P" + j).transform.position = Vector3.Lerp(a, b, j / 16f);
            lanes[i] = Add<LaneController>(lane);
        }
        for (int i = 0; i < 4; i++)
        {
            lanes[i].lanesFromEnd = new[] { new LaneController.LaneToLane { targetLane = lanes[(i + 1) % 4], NumTargetPoint = 0 } };
            lanes[i].lanesFromStart = new[] { new LaneController.LaneToLane { targetLane = lanes[(i + 3) % 4], NumTargetPoint = 16 } };
        }
        Add<MTLCtrlN>(root);
        var walkers = Add<WMetaCtrlN>(Root("Walkers"));
        Set(walkers, "walkerPrefabs", new[] { walkerPrefab });
    }

    static GameObject walkerPrefab, copPrefab, banditPrefab;

    // ---- the menu: canvas, game panel, pause panel ----

    static UIGamePanel BuildMenu()
    {
        var canvasGo = Root("Canvas");
        var canvas = Add<Canvas>(canvasGo);
        var rect = Add<RectTransform>(canvasGo);

        var panelGo = Child(canvasGo, "GamePanel");
        var panel = Add<UIGamePanel>(panelGo);
        panel.Car = Child(panelGo, "Car");
        panel.ButtonCar = Buttons(panelGo, "ButtonCar", 1);
        panel.ButtonsCarControl = Buttons(panel.Car, "ButtonsCarControl", 4);
        var enter = Child(panelGo, "CarEnterButton");
        Add<Image>(enter);
        panel.CEB = Add<CarEnterButton>(enter);
        panel.Char = Child(panelGo, "Char");
        panel.Aim = Child(panel.Char, "Aim");
        panel.ButtonsCharControl = Buttons(panel.Char, "ButtonsCharControl", 3);
        panel.AttackButton = Add<ButtonAttack>(Child(panel.Char, "AttackButton"));
        panel.AttackButton.Button = Buttons(panel.AttackButton.gameObject, "Button", 1);
        panel.LookTouchPad = Add<TouchPad>(Child(panel.Char, "TouchPad"));
        // Look areas: 0 on foot, 1 in a car.
        panel.LookTouchPad.TouchAreas = new UnityStandardAssets.CrossPlatformInput.TouchArea[2];
        for (int i = 0; i < 2; i++)
        {
            var area = Child(panel.LookTouchPad.gameObject, "TouchArea" + i);
            Add<Image>(area);
            panel.LookTouchPad.TouchAreas[i] = Add<UnityStandardAssets.CrossPlatformInput.TouchArea>(area);
            panel.LookTouchPad.TouchAreas[i].ID = i;
        }
        panel.MoveJoystick = Add<MobileJoystick>(Child(panel.Char, "Joystick"));
        panel.UISniperRiflePanel = Add<SniperRifleUI>(Child(panelGo, "SniperRifle"));
        panel.UISniperRiflePanel.ZoomRifleSlider = Add<Slider>(Child(panel.UISniperRiflePanel.gameObject, "Zoom"));
        panel.UISniperRiflePanel.ZoomText = Add<Text>(Child(panel.UISniperRiflePanel.gameObject, "ZoomText"));
        panel.ButtonMiniMap = Buttons(panelGo, "ButtonMiniMap", 1);
        panel.MiniMap = Child(panelGo, "MiniMap");
        panel.PackagesPanel = Add<UIPanelPackage>(Child(panelGo, "Packages"));
        panel.PackagesPanel.Buttons = Buttons(panel.PackagesPanel.gameObject, "Buttons", 2);
        var stars = Add<CopStarsPan>(Child(panelGo, "Stars"));
        stars.StarOn = Resources.Load<Sprite>("StarOn");
        stars.StarOff = Resources.Load<Sprite>("StarOff");
        stars.StarsImages = new Image[5];
        for (int i = 0; i < 5; i++) stars.StarsImages[i] = Add<Image>(Child(stars.gameObject, "Star" + i));
        var money = Add<MoneyUILabel>(Child(panelGo, "Money"));
        money.moneyLabelText = Add<Text>(Child(money.gameObject, "Text"));

        var phoneGo = Child(canvasGo, "Phone");
        Add<AudioSource>(phoneGo).clip = Resources.Load<AudioClip>("Sounds/PhoneRing");
        var phone = Add<CellarPhoneUI>(phoneGo);
        phone.MobilePhonePanel = Child(phoneGo, "Panel");
        phone.Buttons = Buttons(phone.MobilePhonePanel, "Buttons", 2);
        phone.CallerNameText = Add<Text>(Child(phone.MobilePhonePanel, "CallerName"));

        // The pause panel's elements: the info tabs with the map.
        var pauseGo = Child(canvasGo, "PausePanel");
        var pause = Add<UIPausePanel>(pauseGo);
        panel.InfoGame = Add<TabButtonsControl>(Child(pauseGo, "InfoGame"));
        panel.InfoGame.Back = Add<Image>(Child(panel.InfoGame.gameObject, "Back"));
        var mapTab = Add<TabButton>(Child(panel.InfoGame.gameObject, "MapTab"));
        mapTab.Panel = Child(panel.InfoGame.gameObject, "MapPanel");
        panel.InfoGame.TabButtons = new[] { mapTab };

        var menu = Add<GameMenu>(canvasGo);
        menu.Canvas = canvas;
        menu.CanvasRoot = rect;
        menu.GamePanel = panel;
        menu.PausePanel = pause;
        menu.ParentTakenMoneyView = Add<RectTransform>(Child(canvasGo, "TakenMoney"));
        // The pause screen's buttons, as the scene wires them: back to the game, reload, menu.
        Button(panel.InfoGame.gameObject, "Resume", () => panel.InfoGame.Active(false));
        Button(panel.InfoGame.gameObject, "Reload", panel.InfoGame.OnClickButtonReload);
        Button(panel.InfoGame.gameObject, "Menu", menu.OnMenu);
        return panel;
    }

    /// <summary>A button, its click wired in the inspector to call, if given.</summary>
    static Button Button(GameObject parent, string name, UnityEngine.Events.UnityAction call = null)
    {
        var go = Child(parent, name);
        Add<Image>(go);
        var button = Add<Button>(go);
        if (call != null) Engine.AddPersistentListener(button.onClick, call);
        return button;
    }

    static UIPointerDownUpElements Buttons(GameObject parent, string name, int count)
    {
        var go = Child(parent, name);
        var b = Add<UIPointerDownUpElements>(go);
        b.Triggers = new Image[count];
        b.Visuals = new Image[count];
        for (int i = 0; i < count; i++)
        {
            b.Triggers[i] = Add<Image>(Child(go, name + i));
            b.Visuals[i] = Add<Image>(Child(b.Triggers[i].gameObject, "Icon"));
        }
        return b;
    }

    // ---- prefabs that the level loads by path ----

    static void Prefabs()
    {
        holder = new GameObject("Prefabs");
        holder.SetActive(false);
        pickupPrefabs.Clear();
        foreach (CarsKinds kind in System.Enum.GetValues(typeof(CarsKinds)))
        {
            Engine.RegisterPrefab("Cars/PrefabCars/" + kind, Car(kind));
            Engine.RegisterPrefab("Cars/WreckedCars/" + kind, Wreck(kind.ToString()));
            Engine.RegisterPrefab("Cars/Models/" + kind, Prefab(kind + "Model"));
        }
        Engine.RegisterPrefab("Game/VisualEffects/Explosion", Prefab("Explosion"));
        var walker = NPC<WlkrMainCtrl>("Walker", MovementType.Walk);
        Add<DollarsOwn>(walker.gameObject);
        walkerPrefab = walker.gameObject;
        // Prefabs that the scene names directly are registered too, so they stay assets.
        Engine.RegisterPrefab("Walkers/Walker", walkerPrefab);
        var cop = NPC<CopNPC>("Cop", MovementType.Run);
        cop.myHealther = cop.GetComponent<HealScr>();
        cop.PoliceIcon = Child(cop.gameObject, "PoliceIcon");
        cop.Gun = Add<PropertiesWeapon>(Child(cop.gameObject, "Gun"));
        copPrefab = cop.gameObject;
        Engine.RegisterPrefab("Police/Cop", copPrefab);
        var bandit = NPC<BandCtrlScrN>("Bandit", MovementType.Run);
        bandit.BanditAgressiveIcon = Child(bandit.gameObject, "AgressiveIcon");
        // The gun in his hand: its model points along -forward, the way his shots go.
        bandit.Gun = Add<PropertiesWeapon>(At(bandit.gameObject, "Gun", new Vector3(0.2f, 1.3f, 0.5f)).gameObject);
        bandit.Gun.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        banditPrefab = bandit.gameObject;
        Engine.RegisterPrefab("Bandits/Bandit", banditPrefab);
        foreach (PickupType type in System.Enum.GetValues(typeof(PickupType)))
        {
            var pickup = Prefab(type.ToString());
            Add<BoxCollider>(pickup).isTrigger = true;
            Add<TriggerZone>(pickup);
            Set(Add<BonusPickup.NewPickedN>(pickup), "type", type);
            Engine.RegisterPrefab("Pickups/" + type, pickup);
            pickupPrefabs.Add(pickup);
        }
        bloodPrefab = Prefab("Blood");
        Add<ParticleSystem>(bloodPrefab);
        Engine.RegisterPrefab("Game/VisualEffects/Blood", bloodPrefab);
        ScriptPrefabs();
        Engine.RegisterArtFolder("Missions/MissionSounds", typeof(AudioClip));
        Object.DestroyImmediate(holder);
        Mission2();
    }

    static GameObject holder, bloodPrefab;
    static readonly List<GameObject> pickupPrefabs = new List<GameObject>();

    /// <summary>A city character's prefab (pedestrian, cop, gunman): its parts and its AI at the given pace.</summary>
    static T NPC<T>(string name, MovementType move) where T : WlkrMainCtrl
    {
        var go = Prefab(name);
        go.tag = "AI";
        var ai = CharacterParts(go, move).AI;
        var npc = Add<T>(go);
        npc.AI = ai;
        return npc;
    }

    /// <summary>A prefab's object: built asleep, under an inactive holder, as assets don't run.</summary>
    static GameObject Prefab(string name)
    {
        return Child(holder, name);
    }

    /// <summary>A traffic car: body, drive, lane navigation, traffic AI and its life.</summary>
    static GameObject Car(CarsKinds kind)
    {
        var go = Prefab(kind.ToString());
        go.tag = "TrafficCar";
        Add<Rigidbody>(go);
        var box = Add<BoxCollider>(go);
        box.center = new Vector3(0f, 0.75f, 0f);
        box.size = new Vector3(2f, 1.5f, 4.5f);
        // The body: its mesh and colouring carry the car's ID (its kind + 1), as the wreck pool reads it.
        var body = Child(go, "Body");
        Add<MeshFilter>(body);
        Add<RandVechCol>(body).ID = (int)kind + 1;
        Add<VehicleDetails>(go).ModelRenderer = Add<MeshRenderer>(body);
        Add<CrLScrN>(go);
        Add<CarCtrlStyleELRIVIO>(go);
        Add<TsNavN>(go);
        Add<TScarsAITraff>(go);
        Add<AboutCar>(go);
        return go;
    }

    static GameObject Wreck(string name)
    {
        var go = Prefab(name + "_Wrecked");
        go.tag = "Wreck";
        Add<Rigidbody>(go);
        Add<BoxCollider>(go);
        Add<MeshFilter>(go);
        Add<MeshRenderer>(go);
        return go;
    }

    /// <summary>The prefabs that scripts load by name (PrefabsData), the loading panel, the house
    /// banner and the clothes worn on the hero.</summary>
    static void ScriptPrefabs()
    {
        var money = Prefab("Money");
        Add<SphereCollider>(money).isTrigger = true;
        Add<MoneyCash>(money).CountMoney = 100;
        Engine.RegisterPrefab("Game/DropObjects/Money", money);
        var ammo = Prefab("PistolCash");
        Add<SphereCollider>(ammo).isTrigger = true;
        Add<WeaponCash>(ammo);
        Engine.RegisterPrefab("Game/DropObjects/PistolCash", ammo);
        var marker = Prefab("TargetMarker");
        Add<TargeterController>(marker).ImageMarkers = Corners(marker);
        Engine.RegisterPrefab("Game/TargetMarker", marker);
        marker = Prefab("TargetMarkerNew");
        Add<TargReworkN>(marker).ImageMarkers = Corners(marker);
        Engine.RegisterPrefab("Game/TargetMarkerNew", marker);
        var arrow = Prefab("CheckPointArrow");
        Add<RectTransform>(arrow);
        Engine.RegisterPrefab("Game/CheckPointArrow", arrow);
        var icon = Prefab("Icon");
        Add<IconFollower>(icon);
        Engine.RegisterPrefab("Maps/Icon", icon);
        var mapIcon = Add<GameMaps.MpIcN>(Prefab("IconMap"));
        mapIcon.GO = mapIcon.gameObject;
        mapIcon.Trans = mapIcon.transform;
        mapIcon.Icon = Add<SpriteRenderer>(mapIcon.GO);
        mapIcon.AnimControl = Add<SprtAnimPlayN>(mapIcon.GO);
        Engine.RegisterPrefab("Maps/IconMap", mapIcon.GO);
        var miniIcon = Add<GameMaps.MiniMapIcon>(Prefab("IconMiniMap"));
        miniIcon.GO = miniIcon.gameObject;
        miniIcon.Trans = Add<RectTransform>(miniIcon.GO);
        miniIcon.Icon = Add<Image>(miniIcon.GO);
        miniIcon.AnimControl = Add<AnimationsInCanvas>(miniIcon.GO);
        Engine.RegisterPrefab("Maps/IconMiniMap", miniIcon.GO);
        var taken = Prefab("TakenMoneyView");
        Add<RectTransform>(taken);
        Add<TakenMoneyView>(taken).Label = Add<Text>(taken);
        Engine.RegisterPrefab("UI/TakenMoneyView", taken);

        var loading = Add<UIPanelLoading>(Prefab("LoadingPanel"));
        loading.LoadPercent = Add<Text>(Child(loading.gameObject, "Percent"));
        loading.LoadText = Add<Text>(Child(loading.gameObject, "Text"));
        loading.LoadSlider = Add<Slider>(Child(loading.gameObject, "Slider"));
        Engine.RegisterPrefab("UI/LoadingPanel", loading.gameObject);
        var banner = Prefab("Banner");
        Add<RectTransform>(banner);
        var opener = Add<BannerOpener>(banner);
        // Its picture opens the link and its close button closes it, as the prefab's inspector wires them.
        Button(banner, "Picture", opener.URLOpen);
        Button(banner, "Close", opener.Close);
        Engine.RegisterPrefab("Banners/Banner", banner);
        foreach (ClothKinds kind in System.Enum.GetValues(typeof(ClothKinds)))
            Engine.RegisterPrefab("Clothes/OnHero/" + kind, Prefab(kind.ToString()));
    }

    /// <summary>A target marker's four corners, on its own rect.</summary>
    static RectTransform[] Corners(GameObject marker)
    {
        Add<RectTransform>(marker);
        var corners = new RectTransform[4];
        for (int i = 0; i < 4; i++) corners[i] = Add<RectTransform>(Child(marker, "Corner" + i));
        return corners;
    }

    /// <summary>
    /// Mission 2, in a holder of its own, so the tests take it too: the mission (Tommy, Zed, Tommy's
    /// car and the cutscene camera that its parts share) and the one part that its tree plays
    /// through: the chase-end scene, the hallway fight with one gunman, the closing scene, and
    /// where the player and a car are left.
    /// </summary>
    public static void Mission2()
    {
        holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var main = Add<Quest2MainLineN>(Prefab("Mission2"));
        main.Global.Tommy = CharacterParts(At(main.gameObject, "Tommy", new Vector3(0f, 0f, 5f)).gameObject, MovementType.Run);
        main.Global.Z = CharacterParts(At(main.gameObject, "Zed", new Vector3(2f, 0f, 0f)).gameObject, MovementType.Run);
        main.Global.CarTommy = At(main.gameObject, "TommyCar", Vector3.zero);
        var fly = Child(main.gameObject, "FlyingCam");
        var pivot = Child(fly, "Pivot");
        var flying = Add<FlyingCamImproved>(fly);
        Set(flying, "pivot", pivot.transform);
        Set(flying, "cam", Add<Camera>(Child(pivot, "Cam")).transform);
        flying.enabled = false;
        Engine.RegisterPrefab("Missions/Mission2", main.gameObject);

        var part = Add<Quest2part3>(Prefab("Mission2Part1"));
        var go = part.gameObject;
        go.SetActive(false);
        part.CutScene1 = CutScene<CutSceneM2_2>(go, new[] { 3, 1 }, 1, 2);
        Set(part.CutScene1, "tCP", At(part.CutScene1.gameObject, "CarPlace", new Vector3(20f, 0f, 20f)));
        part.CutScene2 = CutScene<CutSceneM2_3>(go, new[] { 4, 1, 1, 1, 1 }, 1, 1, 1);
        var hall = Child(go, "Hallway");
        // The player's start cover faces the gunman's, 10 m ahead along the hallway.
        var start = Add<CoverPoint>(At(hall, "StartCover", Vector3.zero).gameObject);
        var point = Add<CoverPoint>(At(hall, "Cover", new Vector3(0f, 0f, 10f)).gameObject);
        var gunman = At(hall, "Gunman", point.transform.localPosition).gameObject;
        gunman.SetActive(false);
        // Tagged and drawn as the crosshair takes a target.
        gunman.tag = "AI";
        Add<CapsuleCollider>(gunman).center = new Vector3(0f, 1f, 0f);
        Add<SkinnedMeshRenderer>(Child(gunman, "Body"));
        Add<Animator>(gunman);
        var health = Add<HealScr>(gunman);
        Add<EnemyHallwayAnimator>(gunman);
        Add<GunFireReworkN>(Child(gunman, "Gun"));
        var enemy = Add<HWenemy>(gunman);
        enemy.coverPoint = point;
        enemy.selfHealther = health;
        var quest = Add<HWquest>(hall);
        quest.Lines = new[] { new NewCoverLine { EnemiesInLine = new[] { enemy }, LinePoints = new[] { point } } };
        quest.StartPoint = start;
        part.CoverSystem = Add<CoverSysReworkedN>(hall);
        part.Perestrelka_iopta = Add<TestHallwayController>(hall);
        part.Perestrelka_iopta.Missions = new[] { quest };
        part.Perestrelka_iopta.newCoverSystem = part.CoverSystem;
        part.Perestrelka_iopta.mainCharacterCtrl = Add<HWMainCharCtrl>(Child(hall, "Moves"));
        part.PlayerEndPos = At(go, "PlayerEnd", new Vector3(30f, 0f, 30f));
        part.CarRespawn = At(go, "CarRespawn", new Vector3(35f, 0f, 30f));
        part.Misc = At(go, "Misc", Vector3.zero);
        Engine.RegisterPrefab("Missions/MissionPrefabs/Mission2/Mission2Part1", go);
        Object.DestroyImmediate(holder);
    }

    /// <summary>A cutscene with the given steps, off until it starts; runner i has legs[i] runs to
    /// points ahead, and the camera two points to fly to.</summary>
    static T CutScene<T>(GameObject parent, int[] steps, params int[] legs) where T : CSbaseNN
    {
        var go = Child(parent, typeof(T).Name);
        go.SetActive(false);
        var scene = Add<T>(go);
        scene.stepLength = steps;
        scene.camMoves = new[] { new CamMovement { end = At(go, "Cam1", new Vector3(0f, 3f, -5f)) }, new CamMovement { end = At(go, "Cam2", new Vector3(0f, 3f, 5f)) } };
        scene.movements = new CutsceneCharMovememnts[legs.Length];
        for (int i = 0; i < legs.Length; i++)
        {
            scene.movements[i] = new CutsceneCharMovememnts { movements = new CharMovement[legs[i]] };
            for (int j = 0; j < legs[i]; j++)
                scene.movements[i].movements[j] = new CharMovement { end = At(go, "Leg", new Vector3(i * 2f, 0f, 2f + j * 2f)) };
        }
        return scene;
    }

    /// <summary>A point of a prefab, placed in its parent.</summary>
    static Transform At(GameObject parent, string name, Vector3 at)
    {
        var t = Child(parent, name).transform;
        t.localPosition = at;
        return t;
    }

    /// <summary>The mission 2 that the level's quests load, and the icons of the side missions' cards.</summary>
    static void PathsAndArt()
    {
        Get<QuestKosiliCtrl>().Mission2 = "Missions/Mission2";
        Get<IconsData>().Icons = new[] { Resources.Load<Sprite>("MissionKillHuman"), Resources.Load<Sprite>("MissionCarSteal") };
    }

    // ---- helpers ----

    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        roots.Add(go);
        return go;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>
    /// Gives a component the scene parts its inspector fields point at, as a scene file holds them:
    /// the level's controller of that type (the component on a root), else a child object of its
    /// own that carries it (its own parts given in turn, a few levels deep). Art and data stay unset.
    /// </summary>
    static void Parts(Component c, int depth = 3)
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            foreach (var f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public
                                          | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
            {
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(System.NonSerializedAttribute), false)) continue;
                if (f.GetValue(c) as Object != null) continue;
                var type = f.FieldType;
                if (type == typeof(GameObject)) f.SetValue(c, Child(c.gameObject, f.Name));
                else if (type == typeof(Transform)) f.SetValue(c, Child(c.gameObject, f.Name).transform);
                // A row of pointer buttons: the dialog's two answers (0 cancel, 1 accept), else one.
                else if (type == typeof(UIPointerDownUpElements))
                    f.SetValue(c, Buttons(c.gameObject, f.Name, c is UserDialogMessage.UIUserDialogMessage ? 2 : 1));
                else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !Excluded(type))
                {
                    Component found = Find(type);
                    if (found == null && depth > 0)
                    {
                        found = Child(c.gameObject, f.Name).AddComponent(type);
                        Parts(found, depth - 1);
                    }
                    if (found != null) f.SetValue(c, found);
                }
            }
    }

    /// <summary>The level's controller of this type: the component on one of its roots.</summary>
    static Component Find(System.Type type)
    {
        foreach (var root in roots)
        {
            var c = root.GetComponent(type);
            if (c != null) return c;
        }
        return null;
    }

    static T Get<T>() where T : Component
    {
        return (T)Find(typeof(T));
    }

    /// <summary>Parts a scene leaves unset until a mission or cutscene brings them.</summary>
    static bool Excluded(System.Type type)
    {
        return type.Name.StartsWith("HW") || type.Name.StartsWith("Quest") || type.Name.StartsWith("CutScene")
            || type == typeof(FlyingCamImproved) || type == typeof(Rigidbody);
    }

    /// <summary>Sets a private serialized field, as the inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        var t = target.GetType();
        System.Reflection.FieldInfo f = null;
        for (; f == null && t != null; t = t.BaseType)
            f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
        f.SetValue(target, value);
    }

    static T Add<T>(GameObject go) where T : Component
    {
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }
}
