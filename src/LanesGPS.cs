using System;
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

#region полезные структы

[Serializable]
public class TSConnectorOtherPoints
{
    /// <summary>
    /// The short XML names make up the stored format; renaming them breaks existing data.
    /// </summary>
    [XmlElement("a1")]
    public int lane = -1;
    [XmlElement("a2")]
    public int connector = -1;
    [XmlElement("a3")]
    public int pointIndex = -1;
}

[Serializable]
public class TSLaneConnector
{
    public enum Direction
    {
        Left,Right,Straight
    }
    [XmlElement("a30")]
    public Vector3 conectorA = Vector3.zero;
    [XmlElement("a31")]
    public Vector3 conectorB = Vector3.zero;

    [XmlArray("a32"), XmlArrayItem("a33")]
    public List<Vector3> middlePoints = new List<Vector3>();

    [SerializeField, XmlArray("a34"), XmlArrayItem("a35")]
    public TSPoints[] points;



    [XmlElement("a36")]
    public int nextLane;
    [XmlElement("a37")]
    public int previousLane;

    [XmlElement("a38")]
    public bool forcedStop = false;
    [XmlElement("a39")]
    public bool isReserved = false;
    [XmlElement("a40")]
    public bool isRequested = false;

    [XmlArray("a41"), XmlArrayItem("a42")]
    public List<int> reservedByID = new List<int>();

    [XmlElement("a43")]
    public int priority = 1;
    [XmlElement("a44")]
    public Direction direction = Direction.Straight;
    [XmlElement("a45")]
    public float totalDistance;
    /// <summary>
    /// The enum is stored by its name in the XML.
    /// </summary>
    [XmlElement("a47")]
    public TSLaneInfo.VehicleType vehicleType = TSLaneInfo.VehicleType.Pedestrians;
    //вес рандомный для навигации ии, задается пользователем, что бы приоритеты чуть менять был тип не септ.ток
    [XmlElement("a46")]
    public float randomWeight;
    //если на соединение не нужно запрашивать физ столкновения эта напрвление занято светофором
    [XmlElement("a48")]
    public bool connectorReservedByTrafficLight;
    /// <summary>
    /// -1 is the default value for this field.
    /// </summary>
    [XmlElement("a49")]
    public float remainingGreenLightTime=-1;
}
#endregion
