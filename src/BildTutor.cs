/*
 * Runs a step-by-step tutorial on a building panel. When the home door's Enter event fires, it
 * asks the shared house panel to open, and the tutorial starts only when the player applies that
 * panel. Starting collects every Button under BuildingPanelUI into LockedObjects. Each step then
 * highlights one element, registers NextStep as that element's callback and disables every locked
 * button except the element's own. NextStep unhooks and dims the current element, advances the
 * index and either shows the next step or ends. Ending marks the tutorial complete, detaches from
 * the door and re-enables all locked buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BildTutor : MonoBehaviour, ITutorialScheme {
    [Header("Tutorial steps:")] public TutorialStep[] StepsForTutorial;
    [HideInInspector] public List<Button> LockedObjects;

    [Header("Objects:")] public MapInteractiveObject HomeDoor;

    public GameObject BuildingPanelUI;
    public HintPan PanelForHints;

    private int current;
    private bool isRussian;
    private bool isTutorialCompleted;

    private void Start()
    {
        InitTutorial();
    }

    public void InitTutorial()
    {
        isRussian = StaticData.RUL;

        if (HomeDoor)
            HomeDoor.Enter += AddEvents;
    }

    /// <summary>
    /// Reads StepsForTutorial[current] before advancing, so a step must be active; SetCurrentStep
    /// makes this the highlighted element's callback.
    /// </summary>
    public void NextStep()
    {
        StepsForTutorial[current].HighlightedElement.SetForeground(false,
            AnimationsInCanvas.TypeAnimation.SwipeImage);
        StepsForTutorial[current].HighlightedElement.RemoveCallback(NextStep);
        current++;
        if (current >= StepsForTutorial.Length)
            EndTutorial();
        else
            SetCurrentStep();
    }

    private void SetCurrentStep()
    {
        StepsForTutorial[current].HighlightedElement.SetCallback(NextStep);
        StepsForTutorial[current].HighlightedElement.SetForeground(true,
            StepsForTutorial[current].ElementAnimationType);
        LockButtons(StepsForTutorial[current].HighlightedElement.SelfButton, false);

        if (PanelForHints)
        {
        }
    }

    /// <summary>
    /// With unlockAll, every non-null button is enabled. Otherwise only the button equal to
    /// unlockedButton stays enabled, and a null unlockedButton disables them all. Destroyed entries
    /// are skipped.
    /// </summary>
    private void LockButtons(Button unlockedButton, bool unlockAll = false)
    {
        if (LockedObjects.Count > 0)
            foreach (var lb in LockedObjects)
                if (lb)
                {
                    bool enable;
                    if (unlockAll) enable = true;
                    else
                        enable = unlockedButton ? lb.Equals(unlockedButton) : false;

                    lb.enabled = enable;
                }
    }

    private void AddEvents()
    {
        if (GoToHousePanN.Instance)
        {
            GoToHousePanN.Instance.OpenPanel(HomeDoor.Type, HomeDoor.ID);
            GoToHousePanN.Instance.ApplyHousePanelEvent += StartTutorial;
            GoToHousePanN.Instance.CancelHousePanelEvent += DeleteEvents;
        }
    }

    private void DeleteEvents()
    {
        if (GoToHousePanN.Instance)
        {
            GoToHousePanN.Instance.ApplyHousePanelEvent -= StartTutorial;
            GoToHousePanN.Instance.CancelHousePanelEvent -= DeleteEvents;
        }
    }

    /// <summary>
    /// Detaches from both house panel events first, so one door entry leads to at most one start; a
    /// completed tutorial does nothing more.
    /// </summary>
    public void StartTutorial()
    {
        DeleteEvents();
        if (!isTutorialCompleted)
        {
            if (BuildingPanelUI)
            {
                LockedObjects = new List<Button>();
                var btns = BuildingPanelUI.GetComponentsInChildren<Button>();
                for (var i = 0; i < btns.Length; i++)
                    LockedObjects.Add(btns[i]);
            }

            current = 0;
            SetCurrentStep();
        }
    }

    public void EndTutorial()
    {
        isTutorialCompleted = true;

        if (HomeDoor)
            HomeDoor.Enter -= AddEvents;
        LockButtons(null, true);
    }
}
