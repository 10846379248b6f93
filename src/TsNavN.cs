using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A traffic car's navigation over the manager's lanes. It plans the path (a lane, the connector
/// that leaves its end, the next lane, ...), moves the waypoint the car steers for as the car
/// passes points, gives back the points the car has left behind, and changes lanes. The traffic
/// AI walks the same path ahead of the car and holds points through it.
/// </summary>
public class TsNavN : MonoBehaviour
{
    /// <summary>
    /// How many steps of the path are kept planned ahead of the car.
    /// </summary>
    const int PlannedSteps = 6;
    /// <summary>
    /// A waypoint this close to the car, or behind it, counts as passed.
    /// </summary>
    const float ReachDistance = 3f;
    /// <summary>
    /// The turn lights go out this many seconds after a lane change.
    /// </summary>
    const float LaneChangeLightTime = 2f;

    /// <summary>
    /// A point this car holds, with the connector it lies on (null on a lane).
    /// </summary>
    public class TSReservedPoints
    {
        public TSPoints point;
        public TSLaneConnector connector;
    }

    /// <summary>
    /// One step of the path: lane nextLane, or, when isConnector, the connector numbered
    /// nextConnector at the end of lane nextLane.
    /// </summary>
    public class TSPathStep
    {
        public int nextLane;
        public int nextConnector = -1;
        public bool isConnector;
    }

    [HideInInspector] public TSLaneInfo[] lanes = new TSLaneInfo[0];
    /// <summary>
    /// The points of the path step the car is on; the car steers for currentWaypoint.
    /// </summary>
    [HideInInspector] public TSPoints[] waypoints = new TSPoints[0];
    /// <summary>
    /// The points of the last lane the car drove on.
    /// </summary>
    [HideInInspector] public TSPoints[] lastWaypoints = new TSPoints[0];
    [HideInInspector] public int currentLane;
    [HideInInspector] public int currentWaypoint;
    [HideInInspector] public int currentWaypointOnCar;
    [HideInInspector] public int previousWaypointSteer;
    [HideInInspector] public float currentMaxSpeed;
    /// <summary>
    /// The distance from the car to the waypoint it steers for.
    /// </summary>
    [HideInInspector] public float relativeWPosMagnitude;
    /// <summary>
    /// The car drives the oncoming lane against its direction to pass the car ahead.
    /// </summary>
    [HideInInspector] public bool overTaking;
    [HideInInspector] public bool travelingOnConector;

    [NonSerialized] public int myID;
    [NonSerialized] public List<TSPathStep> nextTrackPath = new List<TSPathStep>();
    [NonSerialized] public Queue<TSReservedPoints> reservedPoints = new Queue<TSReservedPoints>();
    [NonSerialized] public Queue<TSLaneConnector> reservedConnectors = new Queue<TSLaneConnector>();

    public GameObject LeftTurnLights;
    public GameObject RightTurnLights;

    TScarsAITraff ai;
    Transform tf;
    /// <summary>
    /// The index in nextTrackPath of the step whose points are waypoints.
    /// </summary>
    int carStep;
    /// <summary>
    /// The lane an overtaking car goes back to.
    /// </summary>
    int returnLane = -1;
    /// <summary>
    /// The car counts in the occupation of currentLane.
    /// </summary>
    bool onLane;
    readonly List<TSPoints> taken = new List<TSPoints>();

    void Awake()
    {
        ai = GetComponent<TScarsAITraff>();
        tf = transform;
        myID = GetInstanceID();
    }

    void Update()
    {
        if (waypoints == null || nextTrackPath.Count == 0) return;

        int dir = overTaking ? -1 : 1;
        for (int guard = 0; guard < 8; guard++)
        {
            if (waypoints.Length == 0)
            {
                if (!NextStep()) return;
                continue;
            }

            Vector3 local = tf.InverseTransformPoint(waypoints[currentWaypoint].point);
            if (local.z > 0f && local.sqrMagnitude > ReachDistance * ReachDistance) break;

            int next = currentWaypoint + dir;
            if (next >= 0 && next < waypoints.Length)
            {
                previousWaypointSteer = currentWaypointOnCar = currentWaypoint;
                currentWaypoint = next;
            }
            else if (overTaking || !NextStep()) break;
        }

        if (waypoints.Length == 0) return;
        relativeWPosMagnitude = Vector3.Distance(tf.position, waypoints[currentWaypoint].point);
        ReleasePassedPoints();

        // Near the start of the oncoming lane there is no room left to pass.
        if (overTaking && currentWaypoint <= 2)
            LaneChange(false);
    }

    /// <summary>
    /// Starts the path at the lane and waypoints the spawner has just set. The spawner has
    /// already counted the car in the lane's occupation.
    /// </summary>
    public void SetDefault()
    {
        overTaking = false;
        travelingOnConector = false;
        returnLane = -1;
        reservedConnectors.Clear();
        nextTrackPath.Clear();
        nextTrackPath.Add(new TSPathStep { nextLane = currentLane });
        carStep = 0;
        onLane = true;
        ExtendPath();
        relativeWPosMagnitude = 0f;
        TurnOffTurningLights();
    }

    /// <summary>
    /// Moves to the lane beside this one. An overtaking car goes back to its own lane instead,
    /// whatever side is asked.
    /// </summary>
    public void LaneChange(bool left)
    {
        if (overTaking)
        {
            int back = returnLane;
            returnLane = -1;
            if (!MoveToLane(back, false, true))
            {
                // With no lane to go back to, the car keeps to the oncoming lane's direction.
                overTaking = false;
                ExtendPath();
            }
            TurnOffTurningLights();
            return;
        }

        if (travelingOnConector || currentLane < 0 || currentLane >= lanes.Length) return;

        TSLaneInfo lane = lanes[currentLane];
        if (MoveToLane(left ? lane.laneLinkLeft : lane.laneLinkRight, false, false))
        {
            SetTurnLights(left, !left);
            CancelInvoke("TurnOffTurningLights");
            Invoke("TurnOffTurningLights", LaneChangeLightTime);
        }
    }

    /// <summary>
    /// Pulls out into the oncoming lane on that side to pass the car ahead, if the lane is long
    /// enough behind the car's place on it for the pass.
    /// </summary>
    public void OverTaking(bool left)
    {
        if (overTaking || travelingOnConector || currentLane < 0 || currentLane >= lanes.Length) return;

        int from = currentLane;
        TSLaneInfo lane = lanes[from];
        if (MoveToLane(left ? lane.laneLinkLeft : lane.laneLinkRight, true, false))
        {
            returnLane = from;
            SetTurnLights(left, !left);
        }
    }

    public void TurnOffTurningLights()
    {
        SetTurnLights(false, false);
    }

    /// <summary>
    /// Gives back every point and connector the car holds. With leaveLane the car also leaves the
    /// traffic: it stops counting in its lane and forgets its path.
    /// </summary>
    public void UnreserveAll(bool leaveLane)
    {
        while (reservedPoints.Count > 0)
            Free(reservedPoints.Dequeue().point);
        while (reservedConnectors.Count > 0)
            UnReserveNearConnectorPoints(reservedConnectors.Dequeue());
        if (ai != null)
            ai.segDistance = 0f;

        if (leaveLane)
        {
            LeaveLane();
            nextTrackPath.Clear();
            carStep = 0;
            overTaking = false;
            travelingOnConector = false;
            returnLane = -1;
            TurnOffTurningLights();
        }
    }

    /// <summary>
    /// Takes the connector at the end of lane for this car: fails while a light or a forced stop
    /// holds it, or while a point it crosses is held by another car.
    /// </summary>
    public bool ReserveNearConnectorPoints(ref TSLaneConnector connector, int lane)
    {
        if (connector == null || lane < 0 || lane >= lanes.Length) return false;
        if (connector.connectorReservedByTrafficLight || connector.forcedStop) return false;

        for (int i = 0; i < connector.points.Length; i++)
        {
            List<TSConnectorOtherPoints> near = connector.points[i].nearPoints;
            for (int j = 0; j < near.Count; j++)
                if (HeldByOther(Point(near[j]))) return false;
        }

        if (!connector.reservedByID.Contains(myID))
            connector.reservedByID.Add(myID);
        connector.isReserved = true;
        return true;
    }

    /// <summary>
    /// Holds the points that this connector point crosses. Fails, holding none of them, while
    /// the light holds the connector or another car holds one of them.
    /// </summary>
    public bool ReserveNearConnectorPoints(ref TSPoints point, ref TSLaneConnector connector)
    {
        if (connector.connectorReservedByTrafficLight) return false;

        taken.Clear();
        for (int i = 0; i < point.nearPoints.Count; i++)
        {
            TSPoints other = Point(point.nearPoints[i]);
            if (HeldByOther(other))
            {
                for (int j = 0; j < taken.Count; j++)
                    Free(taken[j]);
                return false;
            }
            if (other.reservationID == 0)
            {
                other.reservationID = myID;
                other.carwhoReserved = ai;
                taken.Add(other);
            }
        }
        return true;
    }

    /// <summary>
    /// Gives back the connector and the points its points cross.
    /// </summary>
    public void UnReserveNearConnectorPoints(TSLaneConnector connector)
    {
        for (int i = 0; i < connector.points.Length; i++)
        {
            List<TSConnectorOtherPoints> near = connector.points[i].nearPoints;
            for (int j = 0; j < near.Count; j++)
                Free(Point(near[j]));
        }
        connector.reservedByID.Remove(myID);
        connector.isReserved = connector.reservedByID.Count > 0;
    }

    /// <summary>
    /// Moves the car onto the points of the next path step.
    /// </summary>
    bool NextStep()
    {
        ExtendPath();
        if (carStep + 1 >= nextTrackPath.Count) return false;

        carStep++;
        TSPathStep step = nextTrackPath[carStep];
        TSLaneInfo lane = lanes[step.nextLane];
        if (step.isConnector)
        {
            TSLaneConnector connector = lane.connectors[step.nextConnector];
            LeaveLane();
            waypoints = connector.points;
            travelingOnConector = true;
            SetTurnLights(connector.direction == TSLaneConnector.Direction.Left, connector.direction == TSLaneConnector.Direction.Right);
        }
        else
        {
            currentLane = step.nextLane;
            waypoints = lastWaypoints = lane.points;
            currentMaxSpeed = lane.maxSpeed;
            travelingOnConector = false;
            EnterLane();
            TurnOffTurningLights();
        }
        currentWaypoint = previousWaypointSteer = currentWaypointOnCar = 0;

        // Steps both the car and the AI's walk have left are dropped.
        int done = Mathf.Min(carStep, ai != null ? ai.nextPathIndex : carStep);
        if (done > 0)
        {
            nextTrackPath.RemoveRange(0, done);
            carStep -= done;
            if (ai != null) ai.nextPathIndex -= done;
        }
        return true;
    }

    /// <summary>
    /// Plans steps until PlannedSteps lie ahead of the car; at a lane end one of its connectors
    /// is drawn, favouring those with a larger randomWeight. A lane end with no connector ends
    /// the path.
    /// </summary>
    void ExtendPath()
    {
        if (overTaking) return;

        while (nextTrackPath.Count > 0 && nextTrackPath.Count - carStep < PlannedSteps)
        {
            TSPathStep last = nextTrackPath[nextTrackPath.Count - 1];
            TSLaneInfo lane = lanes[last.nextLane];
            if (last.isConnector)
            {
                int next = lane.connectors[last.nextConnector].nextLane;
                if (next < 0 || next >= lanes.Length) return;
                nextTrackPath.Add(new TSPathStep { nextLane = next });
            }
            else
            {
                int connector = ChooseConnector(lane);
                if (connector < 0) return;
                nextTrackPath.Add(new TSPathStep { nextLane = last.nextLane, nextConnector = connector, isConnector = true });
            }
        }
    }

    static int ChooseConnector(TSLaneInfo lane)
    {
        int count = lane.connectors.Length;
        if (count == 0) return -1;

        float total = 0f;
        for (int i = 0; i < count; i++)
            total += Weight(lane.connectors[i]);
        float pick = UnityEngine.Random.Range(0f, total);
        for (int i = 0; i < count; i++)
        {
            pick -= Weight(lane.connectors[i]);
            if (pick <= 0f) return i;
        }
        return count - 1;
    }

    static float Weight(TSLaneConnector connector)
    {
        return connector.randomWeight > 0f ? connector.randomWeight : 1f;
    }

    /// <summary>
    /// Gives back the points the car's rear has passed, in the order they were taken.
    /// </summary>
    void ReleasePassedPoints()
    {
        float halfDepth = ai != null ? ai.carDepth * 0.5f : 0f;
        while (reservedPoints.Count > 0)
        {
            TSPoints point = reservedPoints.Peek().point;
            if (tf.InverseTransformPoint(point.point).z > -halfDepth) break;

            reservedPoints.Dequeue();
            Free(point);
            if (ai != null) ai.segDistance -= point.distanceToNextPoint;
        }
    }

    /// <summary>
    /// Puts the car on lane target at the first point ahead of it; reverse drives the lane
    /// against its direction. Without force it fails when another car holds a point of that lane
    /// within the car's length, or, in reverse, when the lane behind that point is too short to
    /// pass on.
    /// </summary>
    bool MoveToLane(int target, bool reverse, bool force)
    {
        if (target < 0 || target >= lanes.Length) return false;

        TSPoints[] points = lanes[target].points;
        if (points.Length < 2) return false;

        int dir = reverse ? -1 : 1;
        Vector3 pos = tf.position;
        int index = 0;
        float best = float.MaxValue;
        for (int i = 0; i < points.Length; i++)
        {
            float d = (points[i].point - pos).sqrMagnitude;
            if (d < best)
            {
                best = d;
                index = i;
            }
        }
        while (tf.InverseTransformPoint(points[index].point).z < 1f)
        {
            index += dir;
            if (index < 0 || index >= points.Length) return false;
        }

        if (!force)
        {
            float room = ai != null ? ai.carDepth + ai.lengthMargin : 5f;
            for (int i = 0; i < points.Length; i++)
                if ((points[i].point - pos).sqrMagnitude < room * room &&
                    (HeldByOther(points[i]) || (points[i].reservationID != 0 && points[i].reservationID != myID)))
                    return false;

            if (reverse)
            {
                // The AI holds points up to its stopping distance ahead, at up to 1.2 times the
                // lane's speed, for about a second before it turns back.
                float speed = Mathf.Max(ai != null ? ai.carSpeed : 0f, 1.2f * lanes[target].maxSpeed);
                float need = speed * speed / (2f * 0.4f * -Physics.gravity.y) + speed * 2f + room;
                float behind = 0f;
                for (int i = index; i > 0; i--)
                    behind += points[i - 1].distanceToNextPoint;
                if (behind < need) return false;
            }
        }

        UnreserveAll(false);
        LeaveLane();
        currentLane = target;
        waypoints = lastWaypoints = points;
        currentWaypoint = index;
        previousWaypointSteer = currentWaypointOnCar = Mathf.Clamp(index - dir, 0, points.Length - 1);
        currentMaxSpeed = lanes[target].maxSpeed;
        overTaking = reverse;

        nextTrackPath.Clear();
        nextTrackPath.Add(new TSPathStep { nextLane = target });
        carStep = 0;
        // An overtaking car doesn't count in the oncoming lane.
        if (!reverse)
        {
            EnterLane();
            ExtendPath();
        }

        if (ai != null)
        {
            ai.lane = target;
            ai.nextPathIndex = 0;
            ai.previousWaypointCurve = index;
            ai.currenPoint = points[index];
            ai.currentConnector = null;
            ai.nextConnectorInstance = null;
            ai.segDistance = 0f;
        }
        return true;
    }

    void EnterLane()
    {
        if (onLane || currentLane < 0 || currentLane >= lanes.Length) return;
        onLane = true;
        TSLaneInfo lane = lanes[currentLane];
        lane.totalOcupation += Share(lane);
    }

    void LeaveLane()
    {
        if (!onLane || currentLane < 0 || currentLane >= lanes.Length) return;
        onLane = false;
        TSLaneInfo lane = lanes[currentLane];
        lane.totalOcupation = Mathf.Max(0f, lane.totalOcupation - Share(lane));
    }

    /// <summary>
    /// The share of the lane one car takes: its length and 3 more, as the spawner counts it.
    /// </summary>
    float Share(TSLaneInfo lane)
    {
        return lane.totalDistance == 0 ? 0 : ((ai != null ? ai.carDepth : 0f) + 3f) / lane.totalDistance;
    }

    bool HeldByOther(TSPoints point)
    {
        return point.carwhoReserved != null && point.carwhoReserved != ai;
    }

    void Free(TSPoints point)
    {
        if (point.reservationID != myID) return;
        point.reservationID = 0;
        point.carwhoReserved = null;
    }

    TSPoints Point(TSConnectorOtherPoints other)
    {
        TSLaneInfo lane = lanes[other.lane];
        return other.connector == -1 ? lane.points[other.pointIndex] : lane.connectors[other.connector].points[other.pointIndex];
    }

    void SetTurnLights(bool left, bool right)
    {
        if (LeftTurnLights != null) LeftTurnLights.SetActive(left);
        if (RightTurnLights != null) RightTurnLights.SetActive(right);
    }
}
