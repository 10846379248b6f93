using UnityEngine;

/// <summary>
/// The traffic system's manager: holds the lanes with their points and connectors, and in Awake
/// measures what the cars need from them (distances, the points beside each point, the points
/// each connector point crosses). The traffic lights find it through Instance.
/// </summary>
public class TSmngrN : MonoBehaviour
{
    /// <summary>
    /// Points of two lanes this close are side by side; points of two connectors this close cross.
    /// </summary>
    const float ParallelDistance = 6f;
    const float CrossingDistance = 2f;

    public static TSmngrN Instance;

    public TSLaneInfo[] lanes = new TSLaneInfo[0];

    public int CountLanes { get { return lanes == null ? 0 : lanes.Length; } }

    void Awake()
    {
        Instance = this;

        for (int i = 0; i < CountLanes; i++)
        {
            TSLaneInfo lane = lanes[i];
            lane.totalDistance = Measure(lane.points);
            for (int c = 0; c < lane.connectors.Length; c++)
                lane.connectors[c].totalDistance = Measure(lane.connectors[c].points);
        }

        for (int i = 0; i < CountLanes; i++)
        {
            TSLaneInfo lane = lanes[i];
            for (int p = 0; p < lane.CountPoints; p++)
            {
                lane.points[p].leftParalelLaneIndex = Beside(lane.points[p].point, lane.laneLinkLeft);
                lane.points[p].rightParalelLaneIndex = Beside(lane.points[p].point, lane.laneLinkRight);
            }
            for (int c = 0; c < lane.connectors.Length; c++)
                FindCrossings(i, c);
        }
    }

    /// <summary>
    /// Sets each point's distance to the next one and returns the whole length.
    /// </summary>
    static float Measure(TSPoints[] points)
    {
        float total = 0f;
        for (int i = 0; i < points.Length; i++)
        {
            points[i].distanceToNextPoint = i + 1 < points.Length ? Vector3.Distance(points[i].point, points[i + 1].point) : 0f;
            total += points[i].distanceToNextPoint;
        }
        return total;
    }

    /// <summary>
    /// Index of the point of lane laneIndex nearest to pos within ParallelDistance, else -1.
    /// </summary>
    int Beside(Vector3 pos, int laneIndex)
    {
        if (laneIndex < 0 || laneIndex >= CountLanes) return -1;

        TSPoints[] points = lanes[laneIndex].points;
        int found = -1;
        float best = ParallelDistance * ParallelDistance;
        for (int i = 0; i < points.Length; i++)
        {
            float d = (points[i].point - pos).sqrMagnitude;
            if (d < best)
            {
                best = d;
                found = i;
            }
        }
        return found;
    }

    /// <summary>
    /// Lists, on every point of the connector, the points of other connectors and of lanes other
    /// than the two it joins that lie within CrossingDistance.
    /// </summary>
    void FindCrossings(int laneIndex, int connectorIndex)
    {
        TSLaneConnector connector = lanes[laneIndex].connectors[connectorIndex];
        float sqrCross = CrossingDistance * CrossingDistance;

        for (int p = 0; p < connector.points.Length; p++)
        {
            TSPoints own = connector.points[p];
            own.nearPoints.Clear();

            for (int l = 0; l < CountLanes; l++)
            {
                TSLaneInfo other = lanes[l];
                if (l != laneIndex && l != connector.nextLane)
                {
                    for (int q = 0; q < other.CountPoints; q++)
                        if ((other.points[q].point - own.point).sqrMagnitude < sqrCross)
                            own.nearPoints.Add(new TSConnectorOtherPoints { lane = l, connector = -1, pointIndex = q });
                }

                for (int c = 0; c < other.connectors.Length; c++)
                {
                    if (l == laneIndex && c == connectorIndex) continue;
                    TSPoints[] points = other.connectors[c].points;
                    for (int q = 0; q < points.Length; q++)
                        if ((points[q].point - own.point).sqrMagnitude < sqrCross)
                            own.nearPoints.Add(new TSConnectorOtherPoints { lane = l, connector = c, pointIndex = q });
                }
            }
        }
    }
}
