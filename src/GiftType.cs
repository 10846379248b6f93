/// <summary>
/// What a bonus of the bonuses panel gives; UIBonusesPanel picks its picture by it.
/// </summary>
public enum GiftType
{
    Money,
    Health,
    Armor
}
