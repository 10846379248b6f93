/// <summary>
/// State of a story mission (MissionInfo.State): created (Init), open to start, blocked while
/// another runs, then started, stopped, completed or failed.
/// </summary>
public enum MissionState
{
    Init,
    Open,
    Block,
    Ready,
    Start,
    Stop,
    Complite,
    Failed
}
