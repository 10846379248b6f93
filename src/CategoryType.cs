/// <summary>
/// Shop categories that a tab panel (TbPanN) shows.
/// </summary>
public enum CategoryType
{
    WEAPONS,
    CLOTHES,
    CARS,
}
