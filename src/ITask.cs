/// <summary>
/// One part of a story mission: TaskStart runs it for its mission, TaskBreak stops it when the
/// player is about to respawn, TaskRelease removes it once the mission moves on.
/// </summary>
public interface ITask<T>
{
    void TaskStart(T task);
    void TaskBreak();
    void TaskRelease();
}
