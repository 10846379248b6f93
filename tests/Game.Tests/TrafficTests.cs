/*
 * Integration tests that build small scenes in code, run the engine for set spans of time and
 * check where cars, lights, bandits and checkpoints end up. Each test builds its scene with the
 * static or instance builders here (road, car prefabs, spawner, gangs, course), then calls Run or
 * Engine.Step and asserts on positions, speeds, flags and counters. Prefabs are registered with
 * Engine.RegisterPrefab under resource paths, so the game's own lookups and Resources.Load find
 * them. The player and gangs fields are set by BuildGangs or PlayerScene.Build inside a test, and
 * only the tests that set them read them.
 */
using System.Collections.Generic;
using System.Linq;
using TrafficLightSpace;
using UnityEngine;
using Xunit;

/// <summary>
/// City traffic with lanes and traffic lights, gangs, checkpoint courses and escort cars.
/// </summary>
public class TrafficTests : GameTest
{
    /// <summary>Frames run, and no script of the game threw meanwhile.</summary>
    void Run(float seconds)
    {
        // Advances the engine by the given span first, so that any script error raised in those
        // frames lands in Errors before the check.
        Engine.Run(seconds);
        // The message joins every recorded error, so a failing run shows all of them, not just the
        // first.
        Assert.True(Errors.Count == 0, string.Join("\n", Errors));
    }

    // ---- traffic ----

    /// <summary>
    /// A road north along x = 0: lane 0 up to the crossing at z = 0, a connector over it, lane 1
    /// beyond; a light holds the connector's first point (or lane 0's last), red for redTime then
    /// green.
    /// </summary>
    static TSmngrN BuildRoad(float redTime, bool lanePoint = false)
    {
        // The object stays inactive while its parts are set, so the manager and the light
        // controller only wake once lanes and connectors exist.
        var go = new GameObject("TrafficSystem");
        go.SetActive(false);
        var manager = go.AddComponent<TSmngrN>();
        // Points spaces each lane every 4 m: lane 0 (64 m) gets 17 points from z = -64 to 0, lane
        // 1 (32 m) gets 9 points from z = 8 to 40.
        manager.lanes = new[]
        {
            new TSLaneInfo { points = Points(new Vector3(0f, 0f, -64f), new Vector3(0f, 0f, 0f)) },
            new TSLaneInfo { points = Points(new Vector3(0f, 0f, 8f), new Vector3(0f, 0f, 40f)) },
        };
        // The connector joins lane 0's end to lane 1's start; its 8 m span gets 3 points at z = 0,
        // 4 and 8.
        manager.lanes[0].connectors = new[] { new TSLaneConnector
        {
            conectorA = Vector3.zero, conectorB = new Vector3(0f, 0f, 8f), nextLane = 1, previousLane = 0,
            points = Points(Vector3.zero, new Vector3(0f, 0f, 8f)),
        } };
        go.AddComponent<TSTlightCtrl>();

        var lightGo = new GameObject("TrafficLight");
        lightGo.SetActive(false);
        lightGo.AddComponent<MeshRenderer>();
        var light = lightGo.AddComponent<TSTrafficLight>();
        light.manager = manager;
        light.lights.Add(new TSLight { lightType = TrafficLightType.Red, lightTime = redTime });
        light.lights.Add(new TSLight { lightType = TrafficLightType.Green, lightTime = 60f });
        // With lanePoint the light holds lane 0's last point (index 16, at z = 0); otherwise it
        // holds the connector's first point, which lies at the same spot.
        light.pointsNormalLight.Add(lanePoint
            ? new TSPointReference { lane = 0, connector = -1, point = manager.lanes[0].points.Length - 1, isConnector = -1 }
            : new TSPointReference { lane = 0, connector = 0, point = 0, isConnector = 0 });
        // The manager's object is activated before the light's, so the manager has woken by the
        // time the light wakes.
        go.SetActive(true);
        lightGo.SetActive(true);
        return manager;
    }

