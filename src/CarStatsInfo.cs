/*
 * Car stat record holding health, speed and control, with ID and Type both defaulting to
 * int.MinValue.
 */
using System;
using UnityEngine;

public class CarStatsInfo : IdentifierClass
{
    public float MaxHealth = 500f; // максимальное здоровье
    public float MaxSpeed = 100f; // максимальная скорость
    public float MaxControl = 1f; // максимальный контроль

    public CarStatsInfo(float health, float speed, float control, int id = int.MinValue)
    {
        ID = id;
        Type = int.MinValue;
        MaxHealth = health;
        MaxSpeed = speed;
        MaxControl = control;
    }

    /// <summary>
    /// These defaults differ from the field initializers: health 100 and control 0.5.
    /// </summary>
    public CarStatsInfo()
    {
        ID = int.MinValue;
        Type = int.MinValue;
        MaxHealth = 100f;
        MaxSpeed = 100f;
        MaxControl = 0.5f;
    }
}
