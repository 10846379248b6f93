/*
 * Fades a full-screen Image in, out, or in and then out, with one coroutine running at a time.
 * Each public call goes through PlayState, which records a state code in stN and a callback, then
 * either starts a fade coroutine or, for a non-positive time, goes straight to Default. Both a
 * finished fade and a forced stop end in Default, which sets the Image's visibility from stN,
 * clears stN and runs the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BlackColScr : MonoBehaviour
{
    #region Static
    static public BlackColScr Instance;
    #endregion Static

    #region PrivateField
    private Action CallBack;
    private Color defColor;
    float _timerN;
    Coroutine current;
    /// <summary>
    /// 0 is idle, 1 a screen that should stay shown and 2 one that should end hidden; PlayState
    /// ignores new requests while this is not 0 unless they are forced.
    /// </summary>
    int stN;
    #endregion PrivateField

    #region Field
    public Image Image;
    #endregion Field

    #region Corountine
    IEnumerator SetBlackScreen()
    {
        OnBegin();
        Image.enabled = true;
        Color alpha = defColor;
        alpha.a = 0;
        Image.color = alpha;
        Image.enabled = true;
        // Alpha grows by step times TmngrScr.TimeDeltaTime each frame; with a time of 0.5 the step
        // is 2, so alpha reaches 1 once those deltas add up to 0.5.
        float step = 1.0f / _timerN;
        while (alpha.a < 1)
        {
            alpha.a += step * TmngrScr.TimeDeltaTime;
            Image.color = alpha;
            yield return endOfFrame;
        }
        Default();
    }
    IEnumerator UnSetBlackScreen()
    {
        OnBegin();
        Image.enabled = true;
        Color alpha = defColor;
        Image.color = alpha;
        float step = 1.0f / _timerN;
        while (alpha.a > 0)
        {
            alpha.a -= step * TmngrScr.TimeDeltaTime;
            Image.color = alpha;
            yield return endOfFrame;
        }
        Default();
    }
    IEnumerator ShowAndHideBlackScreen()
    {
        OnBegin();
        Color alpha = defColor;
        alpha.a = 0;
        Image.color = alpha;
        Image.enabled = true;
        float partTime = _timerN * 0.5f;
        float step = 1.0f / partTime;
        while (alpha.a < 1)
        {
            alpha.a += step * TmngrScr.TimeDeltaTime;
            Image.color = alpha;
            yield return endOfFrame;
        }
        alpha.a = 1;
        Image.color = alpha;
        // Switching to state 2 at full black makes Default disable the Image at the end instead of
        // keeping it shown.
        stN = 2;
        while (alpha.a > 0)
        {
            alpha.a -= step * TmngrScr.TimeDeltaTime;
            Image.color = alpha;
            yield return endOfFrame;
        }
        Default();
    }
    #endregion Corountine

    private YieldInstruction endOfFrame = new WaitForEndOfFrame();

    #region MonoBehaviour
    private void Awake()
    {
        Instance = this;
        defColor = Image.color;
        Image.enabled = false;
    }
    #endregion MonoBehaviour

    #region Help
    void OnBegin()
    {
    }
    void OnEnd()
    {
        if(DestroyedVechN.I != null)
            DestroyedVechN.I.Clear();
    }
    /// <summary>
    /// Stops the running coroutine if there is one and keeps the Image enabled at defColor only for
    /// state 1. It returns to idle before the callback runs, so the callback can start a new fade.
    /// </summary>
    void Default()
    {
        if (current != null)
            StopCoroutine(current);
        Image.enabled = stN == 1 ? true : false;
        if (stN == 1)
           Image.color = defColor;
        stN = 0;
        OnEnd();
        if (CallBack != null)
        {
            CallBack();
        }
    }

    void PlayState(int newState, float time, bool force, IEnumerator cor, Action act)
    {
        // A forced request first finishes the running one, including its callback, so the previous
        // caller is still told that it ended.
        if (force && stN != 0)
        {
            Default();
        }
        if (stN == 0)
        {
            CallBack = act;
            stN = newState;
            // A time of 0 or less, the default for Show and Hide, skips the coroutine and applies
            // the end state at once.
            if (time > 0)
            {
                _timerN = time;
                current = StartCoroutine(cor);
            }
            else
                Default();
        }
    }
    #endregion Help

    #region Public
    public void Show(float time = -1, Action action = null, bool forceOffLast = false)
    {
        PlayState(1, time, forceOffLast, SetBlackScreen(), action);
    }
    public void Hide(float time = -1, Action action = null, bool forceOffLast = false)
    {
        PlayState(2, time, forceOffLast, UnSetBlackScreen(), action);
    }
    public void ShowAndHide(float time, Action action = null, bool forceOffLast = false)
    {
        PlayState(1, time, forceOffLast, ShowAndHideBlackScreen(), action);
    }
    #endregion
}
