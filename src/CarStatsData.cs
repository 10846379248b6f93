/*
 * Reports a car's health, speed and control as fractions of the MaxStats record.
 */
using UnityEngine;

public class CarStatsData : TemplateData<CarStatsInfo>
{
    /// <summary>
    /// Names are read by index 0 to 2, so this must be set before ViewStats runs.
    /// </summary>
    public static string[] StatsName;

    public CarStatsData(int id, CarStatsInfo maxStats, params CarStatsInfo[] items)
    {
        Init(id, maxStats, items);
    }

    public override Stats[] ViewStats(CarStatsInfo typeWI)
    {
        // Health 250 against a max of 500 gives 0.5; a max of zero or less gives 0.
        return new Stats[]
        {
            new Stats(){Name = StatsName[0], Value = MaxStats.MaxHealth > 0f? typeWI.MaxHealth/MaxStats.MaxHealth:0f},
            new Stats(){Name = StatsName[1], Value = MaxStats.MaxSpeed > 0f? typeWI.MaxSpeed/MaxStats.MaxSpeed:0f},
            new Stats(){Name = StatsName[2], Value = MaxStats.MaxControl > 0f? typeWI.MaxControl/MaxStats.MaxControl:0f},
        };
    }
}