    static TSPoints[] Points(Vector3 a, Vector3 b)
    {
        // n = round(distance / 4) + 1 gives the point count with both ends included; e.g. 8 m
        // gives 3 points, at fractions 0, 0.5 and 1.
        int n = Mathf.RoundToInt(Vector3.Distance(a, b) / 4f) + 1;
        return Enumerable.Range(0, n).Select(i => new TSPoints { point = Vector3.Lerp(a, b, i / (n - 1f)) }).ToArray();
    }

    /// <summary>
    /// The traffic car prefabs, as the level's assets hold them: body, drive, lane navigation,
    /// traffic AI, life.
    /// </summary>
    internal static void CarPrefabs()
    {
        // One prefab per CarsKinds value, registered under "Cars/PrefabCars/" plus the value's
        // name; the escort test loads "Sedan" from that path.
        foreach (CarsKinds kind in System.Enum.GetValues(typeof(CarsKinds)))
        {
            var go = new GameObject(kind.ToString());
            go.SetActive(false);
            go.tag = "TrafficCar";
            CarBody(go);
            go.AddComponent<VehicleDetails>();
            go.AddComponent<CrLScrN>();
            go.AddComponent<CarCtrlStyleTGA>();
            go.AddComponent<TsNavN>();
            go.AddComponent<TScarsAITraff>();
            go.AddComponent<AboutCar>();
            Engine.RegisterPrefab("Cars/PrefabCars/" + kind, go);
            go.SetActive(true);
        }
    }

