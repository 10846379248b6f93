/// <summary>
/// Marks a mission whose parts share the data T while they run (QuestTutorMainN.GlobalData).
/// </summary>
public interface ITaskProgress<T>
{
}
