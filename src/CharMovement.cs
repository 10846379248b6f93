/*
 * Serializable record of one character leg: start point, end point and movement type.
 */
using System;
using UnityEngine;

[Serializable]
public class CharMovement {
    public Transform start, end;
    public MovementType movementType = MovementType.Walk;
}
