using System;
using UnityEngine;

/// <summary>
/// Shows the lines of a dialog one after another, each for its own time: in the small panel on
/// game time, or, for a macro dialog, in the large panel on real time (it goes on while the game
/// is paused). After the last line the panel hides and OnDialogWasShown is raised.
/// </summary>
public class DialogViewer : MonoBehaviour
{
    /// <summary>
    /// One subtitle line and how long it stays on screen, in seconds.
    /// </summary>
    public class RecordDialog
    {
        public string text;
        public float time;

        public RecordDialog(string text, float time)
        {
            this.text = text;
            this.time = time;
        }
    }

    public static DialogViewer I;

    public UIPanelMiniDialog MiniDialog;
    public UIPanelMacroDialog MacroDialog;

    /// <summary>
    /// While set (a message holds the whole game), the shown line keeps its remaining time.
    /// </summary>
    public bool DeepPaused;

    public event Action OnDialogWasShown;

    private string[] texts;
    private float[] times;
    private bool macro;
    private int current = -1;
    private float timeLeft;

    void Awake()
    {
        I = this;
    }

    void OnEnable()
    {
        if (MacroDialog)
            MacroDialog.SkipButton.Callback += OnClickSkip;
    }

    void OnDisable()
    {
        if (MacroDialog)
            MacroDialog.SkipButton.Callback -= OnClickSkip;
    }

    /// <summary>
    /// Replaces any dialog being shown; texts[i] is shown for times[i] seconds.
    /// </summary>
    public void ManualShow(string[] txts, float[] durations, bool isMacro)
    {
        HidePanels();
        texts = txts;
        times = durations;
        macro = isMacro;
        current = -1;
        timeLeft = 0f;
        NextLine();
    }

    /// <summary>
    /// Stops the dialog without reporting it as shown.
    /// </summary>
    public void Hide()
    {
        current = -1;
        HidePanels();
    }

    void Update()
    {
        if (current < 0 || DeepPaused)
            return;

        timeLeft -= macro ? Time.unscaledDeltaTime : Time.deltaTime;
        if (timeLeft <= 0f)
            NextLine();
    }

    /// <summary>
    /// The time a line overran is taken from the next one, so the lines keep to their total time.
    /// </summary>
    private void NextLine()
    {
        current++;
        if (current >= texts.Length)
        {
            current = -1;
            HidePanels();
            if (OnDialogWasShown != null)
                OnDialogWasShown();
            return;
        }

        timeLeft += times[current];
        if (macro)
        {
            if (MacroDialog)
                MacroDialog.Set(texts[current]);
        }
        else if (MiniDialog)
        {
            MiniDialog.Set(texts[current]);
        }
    }

    /// <summary>
    /// Releasing the large panel's skip button moves on to the next line.
    /// </summary>
    private void OnClickSkip(int id, bool state)
    {
        if (state || current < 0)
            return;

        timeLeft = 0f;
        NextLine();
    }

    private void HidePanels()
    {
        if (MiniDialog)
            MiniDialog.Active(false);
        if (MacroDialog)
            MacroDialog.Active(false);
    }
}
