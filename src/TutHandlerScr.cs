using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The tutorial's lessons in order: turn the camera, walk, then the cover fight (pick a target,
/// move between covers, shoot), then the parking fight of part 2. Each lesson shows its hint and
/// raises its event when done. While disabled (the cutscenes turn it off) nothing is counted.
/// </summary>
public class TutHandlerScr : MonoBehaviour
{
    public static TutHandlerScr I;

    public event UnityAction OnLooktutorialStart;
    public event UnityAction OnLooktutorialComplete;
    public event UnityAction OnMovetutorialComplete;
    public event UnityAction OnCombatTutorial;
    public event UnityAction OnTargetTutComplete;
    public event UnityAction OnMoveTutComplete;
    public event UnityAction OnEventFirstMoveInCoverSystem;
    public event UnityAction OnEndPart2Tutorial;

    /// <summary>
    /// Set while the shoot hint is up, from the chosen target until the first kill; the cover
    /// fight clears it when the player settles behind a cover.
    /// </summary>
    public bool shooting;

    [SerializeField]
    GameObject lookHint, moveHint, targetHint, shootHint;
    /// <summary>
    /// Degrees of camera turn that finish the look lesson.
    /// </summary>
    [SerializeField]
    float lookAngle = 90f;
    /// <summary>
    /// Distance walked that finishes the walk lesson.
    /// </summary>
    [SerializeField]
    float moveDistance = 3f;
    /// <summary>
    /// Part 2's cover fight on the parking.
    /// </summary>
    [SerializeField]
    CoverSysScr parkingCover;

    enum Step { Look, Move, Cover, Done }
    Step step = Step.Look;
    bool lookStarted, fresh;
    float lastYaw, turned;
    Vector3 lastPos;
    float walked;
    int coverArrivals;

    void Awake()
    {
        I = this;
        ShowHint(null);
    }

    void Start()
    {
        if (TutorialCoverSystem.I != null)
            TutorialCoverSystem.I.OnCombatStart += CombatStart;
        if (parkingCover)
        {
            parkingCover.ReachTargetCover += ReachCover;
            parkingCover.OnCombatEnd += EndPart2;
        }
    }

    void OnEnable()
    {
        fresh = true;
        if (step == Step.Look)
            ShowHint(lookHint);
        else if (step == Step.Move)
            ShowHint(moveHint);
    }

    void OnDisable()
    {
        if (step == Step.Look || step == Step.Move)
            ShowHint(null);
    }

    void Update()
    {
        if (fresh)
        {
            // Counting starts afresh from where the camera and the player are on the first frame
            // after enabling, when every listener has subscribed.
            fresh = false;
            lastYaw = FreeLookCam.I.transform.eulerAngles.y;
            lastPos = PlScrN.Info.TF.position;
            if (step == Step.Look && !lookStarted)
            {
                lookStarted = true;
                if (OnLooktutorialStart != null)
                    OnLooktutorialStart();
            }
            return;
        }

        if (step == Step.Look)
        {
            float yaw = FreeLookCam.I.transform.eulerAngles.y;
            turned += Mathf.Abs(Mathf.DeltaAngle(lastYaw, yaw));
            lastYaw = yaw;
            if (turned >= lookAngle)
            {
                step = Step.Move;
                ShowHint(moveHint);
                if (OnLooktutorialComplete != null)
                    OnLooktutorialComplete();
            }
        }
        else if (step == Step.Move)
        {
            Vector3 pos = PlScrN.Info.TF.position;
            Vector3 delta = pos - lastPos;
            delta.y = 0f;
            walked += delta.magnitude;
            lastPos = pos;
            if (walked >= moveDistance)
            {
                step = Step.Cover;
                ShowHint(null);
                if (OnMovetutorialComplete != null)
                    OnMovetutorialComplete();
            }
        }
        else if (step == Step.Cover && shootHint)
        {
            shootHint.SetActive(shooting);
        }
    }

    /// <summary>
    /// The cover fight has begun: the player is asked to pick a target.
    /// </summary>
    private void CombatStart()
    {
        TutorialCoverSystem.I.OnCombatStart -= CombatStart;
        step = Step.Cover;
        ShowHint(targetHint);
        if (OnCombatTutorial != null)
            OnCombatTutorial();
    }

    public void TargetTutComplete()
    {
        ShowHint(null);
        shooting = true;
        if (OnTargetTutComplete != null)
            OnTargetTutComplete();
    }

    public void MoveTutComplete()
    {
        if (OnMoveTutComplete != null)
            OnMoveTutComplete();
    }

    public void ShootTutComplete()
    {
        shooting = false;
        step = Step.Done;
        ShowHint(null);
    }

    /// <summary>
    /// The first arrival is the run into the first cover; the second is the first move between
    /// covers.
    /// </summary>
    private void ReachCover()
    {
        coverArrivals++;
        if (coverArrivals == 2 && OnEventFirstMoveInCoverSystem != null)
            OnEventFirstMoveInCoverSystem();
    }

    private void EndPart2()
    {
        parkingCover.ReachTargetCover -= ReachCover;
        parkingCover.OnCombatEnd -= EndPart2;
        if (OnEndPart2Tutorial != null)
            OnEndPart2Tutorial();
    }

    /// <summary>
    /// Shows the given hint alone (none for null).
    /// </summary>
    private void ShowHint(GameObject hint)
    {
        if (lookHint) lookHint.SetActive(hint == lookHint);
        if (moveHint) moveHint.SetActive(hint == moveHint);
        if (targetHint) targetHint.SetActive(hint == targetHint);
        if (shootHint) shootHint.SetActive(hint == shootHint);
    }
}
