/*
 * Keeps a pool of traffic cars around this object's position and moves them between an inactive
 * and an active list. Init fills the inactive list once, from car types marked for default
 * traffic. Each Update then runs two countdowns that run out sooner while the object moves
 * quickly. The despawn pass returns far-away cars to the pool. The spawn pass gathers free lane
 * points in a ring around the object and lets AddCar place pooled cars on them, reserving the
 * points each car covers.
 */
using UnityEngine;
using System.Collections.Generic;

public class TStraffSpawnItN : MonoBehaviour
{
    #region !!VARIABLES!!
    /// <summary>
    /// Pool size: Init creates this many cars, and the spawn pass never lets the active list grow
    /// past it.
    /// </summary>
    public int MaxObjects = 10;
    /// <summary>
    /// A lane point can become a spawn point only if its distance lies strictly between
    /// MinRadiusSpawn and MaxRadiusSpawn; the check uses squared values from Init.
    /// </summary>
    public float MinRadiusSpawn = 30;
    public float MaxRadiusSpawn = 40;
    /// <summary>
    /// A car is despawned past RadiusDespawn times the square root of IncreaseDespawn (about 93 for
    /// 85), since the squared radius is what gets scaled. This radius also sets how strongly
    /// movement speeds up both timers.
    /// </summary>
    public float RadiusDespawn = 85;
    public float DespawnTime = 1;
    public float SpawnTime = 10;
    public bool IsSpawningOnDistance = true, IsDespawningOnDistance = true;
    public bool IsMultiTimer = true;
    public float respawnUpSideDownTime = 2;

    private int countTypeCars;

    public TSmngrN manager;
    public static TStraffSpawnItN I;
    private float despawnTimer = 1;

    private TScarsAITraff AI;
    private TsNavN nav;

    private float spawnTimer;
    /// <summary>
    /// Squared radii precomputed in Init so distance checks need no square root.
    /// </summary>
    private float sqrLowDist, sqrHighDist, sqrDespawnDist, invSqrDespawnDist, increaseSqrDespawnDist;
    public const float IncreaseDespawn = 1.2f;
    private int countPossiblePoints = 0, countActiveObjs, countDeactiveObjs;
    private int OptimizeCountPossiblePoints = 20;
    /// <summary>
    /// Rebuilt by each spawn pass. countPossiblePoints holds its live length, and a zero there
    /// makes AddCar refuse.
    /// </summary>
    private List<PointsIndex> possiblePoints = new List<PointsIndex>();
    private List<AboutCar> ActiveObjs = new List<AboutCar>(), DeactiveObjs = new List<AboutCar>();

    #region ###Дополнительные процедуры###
    public struct PointsIndex
    {
        public int lane;
        public int point;
        public TSLaneInfo lane2;
        public TSPoints point2;
    }
    #endregion

    [HideInInspector]
    public List<AboutCar> AllCars = new List<AboutCar>();

    private AboutCar t_obj;

    private Vector3 tmpV3;
    private Vector3 prevTargPos, targetPos;
    private PointsIndex pp;
    private Transform thisTrans;
    private TSLaneInfo.VehicleType vehicleType;
    #endregion

