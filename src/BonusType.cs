/// <summary>
/// How a bonus of the bonuses panel is shown: InMoment gives an amount at once (its number is
/// shown), ByTime shows no number.
/// </summary>
public enum BonusType
{
    InMoment,
    ByTime
}
