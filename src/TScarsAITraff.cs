/*
 * Drives an AI car by turning waypoint, lane-reservation and NavMesh data into throttle, brake and
 * steer values for carController. In Traffic mode, each Update caches the speed and then runs
 * controllerAI. That step steers toward the current TsNavN waypoint and gets a brake value from
 * GetBrake, which reserves points ahead along nextTrackPath, adds penalties for slow points,
 * corners, a tracked player in front and cars holding the points ahead, and may start a lane
 * change. The result goes to SetInputParam. In Chaser and FollowPath modes, a child NavMeshAgent
 * only plans a route: Navigation, FixedRaycasts, ApplyTorques and Resetting turn its desired
 * velocity plus sensor hits into controller inputs. Trigger callbacks fill the players list and
 * the fullStop and stopTimer values that the traffic braking reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TsNavN))]
public class TScarsAITraff : MonoBehaviour
{
    /// <summary>
    /// Speed factor in the look-ahead formula 2 + carSpeed * 0.33 * clamp(carSpeed / 150, 0.1, 1);
    /// at carSpeed 30 this gives 2 + 30 * 0.33 * 0.2 = 3.98, and at 150 it gives 51.5.
    /// </summary>
    private const float LOOKAHEAD_FACTOR = 0.33f;
    public const float LOOKAHEAD_CONST = 2f;
    public const float DistanceBetweenWaypoints = 2F;
    [HideInInspector] public TsNavN NavigateToWaypoints;
    /// <summary>
    /// Player- or Wreck-tagged transforms that the sensor trigger found close ahead; OnTriggerStay
    /// adds them, while OnTriggerExit and GetNearestPlayerDistance remove them, the latter when
    /// they are null, destroyed or inactive.
    /// </summary>
    readonly List<Transform> players = new List<Transform>(10);
    /// <summary>
    /// Set by Navigation when a Chaser reaches its moving target; while set, Resetting skips its
    /// stuck timer and clears the flag and reverse gear instead.
    /// </summary>
    bool RAMMING_SPEED;
    public float stopDistance = 8f;
    public LayerMask obstacleLayers = ~0;
    public enum AIMode { Traffic, Chaser, Evader, FollowPath, None }
    public delegate void GetOutputCar(ref OutputCar outputCar);
    public delegate void SetInputCar(InputCar inputCar);
    public int wideRayLength = 20;
    public int tightRayLength = 20;
    public int sideRayLength = 3;
    public float maximumSpeed = 100f;
    public bool smoothedSteer = true;
    public TSLaneInfo.VehicleType myVehicleType = TSLaneInfo.VehicleType.Light;
    /// <summary>
    /// Speed limit of the lane being driven, refreshed by GetMaxSpeed on every brake pass; it
    /// starts at float.MaxValue, so the speed checks treat the lane as unlimited until the first
    /// pass.
    /// </summary>
    float MAXSPEED = float.MaxValue;
    /// <summary>
    /// Seconds that must pass after changeLaneTime before CheckIfNeedsToBrake tries another lane
    /// change or overtake.
    /// </summary>
    float timerForChangeLane = 5;
    AIMode behaviorSelector;
    CarCtrlStyleTGA carController;
    [HideInInspector] public Transform movementTarget;
    Transform chaseTargetV3;
    WayPointsPathData waypoints;
    /// <summary>
    /// Index into waypoints.Path for FollowPath mode; NextPoint advances it and SetPath or
    /// ResetPath put it back to 0.
    /// </summary>
    int currentWPPoint;
    InputCar inputCar = new InputCar();
    OutputCar outputCar = new OutputCar();
    /// <summary>
    /// Sum of the sensor steering weights from FixedRaycasts, rebuilt from zero on each call.
    /// </summary>
    float newInputSteer;
    /// <summary>
    /// True when any FixedRaycasts sensor hit something this frame; Resetting only leaves reverse
    /// at speed 12 or more when this is false.
    /// </summary>
    bool raycasting;
    /// <summary>
    /// Seconds spent stuck with the engine revving and speed under 1; 2 seconds engages reverse, 5
    /// releases it.
    /// </summary>
    float resetTime;
    float steerInput;
    float motorInput;
    float brakeInput;
    public bool limitSpeed;
    bool inTargetPoint;
    public bool ignoreWaypointNow;
    public bool isNextPointFinal;
    public bool doNotReset;
    NavMeshAgent navigator;
    GameObject navigatorObject;
    int defaultLayer;
    string defaultTag;
    public bool showDebug;
    /// <summary>
    /// Stopping distance needed to match the speed of the car holding the point ahead, plus
    /// lengthMargin; recomputed at the start of every GetBrake.
    /// </summary>
    public float maxLockaheadDistance;
    /// <summary>
    /// Distance needed to stop completely, plus half the car depth and lengthMargin; it also sets
    /// the reach for corner checks and the player-sensor range test.
    /// </summary>
    public float maxLockaheadDistanceFullStop;
    [HideInInspector] public Rigidbody Rigid;
    [HideInInspector] public float carDepth;
    [HideInInspector] public float carWidth;
    [HideInInspector] public float carHeight;
    [HideInInspector] public TSLaneConnector currentConnector;
    [HideInInspector] public TSLaneConnector nextConnectorInstance;
    [HideInInspector] public int nextPathIndex;
    [HideInInspector] public int lane;
    [HideInInspector] public int previousWaypointCurve;
    [HideInInspector] public float changeLaneTime;
    [HideInInspector] public float segDistance;
    [HideInInspector] public bool forcedRespawn;

    public event Action OnStoppedChasing;
    public event Action OnFinishedPath;

    [Serializable]
    public struct TSBrakeSpeeds
    {
        public float distance;
        public TSPoints point;
    }
    /// <summary>
    /// Points whose maxSpeedLimit is below the lane limit, each stored with its squared distance
    /// from the car; GetBrakeForCorners measures them again every pass and drops those this car no
    /// longer reserves.
    /// </summary>
    [HideInInspector] public List<TSBrakeSpeeds> brakeSpeeds = new List<TSBrakeSpeeds>();

    /// <summary>
    /// The point last examined by the reservation loop in GetBrake; after the loop it is the first
    /// point this car could not claim, and CheckIfNeedsToBrake brakes for it.
    /// </summary>
    [HideInInspector] public TSPoints currenPoint = new TSPoints();
    public BoxCollider playerSensor;
    public bool isSpeedLimited;
    public float LookAheadDistance;
    public float playerSensorWidthMultiplier = 1.2f;
    public float lengthMargin = 5f;
    public float speedLimit = 60f;
    /// <summary>
    /// Sensor directions in degrees about the car's up axis for forward driving; lerp_Steer gives,
    /// index for index, the steer added for a hit, so a hit at +7 adds up to -1 and one at -90 adds
    /// up to +1.
    /// </summary>
    static readonly float[] angles = { 25f, -25f, 7f, -7f, 90f, -90f };
    /// <summary>
    /// Sensor directions used instead of angles while carController is in reverse gear, paired with
    /// the same lerp_Steer weights.
    /// </summary>
    static readonly float[] angles2 = { 205f, -205f, 187f, -187f, 270f, 270f };
    static readonly float[] lerp_Steer = { -0.5f, 0.5f, -1f, 1f, -1f, 1f };
    /// <summary>
    /// -100 marks the layer as not yet looked up; the first Awake of any instance resolves "Ignore
    /// Raycast" once for all of them.
    /// </summary>
    static int playerSensorLayer = -100;
    Transform _wheelsCenter;
    Transform myTransform;
    [HideInInspector] public float carSpeed;
    float currentSpeedSqr;
    float brakeDeceleration;
    float brake;
    float throttle;
    float steering;
    float stopTimer;
    bool isUpSideDown;
    bool fullStop;
    float upSideDownTimer;
    float halfCarWidth;
    float halfCarDepth;
    float myLaneOffset;
    /// <summary>
    /// Squared speed of the car that reserved currenPoint, or zero when the stop must be complete;
    /// GetMaxLockAheadDistance uses it on the next pass, so the look-ahead shrinks when following a
    /// moving car.
    /// </summary>
    float nextCarSpeedSqr;
    /// <summary>
    /// Brake amount summed by all checks in one GetBrake pass; controllerAI clamps it to 0..1, so
    /// any total of 1 or more is full braking.
    /// </summary>
    float returningValue;
    /// <summary>
    /// Square of maxLockaheadDistanceFullStop, kept so corner points can be compared by squared
    /// distance without square roots.
    /// </summary>
    float sqrMaxLockaheadDistance;
    /// <summary>
    /// True once ReserveNearConnectorPoints has claimed currentConnector for this lane;
    /// GetCurrentPoint clears it when a new connector begins, so each connector is claimed only
    /// once.
    /// </summary>
    bool reservedConnector;
    /// <summary>
    /// Ensures OnFinishedPath fires only once per final stop.
    /// </summary>
    bool finalStop;
    public bool cyclicRoute = false;
    AboutCar carInfo;
    /// <summary>
    /// speedLimit divided by brakeDeceleration; used as the sensor box length and as the BoxCast
    /// range toward tracked players.
    /// </summary>
    private float absMaxLookahead;

    private void OnEnable()
    {
        // Awake, which runs before OnEnable, has already set carInfo, so the subscription can read
        // carInfo.Details here.
        carInfo.Details.OnChangeChasePlayer += OnChangeChase;
    }

    private void OnDisable()
    {
        carInfo.Details.OnChangeChasePlayer -= OnChangeChase;
    }

    private void OnChangeChase(bool state)
    {
        // True switches to chasing the object under player control; false sets None, in which
        // Update does nothing.
        if (state)
        {
            SetMode(AIMode.Chaser);
            SetChaseTarget(PlScrN.CurrentObjectPlayerControl);
        }
        else
        {
            SetMode(AIMode.None);
        }
    }

    private void Awake()
    {
        // Helper transform used as movementTarget whenever a target is given as a Vector3; it is
        // not parented to the car, so OnDestroy removes it.
        chaseTargetV3 = new GameObject(gameObject + "_Chase").transform;

        if (playerSensorLayer == -100)
            playerSensorLayer = LayerMask.NameToLayer("Ignore Raycast");

        carInfo = GetComponent<AboutCar>();
        defaultTag = tag;
        defaultLayer = gameObject.layer;
        myTransform = carInfo.TF;
        NavigateToWaypoints = carInfo.Navigation;
        // The car transform itself serves as the wheel centre, so steering targets are converted
        // into the car's local space.
        _wheelsCenter = myTransform;
        Rigid = carInfo.RB;
        carDepth = carInfo.DetailsVehicle.SizeVeh.z;
        carWidth = carInfo.DetailsVehicle.SizeVeh.x;
        carHeight = carInfo.DetailsVehicle.SizeVeh.y;
        carController = carInfo.Controller;
    }

    private void OnDestroy()
    {
        // Destroys the chase helper along with the car, unless it has already been destroyed.
        if (chaseTargetV3 != null)
        {
            GameObject target = chaseTargetV3.gameObject;
            if (!target.IsDestroyed())
                Destroy(target, 0f);
        }
    }

    private void Start()
    {
        // brakeDeceleration is 0.4 g. With gravity -9.81 it is about 3.92, so a
        // speedLimit of 60 gives absMaxLookahead of about 15.3.
        brakeDeceleration = 0.4f * -Physics.gravity.y;
        absMaxLookahead = speedLimit / brakeDeceleration;

        if (playerSensor)
        {
            playerSensor.isTrigger = true;
            // Sensor box as wide as the car times the multiplier, as tall as the car and
            // absMaxLookahead long; centring it at half that length puts its back face at the car
            // origin, so it only reaches forward.
            var boxSize = new Vector3(carWidth * playerSensorWidthMultiplier, carHeight, absMaxLookahead);
            playerSensor.size = boxSize;
            playerSensor.center = new Vector3(0f, carHeight * 0.5f, absMaxLookahead * 0.5f);
            // The sensor goes on the Ignore Raycast layer, so it stays out of default raycasts and
            // only acts through its trigger callbacks.
            playerSensor.gameObject.layer = playerSensorLayer;
        }
        
        halfCarWidth = carWidth / 2f;
        halfCarDepth = carDepth / 2f;

        var crl = GetComponent<CrLScrN>();
        // When CrLScrN reports death, SetGridOff restores the tag and layer and releases this
        // car's reservations.
        if (crl != null)
            crl.OnDeath += SetGridOff;

        carController.AIController = true;

        // Chaser mode set before Start without an agent still gets its navigator here.
        if (behaviorSelector == AIMode.Chaser && navigator == null)
            createNavigator();
    }

    /// <summary>
    /// Adds braking when currenPoint belongs to another car or a stop is pending. The gap is the
    /// point's forward offset, cut to the body-to-body gap when the reserving car is closer. Inside
    /// maxLockaheadDistance + lengthMargin it may trigger a lane change or overtake, then adds a
    /// term that grows as the gap shrinks. Returns early with a full brake of 1 while overtaking or
    /// when the car ahead is overtaking.
    /// </summary>
    void CheckIfNeedsToBrake()
    {
        if (currenPoint.reservationID != NavigateToWaypoints.myID || fullStop || stopTimer > 0)
        {
            // Forward distance in car space minus (halfCarDepth - 2); for a point 20 ahead and a
            // car 6 deep this is 20 - 1 = 19.
            float distanceToNextPoint = myTransform.InverseTransformPoint(currenPoint.point).z - (halfCarDepth - 2f);

            // A pending stop or a point that names no reserving car means a stop at zero speed;
            // otherwise the speed of the car ahead is matched.
            if (fullStop || stopTimer > 0 || currenPoint.carwhoReserved == null ||
                (currentConnector != null && (currentConnector == null || currentConnector.connectorReservedByTrafficLight)))
            {
                nextCarSpeedSqr = 0f;
                // stopTimer only counts down while no player is inside the sensor, and it stops at
                // 0.
                if (stopTimer > 0 && !fullStop)
                {
                    stopTimer -= TmngrScr.TimeDeltaTime;
                    if (stopTimer < 0)
                        stopTimer = 0;
                }
            }
            else
            {
                nextCarSpeedSqr = currenPoint.carwhoReserved.currentSpeedSqr;
                // While overtaking, at most once per second, LaneChange(false) is called, which is
                // the same call used below for the right-linked lane, and the brake is set to a
                // full 1 for this frame.
                if (NavigateToWaypoints.overTaking && Time.time - changeLaneTime > 1f)
                {
                    changeLaneTime = Time.time;
                    NavigateToWaypoints.LaneChange(false);
                    returningValue = 1;
                    return;
                }

                // The car holding the point is itself overtaking, so this car brakes fully instead
                // of following it.
                if (currenPoint.carwhoReserved.NavigateToWaypoints.overTaking)
                {
                    returningValue = 1;
                    return;
                }

                Vector3 vec = currenPoint.carwhoReserved.myTransform.position - myTransform.position;
                // Centre distance minus both half depths; centres 12 apart with depths 4 and 5
                // leave 12 - 2 - 2.5 = 7.5.
                float magVec = vec.magnitude - halfCarDepth - currenPoint.carwhoReserved.carDepth / 2f;
                if (magVec < distanceToNextPoint)
                    distanceToNextPoint = magVec;
            }


            if (distanceToNextPoint < (maxLockaheadDistance + lengthMargin) || fullStop || stopTimer > 0)
            {
                if (currenPoint.reservationID != 0 || fullStop || stopTimer > 0)
                {
                    // A lane change is tried while stopping, or when the point is still more than
                    // half a car ahead, the car is not on a connector, and timerForChangeLane
                    // seconds have passed.
                    if (fullStop || stopTimer > 0 || (distanceToNextPoint > halfCarDepth && !NavigateToWaypoints.travelingOnConector &&
                        Time.time - changeLaneTime > timerForChangeLane))
                    {
                        changeLaneTime = Time.time;
                        // The index checks keep the lane and waypoint lookups in bounds for empty
                        // or shorter arrays.
                        if (NavigateToWaypoints.lanes.Length > 0 && NavigateToWaypoints.currentLane < NavigateToWaypoints.lanes.Length)
                        {
                            TSLaneInfo lane = NavigateToWaypoints.lanes[NavigateToWaypoints.currentLane];
                            if (lane.points.Length > 0 && NavigateToWaypoints.currentWaypoint < lane.points.Length)
                            {
                                TSPoints myPoint = lane.points[NavigateToWaypoints.currentWaypoint];

                                // With a left parallel lane at this point: if that lane links back
                                // through its right side, LaneChange(true) is called; if it links
                                // back through its left side instead, an overtake starts below
                                // lane speed, unless the blocking car is already overtaking.
                                if (myPoint.leftParalelLaneIndex != -1 && lane.laneLinkLeft > -1 && lane.laneLinkLeft < NavigateToWaypoints.lanes.Length)
                                {
                                    if (NavigateToWaypoints.lanes[lane.laneLinkLeft].laneLinkRight == NavigateToWaypoints.currentLane)
                                    {
                                        NavigateToWaypoints.LaneChange(true);
                                    }
                                    else
                                    {
                                        if (!NavigateToWaypoints.overTaking && NavigateToWaypoints.lanes[lane.laneLinkLeft].laneLinkLeft ==
                                            NavigateToWaypoints.currentLane && carSpeed < MAXSPEED)
                                        {
                                            if (currenPoint.carwhoReserved == null || !currenPoint.carwhoReserved.NavigateToWaypoints.overTaking)
                                                NavigateToWaypoints.OverTaking(true);
                                        }
                                    }
                                }
                            }
                            // Same test for the right-linked lane, reading the lane again from
                            // currentLane.
                            lane = NavigateToWaypoints.lanes[NavigateToWaypoints.currentLane];
                            if (lane.points.Length > 0 && NavigateToWaypoints.currentWaypoint < lane.points.Length)
                            {
                                TSPoints myPoint = lane.points[NavigateToWaypoints.currentWaypoint];
                                if (myPoint.rightParalelLaneIndex != -1 && lane.laneLinkRight > -1 && lane.laneLinkRight < NavigateToWaypoints.lanes.Length)
                                {
                                    if (NavigateToWaypoints.lanes[lane.laneLinkRight].laneLinkLeft == NavigateToWaypoints.currentLane)
                                    {
                                        NavigateToWaypoints.LaneChange(false);
                                    }
                                    else
                                    {
                                        if (!NavigateToWaypoints.overTaking && NavigateToWaypoints.lanes[lane.laneLinkRight].laneLinkRight ==
                                            NavigateToWaypoints.currentLane && carSpeed < MAXSPEED)
                                            if (currenPoint.carwhoReserved == null || !currenPoint.carwhoReserved.NavigateToWaypoints.overTaking)
                                                NavigateToWaypoints.OverTaking(false);
                                    }
                                }
                            }
                        }
                    }
                }

                // Adds max(1 - (gap - look-ahead) / lengthMargin, returningValue), with a negative
                // gap counted as 0. With look-ahead 10, margin 5 and returningValue 0.3: a gap of
                // 12 adds 0.6, giving 0.9; a gap of 15 adds 0.3; a gap of 10 adds 1.
                if (currenPoint.reservationID != NavigateToWaypoints.myID)
                    returningValue += Mathf.Max(1 - ((distanceToNextPoint < 0 ? 0 : distanceToNextPoint) - maxLockaheadDistance) / lengthMargin,
                        returningValue);
            }
        }
    }

    /// <summary>
    /// Records currenPoint when its limit is below the lane limit and adds 1 to the brake when the
    /// point is within full-stop reach and the car is faster than that limit; the stored distance
    /// is squared, to match sqrMaxLockaheadDistance.
    /// </summary>
    void CheckPointSpeed()
    {
        float nextSpeed = currenPoint.maxSpeedLimit;
        if (nextSpeed < MAXSPEED)
        {
            Vector3 temp = myTransform.position;
            temp.x -= currenPoint.point.x;
            temp.y -= currenPoint.point.y;
            temp.z -= currenPoint.point.z;
            var brakeSpeed = new TSBrakeSpeeds { point = currenPoint, distance = (temp.x * temp.x + temp.y * temp.y + temp.z * temp.z) };
            if (brakeSpeed.distance < sqrMaxLockaheadDistance && nextSpeed < carSpeed)
                returningValue++;
            brakeSpeeds.Add(brakeSpeed);
        }
    }

    void CheckUpsideDown()
    {
        // localEulerAngles.z lies in 0..360, so the range 60 to 300 means rolled more than 60
        // degrees either way.
        float angle = myTransform.localEulerAngles.z;

        if (showDebug)
            Debug.Log("Angle:" + angle);

        if (angle > 60f && angle < 300f)
        {
            isUpSideDown = true;
            upSideDownTimer += TmngrScr.TimeDeltaTime;
            // Once the time spent tipped passes the spawner's respawnUpSideDownTime, every further
            // call while tipped applies 200 damage through CrLScrN.
            if (upSideDownTimer > TStraffSpawnItN.I.respawnUpSideDownTime)
            {
                GetComponent<CrLScrN>().SetDamage(200f);
            }
        }
        else
        {
            isUpSideDown = false;
            // Back upright, so forcedRespawn is cleared.
            forcedRespawn = false;
        }
    }

    /// <summary>
    /// Moves along the segment from prev toward Point by (LookAheadDistance -
    /// relativeWPosMagnitude) / segment length, then returns that point in car space with y cleared
    /// and z at least 2. For a segment 10 long, look-ahead 6 and relativeWPosMagnitude 2, the
    /// factor is 0.4, so the point is 40% of the way from prev.
    /// </summary>
    Vector3 GetTargetPoint(Vector3 Point, Vector3 prev)
    {
        // Speed scale for the look-ahead, carSpeed / 150 kept within 0.1..1, so the speed term
        // grows with the square of speed until 150.
        float normalizedSpeed = carSpeed / 150f;
        if (normalizedSpeed < 0.1f)
        {
            normalizedSpeed = 0.1f;
        }
        else if (normalizedSpeed > 1)
        {
            normalizedSpeed = 1;
        }

        LookAheadDistance = LOOKAHEAD_CONST + carSpeed * LOOKAHEAD_FACTOR * normalizedSpeed;

        Vector3 end = NavigateToWaypoints.waypoints[NavigateToWaypoints.currentWaypoint].point;
        Vector3 start = NavigateToWaypoints.waypoints[NavigateToWaypoints.previousWaypointSteer].point;
        var vec = end - start;
        float WaypointsDistance = (float)Math.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z);
        if (WaypointsDistance > 0.001f)
        {
            WaypointsDistance = (LookAheadDistance - NavigateToWaypoints.relativeWPosMagnitude) / WaypointsDistance;
        }
        else
        {
            WaypointsDistance = 0;
        }

        Point.x = prev.x + (Point.x - prev.x) * WaypointsDistance;
        Point.y = prev.y + (Point.y - prev.y) * WaypointsDistance;
        Point.z = prev.z + (Point.z - prev.z) * WaypointsDistance;

        vec = _wheelsCenter.InverseTransformPoint(Point);
        if (vec.z < 2f)
        {
            vec.z = 2f;
        }

        vec.y = 0;

        return vec;

    }

    /// <summary>
    /// Steering used by controllerAI: the unit direction to the current waypoint minus the car's
    /// forward vector, taken in car space, with its x as the steer. A waypoint straight ahead gives
    /// 0, one 45 degrees right gives about 0.707 and one 90 degrees right gives 1. It also
    /// refreshes LookAheadDistance.
    /// </summary>
    float GetTargetPoint5()
    {
        float normalizedSpeed = carSpeed / 150f;
        if (normalizedSpeed < 0.1f)
        {
            normalizedSpeed = 0.1f;
        }
        else if (normalizedSpeed > 1)
        {
            normalizedSpeed = 1;
        }

        LookAheadDistance = LOOKAHEAD_CONST + carSpeed * LOOKAHEAD_FACTOR * normalizedSpeed;

        var vec = NavigateToWaypoints.waypoints[NavigateToWaypoints.currentWaypoint].point;
        var vecPos = myTransform.position;

        vec.x -= vecPos.x;
        vec.y -= vecPos.y;
        vec.z -= vecPos.z;

        float mag = Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z);

        // Standing on the waypoint: the local x of the backward vector is 0, so the steer is zero.
        if (mag == 0 || mag < 0.001f)
            return myTransform.InverseTransformDirection(-myTransform.forward).x;

        mag = 1f / mag;
        vec.x *= mag;
        vec.y *= mag;
        vec.z *= mag;

        vecPos = myTransform.forward;
        vec.x -= vecPos.x;
        vec.y -= vecPos.y;
        vec.z -= vecPos.z;

        return myTransform.InverseTransformDirection(vec).x;
    }

    /// <summary>
    /// Same steer as GetTargetPoint5, returning 0 directly when the car is on the waypoint.
    /// </summary>
    float GetTargetPoint4()
    {
        float normalizedSpeed = carSpeed / 150f;
        if (normalizedSpeed < 0.1f)
        {
            normalizedSpeed = 0.1f;
        }
        else if (normalizedSpeed > 1)
        {
            normalizedSpeed = 1;
        }

        LookAheadDistance = LOOKAHEAD_CONST + carSpeed * LOOKAHEAD_FACTOR * normalizedSpeed;

        var vec = NavigateToWaypoints.waypoints[NavigateToWaypoints.currentWaypoint].point;
        var vecPos = myTransform.position;

        vec.x = vec.x - vecPos.x;
        vec.y = vec.y - vecPos.y;
        vec.z = vec.z - vecPos.z;

        float mag = Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z);

        if (mag == 0 || mag < 0.001f)
            return 0;

        mag = 1f / mag;
        vec.x *= mag;
        vec.y *= mag;
        vec.z *= mag;

        vecPos = myTransform.forward;
        vec.x -= vecPos.x;
        vec.y -= vecPos.y;
        vec.z -= vecPos.z;

        return myTransform.InverseTransformDirection(vec).x;
    }

    /// <summary>
    /// Subtracts the forward unit vector from the raw, unnormalised waypoint offset, then
    /// normalises; far waypoints therefore dominate the forward term, and the steer is the local x
    /// of the result. Draws debug rays for forward, direction and result.
    /// </summary>
    float GetTargetPoint3()
    {
        float normalizedSpeed = carSpeed / 150f;
        if (normalizedSpeed < 0.1f)
        {
            normalizedSpeed = 0.1f;
        }
        else if (normalizedSpeed > 1)
        {
            normalizedSpeed = 1;
        }

        LookAheadDistance = LOOKAHEAD_CONST + carSpeed * LOOKAHEAD_FACTOR * normalizedSpeed;

        var forward = myTransform.forward;
        var dir = (NavigateToWaypoints.waypoints[NavigateToWaypoints.currentWaypoint].point) - (myTransform.position);

        Debug.DrawRay(myTransform.position, forward * 10, Color.red);
        Debug.DrawRay(myTransform.position, dir * 10, Color.cyan);

        var vec = new Vector3(dir.x - forward.x, dir.y - forward.y, dir.z - forward.z);

        Debug.DrawRay(myTransform.position, vec.normalized * 10, Color.blue);

        float mag = Mathf.Sqrt(vec.x * vec.x + vec.y * vec.y + vec.z * vec.z);

        if (mag == 0 || mag < 0.001f)
            return 0;

        mag = 1f / mag;
        vec.x *= mag;
        vec.y *= mag;
        vec.z *= mag;

        vec = myTransform.InverseTransformDirection(vec);

        return vec.x;
    }

    /// <summary>
    /// Aims at a point beyond prev along prev to point, scaled by the look-ahead against
    /// point.distanceToNextPoint, with negative factors mirrored. Returns the sine of the
    /// horizontal angle to it: a local target of (3, 0, 4) gives 0.6.
    /// </summary>
    float GetTargetPoint2()
    {
        float normalizedSpeed = carSpeed / 150f;
        if (normalizedSpeed < 0.1f)
        {
            normalizedSpeed = 0.1f;
        }
        else if (normalizedSpeed > 1)
        {
            normalizedSpeed = 1;
        }

        LookAheadDistance = LOOKAHEAD_CONST + carSpeed * LOOKAHEAD_FACTOR * normalizedSpeed;
        TSPoints point = NavigateToWaypoints.waypoints[NavigateToWaypoints.currentWaypoint];
        TSPoints prev = NavigateToWaypoints.waypoints[NavigateToWaypoints.previousWaypointSteer];
        Vector3 targetPoint;
        float WaypointsDistance = 0;
        float pointMag = point.distanceToNextPoint;
        if (pointMag == 0 || pointMag < 0.001f)
        {
            targetPoint = point.point;
        }
        else
        {
            WaypointsDistance = (LookAheadDistance - (NavigateToWaypoints.relativeWPosMagnitude - pointMag)) / pointMag;

            if (WaypointsDistance < 0)
            {
                WaypointsDistance = -WaypointsDistance;
            }

            targetPoint = prev.point;
            targetPoint.x += (point.point.x - targetPoint.x) * WaypointsDistance;
            targetPoint.y += (point.point.y - targetPoint.y) * WaypointsDistance;
            targetPoint.z += (point.point.z - targetPoint.z) * WaypointsDistance;
        }

        targetPoint = _wheelsCenter.InverseTransformPoint(targetPoint);

        if (targetPoint.z < 2f)
        {
            targetPoint.z = 2f;
        }

        pointMag = (float)Math.Sqrt(targetPoint.x * targetPoint.x + targetPoint.z * targetPoint.z);
        if (pointMag == 0 || pointMag < 0.001f)
        {
            WaypointsDistance = 0;
        }
        else
        {
            WaypointsDistance = targetPoint.x / pointMag;
        }

        return WaypointsDistance;
    }

    /// <summary>
    /// Needs at least one TsNavN waypoint. Order matters: steering first, then GetBrake, which also
    /// runs the reservations for this frame, then throttle only when the brake is zero.
    /// </summary>
    void controllerAI()
    {
        if (NavigateToWaypoints.waypoints.Length == 0)
        {
            return;
        }

        steering = GetTargetPoint5();
        if (steering < -1)
        {
            steering = -1;
        }
        else if (steering >= 1)
        {
            steering = 1;
        }

        float tempBrake = GetBrake();
        if (tempBrake < 0)
        {
            tempBrake = 0;
        }
        else if (tempBrake > 1)
        {
            tempBrake = 1;
        }
        // Any nonzero brake removes all throttle; brake and throttle are never applied together.
        if (tempBrake != 0)
        {
            throttle = 0;
            brake = tempBrake;
        }
        else
        {
            brake = 0;

            float currentMaxSpeed = MAXSPEED;
            if (isSpeedLimited)
                currentMaxSpeed = speedLimit;

            if (currentMaxSpeed <= 0)
                throttle = 0;
            else
            {
                // Throttle fades linearly toward the limit: with a limit of 50 and speed 30 it is
                // 1 - 30/50 = 0.4, and at or above the limit it is 0.
                throttle = 1 - carSpeed / currentMaxSpeed;
                if (throttle < 0)
                {
                    throttle = 0;
                }
                else if (throttle > 1)
                {
                    throttle = 1;
                }
            }
        }
        // The tipped check runs on every traffic frame, so isUpDown reaches the controller in the
        // same input.
        CheckUpsideDown();

        inputCar.throttle = throttle;
        inputCar.brake = brake;
        inputCar.steer = steering;
        inputCar.isUpDown = isUpSideDown;


        if (showDebug)
        {
            Debug.Log(gameObject.name + " - S:" + steering + " B:" + brake + " Th:" + throttle);
        }

        carController.SetInputParam(inputCar);
    }

    /// <summary>
    /// Turning on reactivates the object, frees the rigidbody and zeroes its velocity. Turning off
    /// first sends zero inputs, so no stale throttle remains, then freezes position and rotation,
    /// switches off the turn lights and deactivates.
    /// </summary>
    public void Enable(bool flag)
    {
        if (flag)
        {
            gameObject.SetActive(true);
            Rigid.constraints = RigidbodyConstraints.None;
            Rigid.velocity = TransEx.V3Zero;
        }
        else
        {
            throttle = 0;
            steering = 0;
            brake = 0;
            inputCar.throttle = throttle;
            inputCar.brake = brake;
            inputCar.steer = steering;
            inputCar.isUpDown = isUpSideDown;
            carController.SetInputParam(inputCar);
            if (Rigid != null)
            {
                Rigid.constraints = RigidbodyConstraints.FreezePosition |
                    RigidbodyConstraints.FreezeRotation;
            }
            NavigateToWaypoints.TurnOffTurningLights();
            if (gameObject != null) gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        switch (behaviorSelector)
        {
            case AIMode.Traffic:
                // Speed and squared speed are cached before controllerAI because
                // GetMaxLockAheadDistance reads currentSpeedSqr.
                carSpeed = carController.speed;
                currentSpeedSqr = carSpeed * carSpeed;
                controllerAI();
                break;
            case AIMode.Chaser:
            case AIMode.FollowPath:
                if (!carController.canControl) return;
                // Navigation runs before FixedRaycasts, so the steering uses newInputSteer from
                // the previous frame's sensors; ApplyTorques then sends the results. The navigator
                // must exist here; SetMode creates it for these modes.
                Navigation();
                FixedRaycasts();
                ApplyTorques();

                // The stuck check only runs while the target is not yet reached; once reached,
                // moving stopDistance or more away from the target clears inTargetPoint again.
                if (!inTargetPoint && movementTarget != null && !doNotReset)
                {
                    Resetting();
                }
                else
                if (movementTarget != null && Vector3.Distance(navigator.transform.position, movementTarget.position) >= stopDistance)
                    inTargetPoint = false;
                break;
        }

    }

    /// <summary>
    /// One braking pass. The look-ahead uses last pass's nextCarSpeedSqr, then the lane limit and
    /// stored corner points are checked, then the pending stop. The loop then claims points ahead
    /// until their summed length exceeds the look-ahead (at least 5) or a claim fails.
    /// CheckIfNeedsToBrake then judges the first unclaimed point.
    /// </summary>
    float GetBrake()
    {
        returningValue = 0f;

        GetMaxLockAheadDistance();

        sqrMaxLockaheadDistance = maxLockaheadDistanceFullStop * maxLockaheadDistanceFullStop;

        GetMaxSpeed();

        // segDistance is the length of reserved road still ahead; a negative value is clamped so
        // the loop condition stays meaningful.
        segDistance = segDistance < 0 ? 0 : segDistance;

        GetBrakeForCorners();

        bool First = true;
        bool needHelpToBrake = true;
        if (fullStop || stopTimer > 0)
        {
            float dist = GetNearestPlayerDistance();
            // Within 2 past the full-stop distance of a tracked player, adds 1 - (dist - stop) /
            // 2: with a stop distance of 10, a player 9 ahead adds 1.5, 11 adds 0.5 and 12 adds 0.
            if (dist < maxLockaheadDistanceFullStop + 2f)
                returningValue += (1 - ((dist - maxLockaheadDistanceFullStop) / 2f));
        }

        float currMaxLockAheadDist = 5 > maxLockaheadDistance ? 5 : maxLockaheadDistance;
        // Runs while still claiming and either under the look-ahead or holding at most one point;
        // needHelpToBrake allows one first pass even when nothing more is needed, provided
        // currenPoint is unreserved.
        while (((segDistance <= currMaxLockAheadDist || NavigateToWaypoints.reservedPoints.Count <= 1) && First)
                        || (needHelpToBrake && currenPoint.reservationID == 0))
        {
            needHelpToBrake = false;

            if (NavigateToWaypoints.overTaking && Time.time - changeLaneTime > 1f)
            {
                changeLaneTime = Time.time;
                NavigateToWaypoints.LaneChange(false);
            }

            // With no planned path, points come from lastWaypoints at the current index.
            if (NavigateToWaypoints.nextTrackPath.Count == 0)
            {
                currenPoint = NavigateToWaypoints.lastWaypoints[previousWaypointCurve];
            }
            else
            {
                // At the end of nextTrackPath the pass returns early and skips
                // CheckIfNeedsToBrake.
                if (!GetCurrentPoint())
                {
                    return returningValue;
                }
            }

            CheckPointSpeed();

            // A lane limit of 0 adds 1 on every loop pass, which is already full braking.
            if (MAXSPEED == 0)
            {
                returningValue++;
            }

            // Over the lane limit, 0.2 is added per unit of excess: speed 55 on a 50 lane adds 1;
            // while overtaking, the threshold becomes 60, so 55 adds nothing.
            if (carSpeed >= (NavigateToWaypoints.overTaking ? MAXSPEED * 1.2f : MAXSPEED))
            {
                returningValue += (carSpeed - MAXSPEED) * .2f;
            }

            if (!TryToReservePoint(ref First))
                break;
        }

        CheckIfNeedsToBrake();
        return returningValue;
    }

    /// <summary>
    /// Measures each stored slow point again; if it lies within full-stop reach and the car is
    /// faster than its limit, (speed - limit) / 5 is added, so 40 against 30 adds 2. Points this
    /// car no longer reserves are dropped.
    /// </summary>
    void GetBrakeForCorners()
    {
        Vector3 vec;

        if (brakeSpeeds.Count > 0)
        {
            for (int i = 0; i < brakeSpeeds.Count; i++)
            {
                var tempBrakeSpeeds = new TSBrakeSpeeds()
                {
                    point = brakeSpeeds[i].point,
                    distance = brakeSpeeds[i].distance,
                };

                vec = myTransform.position - tempBrakeSpeeds.point.point;
                tempBrakeSpeeds.distance = vec.sqrMagnitude;

                brakeSpeeds[i] = tempBrakeSpeeds;

                if (brakeSpeeds[i].distance < sqrMaxLockaheadDistance)
                {
                    if (carSpeed > brakeSpeeds[i].point.maxSpeedLimit)
                    {
                        returningValue += (carSpeed - brakeSpeeds[i].point.maxSpeedLimit) / 5;
                    }
                }
                if (brakeSpeeds[i].point.reservationID != NavigateToWaypoints.myID)
                {
                    brakeSpeeds.Remove(brakeSpeeds[i]);
                }
            }
        }
    }

    /// <summary>
    /// Reads currenPoint at previousWaypointCurve within the current nextTrackPath entry, a lane or
    /// a connector. Past an entry's end, it moves to the next entry at index 0 and returns false
    /// when none is left. Leaving a lane reads the next entry's connector and resets
    /// reservedConnector. Leaving a connector reads the next lane and releases the oldest queued
    /// connector. nextConnectorInstance tracks the following entry's connector.
    /// </summary>
    bool GetCurrentPoint()
    {
        if (!NavigateToWaypoints.nextTrackPath[nextPathIndex].isConnector)
        {
            bool advanceIndexes = false;

            if (previousWaypointCurve >= NavigateToWaypoints.lanes[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextLane].points.Length)
            {
                if ((nextPathIndex + 1) >= NavigateToWaypoints.nextTrackPath.Count)
                {
                    return false;
                }

                advanceIndexes = true;
                previousWaypointCurve = 0;
                nextPathIndex++;
            }
            if (advanceIndexes)
            {
                lane = NavigateToWaypoints.nextTrackPath[nextPathIndex].nextLane;
                currenPoint = NavigateToWaypoints.lanes[lane].connectors[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextConnector].points[previousWaypointCurve];
                currentConnector = NavigateToWaypoints.lanes[lane].connectors[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextConnector];
                reservedConnector = false;
                nextConnectorInstance = null;
            }
            else
            {
                lane = NavigateToWaypoints.nextTrackPath[nextPathIndex].nextLane;
                currenPoint = NavigateToWaypoints.lanes[lane].points[previousWaypointCurve];
                currentConnector = null;
                if (nextPathIndex + 1 < NavigateToWaypoints.nextTrackPath.Count)
                {
                    nextConnectorInstance = NavigateToWaypoints.lanes[NavigateToWaypoints.nextTrackPath[nextPathIndex + 1].nextLane].connectors[NavigateToWaypoints.nextTrackPath[nextPathIndex + 1].nextConnector];
                }
            }
        }
        else
        {
            bool advanceWithConnector = false;
            if (previousWaypointCurve >= NavigateToWaypoints.lanes[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextLane].connectors[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextConnector].points.Length)
            {
                if ((nextPathIndex + 1) >= NavigateToWaypoints.nextTrackPath.Count)
                {
                    return false;
                }

                advanceWithConnector = true;
                previousWaypointCurve = 0;
                nextPathIndex++;
            }

            if (advanceWithConnector)
            {
                lane = NavigateToWaypoints.nextTrackPath[nextPathIndex].nextLane;
                currenPoint = NavigateToWaypoints.lanes[lane].points[previousWaypointCurve];
                currentConnector = null;
                if (NavigateToWaypoints.reservedConnectors.Count > 0)
                {
                    // Peek then Dequeue releases the near points of the oldest connector in the
                    // queue before removing it.
                    NavigateToWaypoints.UnReserveNearConnectorPoints(NavigateToWaypoints.reservedConnectors.Peek());
                    NavigateToWaypoints.reservedConnectors.Dequeue();
                    if (nextPathIndex + 1 < NavigateToWaypoints.nextTrackPath.Count)
                    {
                        nextConnectorInstance = NavigateToWaypoints.lanes[NavigateToWaypoints.nextTrackPath[nextPathIndex + 1].nextLane].connectors[NavigateToWaypoints.nextTrackPath[nextPathIndex + 1].nextConnector];
                    }
                }
            }
            else
            {
                lane = NavigateToWaypoints.nextTrackPath[nextPathIndex].nextLane;
                currenPoint = NavigateToWaypoints.lanes[lane].connectors[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextConnector].points[previousWaypointCurve];
                currentConnector = NavigateToWaypoints.lanes[lane].connectors[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextConnector];
                nextConnectorInstance = null;
            }
        }

        return true;
    }

    void GetMaxLockAheadDistance()
    {
        // Stopping distance v²/(2a) to match the reserving car's speed. At carSpeed 20, a 3.92 and
        // a stopped car ahead, this gives about 51 before lengthMargin is added.
        maxLockaheadDistance = (currentSpeedSqr - nextCarSpeedSqr) / (2f * brakeDeceleration);
        // At carSpeed 20 and a deceleration of 3.92 this is 51; halfCarDepth 2 and margin 5 later
        // bring it to 58.
        maxLockaheadDistanceFullStop = currentSpeedSqr / (2f * brakeDeceleration);
        if (maxLockaheadDistance < 0)
        {
            maxLockaheadDistance = 0;
        }

        if (maxLockaheadDistanceFullStop < 0)
        {
            maxLockaheadDistanceFullStop = 0;
        }

        maxLockaheadDistance += lengthMargin;
        maxLockaheadDistanceFullStop += halfCarDepth + lengthMargin;
    }

    void GetMaxSpeed()
    {
        // Takes the limit from the lane of the current path entry, and from the current lane when
        // no path is planned.
        if (NavigateToWaypoints.nextTrackPath.Count > 0 && nextPathIndex != -1)
        {
            MAXSPEED = NavigateToWaypoints.lanes[NavigateToWaypoints.nextTrackPath[nextPathIndex].nextLane].maxSpeed;
        }
        else
        {
            MAXSPEED = NavigateToWaypoints.lanes[NavigateToWaypoints.currentLane].maxSpeed;
        }
    }

    /// <summary>
    /// Finds the closest tracked player by squared distance and confirms it with a BoxCast forward
    /// from the sensor, limited to that player's layer. A hit on that exact transform returns the
    /// hit distance and restarts the 5-second stopTimer; otherwise it returns float.MaxValue. With
    /// no tracked players and stopTimer running, it returns 2 when the player is within 10 units
    /// (100 squared).
    /// </summary>
    float GetNearestPlayerDistance()
    {
        RaycastHit raycastHit;
        Transform target;
        GameObject targetGO;
        Vector3 distV3;

        float nearestDist = float.MaxValue;
        int nearestID = -1;

        // Walking backwards lets RemoveAt drop entries without shifting the ones still to visit.
        for (int i = players.Count - 1; i >= 0; i--)
        {
            target = players[i];
            if (target == null)
            {
                players.RemoveAt(i);
                nearestID--;
                continue;
            }
            targetGO = target.gameObject;
            if (targetGO.IsDestroyed() || !targetGO.activeSelf)
            {
                players.RemoveAt(i);
                nearestID--;
                continue;
            }
            distV3 = _wheelsCenter.position - target.position;
            var dist = distV3.sqrMagnitude;

            if (dist < nearestDist)
            {
                nearestDist = dist;
                nearestID = i;
            }
        }

        if (nearestID >= players.Count)
        {
            EditorDebugError.AnyError(GetType(), "GetNearestPlayerDistance num >= count", true);
            nearestID = -1;
        }

        if (PlScrN.Info.TF == null || playerSensor == null || _wheelsCenter == null || myTransform == null)
        {
            EditorDebugError.AnyError(GetType(), "GetNearestPlayerDistance WHERE IS NULL", true);
            return nearestDist;
        }

        if (nearestID < 0)
        {
            float nearestPlayerDist = stopTimer;
            if (nearestPlayerDist > 0 && Vector3.SqrMagnitude(PlScrN.Info.TF.position - myTransform.position) <= 100f)
            {
                nearestDist = 2f;
            }
            else
            {
                nearestDist = float.MaxValue;
            }
        }
        else
        if (!(Physics.BoxCast(playerSensor.transform.position, playerSensor.bounds.extents, _wheelsCenter.forward,
            out raycastHit, playerSensor.transform.rotation, absMaxLookahead, 1 << (players[nearestID].gameObject.layer & 31))))
        {
            nearestDist = float.MaxValue;
        }
        else
        {
            if (raycastHit.transform == null)
            {
                EditorDebugError.AnyError(GetType(), "GetNearestPlayerDistance raycastHit.transform IS NULL", true);
                return nearestDist;
            }
            if (raycastHit.transform == players[nearestID])
            {
                nearestDist = raycastHit.distance;
                stopTimer = 5;
            }
            else
            {
                nearestDist = float.MaxValue;
            }
        }

        return nearestDist;
    }

    private void OnTriggerStay(Collider colInfo)
    {
        // Only Player- and Wreck-tagged colliders count; 36 is 6 squared, so anything within 6
        // units, or within full-stop distance if larger, is tracked and forces a full stop.
        if (colInfo.CompareTag("Player") || colInfo.CompareTag("Wreck"))
        {
            var distV = myTransform.position - colInfo.transform.position;
            float dist = distV.x * distV.x + distV.y * distV.y + distV.z * distV.z;
            if (dist < Mathf.Max(36f, maxLockaheadDistanceFullStop * maxLockaheadDistanceFullStop))
            {
                if (!players.Contains(colInfo.transform))
                {
                    players.Add(colInfo.transform);
                    fullStop = true;
                }
            }
        }
    }

    private void OnTriggerExit(Collider colInfo)
    {
        if (colInfo.CompareTag("Player") || colInfo.CompareTag("Wreck"))
        {
            int i = players.IndexOf(colInfo.transform);
            if (i != -1)
                players.RemoveAt(i);
            // Leaving the sensor ends the full stop but starts a 5-second stopTimer, so the car
            // keeps waiting briefly before it moves.
            fullStop = false;
            stopTimer = 5;
        }
    }

    void SetGridOff(GameObject sender)
    {
        // Restores the tag and layer that Activenavigator may have changed and releases every
        // reservation this car holds.
        tag = defaultTag;
        gameObject.layer = defaultLayer;
        NavigateToWaypoints.UnreserveAll(true);
    }

    /// <summary>
    /// Claims currenPoint for this car. It fails when another car holds the point or an earlier
    /// claim in this pass failed. Connector points first need the whole connector claimed once,
    /// then their nearby connector points; a failure there rolls the claim back. On success the
    /// point is queued, its length added to segDistance, and the index moved.
    /// </summary>
    bool TryToReservePoint(ref bool stillMine)
    {
        // stillMine is GetBrake's First flag; once it turns false, the reservation loop stops.
        if ((currenPoint.reservationID != 0 && currenPoint.reservationID != NavigateToWaypoints.myID) || !stillMine)
        {
            stillMine = false;
            return false;
        }

        currenPoint.reservationID = NavigateToWaypoints.myID;
        currenPoint.carwhoReserved = this;
        TsNavN.TSReservedPoints reserved = new TsNavN.TSReservedPoints
        {
            connector = null,
            point = currenPoint
        };

        if (currentConnector != null)
        {
            if (!reservedConnector)
            {
                reservedConnector = NavigateToWaypoints.ReserveNearConnectorPoints(ref currentConnector, lane);
            }

            if (!reservedConnector)
            {
                currenPoint.reservationID = 0;
                currenPoint.carwhoReserved = null;
                stillMine = false;
            }
            else
            {
                if (NavigateToWaypoints.ReserveNearConnectorPoints(ref currenPoint, ref currentConnector))
                {
                    if (!NavigateToWaypoints.reservedConnectors.Contains(currentConnector))
                    {
                        NavigateToWaypoints.reservedConnectors.Enqueue(currentConnector);
                    }

                    reserved.connector = currentConnector;
                }
                else
                {
                    currenPoint.reservationID = 0;
                    currenPoint.carwhoReserved = null;
                    stillMine = false;
                }
            }
        }

        if (currenPoint.reservationID != NavigateToWaypoints.myID)
        {
            stillMine = false;
            return false;
        }

        // Holding the point means no car ahead to match, so the matched speed goes back to zero.
        nextCarSpeedSqr = 0f;
        NavigateToWaypoints.reservedPoints.Enqueue(reserved);
        segDistance += currenPoint.distanceToNextPoint;
        if (!NavigateToWaypoints.overTaking)
        {
            // Overtaking walks the waypoint index backwards instead of forwards.
            previousWaypointCurve++;
        }
        else
        {
            previousWaypointCurve--;
        }

        return true;
    }

    public int GetCurrentWPPointNum()
    {
        return currentWPPoint;
    }
    public void SetCurrentWPPointNum(int num)
    {
        currentWPPoint = num;
    }

    /// <summary>
    /// Steers from the agent's desired velocity, with the sensor steer added. It throttles and
    /// brakes by comparing forward speed with the distance left, and acts on arrival by stopping,
    /// moving to the next path point or setting RAMMING_SPEED.
    /// </summary>
    void Navigation()
    {
        if (!movementTarget) return;

        Vector3 targetVelocity = TransEx.V3Zero;
        if (behaviorSelector == AIMode.Chaser)
        {
            Rigidbody rb = movementTarget.GetComponent<Rigidbody>();
            if (rb != null)
            {
                targetVelocity = rb.velocity;
                // A chased target moving slower than 0.3 counts as final, so reaching it ends in a
                // full stop.
                isNextPointFinal = targetVelocity.sqrMagnitude <= (0.3f * 0.3f);

                targetVelocity.y = 0f;
            }
        }

        // Local x of the agent's desired velocity, clamped to ±1, is the route steering.
        var inputSteer = Mathf.Clamp(carInfo.TF.InverseTransformDirection(navigator.desiredVelocity).x, -1, 1);

        // The agent does not move itself, so its position is synced to the car before it plans
        // again.
        navigator.nextPosition = carInfo.TF.position;
        navigator.SetDestination(movementTarget.position);

        if (!carController.reverseGear)
        {
            // When the sensors call for a strong swerve, the route steering is dropped and only
            // the sensor steering remains.
            var ignoreWaypointModifier = ignoreWaypointNow ? 0f : 1f;
            steerInput = Mathf.Clamp(inputSteer * ignoreWaypointModifier + newInputSteer, -1, 1);
        }
        else
            steerInput = Mathf.Clamp(-inputSteer - newInputSteer, -1, 1);

        var targetDistance = Vector3.Distance(navigator.transform.position, movementTarget.position);
        if (targetDistance >= stopDistance || targetVelocity.sqrMagnitude > 1f)
        {
            var velocityZ = carInfo.TF.InverseTransformDirection(Rigid.velocity).z;
            // If forward speed is greater than the distance left, the car slows by the ratio:
            // speed 20 with 15 left gives a brake of 1 - 15/20 = 0.25.
            if (velocityZ > targetDistance)
            {
                motorInput = Mathf.Lerp(0f, 1f, 1f - (velocityZ / Vector3.Distance(navigator.transform.position, movementTarget.position + targetVelocity)));
                brakeInput = Mathf.Lerp(0f, 1f, 1f - (targetDistance / velocityZ));
            }
            else
            {
                // Below speed 25 there is no brake; above it, the brake rises to 0.25 as steering
                // grows. Turning at speed 10 or more lowers the throttle: a route steer of 0.8
                // gives 0.5, minus half the sensor steer.
                brakeInput = carController.speed < 25.0f ? 0f : Mathf.Lerp(0f, 0.25f, Mathf.Abs(steerInput));
                if (carController.speed >= 10f && targetVelocity.magnitude < 1f)
                {
                    motorInput = Mathf.Clamp(1f - Mathf.Abs(inputSteer), 0.5f, 1f) - (Mathf.Abs(newInputSteer) * 0.5f);
                }
                else
                    motorInput = 1.0f;
            }
        }
        else if (isNextPointFinal)
        {
            brakeInput = 1f;
            motorInput = 0;
            carController.handbrakeInput = 1f;
            inTargetPoint = true;

            if (!finalStop)
            {
                finalStop = true;
                if (OnFinishedPath != null)
                    OnFinishedPath();
            }
        }
        else if (behaviorSelector == AIMode.FollowPath)
        {
            NextPoint();
        }
        else RAMMING_SPEED = true;
    }

    void NextPoint()
    {
        if (waypoints != null)
        {
            currentWPPoint++;
            // Past the last point, a cyclic route wraps the index to 0 and any other route is
            // marked final.
            if (currentWPPoint >= waypoints.Count)
            {
                if (cyclicRoute)
                    currentWPPoint = 0;
                else
                    isNextPointFinal = true;
            }
            else
            {
                var wayPoints = waypoints.Path[currentWPPoint];

                SetTarget(wayPoints.Position);

                // A negative MaxSpeed means no limit, so both limits are raised to 250 and
                // limiting is turned off; otherwise both take the point's speed.
                if (wayPoints.MaxSpeed < 0)
                {
                    isSpeedLimited = false;
                    limitSpeed = false;
                    maximumSpeed = 250;
                    speedLimit = 250;
                }
                else
                {
                    limitSpeed = true;
                    isSpeedLimited = true;
                    maximumSpeed = wayPoints.MaxSpeed;
                    speedLimit = wayPoints.MaxSpeed;
                }
            }
        }
    }

    public void EmergencyBrake(float value)
    {
        carController.brakeInput = value;
    }

    public void UnBrake()
    {

    }

    /// <summary>
    /// The agent sits on a child at the car origin with updatePosition and updateRotation off, so
    /// it only plans; the car's physics moves it, and Navigation writes nextPosition back each
    /// frame.
    /// </summary>
    void createNavigator()
    {
        navigatorObject = new GameObject("Navigator");
        navigatorObject.transform.SetParent(transform);
        navigatorObject.transform.localPosition = TransEx.V3Zero;
        navigator = navigatorObject.AddComponent<NavMeshAgent>();
        navigator.radius = 1f;
        navigator.speed = 1f;
        navigator.height = 1f;
        navigator.avoidancePriority = 99;
        navigator.updatePosition = false;
        navigator.updateRotation = false;
    }

    void Resetting()
    {
        // Stuck means revving above minimum RPM at a speed under 1. After 2 seconds reverse
        // engages; reverse is released at 5 seconds, or sooner at speed 12 with no sensor hits.
        if (!inTargetPoint && !RAMMING_SPEED)
        {
            if (carController.engineRPM > carController.minEngineRPM && carController.speed < 1.0f)
                resetTime += Time.deltaTime;

            if (resetTime >= 2f)
                carController.reverseGear = true;
            if (resetTime >= 5f || (carController.speed >= 12f && !raycasting))
            {
                carController.reverseGear = false;
                resetTime = 0;
            }
        }
        else
        {
            // At the target or after ramming, reverse and the timer are cleared.
            RAMMING_SPEED = false;
            carController.reverseGear = false;
            resetTime = 0f;
        }
    }

    void FixedRaycasts()
    {
        // Horizontal Sensors
        var forward = myTransform.forward;
        var relativePosition = myTransform.localPosition;
        relativePosition.y = carController.FrontLeft.WCTransform.position.y;

        RaycastHit hit;
        // Sensor length grows with the square of speed: 10 units per second gives 100 * 0.051 =
        // 5.1, and it never goes below 3.
        float sideLength = (Rigid.velocity.sqrMagnitude * 0.051f);
        sideLength = sideLength < 3 ? 3 : sideLength;
        newInputSteer = 0f;
        raycasting = false;

        var currentAngles = carController.reverseGear ? angles2 : angles;
        var s1 = sideLength;
        var s2 = sideLength;
        var sInv = 1f / s1;
        var up = myTransform.up;
        for (int i = currentAngles.Length - 1; i >= 0; i--)
        {
            var sensorAngle = currentAngles[i];
            // Hits on this car's own hierarchy or on the object under player control are ignored,
            // so the car neither avoids itself nor swerves from the player it is chasing.
            if (Physics.Raycast(relativePosition, Quaternion.AngleAxis(sensorAngle, up) * forward,
                out hit, i <= 3 ? s1 : s2, obstacleLayers, QueryTriggerInteraction.Ignore) &&
                hit.transform.root != transform && hit.collider.gameObject != PlScrN.CurrentObjectPlayerControl)
            {
                // A hit's weight falls linearly from full at distance 0 to zero at the sensor's
                // end; a hit on the +7 sensor halfway along a 5.1 ray adds -1 * 0.5 = -0.5.
                newInputSteer += lerp_Steer[i] * (1f - hit.distance * sInv);
                raycasting = true;
            }
        }

        // Only a summed steer beyond ±0.5 makes Navigation drop its route steering; exactly 0.5
        // does not.
        ignoreWaypointNow = raycasting && (newInputSteer > 0.5f || newInputSteer < -0.5f);
    }

    public void SetTarget(GameObject target)
    {
        movementTarget = target.transform;
    }
    public void SetTarget(Transform target)
    {
        movementTarget = target;
    }
    public void SetTarget(Vector3 target)
    {
        // A Vector3 target moves the shared helper transform, so each later Vector3 target
        // replaces the earlier one.
        chaseTargetV3.position = target;
        movementTarget = chaseTargetV3;
    }

    public void ResetPath()
    {
        // An empty or missing path is ignored; otherwise the index returns to 0 and the first
        // point is targeted.
        if (waypoints == null || waypoints.Path.Length == 0) return;
        currentWPPoint = 0;
        // set target to first waypoint
        if (waypoints.Path != null && waypoints.Path.Length > 0)
            SetTarget(waypoints.Path[currentWPPoint].Position);
    }

    public void SetPath(WayPointsPathData pathWaypoints)
    {
        waypoints = pathWaypoints;
        currentWPPoint = 0;
        // set target to first waypoint
        if (waypoints.Path != null && waypoints.Path.Length > 0)
            SetTarget(waypoints.Path[currentWPPoint].Position);
        // A new path also takes the car out of reverse, so it starts forwards.
        if (carController != null && carController.reverseGear)
            carController.reverseGear = false;
    }

    public int GetPathLength()
    {
        return waypoints.Count;
    }

    public void SetChaseTarget(GameObject target)
    {
        movementTarget = target.transform;
    }
    public void SetChaseTarget(Transform target)
    {
        movementTarget = target;
    }
    public void SetChaseTarget(Vector3 target)
    {
        chaseTargetV3.position = target;
        movementTarget = chaseTargetV3;
    }

    void ApplyTorques()
    {
        // With limitSpeed on, throttle is scaled by clamp01(lerp(10, 0, speed / maximumSpeed)),
        // which stays at 1 until 90% of the limit and reaches 0 at the limit: at 95 of 100 it is
        // 0.5.
        carController.gasInput = limitSpeed ? motorInput * Mathf.Clamp01(Mathf.Lerp(10f, 0f, carController.speed / maximumSpeed)) : motorInput;
        // Smoothing moves the current steer 15 times the frame time toward the target each frame,
        // instead of jumping to it.
        carController.steerInput = smoothedSteer ? Mathf.Lerp(carController.steerInput, steerInput, TmngrScr.TimeDeltaTime * 15f) : steerInput;
        carController.brakeInput = brakeInput;
    }

    void Activenavigator()
    {
        bool created = navigator == null;
        if (created)
            createNavigator();
        // Only a new or inactive navigator switches the car off traffic. Its reservations are
        // released, TsNavN is disabled, and it is tagged Wreck and moved to layer 28, so traffic
        // sensors, which react to Wreck tags, treat it as an obstacle.
        if (created || !navigatorObject.activeSelf) // If new or disabled enable it
        {
            navigatorObject.SetActive(true);
            if (NavigateToWaypoints)
            {
                if (NavigateToWaypoints.enabled)
                {
                    NavigateToWaypoints.UnreserveAll(true);
                    NavigateToWaypoints.enabled = false;
                }
                tag = "Wreck";
                gameObject.layer = 28;
            }
        }
    }

    /// <summary>
    /// Traffic clears the movement target. Chaser and FollowPath make sure the navigator is active.
    /// FollowPath also calls NextPoint, which advances before it targets, so after SetPath aimed at
    /// entry 0 the car heads for entry 1.
    /// </summary>
    public void SetMode(AIMode newMode)
    {
        behaviorSelector = newMode;
        switch (newMode)
        {
            case AIMode.Traffic:
                movementTarget = null;
                break;
            case AIMode.Chaser:
                Activenavigator();
                break;
            case AIMode.FollowPath:
                Activenavigator();
                NextPoint();
                break;
        }
    }
}
