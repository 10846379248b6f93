/// <summary>
/// Holds the data for one task, which TaskiInfoViewN displays as a row.
/// </summary>
public class TasksModel
{
    public int ID;
    public string Description;
    public int Type;
    public int Reward;
    public bool isComplete;
    public int duration;
}