    /// <summary>
    /// The spawner beside the road, so that only lane 0 lies in its spawn ring.
    /// </summary>
    static TStraffSpawnItN Spawner(TSmngrN manager, int cars)
    {
        var go = new GameObject("TrafficSpawner");
        go.SetActive(false);
        // 30 m east of the road and 50 m south of the crossing.
        go.transform.position = new Vector3(30f, 0f, -50f);
        var spawner = go.AddComponent<TStraffSpawnItN>();
        spawner.manager = manager;
        spawner.MaxObjects = cars;
        go.SetActive(true);
        return spawner;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ATrafficCarDrivesItsLaneStopsAtTheRedLightAndGoesOnAtGreen(bool lanePoint)
    {
        CarPrefabs();
        var spawner = Spawner(BuildRoad(14f, lanePoint), 1);
        // A short first run lets the spawner place its one car.
        Run(0.2f);
        var car = spawner.AllCars.Single();
        Assert.True(car.GO.activeSelf);
        float start = car.TF.position.z;
        // The car starts on lane 0, well short of the crossing.
        Assert.InRange(start, -64f, -20f);

        // 13.2 s in all, still under the 14 s red: the car must have moved at least 5 m, stayed at
        // or before z = 0 on x = 0, and nearly stopped.
        Run(13f);
        Assert.InRange(car.TF.position.z, start + 5f, 0f);
        Assert.Equal(0f, car.TF.position.x, 1);
        Assert.True(car.Controller.speed < 0.5f, "still moving at " + car.Controller.speed);

        // By 21.2 s the light has been green for 7.2 s; z > 10 means the car has crossed the whole
        // connector (which ends at z = 8) onto lane 1.
        Run(8f);
        Assert.True(car.TF.position.z > 10f, "the car waits at " + car.TF.position.z);
        Assert.Equal(0f, car.TF.position.x, 1);
    }

    [Fact]
    public void ACarThatComesUpBehindAnotherStopsBehindIt()
    {
        CarPrefabs();
        // The red lasts 60 s, longer than the test runs, so both cars queue.
        var spawner = Spawner(BuildRoad(60f), 2);
        Run(0.2f);
        Assert.Equal(2, spawner.AllCars.Count(c => c.GO.activeSelf));

        Run(15f);
        // Sorted by z, cars[1] is the front car and must wait within 12 m of the crossing; the gap
        // of 4.5 to 14 m shows the rear car stopped behind it.
        var cars = spawner.AllCars.OrderBy(c => c.TF.position.z).ToArray();
        Assert.InRange(cars[1].TF.position.z, -12f, 0f);
        Assert.InRange(cars[1].TF.position.z - cars[0].TF.position.z, 4.5f, 14f);
        Assert.All(cars, c => Assert.True(c.Controller.speed < 0.5f));
    }

    /// <summary>
    /// A speed limit on the road just under the lane's own (14) holds back no car that drives
    /// slower: it crosses at green as soon as on a road without one.
    /// </summary>
    [Theory]
    [InlineData(float.MaxValue)]
    [InlineData(13.9f)]
    public void ASpeedLimitAboveTheCarsSpeedDoesNotBrakeIt(float limit)
    {
        CarPrefabs();
        var manager = BuildRoad(0.5f);
        // Every point of both lanes gets the same limit; float.MaxValue stands for a road with no
        // limit at all.
        foreach (var point in manager.lanes.SelectMany(l => l.points)) point.maxSpeedLimit = limit;
        var spawner = Spawner(manager, 1);
        // The red ends at 0.5 s; after 4.7 s the car must be past z = 8.5, beyond the connector's
        // end.
        Run(4.7f);
        Assert.True(spawner.AllCars.Single().TF.position.z > 8.5f);
    }

    [Fact]
    public void ATrafficCarSwitchedToChaseLeavesItsLaneAndFreesItsPoints()
    {
        CarPrefabs();
        var manager = BuildRoad(60f);
        var spawner = Spawner(manager, 1);
        // Two seconds give the car time to reserve points ahead of it on lane 0 under its myID.
        Run(2f);
        var car = spawner.AllCars.Single();
        int id = car.Navigation.myID;
        Assert.Contains(manager.lanes[0].points, p => p.reservationID == id);

        // The checks follow the mode switch with no frame between them, so the navigation must be
        // disabled and the reservations released by SetMode itself.
        car.AI.SetMode(TScarsAITraff.AIMode.Chaser);
        Assert.False(car.Navigation.enabled);
        Assert.DoesNotContain(manager.lanes[0].points, p => p.reservationID == id);
    }

    [Fact]
    public void ALightPhaseAddedAfterLoadingIsPlayedInItsTurn()
    {
        BuildRoad(1f);
        var light = Object.FindObjectOfType<TSTrafficLight>();
        // The yellow phase follows red (1 s) and green (60 s), so it starts at 61 s and, lasting 5
        // s, is still current at 62 s.
        light.AddLight(TrafficLightType.Yellow, 5f);
        // The info object is taken before the run and then read after it.
        var info = light.info;
        Run(62f);
        Assert.Equal(TrafficLightType.Yellow, info.CurLightType);
    }

    [Fact]
    public void TheTestDriverSteersACarThatDriftedOffItsWaypointsBackTowardThem()
    {
        // Waypoints at z = 0, 20 and 40 on x = 0; the car starts 3 m to the side at z = 8.
        var points = Enumerable.Range(0, 3).Select(i => At("Point" + i, new Vector3(0f, 0f, 20f * i))).ToArray();
        var go = new GameObject("Car");
        go.SetActive(false);
        go.transform.position = new Vector3(3f, 0f, 8f);
        go.AddComponent<Rigidbody>();
        var car = go.AddComponent<CarCtrlStyleTGA>();
        go.AddComponent<TstWpN>().Points = points;
        go.SetActive(true);
        Run(0.1f);
        // A negative steer input is what the test takes as turning back toward the line x = 0.
        Assert.True(car.steerInput < 0f, "steers " + car.steerInput);
    }

    [Fact]
    public void ALaneConnectorIsWrittenAsXmlAndReadBack()
    {
        // XmlSerializer writes the public fields and properties and needs a public parameterless
        // constructor; the round trip checks that both an int field and an enum value survive.
        var xml = new System.Xml.Serialization.XmlSerializer(typeof(TSLaneConnector));
        var text = new System.IO.StringWriter();
        xml.Serialize(text, new TSLaneConnector { nextLane = 1, vehicleType = TSLaneInfo.VehicleType.Light });
        var back = (TSLaneConnector)xml.Deserialize(new System.IO.StringReader(text.ToString()));
        Assert.Equal(1, back.nextLane);
        Assert.Equal(TSLaneInfo.VehicleType.Light, back.vehicleType);
    }

    /// <summary>
    /// A crossing of three or four lights as the editor tool sets it up: their cycles take turns,
    /// so never two are green at once and each gets its green in one round.
    /// </summary>
    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    public void TheLightsOfACrossingTakeTurnsAtGreen(int count)
    {
        // The road is only needed for its manager, which each crossing light is given.
        var manager = BuildRoad(1f);
        var crossing = new GameObject("Crossing");
        crossing.SetActive(false);
        var group = crossing.AddComponent<TsGroupLightMngr>();
        group.greenLightTime = 5f;
        group.yellowLightTime = 1f;
        // The lights are made under the inactive crossing, so they only wake after
        // CreateLogicLights has set their phases.
        for (int i = 0; i < count; i++)
        {
            var go = new GameObject("Light" + i);
            go.transform.SetParent(crossing.transform, false);
            go.AddComponent<MeshRenderer>();
            go.AddComponent<TSTrafficLight>().manager = manager;
        }
        group.CreateLogicLights();
        var infos = crossing.GetComponentsInChildren<TSTrafficLight>(true).Select(l => l.info).ToArray();
        crossing.SetActive(true);

        var greens = new bool[count];
        // Each light's turn is green 5 s plus yellow 1 s, 6 s; the loop runs 30 * 6 * count steps
        // of Engine.FrameTime, e.g. 720 steps for four lights.
        for (int frame = 0; frame < 30 * 6 * count; frame++)
        {
            Engine.Step(Engine.FrameTime);
            var green = infos.Where(l => l.CurLightType == TrafficLightType.Green).ToArray();
            // Checked after every single step, so even a one-frame overlap of greens fails.
            Assert.True(green.Length <= 1, "two greens at " + Time.time);
            // Remembers which lights have been green at least once during the run.
            foreach (var l in green) greens[System.Array.IndexOf(infos, l)] = true;
        }
        Assert.All(greens, Assert.True);
        // The group manager must have removed itself from the crossing once the lights are
        // running.
        Assert.Null(crossing.GetComponent<TsGroupLightMngr>());
    }

    // ---- gangs ----

    CharAbout player;
    /// <summary>
    /// Set by BuildGangs and read by Gang and the gang tests.
    /// </summary>
    BandContrl gangs;

    /// <summary>
    /// The player at at, the parts of the level that bandits reach for (shots news, police,
    /// walker lanes), and the gangs' controller with four bases 100 m round the player.
    /// </summary>
    void BuildGangs(Vector3 at)
    {
        player = PlayerScene.Build(0f, out _, out _);
        player.TF.position = at;
        // Shooting and bullet-hit controllers that bandits use when they fire.
        new GameObject("Shots").AddComponent<ShootCtrlSctN>();
        new GameObject("BulletHits").AddComponent<BullHitCtrlPool>();
        // A walker lane of five points 10 m apart along z from the origin, built inactive so the
        // lane controllers wake with all points in place.
        var lanes = new GameObject("WalkLanes");
        lanes.SetActive(false);
        var lane = new GameObject("Lane");
        lane.transform.SetParent(lanes.transform, false);
        for (int i = 0; i < 5; i++)
        {
            var point = new GameObject("Point");
            point.transform.SetParent(lane.transform, false);
            point.transform.position = new Vector3(0f, 0f, 10f * i);
        }
        lane.AddComponent<LaneController>();
        lanes.AddComponent<MTLCtrlN>();
        lanes.SetActive(true);
        // The police is there (bandits ask it whether the player drives) but sends no cops.
        new GameObject("Police").AddComponent<CopContrlN>().enabled = false;

        var go = new GameObject("Bandits");
        go.SetActive(false);
        gangs = go.AddComponent<BandContrl>();
        gangs.BanditPrefabs = new[] { BanditPrefab() };
        // The four bases lie 100 m north, east, south and west of the player's starting spot.
        var offsets = new[] { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
        gangs.BanditStartPoints = offsets.Select((o, i) =>
        {
            var point = new GameObject("Start" + i).transform;
            point.SetParent(go.transform, false);
            point.position = at + o * 100f;
            return point;
        }).ToArray();
        go.SetActive(true);
    }

    /// <summary>
    /// The bandit prefab: a character's parts, the bandit's control, its gun and its aggressive
    /// icon.
    /// </summary>
    static GameObject BanditPrefab()
    {
        // Built inactive so that every part is wired before any of its scripts wakes; the fields
        // point the parts at each other.
        var go = new GameObject("Bandit");
        go.SetActive(false);
        go.tag = "AI";
        var about = go.AddComponent<CharAbout>();
        about.RB = go.AddComponent<Rigidbody>();
        about.CLD = go.AddComponent<CapsuleCollider>();
        about.Anim = go.AddComponent<Animator>();
        var ai = about.AI = go.AddComponent<ImprovedAICharacterControl>();
        ai.Agent = go.AddComponent<NavMeshAgent>();
        ai.Character = about;
        ai.TypeMove = MovementType.Run;
        about.Character = go.AddComponent<Character>();
        about.MoveControl = go.AddComponent<ThirdPersonCharacter>();
        about.LifeControl = go.AddComponent<HealScr>();
        about.DamagerControl = go.AddComponent<DmgScr>();
        var bandit = go.AddComponent<BandCtrlScrN>();
        bandit.AI = ai;
        bandit.BanditAgressiveIcon = new GameObject("AgressiveIcon");
        bandit.BanditAgressiveIcon.transform.SetParent(go.transform, false);
        var gun = new GameObject("Gun");
        gun.transform.SetParent(go.transform, false);
        bandit.Gun = gun.AddComponent<PropertiesWeapon>();
        Engine.RegisterPrefab("Bandits/Bandit", go);
        go.SetActive(true);
        return go;
    }

    BandCtrlScrN[] Gang(bool ghetto)
    {
        // Walkers are left out, so only gang members based at a start point remain, split by the
        // ghetto flag.
        return gangs.livedBandits.Where(b => !b.isWalker && b.isGhetto == ghetto).ToArray();
    }

    [Fact]
    public void GangsGatherAtTheirBasesOutOfSightAndAGhettoGangGoesForThePlayerWhoComesNear()
    {
        // The player stands at (300, 0, 0), 100 m from each base.
        BuildGangs(new Vector3(300f, 0f, 0f));
        Run(3f);

        var members = gangs.livedBandits.Where(b => !b.isWalker).ToArray();
        Assert.NotEmpty(members);
        Assert.All(members, b =>
        {
            // Each member's Center is its own base, and it stands 0.5 to 2 m from it, hidden while
            // the player is far.
            Assert.Equal(gangs.BanditStartPoints[b.bandPoint].position, b.Center);
            Assert.InRange(Vector3.Distance(b.transform.position, b.Center), 0.5f, 2f);
            Assert.False(b.gameObject.activeSelf);
        });
        var ghetto = Gang(true);
        Assert.NotEmpty(ghetto);

        // The player is put 12 m south of a ghetto base.
        player.TF.position = ghetto[0].Center + new Vector3(0f, 0f, -12f);
        Run(4f);
        Assert.All(ghetto, b => Assert.True(b.gameObject.activeSelf));
        Assert.Contains(ghetto, b => b.FightMode);
        // A member joining the fight sends none of the others already in it running.
        Assert.DoesNotContain(ghetto, b => b.behaviorType == BanditState.Runaway);

        Run(10f);
        // HP below Health shows the gang did damage within the 10 s.
        Assert.True(player.LifeControl.HP < player.LifeControl.Health, "the gang left the player alone");
        Assert.Contains(ghetto, b => Vector3.Distance(b.transform.position, player.TF.position) < 2f);
    }

    [Fact]
    public void HiddenMembersOfAGangAtTheEdgeOfSightStayFriends()
    {
        BuildGangs(new Vector3(300f, 0f, 0f));
        // Two visibility checks with every member hidden at 100 m.
        Run(6f);

        var members = gangs.livedBandits.Where(b => !b.isWalker).ToArray();
        // Friends are the other members of the same base: a base with four members gives each of
        // them three friends.
        Assert.All(members, b => Assert.Equal(members.Count(m => m.bandPoint == b.bandPoint) - 1, b.Friends.Count));
    }

    [Fact]
    public void AGhettoMemberTooFarToSeeThePlayerJoinsWhenHisFriendsFight()
    {
        BuildGangs(new Vector3(300f, 0f, 0f));
        Run(3f);
        var ghetto = Gang(true);
        // A member without a gun is placed 10 m north of the base and the player 12 m south, 22 m
        // apart, which must exceed that member's sight radius.
        var far = ghetto.Last(b => !b.HaveGun);
        far.transform.position = far.Center + new Vector3(0f, 0f, 10f);
        player.TF.position = far.Center + new Vector3(0f, 0f, -12f);
        Assert.True(Vector3.Distance(far.transform.position, player.TF.position) > far.visibilityRadius);

        Run(10f);
        // Within 10 s the member must be fighting and have closed to under 10 m of the player.
        Assert.True(far.FightMode);
        Assert.True(Vector3.Distance(far.transform.position, player.TF.position) < 10f);
    }

    [Fact]
    public void AGunmanWhoRunsAfterThePlayerAndShootsAgainKeepsOneVolley()
    {
        BuildGangs(new Vector3(300f, 0f, 0f));
        Run(3f);
        var ghetto = Gang(true);
        var gunman = ghetto.First(b => b.HaveGun);
        // The gun model points back, as in the level.
        gunman.Gun.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        // The player cannot die, so the gunman keeps shooting for the whole run.
        player.LifeControl.isInvulnerable = true;
        var shots = new List<float>();
        // Records the time of each shot fired by this gunman only.
        ShootCtrlSctN.Instance.Shoots += s => { if (s == gunman.gameObject) shots.Add(Time.time); };
        var near = gunman.Center + new Vector3(0f, 0f, -12f);
        player.TF.position = near;
        Run(8f);

        // The player steps back out of shooting range and in again, four times.
        for (int i = 0; i < 4; i++)
        {
            // The player is set on the line from the gunman toward the near spot, at 95% of the
            // gunman's sight radius.
            player.TF.position = gunman.transform.position + (near - gunman.transform.position).normalized * gunman.visibilityRadius * 0.95f;
            Run(1.2f);
            player.TF.position = near;
            Run(1.2f);
        }
        Run(20f);

        // One volley waits at least 1.6 s between shots.
        Assert.True(shots.Count > 5);
        // Zip pairs each shot with the one before it; e.g. shots at 10.0 s and 11.7 s give a 1.7 s
        // gap, and every gap must exceed 1.5 s.
        Assert.All(shots.Skip(1).Zip(shots, (b, a) => b - a), gap => Assert.True(gap > 1.5f, "shots " + gap + " s apart"));
    }

    // ---- checkpoint courses and escort cars ----

    /// <summary>
    /// The courses' holder: one course of three trigger checkpoints 30 m apart along z, and the
    /// pointer arrow with its pool.
    /// </summary>
    internal static CheckpointsCars BuildCourse()
    {
        // The pause panel, the arrow prefab registered under "Game/CheckPointArrow" and an arrow
        // pool whose ParentArrows is set to a UI parent before the pool wakes.
        new GameObject("PausePanel").AddComponent<UIPausePanel>();
        var arrow = new GameObject("CheckPointArrow");
        arrow.AddComponent<RectTransform>();
        Engine.RegisterPrefab("Game/CheckPointArrow", arrow);
        var arrows = new GameObject("Arrows");
        arrows.SetActive(false);
        var parent = new GameObject("Parent").AddComponent<RectTransform>();
        Set(arrows.AddComponent<MiniPullCheckArrow>(), "ParentArrows", parent);
        arrows.AddComponent<CheckPointArrow>();
        arrows.SetActive(true);

        var go = new GameObject("Checkpoints");
        go.SetActive(false);
        var course = new GameObject("Course");
        course.transform.SetParent(go.transform, false);
        // Checkpoints at z = 30, 60 and 90; each trigger box is 8 m wide, 4 m high and 4 m deep.
        for (int i = 0; i < 3; i++)
        {
            var point = new GameObject("Point" + i);
            point.transform.SetParent(course.transform, false);
            point.transform.position = new Vector3(0f, 0f, 30f * (i + 1));
            var box = point.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(8f, 4f, 4f);
            point.AddComponent<TriggerZone>();
        }
        // Added while the holder is inactive, so it wakes only after the course and its points
        // exist.
        var checkpoints = go.AddComponent<CheckpointsCars>();
        go.SetActive(true);
        return checkpoints;
    }

    [Fact]
    public void DrivingThroughTheCheckpointsInOrderFinishesTheCourse()
    {
        player = PlayerScene.Build(0f, out _, out _);
        var course = BuildCourse();
        Run(0.2f);
        int finished = 0;
        // Counts Finish events; it must fire exactly once.
        course.Finish += () => finished++;
        // As the checkpoint race wires it: each pass moves the course on.
        System.Action passed = null;
        passed = () =>
        {
            // Unsubscribed before moving on, because after ReachedActiveMainCheckPoint
            // MainCheckPoint can be the next point; the handler is then added to that point,
            // unless the course is done.
            course.MainCheckPoint.Enter -= passed;
            course.ReachedActiveMainCheckPoint();
            if (!course.IsFinish()) course.MainCheckPoint.Enter += passed;
        };
        course.MainCheckPoint.Enter += passed;
        course.ActivateMainCheckPoint();
        var points = Enumerable.Range(0, 3).Select(i => course.transform.GetChild(0).GetChild(i)).ToArray();

        // The third checkpoint is not live yet: running through it counts for nothing.
        player.TF.position = points[2].position;
        Run(0.2f);
        Assert.Same(points[0], course.GetCurrentCheckpoint());
        Assert.False(points[2].gameObject.activeSelf);

        for (int i = 0; i < 3; i++)
        {
            Assert.True(points[i].gameObject.activeSelf);
            // The first checkpoint reports 0 s to reach it; each later one reports 6 s.
            Assert.Equal(i == 0 ? 0f : 6f, course.GetTimeToNextCheckPoint());
            // The player stands 10 m short of the point and then steps into it, so each pass is a
            // fresh entry into the trigger.
            player.TF.position = points[i].position + new Vector3(0f, 0f, -10f);
            Run(0.2f);
            player.TF.position = points[i].position;
            Run(0.2f);
            // A passed checkpoint is switched off.
            Assert.False(points[i].gameObject.activeSelf);
        }
        Assert.Equal(1, finished);
        Assert.True(course.IsFinish());
    }

    [Fact]
    public void ATargetPointedAtTwiceLosesBothArrowsWhenRemoved()
    {
        BuildCourse();
        Run(0.2f);
        var target = new GameObject("Target").transform;
        // The same target is added twice, which makes two arrows.
        CheckPointArrow.Instance.AddTarget(target);
        CheckPointArrow.Instance.AddTarget(target);
        Assert.Equal(2, Object.FindObjectsOfType<RectTransform>().Count(r => r.name.StartsWith("CheckPointArrow")));

        // A single Remove must clear both arrows of that target.
        CheckPointArrow.Instance.Remove(target);
        Assert.DoesNotContain(Object.FindObjectsOfType<RectTransform>(), r => r.name.StartsWith("CheckPointArrow"));
    }

    /// <summary>
    /// The player drives into a checkpoint, steps out of the car and walks off and back: the car
    /// is still in, so the checkpoint is not passed again.
    /// </summary>
    [Fact]
    public void ACheckpointIsLeftOnlyWhenWhatEnteredItLeaves()
    {
        player = PlayerScene.Build(0f, out _, out _);
        var course = BuildCourse();
        var car = new GameObject("Car");
        // The car stands 10 m up the road, clear of the first checkpoint at z = 30.
        car.transform.position = new Vector3(0f, 0f, 10f);
        CarBody(car);
        Run(0.2f);
        int passed = 0;
        course.MainCheckPoint.Enter += () => passed++;
        course.ActivateMainCheckPoint();
        var point = course.GetCurrentCheckpoint().position;

        // The player is taken as driving this car, so the car is what enters the checkpoint.
        PlScrN.CurrentObjectPlayerControl = car.transform;
        // The car stays in the checkpoint while the player walks 10 m off and back twice.
        car.transform.position = point;
        player.TF.position = point + new Vector3(0f, 0f, -10f);
        Run(0.2f);
        player.TF.position = point;
        Run(0.2f);
        player.TF.position = point + new Vector3(0f, 0f, -10f);
        Run(0.2f);
        player.TF.position = point;
        Run(0.2f);
        // Only the car's first entry counts as a pass.
        Assert.Equal(1, passed);
    }

    /// <summary>
    /// An escort car with KeepDistScr and the player's car: the escort slows to 60 while the
    /// player falls behind, drops the cap once he is near, and gives up once when he is too far.
    /// </summary>
    [Fact]
    public void AnEscortCarWaitsForAPlayerWhoFallsBehindAndGivesUpWhenHeIsLost()
    {
        CarPrefabs();
        // Loaded from the path under which CarPrefabs registered it.
        var prefab = Resources.Load<GameObject>("Cars/PrefabCars/Sedan");
        var playerCar = Object.Instantiate(prefab, new Vector3(-20f, 0f, 0f), Quaternion.identity).GetComponent<AboutCar>();
        // The escort starts 40 m from the player's car.
        var escortGo = Object.Instantiate(prefab, new Vector3(20f, 0f, 0f), Quaternion.identity);
        var escort = escortGo.GetComponent<AboutCar>();
        var keep = escortGo.AddComponent<KeepDistScr>();
        keep.desiredDistance = 30f;
        keep.terminationDist = 100f;
        keep.playerInfo = playerCar;
        int lost = 0;
        keep.OnTermination += () => lost++;
        Run(0.2f);

        // About 50 m from the escort, more than the 30 m wanted, so the escort is capped at 60.
        playerCar.TF.position = new Vector3(-20f, 0f, -30f);
        Run(0.2f);
        Assert.True(escort.AI.limitSpeed);
        Assert.Equal(60f, escort.AI.maximumSpeed);

        // About 10 m away, within the wanted distance, so the cap is dropped.
        playerCar.TF.position = new Vector3(10f, 0f, 0f);
        Run(0.2f);
        Assert.False(escort.AI.limitSpeed);

        // About 120 m away, past the 100 m limit, so the escort gives up once.
        playerCar.TF.position = new Vector3(-100f, 0f, 0f);
        Run(0.5f);
        Assert.Equal(1, lost);
        // After Reset the player is still about 120 m off, so the escort gives up a second time.
        keep.Reset();
        Run(0.2f);
        Assert.Equal(2, lost);
    }
}
