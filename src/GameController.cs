/*
 * Coordinates a level's shared pause flag, tutorial hand-over and saving. Pause pushes one state
 * to the time manager, audio and SetPause subscribers, and Awake resets the time scale, flag and
 * audio pause.
 * RESTART saves progress before reloading scene 2 behind a loading panel.
 */
using UnityEngine;
using System;

public class GameController : MonoBehaviour {

    public static Action<bool> SetPause;
    public static GameController Instance;
    public bool IsTutorial;
    public static bool Paused = false;

    public static void Pause(bool state) {
        // Repeated calls with the current state return early, so listeners fire only on an actual
        // change.
        if (Paused == state) return;
        Paused = state;
        TmngrScr.Pause(state);
        AudioController.Pause(state);
        if (SetPause != null) SetPause(state);
    }

    void Awake() {
        TmngrScr.SetScaleTime(1f);
    
        // Paused is static and outlives scene loads, so each newly loaded level resets it to
        // unpaused here.
        Instance = this;
        Paused = false;
        AudioController.Pause(false);
    }

    void Start() {

        if (StaticData.ChangeTutorialOnGame) {
            StaticData.TutorialCarColor.a = 1f;
            StaticData.ChangeTutorialOnGame = false;
            UserAnalytics.PushMessageSent("Переход со сцены tutorial на gamelevel завершен");
        } else {
            StaticData.TutorialCarColor.a = 0f;
            if (IsTutorial == false) Promo();
        }

    }

    public void Promo() {
        if (PromoSDK.I != null) {
        }
    }

    public void RESTART() {
        StaticData.SavePlayerData();
        GameObject panelLoadingGO =
            Instantiate(Resources.Load("UI/LoadingPanel", typeof(GameObject))) as GameObject;
        // Passing false keeps the panel's local layout instead of its world position.
        panelLoadingGO.transform.SetParent(GameMenu.Instance.CanvasRoot, false);

        var operation = SceneLoadAnalytics.SceneLoadAsync(2);
        var panelLoading = panelLoadingGO.GetComponent<UIPanelLoading>();
        panelLoading.StartLoading(operation, true, false);
    }

    void OnApplicationQuit() {
        StaticData.SavePlayerData();
    }
    
    
    
}
