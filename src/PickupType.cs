/// <summary>
/// What a bonus pickup (BonusPickup.NewPickedN) does when the player takes it.
/// </summary>
public enum PickupType
{
    Health,
    Armor,
    Antipolice
}
