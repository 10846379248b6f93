using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Leads the player through the tutorial level: the route's points are shown one at a time with
/// the arrow on the next one; reaching the door point and the parking point is reported, and the
/// final cutscene's end (or a skip) leaves the tutorial for the game level.
/// </summary>
public class TutorialMissionController : MonoBehaviour
{
    public static TutorialMissionController Instance;

    public event UnityAction eDoor;
    public event UnityAction ePart2;
    public event UnityAction ENDENDEND;
    public event UnityAction eSkipLevel;

    /// <summary>
    /// The route, in the order it is walked.
    /// </summary>
    [SerializeField]
    TutorChkPos[] points;
    /// <summary>
    /// Index of the point behind the door, and of the point where the parking part begins.
    /// </summary>
    [SerializeField]
    int doorPoint, part2Point;
    /// <summary>
    /// The hints of the parking fight, turned on when that part begins.
    /// </summary>
    [SerializeField]
    Tutor2ndPartGraphicsController part2Hints;
    /// <summary>
    /// The last cutscene; its end ends the tutorial.
    /// </summary>
    [SerializeField]
    CtSc_3 endScene;
    /// <summary>
    /// Scene index of the game level.
    /// </summary>
    [SerializeField]
    int gameScene = 2;

    int current = -1;
    bool leaving;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        if (endScene)
        {
            endScene.OnEnd += EndLevel;
            TutHandlerScr.I.OnEndPart2Tutorial += endScene.StartCS;
        }
        for (int i = 0; i < points.Length; i++)
        {
            points[i].SetInActive();
        }
        NextPoint();
    }

    /// <summary>
    /// Hides or shows the arrow (hidden during the cover fights).
    /// </summary>
    public void ActiveArrow(bool state)
    {
        if (state)
            CheckPointArrow.Instance.Active();
        else
            CheckPointArrow.Instance.InActive();
    }

    /// <summary>
    /// The skip button's action: the tutorial is left at once.
    /// </summary>
    public void SkipLevel()
    {
        if (eSkipLevel != null)
            eSkipLevel();
        LeaveTutorial();
    }

    private void NextPoint()
    {
        current++;
        if (current >= points.Length)
            return;

        points[current].OnReached += Reached;
        points[current].SetActive();
        CheckPointArrow.Instance.AddTarget(points[current].transform);
    }

    private void Reached()
    {
        TutorChkPos point = points[current];
        point.OnReached -= Reached;
        CheckPointArrow.Instance.Remove(point.transform);

        if (current == doorPoint && eDoor != null)
            eDoor();
        if (current == part2Point)
        {
            if (part2Hints)
                part2Hints.enabled = true;
            if (ePart2 != null)
                ePart2();
        }

        NextPoint();
    }

    private void EndLevel()
    {
        endScene.OnEnd -= EndLevel;
        if (ENDENDEND != null)
            ENDENDEND();
        LeaveTutorial();
    }

    /// <summary>
    /// The game level learns from ChangeTutorialOnGame that the player comes from the tutorial.
    /// </summary>
    private void LeaveTutorial()
    {
        if (leaving)
            return;
        leaving = true;
        StaticData.ChangeTutorialOnGame = true;
        StaticData.SavePlayerData();
        SceneLoadAnalytics.SceneLoadAsync(gameScene);
    }
}
