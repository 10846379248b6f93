/*
 * Serializable path data, an array plus a separate Count, held by a component.
 */
using System;
using UnityEngine;

[Serializable]
public class WayPointsPathData
{
    public WayPointsData[] Path;
    public int Count;
}

public class WayPointsPathInfo : MonoBehaviour
{
    public WayPointsPathData DataPath;
}
