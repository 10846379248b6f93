/*
 * Exercises the game's cover shooting, map and minimap icons, crane, editor tools and
 * render-distance culling by building small scenes from real components and stepping the test
 * engine. Each test assembles objects with the GameTest helpers (Make, At, Child, Set), moves time
 * on with Engine.Step or Engine.Run, then asserts on positions, counts, health, colours or
 * renderer state. MakeCoverPlayer and MakeEnemy build the cover-combat cast, MakeEnemy being
 * shared with other cover tests, MakeMapScene builds the map and minimap, and Piece builds mesh
 * pieces for the editor tools. Several objects are built while inactive and switched on only once
 * every part is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameMaps;
using OptimizeOnDistance;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Cover shooting, the map and minimap, the crane, the editor tools and render distance, through
/// the game's own classes.
/// </summary>
public class MapAndCoverTests : GameTest
{
    // ---------- cover shooting ----------

    /// <summary>The player as the level holds it: character parts, a cover controller and its gun.</summary>
    CoverCombatMainCharController MakeCoverPlayer()
    {
        // The player stays inactive while its parts are added, so in Unity none of its components
        // wakes up until the last one, the cover controller with its gun, is in place.
        var player = new GameObject("Player") { tag = "Player" };
        player.SetActive(false);
        player.AddComponent<Animator>();
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<ThirdPersonCharacter>();
        player.AddComponent<HealScr>();
        var about = player.AddComponent<CharAbout>();
        var control = player.AddComponent<CoverCombatMainCharController>();
        var gun = new GameObject("Gun");
        gun.transform.SetParent(player.transform, false);
        gun.AddComponent<AudioSource>();
        // The gun is a child object with its own AudioSource, and the controller gets it through
        // the gun field rather than by searching.
        control.gun = gun.AddComponent<GunfireScrN>();
        control.gun.accuracy = 0f;
        player.SetActive(true);

        // The player-control object points at this player's CharAbout and is then disabled, so it
        // exists for lookups without running its own update.
        var pl = Make<PlCtrl>("PlayerControl", p => p.PlayerTarget = about);
        pl.enabled = false;
        // A hit pool with no hit prefabs and one inactive blood prefab that carries a particle
        // system, so a hit has something to spawn for blood.
        Make<BullHitCtrlPool>("Hits", p =>
        {
            p.HitPrefabs = new GameObject[0];
            p.BloodPrefab = new GameObject("Blood");
            p.BloodPrefab.AddComponent<ParticleSystem>();
            p.BloodPrefab.SetActive(false);
        });
        return control;
    }

    /// <summary>
    /// Builds one gunman standing on his own tall-right cover point; the animator can be left out
    /// to test a gunman that has none.
    /// </summary>
    static HWenemy MakeEnemy(string name, Vector3 position, bool animator = true)
    {
        var cover = Make<CoverPoint>(name + "Cover", c => c.type = CoverType.TALL_R);
        cover.transform.position = position;
        // The cover starts taken; the encounter test later checks it becomes free again once its
        // gunman dies.
        cover.IsFreePoint = false;
        var go = new GameObject(name) { layer = 10 };
        go.SetActive(false);
        go.transform.position = position;
        // Inactive until the end, like the player, so HWenemy starts with its animator, health,
        // body and weapon already attached.
        if (animator) go.AddComponent<Animator>();
        go.AddComponent<EnemyHallwayAnimator>();
        go.AddComponent<HealScr>();
        var body = go.AddComponent<CapsuleCollider>();
        // A capsule 2 high with radius 0.5, centred 1 up, spans from the feet at y 0 to y 2, so a
        // level shot meets it.
        body.center = new Vector3(0, 1, 0);
        body.height = 2f;
        body.radius = 0.5f;
        var weapon = new GameObject("Weapon");
        weapon.transform.SetParent(go.transform, false);
        weapon.AddComponent<GunFireReworkN>();
        var enemy = go.AddComponent<HWenemy>();
        enemy.coverPoint = cover;
        go.SetActive(true);
        return enemy;
    }

    [Fact]
    public void PlayerInCoverShootsLineByLineUntilTheEncounterIsCleared()
    {
        var player = MakeCoverPlayer();
        var near = MakeEnemy("Near", new Vector3(5, 0, 1.5f));
        var far = MakeEnemy("Far", new Vector3(9, 0, 1.5f));
        var quest = Make<HWquest>("Hallway", q =>
        {
            // Two lines, near first, so the quest is expected to send out the far gunman only
            // after the near one is dealt with.
            q.Lines = new[] { StoryTests.Line(near), StoryTests.Line(far) };
            q.StartPoint = Make<CoverPoint>("Start", c => c.type = CoverType.TALL_R);
        });
        int completed = 0, nearDeaths = 0;
        quest.MissionCompleteEvent += () => completed++;
        near.OnDeath += () => nearDeaths++;
        // One step lets every new component run its start-up before the encounter is activated.
        Engine.Step(0.05f);

        quest.ActivateMobsAndLines();
        quest.SetStartPoint();
        player.SetCoverRight();
        int shots = 0;
        // The cap of 20 shots keeps the loop finite if the near gunman never dies; with 15 damage
        // per hit, as the reload test shows, 6 hits leave him 10 HP and the 7th kills him.
        while (!near.IsDead() && shots < 20) { player.FireCycle(); shots++; Engine.Step(0.05f); }

        // Exactly 7 shots: any miss or extra damage would change the count.
        Assert.Equal(7, shots);
        Assert.True(near.coverPoint.IsFreePoint);
        // After the first line falls the mission is still in progress, because the far gunman is
        // alive.
        Assert.Equal(HallwayMissionState.PROCESS, quest.MissionState);
        while (!far.IsDead() && shots < 40) { player.FireCycle(); shots++; Engine.Step(0.05f); }
        // The extra 1.5 seconds give the dead far gunman time to be switched off and the quest
        // time to mark itself complete.
        Engine.Run(1.5f);

        // Another 7 shots on the far gunman, 14 in all, and 14 rounds gone from the clip, so no
        // reload happened in between.
        Assert.Equal(14, shots);
        Assert.Equal(HallwayMissionState.COMPLETE, quest.MissionState);
        // Both events must fire exactly once; a second call would show a death or completion being
        // reported twice.
        Assert.Equal(1, completed);
        Assert.Equal(1, nearDeaths);
        Assert.False(far.gameObject.activeSelf);
        Assert.Equal(player.gun.clipSize - 14, player.gun.currentAmmo);
        Assert.Empty(Errors);
    }

    [Fact]
    public void AGunmanWithoutAnAnimatorShootsAndDies()
    {
        MakeCoverPlayer();
        var enemy = MakeEnemy("Enemy", new Vector3(5, 0, 1.5f), false);
        Engine.Step(0.05f);

        // Without an Animator, activating, firing and dying must still run through without an
        // exception.
        enemy.SetActive();
        enemy.FireCycle();
        enemy.GetComponent<HealScr>().TakeDamage(200, false, Vector3.zero);
        Assert.True(enemy.IsDead());
        NoExceptions();
    }

    [Fact]
    public void EmptyGunInCoverFiresNothingUntilTheReloadCompletes()
    {
        var player = MakeCoverPlayer();
        // This gunman stands at z 1.15 rather than 1.5, still in the line of the player's shot.
        var enemy = MakeEnemy("Enemy", new Vector3(5, 0, 1.15f));
        Engine.Step(0.05f);
        player.gun.currentAmmo = 0;
        var health = enemy.GetComponent<HealScr>();

        // With an empty clip the fire cycle must not hurt the enemy, so his health stays at 100.
        player.FireCycle();
        Assert.Equal(100, health.HP);
        player.StartReload();
        Assert.True(player.IsReloading());
        // Only after ReloadComplete does the next fire cycle hit: 100 - 15 = 85, and one round is
        // gone from the refilled clip.
        player.ReloadComplete();
        player.FireCycle();

        Assert.False(player.IsReloading());
        Assert.Equal(85, health.HP);
        Assert.Equal(player.gun.clipSize - 1, player.gun.currentAmmo);
    }

    [Fact]
    public void CoverPointsLetThePlayerStepOnlyToFreeNeighboursAndBackOnce()
    {
        CoverPoint Point(string n) { return Make<CoverPoint>(n); }
        var middle = Point("Middle");
        var left = Point("Left");
        var right = Point("Right");
        middle.LeftNode = left;
        middle.RightNode = right;
        // Only the right point may be stepped back from, and it starts taken, so the first right
        // check fails while the free left one passes.
        right.CanReturnToParentNode = true;
        right.IsFreePoint = false;
        var quest = Make<HWquest>("Hallway", q => q.StartPoint = middle);
        quest.SetStartPoint();

        Assert.False(quest.CheckRightNode());
        Assert.True(quest.CheckLeftNode());
        // At the start point there is no parent to return to.
        Assert.False(quest.CheckParentPoint());
        right.SetFreePoint();
        Assert.True(quest.CheckRightNode());
        quest.GoRightNode();
        Assert.Same(right, quest.CurrentCoverPoint);
        // The right point allows a return, so after moving there the parent check passes; GoBack
        // then lands on the middle point, where it fails again.
        Assert.True(quest.CheckParentPoint());
        quest.GoBack();
        Assert.Same(middle, quest.CurrentCoverPoint);
        Assert.False(quest.CheckParentPoint());
    }

    [Fact]
    public void HitsRedTheScreenAndTheRedFadesAway()
    {
        var player = MakeCoverPlayer();
        player.screenBlood = new GameObject("Blood").AddComponent<Image>();
        // The overlay starts fully transparent red.
        player.screenBlood.color = new Color(1, 0, 0, 0);
        Engine.Step(0.05f);

        player.OnPlayerDamage(10);
        // One hit sets alpha to 0.7 and a second raises it to 0.8; two seconds later it has faded
        // partway, into 0.2 to 0.6, and after ten more it is back to zero.
        Assert.Equal(0.7f, player.screenBlood.color.a, 3);
        player.OnPlayerDamage(10);
        Assert.Equal(0.8f, player.screenBlood.color.a, 3);
        Engine.Run(2f);
        Assert.InRange(player.screenBlood.color.a, 0.2f, 0.6f);
        Engine.Run(10f);
        Assert.Equal(0f, player.screenBlood.color.a);
    }

    [Fact]
    public void TargetMarkersFrameEachNewTargetByItsOwnBody()
    {
        // The camera stands 10 units back and 1 up, looking at bodies at the origin, so both
        // targets are in view.
        var cam = At("Cam", new Vector3(0, 1, -10)).gameObject.AddComponent<Camera>();
        GameObject Body(string name, float radius)
        {
            var capsule = new GameObject(name).AddComponent<CapsuleCollider>();
            capsule.radius = radius;
            capsule.height = 2f;
            return capsule.gameObject;
        }
        // The wide body has twice the radius of the thin one, so a frame sized by its body must
        // come out twice as wide.
        GameObject thin = Body("Thin", 0.5f), wide = Body("Wide", 1f);
        // The same checks run on both marker classes, the older TargeterController and
        // TargReworkN.
        var markers = new MonoBehaviour[]
        {
            Make<TargeterController>("Old", m => m.gameObject.AddComponent<RectTransform>()),
            Make<TargReworkN>("New", m => m.gameObject.AddComponent<RectTransform>())
        };
        foreach (var marker in markers)
        {
            var corners = new RectTransform[4];
            // Four corner images; the frame width is read as the horizontal gap between corners 0
            // and 1.
            for (int i = 0; i < 4; i++) corners[i] = Child(marker.gameObject, "Corner" + i).AddComponent<RectTransform>();
            Set(marker, "ImageMarkers", corners);
            Set(marker, "combatCam", cam);
            float Width(GameObject target)
            {
                Set(marker, "target", target);
                Engine.Step(0.05f);
                return Mathf.Abs(corners[1].position.x - corners[0].position.x);
            }
            float thinWidth = Width(thin);
            // Clearing the target between two bodies makes each new target a fresh one; going back
            // to the thin body must bring back the thin width, not keep the wide one.
            Width(null);
            Assert.Equal(2 * thinWidth, Width(wide), 1);
            Assert.Equal(thinWidth, Width(thin), 1);
        }
    }

    // ---------- map and minimap ----------

    Transform MakeMapScene()
    {
        // Icon prefabs for the big map and the minimap, registered under the resource paths the
        // map code loads them from.
        var mapIcon = new GameObject("IconMap");
        var mi = mapIcon.AddComponent<MpIcN>();
        mi.GO = mapIcon;
        mi.Trans = mapIcon.transform;
        mi.Icon = mapIcon.AddComponent<SpriteRenderer>();
        mi.AnimControl = mapIcon.AddComponent<SprtAnimPlayN>();
        Engine.RegisterPrefab("Maps/IconMap", mapIcon);
        var miniIcon = new GameObject("IconMiniMap");
        var mm = miniIcon.AddComponent<MiniMapIcon>();
        mm.GO = miniIcon;
        mm.Trans = miniIcon.AddComponent<RectTransform>();
        mm.Icon = miniIcon.AddComponent<Image>();
        mm.AnimControl = miniIcon.AddComponent<AnimationsInCanvas>();
        Engine.RegisterPrefab("Maps/IconMiniMap", miniIcon);

        var player = new GameObject("Player").transform;
        PlScrN.CurrentObjectPlayerControl = player;
        var rig = new GameObject("CameraRig");
        // The rig is built inactive so CameraSwitcher gets its MainCamera before either component
        // wakes; the free-look camera is then disabled so only the test turns it.
        rig.SetActive(false);
        At("Pivot", Vector3.zero, rig.transform).gameObject.AddComponent<Camera>();
        var cam = rig.AddComponent<FreeLookCam>();
        rig.AddComponent<CameraSwitcher>().MainCamera = cam;
        rig.SetActive(true);
        cam.enabled = false;

        var sprites = new GameObject("SpritesMap");
        var ground = new GameObject("Ground").AddComponent<SpriteRenderer>();
        ground.sprite = Resources.Load<Sprite>("Maps/City");
        ground.transform.SetParent(sprites.transform, false);
        // The city sprite is scaled by 1000 and laid flat by a 90 degree turn about x, so it lies
        // on the ground plane.
        ground.transform.localScale = new Vector3(1000, 1000, 1000);
        ground.transform.rotation = Quaternion.Euler(90, 0, 0);
        Make<NMCtrlN>("Map", m =>
        {
            m.SpritesMap = sprites;
            m.mapCam = new GameObject("MapCam").AddComponent<Camera>();
            m.mapCam.orthographic = true;
            // The map camera is orthographic with a half-height of 250 world units.
            m.mapCam.orthographicSize = 250;
            m.miniMapCam = new GameObject("MiniMapCam").AddComponent<Camera>();
            m.miniMapMaterial = new Material((Shader)null);
        });
        Make<MpObjCtrl>("MapObjects", c =>
        {
            c.mapIconsRoot = new GameObject("MapIcons").transform;
            c.minimapIconsRoot = new GameObject("MiniMapIcons").AddComponent<RectTransform>();
            c.playerMinimapArrow = new GameObject("MiniArrow").transform;
            // The player's map arrow hangs at height 280; the shop test checks that it keeps this
            // height while following the player's x and z.
            c.playerMapArrow = At("MapArrow", new Vector3(0, 280, 0));
        });
        return player;
    }

    [Fact]
    public void ShopIconAppearsOnTheMinimapWhenThePlayerComesNearAndGoesWithTheShop()
    {
        var player = MakeMapScene();
        // The shop shows on the minimap only within 25 units; at x 30 it is out of range while the
        // player is at the origin.
        var shop = Make<MpObjN>("GunShop", o => { o.MaxDist = 25f; o.Sprite = Resources.Load<Sprite>("Maps/Gunshop"); });
        shop.transform.position = new Vector3(30, 0, 0);
        Engine.Step(0.1f);
        var mini = MpObjCtrl.MinimapIconsRoot.GetChild(0).GetComponent<MiniMapIcon>();
        var onMap = MpObjCtrl.MapIconsRoot.GetChild(0);

        Assert.False(mini.GO.activeSelf);
        // Moving the player to x 20 leaves the shop 10 units away, within range, so its minimap
        // icon turns on.
        player.position = new Vector3(20, 0, 0);
        Engine.Step(0.1f);

        Assert.True(mini.GO.activeSelf);
        Assert.Equal("Gunshop", mini.Icon.sprite.name);
        // The shop's offset of 10 along x is expected to show as 25 on the minimap, and its
        // big-map icon at the shop's x and z at height 275, 5 under the player arrow.
        Assert.Equal(new Vector3(25, 0, 0), mini.Trans.localPosition);
        Assert.Equal(new Vector3(30, 275, 0), onMap.position);
        Assert.Equal(new Vector3(20, 280, 0), MpObjCtrl.I.playerMapArrow.position);

        // Disabling the shop must remove both of its icons, leaving each icon root with no
        // children.
        shop.gameObject.SetActive(false);
        Engine.Step(0.1f);
        Assert.Equal(0, MpObjCtrl.MinimapIconsRoot.childCount);
        Assert.Equal(0, MpObjCtrl.MapIconsRoot.childCount);
        Assert.Empty(Errors);
    }

    [Fact]
    public void FarAlwaysVisibleIconSitsOnTheMinimapRimTurnedWithTheCamera()
    {
        MakeMapScene();
        // The camera is turned 90 degrees, to face along +x.
        CameraSwitcher.Instance.MainCamera.camTrans.eulerAngles = new Vector3(0, 90, 0);
        // A MaxDist of -1 marks the icon as always visible, whatever the distance.
        var target = Make<MpObjN>("Target", o => o.MaxDist = -1f);
        target.transform.position = new Vector3(0, 0, 50);
        Engine.Step(0.1f);

        var mini = MpObjCtrl.MinimapIconsRoot.GetChild(0).GetComponent<MiniMapIcon>();
        Assert.True(mini.GO.activeSelf);
        // The target is 50 ahead along +z, to the left of a camera facing +x, so it is expected
        // pinned to the rim at x -100, y 0.
        Assert.Equal(-100f, mini.Trans.localPosition.x, 3);
        Assert.Equal(0f, mini.Trans.localPosition.y, 3);
    }

    [Fact]
    public void FlashingSpriteGoesBackToItsColourAfterEachFlash()
    {
        var flash = Make<SprtAnimPlayN>("Flash", a =>
        {
            a.TA = SprtAnimPlayN.TypeAnimation.FlashColor;
            a.Target = a.gameObject.AddComponent<SpriteRenderer>();
            a.BeginColor = Color.green;
            a.EndColor = Color.red;
            // Flash and pause each last 0.5 seconds; at 0.75 seconds the sprite shows the flash
            // colour, red, and at 1.25 it is back to its own green.
            a.SpeedBetweenAnim = a.SpeedPlayAnim = 0.5f;
        });
        Engine.Run(0.75f);
        Assert.Equal(Color.red, flash.Target.color);
        Engine.Run(0.5f);
        Assert.Equal(Color.green, flash.Target.color);
    }

    [Fact]
    public void LegendWithoutItsButtonStartsClosedAndHidden()
    {
        var legend = Make<ItsLegendCtrlN>("Legend", l => l.currentRect = new GameObject("LegendPanel").AddComponent<RectTransform>());

        // With no button assigned, the legend panel starts hidden and at its closed anchored
        // position, (131, -80).
        Assert.False(legend.currentRect.gameObject.activeSelf);
        Assert.Equal(new Vector2(131f, -80f), legend.currentRect.anchoredPosition);
        NoExceptions();
    }

    [Fact]
    public void CheckpointArrowPoolReusesReturnedArrowsAndHidesThemWithThePool()
    {
        var arrow = new GameObject("CheckPointArrow");
        arrow.AddComponent<RectTransform>();
        Engine.RegisterPrefab("Game/CheckPointArrow", arrow);
        // The pool parents its arrows under the given RectTransform and builds them from the
        // registered CheckPointArrow prefab.
        var pool = Make<MiniPullCheckArrow>("Arrows", p => Set(p, "ParentArrows", new GameObject("Parent").AddComponent<RectTransform>()));

        var first = pool.Get();
        var second = pool.Get();
        pool.Return(first);
        Assert.False(first.gameObject.activeSelf);
        // A returned arrow is hidden, and the next Get hands the same one back, shown again.
        Assert.Same(first, pool.Get());
        Assert.NotSame(first, second);
        Assert.True(first.gameObject.activeSelf);

        // Disabling the pool hides every arrow it gave out; ActivityUsedArrows(true) shows the
        // arrows still in use again.
        pool.enabled = false;
        Assert.False(first.gameObject.activeSelf);
        Assert.False(second.gameObject.activeSelf);
        pool.ActivityUsedArrows(true);
        Assert.True(second.gameObject.activeSelf);

        // Destroying the pool object takes its arrows with it, so after a step both read as null
        // to Unity.
        UnityEngine.Object.Destroy(pool.gameObject);
        Engine.Step(0.1f);
        Assert.True(first == null);
        Assert.True(second == null);
    }

    [Fact]
    public void PointerArrowsHangOverNearTargetsOnlyAndDropDestroyedOnes()
    {
        var basePos = new GameObject("Player").transform;
        var prefab = new GameObject("Arrow");
        var pointer = Make<MultitargetPointer>("Pointer", p =>
        {
            Set(p, "prefabArrow", prefab);
            Set(p, "FLCam", new GameObject("Cam").AddComponent<Camera>().transform);
            p.basePos = basePos;
        });
        Transform Target(string n, float x)
        {
            var t = At(n, new Vector3(x, 0, 0));
            var r = At("Body", Vector3.zero, t).gameObject.AddComponent<MeshRenderer>();
            // The body's mesh bounds run from y 0 to y 2, giving each target a known top.
            r.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(new Vector3(0, 1, 0), new Vector3(1, 2, 1)) };
            return t;
        }
        var near = Target("Near", 3);
        var far = Target("Far", 8);
        Engine.Step(0.1f);
        // Of the targets at x 3 and x 8 only the near one gets a shown arrow, at (3, 2.7, 0), 0.7
        // above the top of its bounds.
        pointer.AddTargets(new[] { near, far });
        Engine.Step(0.1f);

        var arrows = pointer.GetComponentsInChildren<Transform>(true);
        var shown = Array.FindAll(arrows, a => a != pointer.transform && a.gameObject.activeSelf);
        Assert.Single(shown);
        Assert.Equal(new Vector3(3, 2.7f, 0), shown[0].position);

        // The near target is destroyed; moving the far one to x 1 brings it in range, and the
        // single shown arrow follows it there.
        UnityEngine.Object.Destroy(near.gameObject);
        Engine.Step(0.1f);
        far.position = new Vector3(1, 0, 0);
        Engine.Step(0.1f);
        shown = Array.FindAll(pointer.GetComponentsInChildren<Transform>(true), a => a != pointer.transform && a.gameObject.activeSelf);
        Assert.Single(shown);
        Assert.Equal(1f, shown[0].position.x, 3);

        var next = Target("Next", 2);
        var last = Target("Last", 2);
        pointer.AddTargets(new[] { next, last });
        Engine.Step(0.1f);
        // Of the far, next and last targets, two are destroyed; two steps later the only shown
        // arrow is over the survivor, last, at x 2.
        UnityEngine.Object.Destroy(far.gameObject);
        UnityEngine.Object.Destroy(next.gameObject);
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        shown = Array.FindAll(pointer.GetComponentsInChildren<Transform>(true), a => a != pointer.transform && a.gameObject.activeSelf);
        Assert.Single(shown);
        Assert.Equal(2f, shown[0].position.x, 3);
        Assert.Empty(Errors);
    }

    // ---------- crane ----------

    [Fact]
    public void CraneLowersItsMagnetOntoABoxPicksItUpAndDropsItOnSpace()
    {
        var crane = new GameObject("Crane");
        crane.SetActive(false);
        // The elbow sits 4 out along z from the shoulder, so turning the shoulder by an angle
        // moves the magnet sideways by 4 times that angle's sine.
        var shoulder = At("Shoulder", Vector3.zero, crane.transform);
        var elbow = At("Elbow", new Vector3(0, 0, 4), shoulder);
        var rope = At("Rope", new Vector3(0, 2.5f, 0), elbow);
        var magnet = At("Magnet", new Vector3(0, 5, 0), elbow);
        var trigger = magnet.gameObject.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        magnet.gameObject.AddComponent<PickingCraneMagnet>();
        var c = crane.AddComponent<PickingCrane>();
        c.upPos = 5f;
        // The magnet travels between 5 at the top and 0.5 at the bottom.
        c.downPos = 0.5f;
        Set(c, "shoulder", shoulder);
        Set(c, "elbow", elbow);
        Set(c, "rope", rope);
        Set(c, "magnet", magnet);
        Set(c, "mCol", trigger);
        // A mesh with unit bounds is given for the magnet's mesh field.
        Set(c, "mMesh", new Mesh { bounds = new Bounds(Vector3.zero, Vector3.one) });
        crane.SetActive(true);
        var box = new GameObject("Box") { tag = "Box" };
        box.transform.position = new Vector3(0, 0, 4);
        box.AddComponent<BoxCollider>();
        var body = box.AddComponent<Rigidbody>();
        body.mass = 3f;
        int picked = 0;
        c.OnPickedUp += () => picked++;
        Engine.Step(0.05f);

        Input.SetKey(KeyCode.DownArrow, true);
        // Down is held until the pick-up event fires, at most 100 steps of 0.05 seconds, so a
        // magnet that never reaches the box cannot hang the test.
        for (int i = 0; i < 100 && picked == 0; i++) Engine.Step(0.05f);
        Input.SetKey(KeyCode.DownArrow, false);
        Assert.Equal(1, picked);
        var link = magnet.GetComponent<FixedJoint>();
        Assert.Same(body, link.connectedBody);
        // The box is held by a FixedJoint on the magnet with a break force of 6000.
        Assert.Equal(6000f, link.breakForce);

        Input.SetKey(KeyCode.UpArrow, true);
        Engine.Run(2f);
        Input.SetKey(KeyCode.UpArrow, false);
        Input.SetKey(KeyCode.RightArrow, true);
        Engine.Run(0.5f);
        Input.SetKey(KeyCode.RightArrow, false);
        Engine.Step(0.05f);
        // Two seconds of Up bring the magnet back to 5, and half a second of Right turns the arm
        // 60 degrees.
        Assert.Equal(5f, c.GetMagnetHeight(), 3);
        Assert.Equal(60f, c.GetArrowDeviation(), 0);
        Assert.Equal(4f, box.transform.position.y, 1);
        // The carried box hangs at height 4, and 4 times the sine of 60 degrees gives about 3.46
        // along x.
        Assert.Equal(4f * Mathf.Sin(60f * Mathf.Deg2Rad), box.transform.position.x, 1);

        Input.SetKey(KeyCode.Space, true);
        Engine.Step(0.05f);
        Input.SetKey(KeyCode.Space, false);
        Engine.Run(2f);
        // Space releases the box: the joint is gone, the box falls to the ground, and the pick-up
        // count stays at one.
        Assert.Null(magnet.GetComponent<FixedJoint>());
        Assert.Equal(0f, box.transform.position.y, 2);
        Assert.Equal(1, picked);

        // Reset swings the arm back and raises the magnet, then the keys move it again.
        void Hold(KeyCode key) { Input.SetKey(key, true); Engine.Run(0.5f); Input.SetKey(key, false); }
        // Reset swings the arm back to 0 degrees; a Reset after lowering raises the magnet back to
        // 5, and Right again turns the arm the same 60 degrees as before.
        c.Reset();
        Engine.Run(3f);
        Assert.Equal(0f, c.GetArrowDeviation(), 1);
        Hold(KeyCode.DownArrow);
        c.Reset();
        Engine.Run(1f);
        Assert.Equal(5f, c.GetMagnetHeight(), 3);
        Hold(KeyCode.RightArrow);
        Assert.Equal(60f, c.GetArrowDeviation(), 0);
        Assert.Empty(Errors);
    }

    [Fact]
    public void TheBoxMeshFileReferencesOnlyWhatItWrites()
    {
        Make<CranRotate>("Crane");
        Engine.Step(0.05f);
        // CranRotate writes its box mesh to this file in the working folder when it starts; the
        // test deletes the file right after reading it.
        var lines = System.IO.File.ReadAllLines("AAA_MYBOX.obj");
        System.IO.File.Delete("AAA_MYBOX.obj");
        // Counts of vertex, texture-coordinate and normal lines, in the same order as the parts of
        // an OBJ face corner.
        int[] counts = { lines.Count(l => l.StartsWith("v ")), lines.Count(l => l.StartsWith("vt ")), lines.Count(l => l.StartsWith("vn ")) };
        var faces = lines.Where(l => l.StartsWith("f ")).ToArray();
        // A box of 6 sides drawn as 2 triangles each gives 12 faces.
        Assert.Equal(12, faces.Length);
        foreach (var corner in faces.SelectMany(f => f.Trim().Split(' ').Skip(1)))
        {
            var refs = corner.Split('/');
            for (int k = 0; k < refs.Length; k++)
                if (refs[k] != "") Assert.InRange(int.Parse(refs[k]), 1, counts[k]);
        }
    }

    // ---------- editor tools ----------

    static MeshFilter Piece(string name, Mesh mesh, Transform parent)
    {
        // A named child carrying a MeshFilter with the given shared mesh, the key the editor tools
        // group pieces by.
        var f = At(name, Vector3.zero, parent).gameObject.AddComponent<MeshFilter>();
        f.sharedMesh = mesh;
        return f;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BoxCollidersAreCopiedFromTheModelPieceToEveryPieceWithItsMesh(bool modelInCity)
    {
        var wall = new Mesh { name = "Wall" };
        var lamp = new Mesh { name = "Lamp" };
        var city = new GameObject("City").transform;
        // The theory runs with the model piece both inside and outside the city root.
        var model = Piece("Model", wall, modelInCity ? city : null);
        var box = model.gameObject.AddComponent<BoxCollider>();
        box.center = new Vector3(0, 1, 0);
        box.size = new Vector3(4, 2, 0.5f);
        var a = Piece("WallA", wall, city);
        var b = Piece("WallB", wall, city);
        var other = Piece("Lamp", lamp, city);
        other.gameObject.AddComponent<BoxCollider>();
        // The tool searches the city object and copies the box of the model object.
        var tool = Make<AutoBoxCollider>("Tool", t => { t.GO = city.gameObject; t.mainGO = model.gameObject; });

        tool.Get();

        foreach (var piece in new[] { a, b })
        {
            var copy = Assert.Single(piece.GetComponents<BoxCollider>());
            Assert.Equal(box.center, copy.center);
            Assert.Equal(box.size, copy.size);
        }
        // The lamp uses another mesh and is expected to end with no box collider; the model keeps
        // only its own.
        Assert.Empty(other.GetComponents<BoxCollider>());
        Assert.Same(box, Assert.Single(model.GetComponents<BoxCollider>()));
    }

    [Fact]
    public void LanesAreCombinedUnderTheFirstWithTheirNamesKept()
    {
        var first = new GameObject("LaneA").transform;
        At("p0", Vector3.zero, first);
        var second = new GameObject("LaneB").transform;
        At("p0", Vector3.zero, second);
        At("p1", Vector3.zero, second);
        var tool = Make<CombineLanes>("Tool", t => t.Lanes = new[] { first, second });

        // Combine moves the second lane's points under the first, renaming each with its old
        // lane's name.
        tool.Combine();

        Assert.Equal(0, second.childCount);
        var names = new List<string>();
        foreach (Transform t in first) names.Add(t.name);
        // LaneA's own p0 stays first and LaneB's points follow in reverse order: p1_LaneB, then
        // p0_LaneB.
        Assert.Equal(new[] { "p0", "p1_LaneB", "p0_LaneB" }, names);
    }

    [Fact]
    public void ShoreIsRepeatedFromBeginToEndWithOverlapAndDeletedAgain()
    {
        var begin = At("Shore", Vector3.zero);
        // The shore mesh is 10 units long, and the end point lies 100 units away.
        begin.gameObject.AddComponent<MeshFilter>().sharedMesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(10, 1, 1)) };
        begin.gameObject.AddComponent<MeshRenderer>();
        var end = At("End", new Vector3(100, 0, 0));
        var tool = Make<EditorGenerateEnviroment>("Tool", t => { t.Begin = begin; t.End = end; });

        tool.Generate();
        var parent = GameObject.Find("Parent").transform;
        Assert.Equal(10, parent.childCount);
        // Copies are 9.5 apart, a 0.5 overlap on the 10-unit mesh: the first at 9.5 and the tenth,
        // Shore_9, at 95.
        Assert.Equal(new Vector3(9.5f, 0, 0), parent.GetChild(0).position);
        Assert.Equal(95f, parent.GetChild(9).position.x, 3);
        Assert.Equal("Shore_9", parent.GetChild(9).name);

        // Delete removes the generated parent but leaves the original shore piece.
        tool.Delete();
        Assert.True(parent == null);
        Assert.True(begin != null);
    }

    [Fact]
    public void RenderDistancesAreGivenPerMeshAndAChangeSpreadsToTheSameMesh()
    {
        // A mesh 500 tall is expected to get a render distance of 250, and a unit-sized bush 100.
        var house = new Mesh { name = "House", bounds = new Bounds(Vector3.zero, new Vector3(10, 500, 10)) };
        var bush = new Mesh { name = "Bush", bounds = new Bounds(Vector3.zero, Vector3.one) };
        var city = new GameObject("City").transform;
        var h1 = Piece("House1", house, city);
        var h2 = Piece("House2", house, city);
        var b1 = Piece("Bush1", bush, city);
        foreach (var f in new[] { h1, h2, b1 }) f.gameObject.AddComponent<MeshRenderer>();
        var tool = Make<AutoRenderDistance>("Tool", t => t.GO = city.gameObject);

        tool.Get();

        // One entry per distinct mesh, so the two houses share an entry.
        Assert.Equal(2, tool.datas.Count);
        Assert.Equal(250f, h1.GetComponent<RenderOnDistance>().Dist);
        Assert.Equal(250f, h2.GetComponent<RenderOnDistance>().Dist);
        Assert.Equal(100f, b1.GetComponent<RenderOnDistance>().Dist);
        h2.GetComponent<RenderOnDistance>().Dist = 300f;
        // A changed distance on one house is spread to every piece with the same mesh, not to the
        // bush.
        tool.AcceptChange(h2.gameObject);
        Assert.Equal(300f, h1.GetComponent<RenderOnDistance>().Dist);
        Assert.Equal(100f, b1.GetComponent<RenderOnDistance>().Dist);
    }

    [Fact]
    public void SavedRenderDistancesKeepOneEntryPerMeshName()
    {
        var datas = new List<AutoRenderDistance.Data>();
        foreach (var name in new[] { "Tree", "Tree", "Tree", "Rock" })
        {
            var rod = Make<RenderOnDistance>(name, r => { r.gameObject.AddComponent<MeshRenderer>(); r.Dist = 150f; r.DontRegister = true; });
            datas.Add(new AutoRenderDistance.Data { mesh = new Mesh { name = name }, list = new[] { new AutoRenderDistance.RenderDATA { Rod = rod } } });
        }
        var save = new AutoRenderDistance.WrapperToJson();

        save.GetDataSave(datas);

        // Three Trees and one Rock are saved as one entry per name.
        Assert.Equal(new[] { "Rock", "Tree" }, save.dataSave.Select(d => d.nameMesh).OrderBy(n => n));
    }

    // ---------- render distance ----------

    [Fact]
    public void HouseIsDrawnOnlyWhileThePlayerIsNear()
    {
        var player = new GameObject("Player").transform;
        PlScrN.CurrentObjectPlayerControl = player;
        player.position = new Vector3(200, 0, 0);
        var house = new GameObject("House");
        house.SetActive(false);
        var renderer = house.AddComponent<MeshRenderer>();
        var rod = house.AddComponent<RenderOnDistance>();
        rod.Dist = 50f;
        // DontRegister keeps the house checking its own distance instead of handing it to a shared
        // checker.
        rod.DontRegister = true;
        house.SetActive(true);
        Engine.Step(0.1f);

        // At 200 units the house is beyond its 50 and not drawn; at 40 it is.
        Assert.False(renderer.enabled);
        player.position = new Vector3(40, 0, 0);
        Engine.Step(0.1f);
        Assert.True(renderer.enabled);
        house.transform.position = new Vector3(500, 0, 0);
        Engine.Step(0.1f);
        // After the house itself is moved to x 500 the renderer is still expected to stay enabled.
        Assert.True(renderer.enabled);
    }

    /// <summary>
    /// A distance of 1 is raised to a minimum between 20 and 40, and 1000 is capped between 400 and
    /// 600.
    /// </summary>
    [Theory]
    [InlineData(1f, 20f, 40f)]
    [InlineData(1000f, 400f, 600f)]
    public void RenderDistanceIsKeptWithinTheGameLimits(float dist, float inside, float outside)
    {
        var player = new GameObject("Player").transform;
        PlScrN.CurrentObjectPlayerControl = player;
        var rod = Make<RenderOnDistance>("Tree", r => { r.gameObject.AddComponent<MeshRenderer>(); r.Dist = dist; r.DontRegister = true; });
        var renderer = rod.GetComponent<MeshRenderer>();

        player.position = new Vector3(inside, 0, 0);
        Engine.Step(0.1f);
        Assert.True(renderer.enabled);
        player.position = new Vector3(outside, 0, 0);
        Engine.Step(0.1f);
        Assert.False(renderer.enabled);
    }

    [Fact]
    public void UnregisteredObjectsLeaveTheirDistanceToTheSharedChecker()
    {
        var player = new GameObject("Player").transform;
        PlScrN.CurrentObjectPlayerControl = player;
        // Twenty-five trees, 10 apart from x 0 to 240, each shown within 45 units.
        var list = new RenderData[25];
        for (int i = 0; i < list.Length; i++)
        {
            var rod = Make<RenderOnDistance>("Tree" + i, r =>
            {
                r.gameObject.AddComponent<MeshRenderer>();
                r.transform.position = new Vector3(i * 10, 0, 0);
                r.Dist = 45f;
            });
            // Each tree's data is kept, since registered trees are expected to remove their own
            // component and leave the check to the shared checker.
            list[i] = rod.data;
        }
        Make<DisableRenderOnDistance>("Checker", d => Set(d, "objs", list));
        Engine.Step(0.1f);

        // No RenderOnDistance is left after a step.
        Assert.Null(UnityEngine.Object.FindObjectOfType<RenderOnDistance>());
        // With the player at 0, trees up to x 40 are within 45 and the one at 50 is not, so
        // indices 0 to 4 are drawn.
        for (int i = 0; i < list.Length; i++) Assert.Equal(i <= 4, list[i].Renderer.enabled);
        player.position = new Vector3(240, 0, 0);
        Engine.Step(0.1f);
        // At x 240 the trees from 200 to 240 lie within 45 and the one at 190 is 50 away, so
        // indices 20 to 24 are drawn.
        for (int i = 0; i < list.Length; i++) Assert.Equal(i >= 20, list[i].Renderer.enabled);
    }
}
