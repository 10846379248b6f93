/// <summary>
/// Stages of AboutPanN's message panel, in the order it passes them.
/// </summary>
public enum PanelState
{
    WAIT,
    MOVE_APPEREANCE,
    WIDENING,
    VIEWED,
    SQUEEZE,
    MOVE_HIDING
}