    /// <summary>
    /// Picks a random candidate point and walks forward along its lane until the covered length
    /// reaches the car's depth. It fails, leaving the car untouched, if it reaches the lane's last
    /// point or meets a reserved point. On success it places and resets the car, reserves every
    /// point it covers, adds to the lane's occupation and removes the candidate.
    /// </summary>
    private bool AddCar(AboutCar car) // вставка объекта в трафик
    {
        if (countPossiblePoints == 0) return false;

        int index = Random.Range(0, countPossiblePoints);
        pp = possiblePoints[index];
        int point = pp.point;
        int lane = pp.lane;
        var l = pp.lane2;
        // At index 0 there is no previous point, so the walk starts from zero; NewCheckNearLanes
        // never offers index 0.
        var distIndex = (point > 0 ? l.points[point - 1].distanceToNextPoint - l.points[point].distanceToNextPoint : 0);
        int count = 0;

        AI = car.AI;
        nav = car.Navigation;

        float carDepth = AI.carDepth;
        int length = l.CountPoints - 1;
        TSPoints stPos;

        // Example: carDepth 4.5, distIndex 0 and segments of 2 give sums of 2, 4 and 6, so count
        // ends at 3. If distIndex already covers carDepth, count stays 0.
        while (distIndex < carDepth)
        {
            if (point + count >= length) return false;
            stPos = l.points[point + count];
            if (stPos.reservationID != 0) return false;
            distIndex += stPos.distanceToNextPoint;
            ++count;
        }

        // The car faces along the segment at the middle of the covered stretch. With count 3 that
        // segment runs from point+1 to point+2; with count 0 it runs from point to point+1.
        var rotation = Quaternion.LookRotation(l.points[point + count / 2 + 1].point - l.points[point + count / 2].point);

        AI.Rigid.velocity = Vector3.zero;
        AI.Rigid.angularVelocity = Vector3.zero;
        // The car sits on the middle point, dropped 0.1 and pulled back one unit along its facing.
        car.TF.position = manager.lanes[lane].points[point + count / 2].point - Vector3.up * 0.1f - rotation * Vector3.forward;
        car.TF.rotation = rotation;

        AI.enabled = nav.enabled = true;
        car.Controller.repairNow = true;

        car.Controller.reverseGear = false;
        nav.reservedPoints.Clear();

        // Inclusive bound: count+1 points are reserved, so count 3 reserves point through point+3,
        // in queue order along the lane.
        for (int i=0; i<=count; ++i)
        {
            stPos = l.points[point + i];
            stPos.reservationID = nav.myID;
            TsNavN.TSReservedPoints reserved = new TsNavN.TSReservedPoints();
            reserved.point = stPos;
            reserved.connector = null;
            nav.reservedPoints.Enqueue(reserved);
        }

        car.Navigation.currentWaypoint = point + count;
        nav.currentLane = lane;
        nav.currentWaypointOnCar = point;
        nav.previousWaypointSteer = point;
        nav.waypoints = l.points;
        nav.lastWaypoints = nav.waypoints;
        nav.currentMaxSpeed = manager.lanes[lane].maxSpeed;

        AI.brakeSpeeds.Clear();
        AI.currentConnector = null;
        AI.lane = 0;

        AI.previousWaypointCurve = point + count;
        AI.currenPoint = nav.lastWaypoints[AI.previousWaypointCurve];
        AI.nextPathIndex = 0;
        AI.segDistance = 0;

        nav.SetDefault();

        var currLane = nav.lanes[nav.currentLane];
        float totalDist = nav.lanes[nav.currentLane].totalDistance;
        // Each car adds (carDepth + 3) / totalDistance to the lane's load; carDepth 4 on a 70-long
        // lane adds 0.1. A zero-length lane adds nothing. NewCheckNearLanes skips lanes whose load
        // exceeds trafficDensity.
        currLane.totalOcupation += totalDist == 0 ? 0 : (AI.carDepth + 3) / totalDist;
        AI.Enable(true);
        car.Details.ChangeRandomColor();
        // Only a successful placement uses up the point; after a failure the point can still be
        // tried for the next car.
        possiblePoints.RemoveAt(index);
        --countPossiblePoints;

        return true;
    }

    public void DespawnCar(GameObject go)
    {
        DespawnCar(go.GetComponent<AboutCar>());
    }

    /// <summary>
    /// Acts only on cars in the active list, so repeated calls for the same car do nothing.
    /// </summary>
    public void DespawnCar(AboutCar car)
    {
        if (ActiveObjs.Remove(car))
        {
            car.Navigation.UnreserveAll(true);
            car.AI.Enable(false);
            car.AI.forcedRespawn = false;
            DeactiveObjs.Add(car);
        }
    }

    private AboutCar CreateCar(GameObject go)
    {
        GameObject tmpGO = Instantiate(go);
        AboutCar AC = tmpGO.GetComponent<AboutCar>();
        AC.Navigation.lanes = manager.lanes;
        AC.AI.brakeSpeeds = new List<TScarsAITraff.TSBrakeSpeeds>();
        AC.AI.Enable(false);
        // Cars that die go back to the pool through DespawnCar.
        AC.LifeControl.OnAfterDeath += this.DespawnCar;
        return AC;
    }

