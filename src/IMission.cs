/// <summary>
/// A story mission that a mission line creates from its info: InitMission hands it the info and
/// the line, OpenMission makes it available and CloseMission blocks it again.
/// </summary>
public interface IMission<T>
{
    void InitMission(T info, IControllerMission control);
    void OpenMission();
    void CloseMission();
}
