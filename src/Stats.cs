/// <summary>
/// One characteristic of an item as the shop shows it: its caption and its value from 0 to 1
/// against the best in the category.
/// </summary>
public class Stats
{
    public string Name;
    public float Value;
}