    /// <summary>
    /// Collects the car types used in default traffic, walking the access table backwards. It then
    /// creates the whole pool inactive, so no instantiation happens later while spawning.
    /// </summary>
    private void Init()
    {
        thisTrans = transform;
        var newCarsList = new List<StaticCarData.InformationCar>();

        for (int i = StaticCarData.CountCars - 1; i >= 0; --i)
        {
            StaticCarData.InformationCar carInfo = StaticCarData.Cars[StaticCarData.ArrayIndexAccessCars[i]];
            if (carInfo.UsedInDefaultTraffic) newCarsList.Add(carInfo);
        }

        countTypeCars = newCarsList.Count;

        if (countTypeCars == 0) // если на сцене нету объектов то вырубаемся нах:)
        {
            EditorDebugError.AnyError(this.GetType(), "CountCars is null");
            this.enabled = false;
            return;
        }

        sqrLowDist = MinRadiusSpawn * MinRadiusSpawn;
        sqrHighDist = MaxRadiusSpawn * MaxRadiusSpawn;
        sqrDespawnDist = RadiusDespawn * RadiusDespawn;
        increaseSqrDespawnDist = sqrDespawnDist * IncreaseDespawn;
        invSqrDespawnDist = 1.0f / sqrDespawnDist;
        // Even split plus remainder: MaxObjects 10 with 3 types gives 3 cars of each type, and 1
        // extra car of a random type. With fewer objects than types, every car comes from the
        // random loop.
        int countbyType = MaxObjects / countTypeCars;
        int remainCount = MaxObjects - countbyType * countTypeCars;
        GameObject[] Objs = new GameObject[countTypeCars];

        // Create cars
        for (int index = 0; index < countTypeCars; ++index)
        {
            var carinfo = newCarsList[index];
            Objs[index] = carinfo.GetPrefabCar();
            for (int index2 = 0; index2 < countbyType; ++index2)
            {
                DeactiveObjs.Add(CreateCar(Objs[index]));
            }
        }

        for (int i = 0; i < remainCount; ++i)
        {
            int typeIndex = UnityEngine.Random.Range(0, countTypeCars);
            DeactiveObjs.Add(CreateCar(Objs[typeIndex]));
        }

        AllCars.AddRange(DeactiveObjs);
        // The vehicle type is read from the first pooled car.
        vehicleType = DeactiveObjs[0].AI.myVehicleType;
    }

    /// <summary>
    /// Builds a box around all child colliders.
    /// </summary>
    private Bounds CarSize(GameObject car)
    {
        var size = new Bounds(Vector3.zero, Vector3.zero);
        Collider[] cld = car.GetComponentsInChildren<Collider>();
        // The box starts with zero size at the world origin, so the origin always lies inside the
        // result.
        for (int i = cld.Length - 1; i >= 0; --i) size.Encapsulate(cld[i].bounds);
        return size;
    }

    /// <summary>
    /// Rebuilds the candidate list from every lane with at least 4 points whose load is within its
    /// density. It scans indexes 1 to CountPoints-4, so a candidate always has a point before it
    /// and three after it.
    /// </summary>
    private void NewCheckNearLanes()
    {
        possiblePoints.Clear();
        countPossiblePoints = 0;
        TSLaneInfo block;

        for (int i = manager.CountLanes - 1; i >= 0; --i)
        {
            block = manager.lanes[i];
            if (block.CountPoints < 4 || block.totalOcupation > block.trafficDensity) continue;            
            
            for (int j = 1; j < block.CountPoints - 3; ++j)
            {
                var stPos = block.points[j];
                int stIndex = j;

                var isReserved = (stPos.reservationID != 0);

                // Looks up to three points ahead and jumps to the farthest reserved one; the
                // loop's ++j then resumes just past it. Example: j=5 with point 7 reserved sets j
                // to 7, and the next index tested is 8. stIndex keeps the original index for the
                // candidate.
                var Step = j;
                if (block.points[j+3].reservationID != 0) Step = j+3;
                else if (block.points[j+2].reservationID != 0) Step = j+2;
                else if (block.points[j+1].reservationID != 0) Step = j+1;
                j = Step;

                if (isReserved) continue;

                float sqrDist = (targetPos.x - stPos.point.x) * (targetPos.x - stPos.point.x) + (targetPos.y - stPos.point.y) * (targetPos.y - stPos.point.y) + (targetPos.z - stPos.point.z) * (targetPos.z - stPos.point.z);

                // Squared distance from the current target position, strictly inside the ring.
                if (sqrDist > sqrLowDist && sqrDist < sqrHighDist) // расстояние до первой точки
                {
                    possiblePoints.Add(new PointsIndex() { lane2 = block, point2 = stPos, lane = i, point = stIndex });
                    ++countPossiblePoints;
                }
            }
        }
    }

    /// <summary>
    /// Turning the component off also returns active cars to the pool and hides them. Without
    /// force, cars flagged forcedRespawn stay active. Passing true only re-enables updates.
    /// </summary>
    public void ActiveAllCars(bool state, bool force)
    {
        enabled = state;
        if (!state)
        {
            for (int i = ActiveObjs.Count - 1; i >= 0; --i)
            {
                t_obj = ActiveObjs[i];
                if (!force && t_obj.AI.forcedRespawn) continue;
                t_obj.Navigation.UnreserveAll(true);
                t_obj.AI.Enable(false);
                t_obj.AI.forcedRespawn = false;
                t_obj.GO.SetActive(false);
                ActiveObjs.RemoveAt(i);
                DeactiveObjs.Add(t_obj);
            }
        }
    }

