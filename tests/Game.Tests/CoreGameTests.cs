/*
 * Drives the game's core features through the simulated engine and checks what the player would
 * see and keep. Each test builds a scene from inactive roots made by Obj and wires their fields.
 * Load then wakes the roots together, and Engine.Step or Engine.Run advance time before the
 * asserts read components, StaticData and PlayerPrefs. The scene helpers (Level, GameLevel,
 * LifeScene, DialogScene, MessageScene, BonusesScene) return handles to the parts they build, and
 * the prefab helpers register objects under the paths the game loads them from. Tests that stand
 * for a new start of the app call Engine.Reset and then Relaunch, which reruns the private loader
 * of StaticData so saved values come back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using BonusPickup;
using UnityEngine;
using UnityEngine.UI;
using UserDialogMessage;
using Xunit;

/// <summary>
/// The game's core: pause, saving, restart and menu, health and death, money, bonuses,
/// messages to the player and the log console. Each scene is built as the level's scene holds it:
/// objects made inactive, wired, then loaded together.
/// </summary>
public sealed class CoreGameTests : GameTest
{
    /// <summary>
    /// Roots made by Obj that are not yet woken. Load empties the list, so each Load wakes only
    /// what was built since the previous one.
    /// </summary>
    readonly List<GameObject> unloaded = new List<GameObject>();

    // ---------------------------------------------------------------- features

    [Fact]
    public void BonusesButtonPausesTheGameAndCancelResumesIt()
    {
        // Made plainly active rather than through Obj, so it is not part of the set that Load
        // wakes.
        new GameObject("GameController").AddComponent<GameController>();
        var pause = Obj("PausePanel").AddComponent<UIPausePanel>();
        var bonuses = Child(pause.gameObject, "Bonuses").AddComponent<UIBonusesPanel>();
        var ctrl = Obj("Bonuses").AddComponent<BonCotrlScrN>();
        ctrl.BonusesPanel = bonuses;
        ctrl.PlusButton = Buttons(Child(ctrl.gameObject, "Plus"), 1);
        var cancel = Child(bonuses.gameObject, "Cancel").AddComponent<Button>();
        cancel.onClick.AddListener(bonuses.OnClickCancelButton);
        // A looping sound is registered with AudioController and started, so the test can see the
        // pause stop it and the resume start it again.
        var sound = new GameObject("Sound").AddComponent<AudioSource>();
        sound.clip = Resources.Load<AudioClip>("Sounds/Street");
        sound.loop = true;
        AudioController.RegisterSource(sound, false);
        sound.Play();
        Load();
        Engine.Run(0.5f);

        Press(ctrl.PlusButton, 0);
        // Read right after the press; it must not move during the following second of frames while
        // the game is paused.
        float frozenAt = Time.time;
        Engine.Run(1f);

        Assert.True(GameController.Paused);
        Assert.True(pause.gameObject.activeSelf && bonuses.gameObject.activeSelf);
        Assert.Equal(frozenAt, Time.time);
        Assert.False(sound.isPlaying);

        // Cancel is clicked through its onClick, as a host would. After one more second, game time
        // has moved on by more than 0.9 s.
        cancel.onClick.Invoke();
        Engine.Run(1f);

        Assert.False(GameController.Paused);
        Assert.False(pause.gameObject.activeSelf);
        Assert.True(Time.time > frozenAt + 0.9f);
        Assert.True(sound.isPlaying);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void AutosaveKeepsProgressThatTheNextStartRestores()
    {
        var lvl = Level();
        Obj("Saver").AddComponent<SavDatCtrlN>();
        Load();
        Engine.Run(0.5f);

        // Money rises by 750 and health falls from 100 to 70 at 0.5 s of play. Money is still not
        // in PlayerPrefs at 5.5 s but is there by 10.5 s, which fits a save every 10 s.
        lvl.Ctrl.ControlMoney.Money += 750;
        lvl.Player.LifeControl.TakeDamage(30);
        Engine.Run(5f);
        Assert.False(PlayerPrefs.HasKey("Money"));
        Engine.Run(5f);
        Assert.Equal(750, PlayerPrefs.GetInt("Money"));

        // Reset and Relaunch stand for quitting and starting the app again; the rebuilt level must
        // read money and health back from what was saved.
        Engine.Reset();
        Relaunch();
        lvl = Level();
        Load();
        Engine.Run(0.5f);

        Assert.Equal(750, lvl.Ctrl.ControlMoney.Money);
        Assert.Equal(70, lvl.Player.LifeControl.HP);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void RestartReloadsTheLevelAndMenuGoesToTheMenuScene()
    {
        // Scene 1 is the menu and scene 2 the level. Loading scene 2 rebuilds the level, points
        // level at the new parts and wakes them, so the later asserts look at the reloaded level.
        int levels = 0, menus = 0;
        LevelParts level = null;
        Engine.RegisterScene(1, () => menus++);
        Engine.RegisterScene(2, () => { levels++; level = GameLevel(); Load(); });
        // Registered under UI/LoadingPanel before either button is clicked.
        Engine.RegisterPrefab("UI/LoadingPanel", LoadingPanelPrefab());
        level = GameLevel();
        Load();
        Engine.Run(0.5f);

        level.Ctrl.ControlMoney.Money += 300;
        // Reload saves the 300 before the scene changes. PlayerPrefs holds it, the rebuilt level
        // shows it, and a single PlCtrl remains, so the old level is gone.
        level.Reload.onClick.Invoke();
        Engine.Run(0.5f);

        Assert.Equal(1, levels);
        Assert.Equal(300, PlayerPrefs.GetInt("Money"));
        Assert.Equal(300, level.Ctrl.ControlMoney.Money);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<PlCtrl>());

        level.Ctrl.ControlMoney.Money += 50;
        // The menu button saves too (300 + 50 = 350) and leaves no PlCtrl behind.
        level.Menu.onClick.Invoke();
        Engine.Run(0.5f);

        Assert.Equal(1, menus);
        Assert.Equal(350, PlayerPrefs.GetInt("Money"));
        Assert.Null(UnityEngine.Object.FindObjectOfType<PlCtrl>());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void ArmourTakesDamageFirstDeathOpensDialogAndRestartRespawns()
    {
        var lvl = Level();
        var life = LifeScene(lvl);
        // With 50 armour, the 80 damage below uses up all 50 armour and takes the other 30 from
        // health, so health goes from 100 to 70.
        StaticData.PD.CurrentArmor = 50;
        StaticData.PD.Money = 500;
        Load();
        Engine.Run(0.5f);
        // The enemy object is passed as the damage source. The player is moved to (20, 0, 5), away
        // from the respawn place, so the respawn can be seen in his position.
        var enemy = new GameObject("Enemy");
        lvl.Player.transform.position = new Vector3(20f, 0f, 5f);

        lvl.Player.LifeControl.TakeDamage(80, false, enemy);
        Assert.Equal(0, StaticData.PD.CurrentArmor);
        Assert.Equal(70, StaticData.PD.CurrentHealth);
        // The damage overlay shows at once and is hidden again within 0.5 s.
        Assert.True(life.Damage.activeSelf);
        Engine.Run(0.5f);
        Assert.False(life.Damage.activeSelf);

        // These 100 points kill. The HUD hides, time runs at half speed, and the death dialog is
        // up with its text after 3.5 s.
        lvl.Player.LifeControl.TakeDamage(100, false, enemy);
        Assert.False(lvl.Player.LifeControl.isLived);
        Assert.False(lvl.Hud.gameObject.activeSelf);
        Assert.Equal(0.5f, Time.timeScale);
        Engine.Run(3.5f);
        Assert.True(life.Dialog.gameObject.activeSelf);
        Assert.Equal("YOU ARE DEAD", life.Dialog.MainMessage.text);

        // Button 0 of the death dialog restarts. Health is back at 100 and 200 of the 500 money is
        // charged, unlike button 1 in ContinueAfterDeathRespawnsWithoutTheRestartCharge.
        Press(life.Dialog.Buttons, 0);
        Engine.Run(3f);

        Assert.True(lvl.Player.LifeControl.isLived);
        Assert.Equal(100, lvl.Player.LifeControl.HP);
        Assert.Equal(100, StaticData.PD.CurrentHealth);
        Assert.Equal(300, StaticData.PD.Money);
        Assert.Equal(life.Respawn.position, lvl.Player.transform.position);
        Assert.True(lvl.Hud.gameObject.activeSelf);
        Assert.False(life.Dialog.gameObject.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void KilledNpcDropsMoneyThePlayerPicksUpAndTheHudCountsIt()
    {
        var lvl = Level();
        var label = Obj("MoneyLabel").AddComponent<MoneyUILabel>();
        label.moneyLabelText = label.gameObject.AddComponent<Text>();
        // Killed NPCs drop the prefab registered under this path, fixed here at 120, so the
        // collected amount is known.
        Engine.RegisterPrefab("Game/DropObjects/Money", MoneyPrefab(120));
        Engine.RegisterPrefab("UI/TakenMoneyView", TakenMoneyViewPrefab());
        var npc = Obj("Npc");
        npc.transform.position = new Vector3(6f, 0f, 0f);
        npc.AddComponent<CharAbout>();
        npc.AddComponent<HealScr>();
        npc.AddComponent<DollarsOwn>();
        Load();
        Engine.Run(0.5f);
        Assert.Equal("0", label.moneyLabelText.text);

        // Damage coming from the player's object kills the NPC, and the drop exists at once,
        // before any frame runs.
        npc.GetComponent<HealScr>().TakeDamage(100, false, lvl.Player.gameObject);
        var cash = UnityEngine.Object.FindObjectOfType<MoneyCash>();
        Assert.NotNull(cash);
        // Moving the player onto the drop and running 0.2 s lets its trigger collect it. The cash
        // object is destroyed (compared with == so a destroyed object counts as null), 120 is
        // added and a TakenMoneyView shows +120; the HUD label reaches 120 within a further
        // second.
        lvl.Player.transform.position = npc.transform.position;
        Engine.Run(0.2f);

        Assert.True(cash == null);
        Assert.Equal(120, StaticData.PD.Money);
        Assert.Equal("+120", UnityEngine.Object.FindObjectOfType<TakenMoneyView>().Label.text);
        Engine.Run(1f);
        Assert.Equal("120", label.moneyLabelText.text);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void HealthPickupHealsAndFreesItsPointBonusesPanelOffersBonuses()
    {
        var lvl = Level();
        Obj("Ads").AddComponent<AdGenerator>();
        var spawner = Obj("Pickups").AddComponent<PickUpSpawnerN>();
        // The spawner's private fields are set by name: one point at (8, 0, 0), one health pickup
        // prefab, a base count of 1 and a 5 s interval. One pickup is counted after 0.5 s.
        Set(spawner, "spawnpoints", new[] { new Vector3(8f, 0f, 0f) });
        Set(spawner, "prefabPickups", new[] { PickupPrefab(PickupType.Health) });
        Set(spawner, "basePickups", 1);
        Set(spawner, "spawnInterval", 5);
        var packages = Obj("Packages").AddComponent<PackagesControl>();
        var bonuses = BonusesScene();
        // Health starts at 40 so the first pickup has something to heal; it brings health to 100.
        StaticData.PD.CurrentHealth = 40;
        Load();
        Engine.Run(0.5f);

        var pickup = UnityEngine.Object.FindObjectOfType<NewPickedN>();
        // The pickup sits 1 m above its spawn point.
        Assert.Equal(new Vector3(8f, 1f, 0f), pickup.transform.position);
        Assert.Equal(1, spawner.currentPickups);
        lvl.Player.transform.position = new Vector3(8f, 0f, 0f);
        Engine.Run(0.2f);

        Assert.Equal(100, lvl.Player.LifeControl.HP);
        // Once taken, the pickup is deactivated rather than destroyed, and the count drops back to
        // 0.
        Assert.False(pickup.gameObject.activeSelf);
        Assert.Equal(0, spawner.currentPickups);

        // The spawner puts the same pickup down again; walked into, it is taken again.
        lvl.Player.transform.position = Vector3.zero;
        // With the player moved away, the 5 s interval passes and the same object comes back
        // active.
        Engine.Run(5f);
        Assert.True(pickup.gameObject.activeSelf);
        lvl.Player.transform.position = new Vector3(8f, 0f, 0f);
        Engine.Run(0.2f);
        // After the second pickup, taken at full health, the first-aid package count reads 1.
        int firstAid = 0;
        packages.GetData((int)TypePackage.FirstAid, ref firstAid);
        Assert.Equal(1, firstAid);
        Assert.False(pickup.gameObject.activeSelf);

        // The three quick panels show Money, Health and Armor in that order, the money one
        // offering 1000, and none of their take buttons is enabled in this scene.
        var panels = bonuses.BonusesPanel.QuickBonusesContainers;
        Assert.Equal(new[] { "Money", "Health", "Armor" }, Array.ConvertAll(panels, p => p.NameText.text));
        Assert.Equal("1000", panels[0].NumberText.text);
        Assert.All(panels, p => Assert.False(p.TakeBonusButton.enabled));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void MessagePausesUntilClosedHintExpiresDialogRunsTheAnswer()
    {
        var msg = MessageScene();
        var hint = Obj("Hints").AddComponent<ControllerHintMessage>();
        hint.UI = Child(hint.gameObject, "HintPanel").AddComponent<HintPan>();
        Child(hint.UI.gameObject, "Text").AddComponent<Text>();
        var dialog = DialogScene();
        Load();
        Engine.Run(0.5f);

        // A message pauses the game until button 0 of its panel closes it.
        msg.SetMessage("Road closed");
        Assert.True(GameController.Paused);
        Assert.Equal("Road closed", msg.UIMessagePanel.OnlyMessage.text);
        Assert.True(msg.UIMessagePanel.gameObject.activeSelf);
        Press(msg.UIMessagePanel.Button, 0);
        Assert.False(GameController.Paused);
        Assert.False(msg.UIMessagePanel.gameObject.activeSelf);

        // A hint given 2 s is gone 2.5 s later.
        hint.Registry("Press the car button", 2f);
        Assert.True(hint.UI.gameObject.activeSelf);
        Assert.Equal("Press the car button", hint.UI.GetComponentInChildren<Text>().text);
        Engine.Run(2.5f);
        Assert.False(hint.UI.gameObject.activeSelf);

        bool accepted = false;
        // With isAccept set, pressing button 1 runs OnAccept and closes the dialog.
        ControllerUserDialogMessage.I.SetUserDialogMessage(new UserDialogMessageControllerParams
        {
            UIParams = new UserDialogMessageUIParams { main = "Buy?", accept = "Yes", cancel = "No", isAccept = true },
            OnAccept = () => accepted = true
        });
        Assert.Equal("Buy?", dialog.MainMessage.text);
        Press(dialog.Buttons, 1);
        Assert.True(accepted);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void ConsoleCollectsTheLogAcrossLevelsAndBackQuoteShowsIt()
    {
        // The console is made before any log. Scene 2 is registered with an empty builder, so
        // loading it leaves an empty scene that the console has to outlive, which console != null
        // checks below.
        var console = new GameObject("Console").AddComponent<test_console2>();
        Engine.RegisterScene(2, () => { });
        Engine.Step(0.1f);

        Debug.Log("car spawned");
        Debug.LogError("lane missing");
        UnityEngine.SceneManagement.SceneManager.LoadScene(2);
        Engine.Step(0.1f);
        // Holding the back-quote key for one frame opens the console.
        Input.SetKey(KeyCode.BackQuote, true);
        Engine.Step(0.1f);

        Assert.True(console != null);
        Assert.True(console.show);
        string text = ConsoleText(console);
        Assert.Contains("car spawned", text);
        Assert.Contains("lane missing", text);
        // The private error_count counts only the one LogError, not the Debug.Log.
        Assert.Equal(1, (int)Field(console, "error_count"));
        Assert.Empty(Exceptions);
    }

    // ---------------------------------------------------------------- rules

    [Fact]
    public void PauseStaysWhilePanelsSwitchAndEndsWithTheLastOne()
    {
        new GameObject("GameController").AddComponent<GameController>();
        var pause = Obj("PausePanel").AddComponent<UIPausePanel>();
        var first = Child(pause.gameObject, "Bonuses").AddComponent<UIBonusesPanel>();
        var second = Child(pause.gameObject, "Info").AddComponent<TabButtonsControl>();
        second.Back = second.gameObject.AddComponent<Image>();
        Load();

        // The bonuses panel opens through its plus handler, and then the info tab is opened in its
        // place; the pause must carry across the switch.
        first.OnClickPlusButton(0, false);
        pause.ActivePanelByID(second.ID, true);

        Assert.True(GameController.Paused);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeInHierarchy);
        Assert.Equal(second.ID, pause.GetActiveElement);

        // Closing the last open panel ends the pause, puts timeScale back to 1 and hides the pause
        // panel.
        pause.ActivePanelByID(second.ID, false);
        Assert.False(GameController.Paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);
    }

    [Fact]
    public void RestartFromThePauseMenuStartsTheLevelUnpausedWithSound()
    {
        LevelParts level = null;
        Engine.RegisterScene(2, () => { level = GameLevel(); Load(); });
        Engine.RegisterPrefab("UI/LoadingPanel", LoadingPanelPrefab());
        level = GameLevel();
        Load();
        Engine.Run(0.5f);

        // The pause is opened on the info tab that holds Reload, as a player restarting from the
        // pause menu would do.
        var tabs = level.Reload.GetComponentInParent<TabButtonsControl>();
        UIPausePanel.I.ActivePanelByID(tabs.ID, true);
        Assert.True(GameController.Paused);
        level.Reload.onClick.Invoke();
        Engine.Run(0.5f);

        Assert.False(GameController.Paused);
        Assert.Equal(1f, Time.timeScale);
        // After the restart, a sound played at the player's position must be playing, so audio did
        // not stay paused after the old level's pause.
        var shot = Resources.Load<AudioClip>("Sounds/Shot");
        AudioController.PlaySoundAtPosition(shot, level.Player.transform.position);
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<AudioSource>(), s => s.clip == shot && s.isPlaying);
    }

    [Fact]
    public void AutosaveRunsOnRealTimeThroughPauseAndAnySaveDefersIt()
    {
        // SavePD is static, so count is added here and removed in finally, which keeps other tests
        // from seeing it.
        new GameObject("Saver").AddComponent<SavDatCtrlN>();
        int saves = 0;
        Action count = () => saves++;
        StaticData.SavePD += count;
        try
        {
            // The counts fit a 10 s period on real time that each save restarts. The manual save
            // at 6 s is the first count and moves the next one to 16 s, past the 15 s mark. That
            // save comes by 16.5 s even though the game is paused, and the third comes by 27 s.
            Engine.Run(6f);
            StaticData.SavePlayerData();
            Engine.Run(9f);
            Assert.Equal(1, saves);
            GameController.Pause(true);
            Engine.Run(1.5f);
            Assert.Equal(2, saves);
            Engine.Run(10.5f);
            Assert.Equal(3, saves);
        }
        finally { StaticData.SavePD -= count; }
    }

    [Fact]
    public void SaveKeepsSpentAmmoClothesMissionsAndSound()
    {
        // 40 pistol rounds are set before the level wakes; the pistol reads 40 after load.
        StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol] = 40;
        var lvl = Level();
        var pistol = Pistol(lvl);
        Load();
        Engine.Run(0.5f);
        Assert.Equal(40, pistol.OverAllAmmo);

        lvl.Ctrl.ControlWeapon.ChooseWeapon(WeaponsSubTypes.PISTOLS);
        // Holding attack for 1 s fires at least one shot and no more than ten, leaving 30 to 39
        // rounds.
        Press(lvl.Hud.AttackButton.Button, 0, hold: 1f);
        int left = pistol.OverAllAmmo;
        Assert.InRange(left, 30, 39);
        // Clothes, missions and sound are changed by hand and saved with the ammo; after Reset and
        // Relaunch each one is read back.
        StaticData.PD.Clothes[4] = 1;
        StaticData.PD.ClothesOnHero[1] = 4;
        StaticData.PD.CompletedMissions[2] = 1;
        StaticData.PD.Sound = 0f;
        StaticData.SavePlayerData();

        Engine.Reset();
        Relaunch();

        Assert.Equal(left, StaticData.PD.CountAmmoWeapons[(int)WeaponsKinds.DefaultPistol]);
        Assert.Equal(4, StaticData.PD.ClothesOnHero[1]);
        Assert.Equal(1, StaticData.PD.Clothes[4]);
        Assert.Equal(1, StaticData.PD.CompletedMissions[2]);
        Assert.Equal(0f, StaticData.PD.Sound);
    }

    /// <summary>
    /// For 40 damage, a car hit skips the armour: health 100 falls to 60 and armour stays 50. An
    /// invulnerable unit loses nothing.
    /// </summary>
    [Theory]
    [InlineData("car hit", 60, 50)]
    [InlineData("cutscene", 100, 50)]
    public void DamageTakesArmourUnlessACarHitsOrTheUnitIsInvulnerable(string how, int hp, int armour)
    {
        var unit = new GameObject("Unit").AddComponent<HealScr>();
        unit.Armor = 50;
        unit.Set_Health_Armor();
        unit.isInvulnerable = how == "cutscene";

        unit.TakeDamage(40, how == "car hit");

        Assert.Equal(hp, unit.HP);
        Assert.Equal(armour, unit.ARMOR);
    }

    [Fact]
    public void DeadUnitDiesOnceAndDropsItsMoneyOnce()
    {
        Level();
        Engine.RegisterPrefab("Game/DropObjects/Money", MoneyPrefab(50));
        var npc = Obj("Npc");
        npc.AddComponent<CharAbout>();
        var life = npc.AddComponent<HealScr>();
        npc.AddComponent<DollarsOwn>();
        Load();
        int deaths = 0;
        life.OnDeath += _ => deaths++;

        // 150 kills the unit. The extra 30 lands on a dead unit and must neither raise OnDeath
        // again nor drop a second MoneyCash.
        life.TakeDamage(150);
        life.TakeDamage(30);

        Assert.Equal(1, deaths);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<MoneyCash>());
    }

    [Fact]
    public void ANewHealthSourceIsFollowedAndSaved()
    {
        var lvl = Level();
        Load();
        Engine.Run(0.5f);
        var body = new GameObject("NewBody").AddComponent<HealScr>();
        int told = 0;
        lvl.Ctrl.ControlHealth.ChangeHealth += (hp, max) => told = hp;

        // After SetPlayerHealth, damage to the new body is reported through ChangeHealth and
        // saved: 100 − 30 = 70.
        lvl.Ctrl.ControlHealth.SetPlayerHealth(body);
        body.TakeDamage(30);

        Assert.Equal(70, told);
        Assert.Equal(70, StaticData.PD.CurrentHealth);
    }

    [Fact]
    public void ContinueAfterDeathRespawnsWithoutTheRestartCharge()
    {
        var lvl = Level();
        var life = LifeScene(lvl);
        StaticData.PD.Money = 500;
        Load();
        Engine.Run(0.5f);

        lvl.Player.LifeControl.TakeDamage(200);
        Engine.Run(3.5f);
        // Button 1 continues: the player respawns at full health and the 500 money is untouched.
        Press(life.Dialog.Buttons, 1);
        Engine.Run(3f);

        Assert.Equal(100, lvl.Player.LifeControl.HP);
        Assert.Equal(500, StaticData.PD.Money);
        Assert.Equal(life.Respawn.position, lvl.Player.transform.position);
    }

    [Fact]
    public void ARemovedLifeControllerNoLongerAnswersThePlayersDamageOrDeath()
    {
        var lvl = Level();
        var life = LifeScene(lvl);
        // The overlay is switched off first so that any damage showing it would be seen.
        life.Damage.SetActive(false);
        Load();
        Engine.Run(0.5f);
        // The controller is destroyed and one frame is stepped, so the destruction has taken
        // effect before the damage.
        UnityEngine.Object.Destroy(WlkLifeCtrlN.I);
        Engine.Step(Engine.FrameTime);

        // Neither the overlay nor the death slow-down happens any more; timeScale stays 1, not the
        // 0.5 seen when the controller is present.
        lvl.Player.LifeControl.TakeDamage(10);
        Assert.False(life.Damage.activeSelf);
        lvl.Player.LifeControl.TakeDamage(200);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void MoneyLabelHiddenWhileCountingShowsTheBalanceWhenShownAgain()
    {
        var lvl = Level();
        var label = Child(lvl.Hud.gameObject, "Money").AddComponent<MoneyUILabel>();
        label.moneyLabelText = label.gameObject.AddComponent<Text>();
        Load();
        Engine.Run(0.5f);

        // Money jumps by 2530 and the HUD is hidden 0.05 s into the count. Once the HUD is shown
        // again, the label must end on the full balance.
        lvl.Ctrl.ControlMoney.Money += 2530;
        Engine.Step(0.05f);
        lvl.Hud.gameObject.SetActive(false);
        Engine.Run(1f);
        lvl.Hud.gameObject.SetActive(true);
        Engine.Run(1f);

        Assert.Equal("2530", label.moneyLabelText.text);
        // A change while hidden waits for the label to show again.
        lvl.Hud.gameObject.SetActive(false);
        lvl.Ctrl.ControlMoney.Money += 100;
        Assert.Equal("2530", label.moneyLabelText.text);
        lvl.Hud.gameObject.SetActive(true);
        Engine.Run(0.5f);
        Assert.Equal("2630", label.moneyLabelText.text);
    }

    [Fact]
    public void MoneyCounterAddsToTheAmountSetNotToTheOneShownSoFar()
    {
        var dollars = Obj("Dollars").AddComponent<DollarsN>();
        dollars.moneyLabelText = dollars.gameObject.AddComponent<Text>();
        Load();
        Engine.Step(0.05f);

        // Cash is set to 5000 and, one frame into the count, raised by 100. The total is 5100,
        // counted from the amount set rather than from the amount shown so far, and the label ends
        // on it after 3 s.
        dollars.Cash = 5000;
        Engine.Step(0.05f);
        dollars.Cash += 100;
        Engine.Run(3f);

        Assert.Equal(5100, StaticData.PD.Money);
        Assert.Equal("5100", dollars.moneyLabelText.text);
    }

    [Fact]
    public void DroppedMoneyIsLeftByOthersAndBurnsOut()
    {
        Level();
        Engine.RegisterPrefab("Game/DropObjects/Money", MoneyPrefab(50));
        var walker = Obj("Walker");
        walker.AddComponent<Rigidbody>();
        walker.AddComponent<CapsuleCollider>();
        walker.transform.position = new Vector3(30f, 0f, 0f);
        Load();
        Engine.Run(0.5f);

        // Money is dropped where a walker with a body and collider stands. The walker is not the
        // player, so the money stays and the balance is still 0 at 10 s; by 20.5 s the drop is
        // destroyed.
        var pos = walker.transform.position;
        DropObjects.DropMoney(-1, ref pos);
        Engine.Run(10f);
        var cash = UnityEngine.Object.FindObjectOfType<MoneyCash>();
        Assert.NotNull(cash);
        Assert.Equal(0, StaticData.PD.Money);
        Engine.Run(10.5f);
        Assert.True(cash == null);
    }

    [Theory]
    [InlineData(PickupType.Health, 80, 0, true)]
    [InlineData(PickupType.Antipolice, 100, 0, false)]
    [InlineData(PickupType.Antipolice, 100, 2, true)]
    public void PickupGivesWhatThePlayerNeeds(PickupType type, int hp, int stars, bool taken)
    {
        var lvl = Level();
        Obj("Ads").AddComponent<AdGenerator>();
        var packages = Obj("Packages").AddComponent<PackagesControl>();
        Obj("Lanes").AddComponent<MTLCtrlN>();
        var police = Obj("Police").AddComponent<CopContrlN>();
        var spawner = Obj("Pickups").AddComponent<PickUpSpawnerN>();
        Set(spawner, "spawnpoints", new[] { new Vector3(8f, 0f, 0f) });
        Set(spawner, "prefabPickups", new[] { PickupPrefab(type) });
        StaticData.PD.CurrentHealth = hp;
        Load();
        Engine.Run(0.5f);
        // Stars are set after load. An Antipolice pickup is left alone at 0 stars but taken at 2;
        // a Health pickup at 80 health is taken.
        police.Stars = stars;

        lvl.Player.transform.position = new Vector3(8f, 0f, 0f);
        Engine.Run(0.2f);

        int firstAid = 0;
        packages.GetData((int)TypePackage.FirstAid, ref firstAid);
        // FindObjectOfType gives null when none is left, so ! turns "no pickup left" into true,
        // meaning it was taken.
        Assert.Equal(taken, !UnityEngine.Object.FindObjectOfType<NewPickedN>());
        Assert.Equal(type == PickupType.Health ? 1 : 0, firstAid);
        Assert.Equal(0, police.Stars);
    }

    [Fact]
    public void SpawnerAddsPickupsOnTimeUpToItsPoints()
    {
        Level();
        Obj("Ads").AddComponent<AdGenerator>();
        var spawner = Obj("Pickups").AddComponent<PickUpSpawnerN>();
        Set(spawner, "spawnpoints", new[] { new Vector3(8f, 0f, 0f), new Vector3(-8f, 0f, 0f) });
        Set(spawner, "prefabPickups", new[] { PickupPrefab(PickupType.Armor) });
        // No pickups at start and one every 10 s: none at 9 s, one by 11 s, and after 41 s two,
        // one per spawn point, though the interval would have allowed more.
        Set(spawner, "basePickups", 0);
        Set(spawner, "spawnInterval", 10);
        Load();

        Engine.Run(9f);
        Assert.Equal(0, spawner.currentPickups);
        Engine.Run(2f);
        Assert.Equal(1, spawner.currentPickups);
        Engine.Run(30f);
        Assert.Equal(2, spawner.currentPickups);
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<NewPickedN>().Length);
    }

    [Fact]
    public void TakenBonusPaysThenWaitsItsTimeBeforeItIsOfferedAgain()
    {
        Level();
        var bonuses = BonusesScene();
        bonuses.MoneyTime = 5;
        Load();
        Engine.Run(0.5f);
        var money = ((Dictionary<int, BonusContainer>)Field(bonuses, "bonuses"))[(int)GiftType.Money];
        var panel = bonuses.BonusesPanel.QuickBonusesContainers[0];

        // Taken at 0.5 s, the money bonus pays 1000. Two seconds later 3 s of the 5 are left,
        // shown as 00:03, and the slider reads 2 / 5 = 0.4. CheckAvailable is true then and false
        // once the 5 s are up, when the slider is full and the time text is empty.
        money.ActivateBonus();
        Engine.Run(2f);

        Assert.Equal(1000, StaticData.PD.Money);
        Assert.True(money.CheckAvailable());
        Assert.Equal("00:03", panel.TimeText.text);
        Assert.Equal(0.4f, panel.TimeSlider.value, 3);
        Engine.Run(3f);
        Assert.False(money.CheckAvailable());
        Assert.Equal(1f, panel.TimeSlider.value);
        Assert.Equal(string.Empty, panel.TimeText.text);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ClosingThePauseMessageReturnsToThePauseFromBefore(bool menuOpen)
    {
        var msg = MessageScene();
        Load();
        Engine.Run(0.5f);
        // Either the pause menu or a message sets the pause first.
        if (menuOpen) GameController.Pause(true);
        else msg.SetMessage("No internet");

        // ManualFocus(false) puts the second RusEng_AppPause entry on the message panel. Closing
        // the panel leaves the game paused only when the menu had paused it.
        msg.ManualFocus(false);
        Assert.Equal("Pause", msg.UIMessagePanel.OnlyMessage.text);
        Press(msg.UIMessagePanel.Button, 0);

        Assert.Equal(menuOpen, GameController.Paused);
        Assert.False(msg.UIMessagePanel.gameObject.activeSelf);
    }

    [Fact]
    public void NewHintRestartsTheCountdownWhichRunsThroughPause()
    {
        var hint = Obj("Hints").AddComponent<ControllerHintMessage>();
        hint.UI = Child(hint.gameObject, "HintPanel").AddComponent<HintPan>();
        Child(hint.UI.gameObject, "Text").AddComponent<Text>();
        Load();
        Engine.Step(0.1f);

        // "first" with 2 s is replaced at 1.5 s by "second", and the empty text given after it
        // leaves "second" on screen. With TmngrScr paused, the panel still shows "second" 4.5 s
        // later and is hidden 1 s after that.
        hint.Registry("first", 2f);
        Engine.Run(1.5f);
        hint.Registry("second", 0f);
        hint.Registry("", 1f);
        TmngrScr.Pause(true);
        Engine.Run(4.5f);
        Assert.True(hint.UI.gameObject.activeSelf);
        Assert.Equal("second", hint.UI.GetComponentInChildren<Text>().text);
        Engine.Run(1f);
        Assert.False(hint.UI.gameObject.activeSelf);
    }

    [Fact]
    public void PlacedImageStaysItsTimeAndAnotherWaitsUntilItIsGone()
    {
        var place = new GameObject("Place").AddComponent<RectTransform>();
        var viewer = Make<ImgViewScr>("Images", v => v.Places = new[] { place });
        var first = new GameObject("First").AddComponent<RectTransform>();
        Engine.Step(0.1f);

        // The first image is placed at (10, 20) for 1 s. A second one, with -1, is given while the
        // first is up.
        viewer.ShowImage(first, new Vector2(10, 20), 1f, Vector3.one);
        viewer.ShowImage(new GameObject("Second").AddComponent<RectTransform>(), Vector2.zero, -1f, Vector3.one);
        Engine.Run(0.5f);
        // At 0.5 s the first image is the one shown; by 1.5 s nothing is showing and the place has
        // no child.
        Assert.Same(first.gameObject, viewer.GetImage);
        Engine.Run(1f);
        Assert.False(viewer.IsShowing);
        Assert.Equal(0, place.childCount);
    }

    [Fact]
    public void ConsoleTakesAMessageLongerThanItsBuffer()
    {
        var console = new GameObject("Console").AddComponent<test_console2>();

        // A 16000-character line comes first, then a short one. The text must end with the short
        // line and two line breaks.
        Debug.Log(new string('x', 16000));
        Debug.Log("after");

        Assert.EndsWith("after" + Environment.NewLine + Environment.NewLine, ConsoleText(console));
    }

    // ---------------------------------------------------------------- scenes

    sealed class LevelParts
    {
        /// <summary>
        /// Handles to the parts the helpers build; Reload and Menu are set only by GameLevel.
        /// </summary>
        public PlCtrl Ctrl;
        public CharAbout Player;
        public UIGamePanel Hud;
        public Button Reload, Menu;
    }

    /// <summary>The core of the level: controller, player, camera rig and the game panel.</summary>
    LevelParts Level()
    {
        var lvl = new LevelParts();
        lvl.Ctrl = Obj("PlayerController").AddComponent<PlCtrl>();
        var p = Obj("Player");
        p.AddComponent<Rigidbody>();
        p.AddComponent<CapsuleCollider>();
        lvl.Player = p.AddComponent<CharAbout>();
        p.AddComponent<HealScr>();
        p.AddComponent<ThirdPersonCharacter>();
        p.AddComponent<Character>();
        p.AddComponent<WeapDatN>();
        p.AddComponent<WeapScrN>();
        p.AddComponent<DmgScr>();
        p.AddComponent<ImprovedAICharacterControl>().Agent = p.AddComponent<NavMeshAgent>();
        // Links the controller to this player; tests reach health, weapons and money through Ctrl.
        lvl.Ctrl.PlayerTarget = lvl.Player;

        var rig = Obj("CameraRig");
        // The camera sits two levels below the rig: Rig, Pivot, Camera.
        Child(Child(rig, "Pivot"), "Camera").AddComponent<Camera>();
        var look = rig.AddComponent<FreeLookCam>();

        var hud = Obj("GamePanel");
        lvl.Hud = hud.AddComponent<UIGamePanel>();
        lvl.Hud.Char = Child(hud, "Char");
        lvl.Hud.Car = Child(hud, "Car");
        lvl.Hud.ButtonsCharControl = Buttons(Child(hud, "CharButtons"), 3);
        lvl.Hud.AttackButton = Child(hud, "Attack").AddComponent<ButtonAttack>();
        lvl.Hud.AttackButton.Button = Buttons(Child(lvl.Hud.AttackButton.gameObject, "Trigger"), 1);
        lvl.Hud.ButtonMiniMap = Buttons(Child(hud, "MiniMap"), 1);
        lvl.Hud.ButtonCar = Buttons(Child(hud, "CarButton"), 1);
        var ceb = Child(hud, "CarEnter");
        ceb.AddComponent<Image>();
        lvl.Hud.CEB = ceb.AddComponent<CarEnterButton>();
        lvl.Hud.MoveJoystick = Child(hud, "Joystick").AddComponent<MobileJoystick>();
        lvl.Hud.LookTouchPad = Child(hud, "LookPad").AddComponent<TouchPad>();
        // Gives the camera rig the HUD's touch pad through its field named TPad.
        Set(look, "TPad", lvl.Hud.LookTouchPad);
        return lvl;
    }

    /// <summary>The level with its controller, menu, pause panel and the info tabs that restart it.</summary>
    LevelParts GameLevel()
    {
        var lvl = Level();
        Obj("GameController").AddComponent<GameController>();
        var menu = Obj("GameMenu").AddComponent<GameMenu>();
        menu.Canvas = menu.gameObject.AddComponent<Canvas>();
        menu.CanvasRoot = menu.gameObject.AddComponent<RectTransform>();
        menu.GamePanel = lvl.Hud;
        menu.PausePanel = Child(menu.gameObject, "PausePanel").AddComponent<UIPausePanel>();
        var tabs = Child(menu.PausePanel.gameObject, "InfoGame").AddComponent<TabButtonsControl>();
        tabs.Back = tabs.gameObject.AddComponent<Image>();
        lvl.Reload = Child(tabs.gameObject, "Reload").AddComponent<Button>();
        // Reload calls the info tab's reload handler and Menu calls the menu's OnMenu, the same
        // calls the scene's buttons would make.
        lvl.Reload.onClick.AddListener(tabs.OnClickButtonReload);
        lvl.Menu = Child(tabs.gameObject, "Menu").AddComponent<Button>();
        lvl.Menu.onClick.AddListener(menu.OnMenu);
        return lvl;
    }

    sealed class LifeParts
    {
        public GameObject Damage;
        public Transform Respawn;
        public UIUserDialogMessage Dialog;
    }

    /// <summary>What the player's death and respawn go through: the damage overlay and respawn
    /// place, the death dialog, the black screen, police, ads and dialogs.</summary>
    LifeParts LifeScene(LevelParts lvl)
    {
        var life = new LifeParts();
        var wlk = Obj("Life").AddComponent<WlkLifeCtrlN>();
        wlk.VisualDamagePanel = life.Damage = Child(wlk.gameObject, "DamagePanel");
        wlk.PlayerRespawnPlace = life.Respawn = Child(wlk.gameObject, "RespawnPlace").transform;
        // The respawn place at (-3, 0, 7) is away from where the tests put the player, so a
        // respawn shows in his position.
        life.Respawn.position = new Vector3(-3f, 0f, 7f);
        life.Dialog = DialogScene();
        var black = Obj("BlackScreen").AddComponent<BlackColScr>();
        black.Image = black.gameObject.AddComponent<Image>();
        Obj("SpriteData").AddComponent<SpriteData>();
        Obj("Lanes").AddComponent<MTLCtrlN>();
        Obj("Police").AddComponent<CopContrlN>();
        Obj("Ads").AddComponent<AdGenerator>();
        Obj("Dialogs").AddComponent<DialogViewer>();
        return life;
    }

    UIUserDialogMessage DialogScene()
    {
        var ctrl = Obj("UserDialog").AddComponent<ControllerUserDialogMessage>();
        var ui = Child(ctrl.gameObject, "DialogPanel").AddComponent<UIUserDialogMessage>();
        ui.MainMessage = Child(ui.gameObject, "Main").AddComponent<Text>();
        ui.MainImage = Child(ui.gameObject, "MainImage").AddComponent<Image>();
        ui.CancelMessage = Child(ui.gameObject, "Cancel").AddComponent<Text>();
        ui.CancelImage = Child(ui.gameObject, "CancelImage").AddComponent<Image>();
        ui.AcceptMesssage = Child(ui.gameObject, "Accept").AddComponent<Text>();
        ui.AcceptImage = Child(ui.gameObject, "AcceptImage").AddComponent<Image>();
        ui.Buttons = Buttons(Child(ui.gameObject, "Buttons"), 2);
        // The panel starts hidden; the tests expect the controller to show it.
        ui.gameObject.SetActive(false);
        ctrl.UIDialog = ui;
        return ui;
    }

    ControllerMessageForUser MessageScene()
    {
        new GameObject("GameController").AddComponent<GameController>();
        Obj("Timers").AddComponent<TimCtrlN>();
        Obj("Dialogs").AddComponent<DialogViewer>();
        var ctrl = Obj("MessageForUser").AddComponent<ControllerMessageForUser>();
        // ClosingThePauseMessageReturnsToThePauseFromBefore expects the panel to show the second
        // entry, Pause.
        ctrl.RusEng_AppPause = new[] { "Пауза", "Pause" };
        var ui = Child(ctrl.gameObject, "MessagePanel").AddComponent<UImsgFUserN>();
        ui.OnlyMessage = Child(ui.gameObject, "Text").AddComponent<Text>();
        ui.MessageWithIcon = Child(ui.gameObject, "IconText").AddComponent<Text>();
        ui.Icon = Child(ui.gameObject, "Icon").AddComponent<Image>();
        ui.Button = Buttons(Child(ui.gameObject, "Ok"), 1);
        ui.gameObject.SetActive(false);
        ctrl.UIMessagePanel = ui;
        return ctrl;
    }

    BonCotrlScrN BonusesScene()
    {
        var ctrl = Obj("Bonuses").AddComponent<BonCotrlScrN>();
        ctrl.PlusButton = Buttons(Child(ctrl.gameObject, "Plus"), 1);
        ctrl.BonusesPanel = Child(ctrl.gameObject, "BonusesPanel").AddComponent<UIBonusesPanel>();
        // Three quick panels, each with name, number, time text, slider and take button. Each
        // button's image is set directly to the Image added beside it.
        var quick = new BonPan[3];
        for (int i = 0; i < quick.Length; i++)
        {
            var pan = quick[i] = Child(ctrl.BonusesPanel.gameObject, "Quick" + i).AddComponent<BonPan>();
            pan.NameText = Child(pan.gameObject, "Name").AddComponent<Text>();
            pan.NumberText = Child(pan.gameObject, "Number").AddComponent<Text>();
            pan.TimeText = Child(pan.gameObject, "Time").AddComponent<Text>();
            pan.TimeSlider = Child(pan.gameObject, "Slider").AddComponent<Slider>();
            pan.TakeBonusButton = Child(pan.gameObject, "Take").AddComponent<Button>();
            pan.TakeBonusButton.image = pan.TakeBonusButton.gameObject.AddComponent<Image>();
        }
        ctrl.BonusesPanel.QuickBonusesContainers = quick;
        return ctrl;
    }

    /// <summary>A pistol the player carries, ready to choose.</summary>
    static PropertiesWeapon Pistol(LevelParts lvl)
    {
        // global:: is needed because, inside this class, the name Level binds to the Level()
        // method and not to the type.
        return global::Level.Gun(lvl.Player.GetComponent<WeapDatN>(), WeaponsKinds.DefaultPistol);
    }

    static GameObject MoneyPrefab(int count)
    {
        var go = new GameObject("Money");
        // A trigger sphere, so the player collects it by walking into it; CountMoney is the amount
        // paid, 120 or 50 in these tests.
        go.AddComponent<SphereCollider>().isTrigger = true;
        var cash = go.AddComponent<MoneyCash>();
        cash.CountMoney = count;
        cash.FixMoney = true;
        return go;
    }

    static GameObject TakenMoneyViewPrefab()
    {
        var go = new GameObject("TakenMoneyView");
        go.AddComponent<TakenMoneyView>().Label = go.AddComponent<Text>();
        return go;
    }

    static GameObject LoadingPanelPrefab()
    {
        var go = new GameObject("LoadingPanel");
        var panel = go.AddComponent<UIPanelLoading>();
        panel.LoadPercent = Child(go, "Percent").AddComponent<Text>();
        panel.LoadText = Child(go, "Text").AddComponent<Text>();
        panel.LoadSlider = Child(go, "Slider").AddComponent<Slider>();
        return go;
    }

    static GameObject PickupPrefab(PickupType type)
    {
        var go = new GameObject("Pickup");
        // A trigger box with a TriggerZone. The type goes into NewPickedN's private field named
        // type, and the prefab is registered as "Pickups/" plus the type name, for example
        // Pickups/Health.
        go.AddComponent<BoxCollider>().isTrigger = true;
        go.AddComponent<TriggerZone>();
        Set(go.AddComponent<NewPickedN>(), "type", type);
        Engine.RegisterPrefab("Pickups/" + type, go);
        return go;
    }

    // ---------------------------------------------------------------- helpers

    /// <summary>A root object of the scene being built; it wakes with the others in Load.</summary>
    GameObject Obj(string name)
    {
        var go = new GameObject(name);
        // Made inactive so that nothing on it wakes before the test has wired it.
        go.SetActive(false);
        unloaded.Add(go);
        return go;
    }

    /// <summary>Wakes the scene's objects, as a scene load does.</summary>
    void Load()
    {
        // The list is copied and cleared before activation. Any Obj called while these roots wake
        // then lands in the fresh list for the next Load, instead of changing a list being looped
        // over or being wiped afterwards.
        var roots = unloaded.ToArray();
        unloaded.Clear();
        foreach (var go in roots) go.SetActive(true);
    }

    /// <summary>The app started anew: the saved player data are loaded, as on first use.</summary>
    static void Relaunch()
    {
        // Calls StaticData's private static LoadPlayerData by reflection. If no such method is
        // found, GetMethod gives null and Invoke throws a NullReferenceException.
        typeof(StaticData).GetMethod("LoadPlayerData", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
    }

    /// <summary>
    /// Reads a private field by name through FieldOf and returns it boxed; callers cast it, as
    /// error_count is cast to int.
    /// </summary>
    static object Field(object target, string name) { return FieldOf(target, name).GetValue(target); }

    /// <summary>The text the console shows.</summary>
    static string ConsoleText(test_console2 console) { return ((StringBuilder)Field(console, "strb")).ToString(); }
}
