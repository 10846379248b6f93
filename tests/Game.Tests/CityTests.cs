using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The city around the player: wanted level and police, pedestrians, explosions and wrecks.
/// </summary>
public class CityTests : GameTest
{
    CharAbout player;

    void BuildPlayer()
    {
        player = PlayerScene.Build(0f, out _, out _);
    }

    /// <summary>
    /// The pedestrian lanes of the level: each lane a child of the manager, its points its children.
    /// </summary>
    static MTLCtrlN WalkLanes(params Vector3[][] lanes)
    {
        var go = new GameObject("WalkLanes");
        go.SetActive(false);
        var manager = go.AddComponent<MTLCtrlN>();
        foreach (var points in lanes)
        {
            var lane = new GameObject("Lane");
            lane.transform.SetParent(go.transform, false);
            foreach (var p in points)
            {
                var point = new GameObject("Point");
                point.transform.SetParent(lane.transform, false);
                point.transform.position = p;
            }
            lane.AddComponent<LaneController>();
        }
        go.SetActive(true);
        return manager;
    }

    /// <summary>
    /// A character prefab of the kind T (a cop, a bandit, a pedestrian): body, life, melee, the AI
    /// that walks it with its agent, registered as an asset.
    /// </summary>
    static GameObject CharacterPrefab<T>(string path) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<CharAbout>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Animator>();
        go.AddComponent<ThirdPersonCharacter>();
        go.AddComponent<HealScr>();
        go.AddComponent<DmgScr>();
        go.AddComponent<Character>();
        var ai = go.AddComponent<ImprovedAICharacterControl>();
        ai.Agent = go.AddComponent<NavMeshAgent>();
        ai.TypeMove = MovementType.Walk;
        go.AddComponent<T>();
        Engine.RegisterPrefab(path, go);
        go.SetActive(true);
        return go;
    }

    // ---- wanted level and police ----

    CopContrlN police;
    Image[] stars;

    void BuildPolice(MTLCtrlN lanes)
    {
        new GameObject("Shots").AddComponent<ShootCtrlSctN>();
        var go = new GameObject("Police");
        go.SetActive(false);
        police = go.AddComponent<CopContrlN>();
        police.PolicePrefabs = new[] { CharacterPrefab<CopNPC>("Test/Cop") };
        go.SetActive(true);

        var panelGo = new GameObject("StarsPanel");
        panelGo.SetActive(false);
        var panel = panelGo.AddComponent<CopStarsPan>();
        panel.StarOn = Resources.Load<Sprite>("UI/StarOn");
        panel.StarOff = Resources.Load<Sprite>("UI/StarOff");
        stars = Enumerable.Range(0, 5).Select(i => new GameObject("Star" + i).AddComponent<Image>()).ToArray();
        panel.StarsImages = stars;
        panelGo.SetActive(true);
    }

    int StarsShown()
    {
        return stars.Count(s => s.sprite != null && s.sprite.name == "StarOn");
    }

    /// <summary>
    /// Frames at a steady rate, as a phone that runs the level at fps.
    /// </summary>
    static void RunAt(float fps, float seconds)
    {
        for (int i = 0; i < (int)(fps * seconds); i++)
            Engine.Step(1f / fps);
    }

    /// <summary>
    /// The cop sent after the player gets over 2 m nearer to him in 3 s.
    /// </summary>
    void ChaserCloses()
    {
        var chaser = Object.FindObjectsOfType<CopNPC>().FirstOrDefault(c => c.createForPursuit);
        Assert.NotNull(chaser);
        float start = Vector3.Distance(chaser.transform.position, player.TF.position);
        RunAt(60f, 3f);
        Assert.True(Vector3.Distance(chaser.transform.position, player.TF.position) < start - 2f);
    }

    [Fact]
    public void ACrimeRaisesTheWantedLevelAndACopComesAfterThePlayer()
    {
        BuildPlayer();
        BuildPolice(WalkLanes(new[] { new Vector3(60f, 0f, 0f), new Vector3(60f, 0f, 20f) }));
        // The loading frame is slow, so fewer cops patrol than the police may send later.
        Engine.Step(0.1f);
        RunAt(60f, 1f);
        Assert.Equal(0, StarsShown());

        police.AddCrimeStar(100);
        Assert.Equal(3, police.Stars);
        Assert.Equal(3, StarsShown());

        RunAt(60f, 8f);
        ChaserCloses();
    }

    [Fact]
    public void ACopKilledAndSentBackFromThePoolRunsAfterThePlayer()
    {
        BuildPlayer();
        BuildPolice(WalkLanes(new[] { new Vector3(46f, 0f, 0f), new Vector3(46f, 0f, 20f) }));
        Engine.Step(0.1f);
        RunAt(60f, 1f);
        // Its death stops the cop and puts it in the pool.
        Object.FindObjectOfType<CopNPC>().myHealther.TakeDamage(1000);
        RunAt(60f, 4f);

        police.Stars = 2;
        RunAt(60f, 11f);
        ChaserCloses();
    }

    [Fact]
    public void ACopThatClosesToFistsDoesNotGoBackToHisGun()
    {
        BuildPlayer();
        BuildPolice(WalkLanes());
        new GameObject("BulletHits").AddComponent<BullHitCtrlPool>();
        GameObject prefab = police.PolicePrefabs[0];
        prefab.GetComponent<CopNPC>().Gun = Child(prefab, "Gun").AddComponent<PropertiesWeapon>();
        var cop = Object.Instantiate(prefab, new Vector3(0f, 0f, 10f), Quaternion.identity).GetComponent<CopNPC>();
        cop.controller = police;
        cop.SetParametersForCop(50, 0.5f, 0.3f, 20f, 5, false, false);
        police.Stars = 2;
        RunAt(60f, 3f);
        Assert.True(cop.Gun.gameObject.activeSelf);

        // The player steps up to him: he puts the gun away and fights with his fists.
        player.TF.position = cop.transform.position + cop.transform.forward * 0.5f;
        RunAt(60f, 1.1f);
        for (int i = 0; i < 360; i++)
        {
            Engine.Step(1f / 60f);
            Assert.False(cop.Gun.gameObject.activeSelf);
        }
        NoExceptions();
    }

    [Fact]
    public void ACopSentToAPointAndThenSentAfterThePlayerRunsAtHim()
    {
        BuildPlayer();
        BuildPolice(WalkLanes());
        var cop = Object.Instantiate(police.PolicePrefabs[0], new Vector3(0f, 0f, 30f), Quaternion.identity).GetComponent<CopNPC>();
        cop.controller = police;
        cop.SetParametersForCop(50, 0.5f, 0.3f, 20f, 5, false, false);
        // A shot near him sends him to its point, a fixed one.
        cop.RunningToTarget(new Vector3(10f, 0f, 30f));
        RunAt(60f, 1f);

        // Taken again for a pursuit, he is set on the player.
        cop.SetParametersForCop(50, 0.5f, 0.3f, 20f, 5, false, true);
        float start = Vector3.Distance(cop.transform.position, player.TF.position);
        RunAt(60f, 3f);
        Assert.True(Vector3.Distance(cop.transform.position, player.TF.position) < start - 1f);
    }

    [Fact]
    public void ACopStoppedTwiceIsStillPutAway()
    {
        BuildPlayer();
        BuildPolice(WalkLanes(new[] { new Vector3(46f, 0f, 0f), new Vector3(46f, 0f, 20f) }));
        Engine.Step(0.1f);
        RunAt(60f, 1f);
        CopNPC cop = police.livedPolicemans[0];

        cop.StopChecking();
        RunAt(60f, 1f);
        cop.StopChecking();
        RunAt(60f, 3f);
        Assert.False(cop.gameObject.activeSelf);
    }

    [Fact]
    public void APolicemanIsMadeFromThePoolAndNoneWithoutAPlaceFarEnough()
    {
        BuildPlayer();
        // Every point is nearer than the 45 m a new cop needs.
        BuildPolice(WalkLanes(new[] { new Vector3(20f, 0f, 0f), new Vector3(20f, 0f, 20f) }));
        Engine.Step(0.1f);
        RunAt(60f, 1f);
        Assert.Null(police.MakePoliceman());

        CopNPC cop = police.livedPolicemans[0];
        cop.myHealther.TakeDamage(1000);
        RunAt(60f, 4f);
        Assert.Same(cop.gameObject, police.MakePoliceman());
        Assert.True(cop.gameObject.activeSelf);
    }

    [Fact]
    public void TheWantedLevelRunsOutWhileNoCopIsNear()
    {
        BuildPlayer();
        BuildPolice(WalkLanes());
        int zeroed = 0;
        police.StarsSetToZero += () => zeroed++;
        Engine.Run(0.5f);

        police.AddCrimeStar(10);
        Assert.Equal(1, StarsShown());
        Engine.Run(25f);
        Assert.Equal(1, police.Stars);
        Engine.Run(6f);

        Assert.Equal(0, police.Stars);
        Assert.Equal(0, StarsShown());
        Assert.Equal(1, zeroed);
    }

    // ---- explosions and wrecks ----

    /// <summary>
    /// A car with its life and details; its body carries the mesh and the colouring of car 1.
    /// </summary>
    static CrLScrN BuildCar(Vector3 pos)
    {
        var go = new GameObject("Car");
        go.transform.position = pos;
        CarBody(go);
        var body = new GameObject("Body");
        body.transform.SetParent(go.transform, false);
        body.AddComponent<MeshFilter>();
        var renderer = body.AddComponent<MeshRenderer>();
        body.AddComponent<RandVechCol>().ID = 1;
        go.AddComponent<VehicleDetails>().ModelRenderer = renderer;
        go.AddComponent<AboutCar>();
        return go.AddComponent<CrLScrN>();
    }

    [Fact]
    public void AnExplosionWrecksTheCarUnderItAndHurtsAndThrowsWhoStandsNear()
    {
        BuildPlayer();
        var wreck = new GameObject("Sedan_Wrecked");
        wreck.AddComponent<Rigidbody>();
        wreck.AddComponent<MeshFilter>();
        wreck.AddComponent<MeshRenderer>();
        Engine.RegisterPrefab("Cars/WreckedCars/Sedan", wreck);
        Engine.RegisterPrefab("Game/VisualEffects/Explosion", new GameObject("CarExplosion"));
        new GameObject("Wrecks").AddComponent<DestroyedVechN>();
        var car = BuildCar(new Vector3(20f, 0f, 0f));
        var walker = Object.Instantiate(CharacterPrefab<WlkrMainCtrl>("Test/Walker"), new Vector3(26f, 0f, 0f), Quaternion.identity).GetComponent<HealScr>();
        var crate = new GameObject("Crate");
        crate.transform.position = new Vector3(24f, 0f, 0f);
        crate.AddComponent<BoxCollider>();
        var crateBody = crate.AddComponent<Rigidbody>();
        Engine.Run(0.1f);

        var boom = new GameObject("Explosion");
        boom.transform.position = new Vector3(20f, 0f, 0f);
        boom.AddComponent<ExpDmgScr>();
        boom.AddComponent<ExpForceScrN>();
        Engine.Run(0.2f);

        Assert.True(car == null);
        var placed = Object.FindObjectsOfType<MeshFilter>().Single(m => m.name.StartsWith("Sedan_Wrecked"));
        Assert.Equal(new Vector3(20f, 0f, 0f), placed.transform.position);
        // 90 from the blast, then the wrecked car's own explosion finishes him.
        Assert.Equal(0, walker.HP);
        Assert.True(crateBody.velocity.x > 0f);
    }

    // ---- pedestrians ----

    [Fact]
    public void AWalkerSetToRecalculateItsPathRarelyStillFollowsASlowTarget()
    {
        BuildPlayer();
        var walker = Object.Instantiate(CharacterPrefab<WlkrMainCtrl>("Test/Walker"), new Vector3(20f, 0f, 0f), Quaternion.identity).GetComponent<WlkrMainCtrl>();
        walker.IgnoreWalking = true;
        walker.AI.HackToOptimize = 4f;
        Transform target = At("Target", new Vector3(20f, 0f, 20f));
        walker.AI.AITypeTarget = ImprovedAICharacterControl.TypeAITarget.Dynamic;
        walker.AI.SetTarget(target);

        // The target walks aside at 1 m/s, far under the 2 m threshold in each frame.
        for (int i = 0; i < 300; i++)
        {
            target.position += new Vector3(1f / 60f, 0f, 0f);
            Engine.Step(1f / 60f);
        }
        Assert.True(walker.transform.position.x > 20.5f);

        // Reached, the target steps 1.5 m away, under the threshold, and stands.
        RunAt(60f, 20f);
        target.position += new Vector3(0f, 0f, 1.5f);
        RunAt(60f, 3f);
        Assert.True(Vector3.Distance(walker.transform.position, target.position) < 1f);
    }

    [Fact]
    public void PedestriansAppearOnTheLanesAroundThePlayerAndWalkThem()
    {
        BuildPlayer();
        WalkLanes(new[] { new Vector3(35f, 0f, -10f), new Vector3(35f, 0f, 0f), new Vector3(35f, 0f, 10f) });
        var go = new GameObject("Pedestrians");
        go.SetActive(false);
        var people = go.AddComponent<WMetaCtrlN>();
        people.LocalMaxPeople = 2;
        Set(people, "walkerPrefabs", new[] { CharacterPrefab<WlkrMainCtrl>("Test/Walker") });
        go.SetActive(true);

        Engine.Run(0.5f);
        var walkers = Object.FindObjectsOfType<WlkrMainCtrl>();
        Assert.Equal(2, walkers.Length);

        var walked = new float[2];
        for (int k = 0; k < 6; k++)
        {
            var at = walkers.Select(w => w.transform.position).ToArray();
            Engine.Run(0.5f);
            for (int i = 0; i < 2; i++)
                walked[i] += Vector3.Distance(walkers[i].transform.position, at[i]);
        }
        Assert.All(walked, d => Assert.InRange(d, 3.5f, 5f));
        Assert.All(walkers, w => Assert.Equal(35f, w.transform.position.x, 1));
    }
}
