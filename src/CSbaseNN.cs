/*
 * Drives a scripted cutscene as a series of numbered steps. Subclasses start things moving in
 * Script, and each finished action calls Progress; once enough calls arrive for the current step,
 * Progress passes that step's index to the overridden Act, which starts the next actions.
 * CutsceneMode switches between cutscene and normal play, and Refresh rewinds the counters and
 * every character's movement list so the script can run again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CSbaseNN : MonoBehaviour {
    public FlyingCamImproved cutsceneCam;
    public CamMovement[] camMoves;
    public CutsceneCharMovememnts[] movements;
    public int[] stepLength;

    public int step = 0, localstep = 0, camStep = 0;
    private bool isInit = false;

    #region Events
    /// <summary>
    /// Запускается после конца катсцены.
    /// </summary>
    public event Action EndCutScene;
    #endregion Events

    // Use this for initialization
    protected void Start () {
        // Guarded so that the early call from CutsceneMode and Unity's own Start call do not
        // initialise twice.
        if (isInit) {
            return;
        }
        isInit = true;
        cutsceneCam = FlyingCamImproved.I;
        for (int a = 0; a < camMoves.Length; a++) {
            camMoves[a].Init(cutsceneCam);
        }
    }
    public virtual void Script() {

    }
    public void Refresh() {
        for (int a = 0; a < movements.Length; a++) {
            movements[a].nextMovement = 0;
        }
        camStep = 0;
        step = 0;
        localstep = 0;
    }

    #region функции катсцен и руны затемнения
    /// <summary>
    /// Функция показывает/скрывает затемнение экрана.
    /// </summary>
    protected void Blackening(bool rly) {
        if (rly) {
          BlackColScr.Instance.Show(1.5f, null, false);
        }
        else {
          BlackColScr.Instance.Hide(0.5f, null, false);
        }
    }
    /// <summary>
    /// Фунция включает/выключает режим катсцены: интерфейс, управление и неуязвимость персонажей.
    /// </summary>
    protected void CutsceneMode(bool rly) {
        if (!isInit) {
            Start();
        }
        // The game UI stays hidden while rly is true; on exit, EndCutScene fires only after
        // control and vulnerability are restored.
        UIGamePanel.I.gameObject.SetActive(!rly);
        if (rly) {
            PlCtrl.I.SetAIControl();
            for (int a = 0; a < movements.Length; a++) {
                CharAbout runner = movements[a].runner;
                if (runner.LifeControl!=null) {
                    runner.LifeControl.isInvulnerable = true;
                }
            }
        }
        else {
            PlCtrl.I.SetUserControl();
            for (int a = 0; a < movements.Length; a++) {
                CharAbout runner = movements[a].runner;
                if (runner.LifeControl!=null) {
                    runner.LifeControl.isInvulnerable = false;
                }
            }
            if (EndCutScene != null) {
                EndCutScene();
            }
        }
    }
    #endregion функции катсцен и руны затемнения

    #region Quests progress
    protected void Progress() {
        // Once step passes the last entry, further calls do nothing. Example with stepLength {2,
        // 1}: two calls give Act(0), the third gives Act(1), and later calls are ignored.
        if (step >= stepLength.Length) {
            return;
        }
        localstep++;
        if (localstep>=stepLength[step]) {
            localstep = 0;
            step++;
            // step is advanced first, so Act receives the index of the step just completed.
            Act(step - 1);
        }
    }
    #endregion Quests progress
    #region Common actions
    /// <summary>
    /// Лернить тарнсофрм trans из позиции fromP в позицию toP
    /// </summary>
    /// <returns>The move.</returns>
    /// <param name="trans">Lerp transform.</param>
    /// <param name="fromP">From position.</param>
    /// <param name="toP">To position.</param>
    /// <param name="time">Время в секундах.</param>
    protected IEnumerator LerpMove(Transform trans, Transform fromP, Transform toP, float time, AnimationCurve curve = null) {
        if (curve == null) {
            curve = AnimationCurve.Linear(0f, 0f, 1f, 1f); 
        }
        float cTime = 0f;
        // Endpoint positions are read every frame, so moving fromP or toP bends the path; a time
        // of zero or less skips the loop and calls Progress at once.
        while (cTime < time) {
            trans.transform.position = Vector3.Lerp(fromP.position, toP.position, curve.Evaluate(cTime/time));
            yield return null;
            cTime += Time.deltaTime;
        }
        Progress();
    }
    #endregion Common actions
    public virtual void Act(int stepIndex) {

    }
}
