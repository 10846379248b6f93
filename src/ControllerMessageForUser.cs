/*
 * Shows a blocking message panel and puts the game into a deep pause. A message, a loss of
 * application focus or an ad being shown pauses the game, audio, timers and dialogs. The `focus`
 * flag makes sure this happens only once. When the panel button is released, everything is
 * resumed, and the game's earlier pause state is restored. When focus returns, the screen is
 * forced back to landscape-left.
 */
using Advertising;
using UnityEngine;

public class ControllerMessageForUser : MonoBehaviour 
{
    #region INSPECTOR_PUBLIC_SERIALIZABLE

    public UImsgFUserN UIMessagePanel;

    #endregion

    public static ControllerMessageForUser I;

    public string[] RusEng_AppPause;

    /// <summary>
    /// Pause state saved before the deep pause, so closing the panel does not unpause a game that
    /// was already paused.
    /// </summary>
    private bool isLastPaused;
    /// <summary>
    /// True while a deep pause is active; cleared only by the panel button.
    /// </summary>
    private bool focus;

    public void ManualFocus(bool status)
    {
        OnApplicationFocus(status);
    }

    public void SetMessage(string msg, TypeMessageForUser type = TypeMessageForUser.Message)
    {
        if (!focus)
        {
            focus = true;
            DeepPause();
        }

        UIMessagePanel.SetParameters(msg, type);
    }

    private void DeepPause()
    {
        isLastPaused = GameController.Paused;
        GameController.Pause(true);

        AudioController.DeepPause(true);

        TimCtrlN.Instance.DeepPauseTimers(true);

        DialogViewer.I.DeepPaused = true;
    }

    private void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            // The focus flag stops repeated focus loss, or one while a message is up, from pausing
            // twice and overwriting the saved pause state with true.
            if (!focus)
            {
                focus = true;
                DeepPause();
            }
            // RusEng_AppPause needs at least two entries: index 0 is used when StaticData.RUL is
            // true, and index 1 otherwise.
            UIMessagePanel.SetParameters(StaticData.RUL ? RusEng_AppPause[0] : RusEng_AppPause[1], TypeMessageForUser.Message);
        }

        if (focusStatus && Screen.orientation != ScreenOrientation.LandscapeLeft)
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }
    }

    private void Awake()
    {
        I = this;
    }

    private void OnShowAd(AdType ad)
    {
        // Showing an ad is handled the same as losing focus, so it pauses and shows the pause
        // message.
        ManualFocus(false);
    }

    private void OnEnable()
    {
        AdCernel.AdShow += OnShowAd;
    }

    private void OnDisable()
    {
        AdCernel.AdShow -= OnShowAd;
    }

    private void Start()
    {
        UIMessagePanel.Button.Callback += OnClickButton;
    }

    private void OnClickButton(int id, bool status)
    {
        // Only the button event with status false closes the panel.
        if (status)
            return;

        UIMessagePanel.Active(false);

        AudioController.DeepPause(false);

        TimCtrlN.Instance.DeepPauseTimers(false);

        GameController.Pause(isLastPaused);

        DialogViewer.I.DeepPaused = false;

        // Clearing the flag lets the next message or focus loss deep-pause again.
        focus = false;
    }
}