    /// <summary>
    /// Singleton: a second instance reports the duplicate and removes only its own component.
    /// </summary>
    void Awake()
    {
        if (I == null) I = this;
        else
        {
            EditorDebugError.DublicateScript(this.GetType(), I.gameObject, this.gameObject);
            Destroy(this);
        }
    }

    void Start()
    {
        Init();
    }

    void OnDisable()
    {
    }

    void Update()
    {
        targetPos = thisTrans.position;
        float sqrDist = (targetPos.x - prevTargPos.x) * (targetPos.x - prevTargPos.x) + (targetPos.y - prevTargPos.y) * (targetPos.y - prevTargPos.y) + (targetPos.z - prevTargPos.z) * (targetPos.z - prevTargPos.z);
        prevTargPos.x = targetPos.x;
        prevTargPos.y = targetPos.y;
        prevTargPos.z = targetPos.z;
        // Frame movement shrinks both timers by multiplication. A still object gives a factor of
        // 1, so the timers just count down by delta time. Moving 8.5 with RadiusDespawn 85 gives 1
        // - 72.25/7225 = 0.99. Moving 85 or more in one frame gives 0 or less, so both passes fire
        // at once.
        float timerFactor = 1.0F - sqrDist * invSqrDespawnDist;

        despawnTimer *= timerFactor;
        if (despawnTimer <= 0)
        {
            despawnTimer = DespawnTime;
            if (IsDespawningOnDistance)
            {
                for (int i = ActiveObjs.Count - 1; i >= 0; --i)
                {
                    t_obj = ActiveObjs[i];
                    // Entries whose car object has been destroyed compare equal to null and are
                    // dropped.
                    if (t_obj == null)
                    {
                        ActiveObjs.RemoveAt(i);
                        continue;
                    }
                    tmpV3 = t_obj.TF.position;
                    // Cars flagged forcedRespawn are never despawned by distance.
                    if (!t_obj.AI.forcedRespawn && ((tmpV3.x - targetPos.x) * (tmpV3.x - targetPos.x) + (tmpV3.y - targetPos.y) * (tmpV3.y - targetPos.y) + (tmpV3.z - targetPos.z) * (tmpV3.z - targetPos.z) > increaseSqrDespawnDist))
                    {
                        ActiveObjs.RemoveAt(i);
                        DeactiveObjs.Add(t_obj);
                        t_obj.AI.NavigateToWaypoints.UnreserveAll(true);
                        t_obj.AI.Enable(false);
                        t_obj.AI.forcedRespawn = false;
                    }
                }
            }
        }
        else despawnTimer -= TmngrScr.TimeDeltaTime;

        spawnTimer *= timerFactor;
        if (spawnTimer <= 0)
        {
            spawnTimer = SpawnTime;
            countActiveObjs = ActiveObjs.Count;
            if (IsSpawningOnDistance && countActiveObjs < MaxObjects)
            {
                countDeactiveObjs = DeactiveObjs.Count;
                NewCheckNearLanes();

                // No free point in the ring: this pass ends, and the timer has already been reset.
                if (countPossiblePoints == 0) return;

                // Free slots are MaxObjects minus active cars; countObjs caps the attempts at the
                // number of pooled cars.
                int idx = MaxObjects < countActiveObjs ? 0 : MaxObjects - countActiveObjs;
                int countObjs = (countDeactiveObjs > idx) ? idx : countDeactiveObjs;
                int index = 0;
                // On success the car leaves DeactiveObjs, so the same index holds the next car. On
                // failure index moves past that car. The loop stops early when candidates run out.
                for (int i = countObjs - 1; i >= 0 && countPossiblePoints > 0; --i)
                {
                    t_obj = DeactiveObjs[index];

                    if (AddCar(t_obj))
                    {
                        ActiveObjs.Add(t_obj);
                        DeactiveObjs.RemoveAt(index);
                        --idx;
                    }
                    else ++index;
                }
                // Zeroing the count makes AddCar refuse until the next rebuild, even though the
                // list still holds entries.
                countPossiblePoints = 0;
            }
        }
        else spawnTimer -= TmngrScr.TimeDeltaTime;
    }
}
