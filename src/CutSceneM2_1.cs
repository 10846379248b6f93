/*
 * Runs one cutscene with three characters and a car. Script sets up the flying camera and starts
 * the opening moves, and Act drives four later steps, each begun by the Progress calls of the
 * moves before it.
 */
using UnityEngine;

public class CutSceneM2_1 : CSbaseNN {
    [SerializeField]
    AnimationCurve tCarCur;
    [SerializeField]
    Transform tCar, tCP1, tCP2;

    public void MainStart(CharAbout Z, CharAbout Main, CharAbout Tommy, Transform carTommy) {
        gameObject.SetActive(true);

        // Slot order matters, because Script and Act address the characters only by index 0, 1 and
        // 2.
        movements[0].runner = Z;
        movements[1].runner = Main;
        movements[2].runner = Tommy;
        tCar = carTommy;

        Script();
    }

    public override void Script() {
        Refresh();
        CutsceneMode(true);
        Blackening(false);
        FreeLookCam.I.enabled = false;
        FlyingCamImproved.I.enabled = true;
        FlyingCamImproved.I.ChangeCamPos(0f,0f,-6f);
        FlyingCamImproved.I.ChangePivot(0f,1.5f,0f);
        FlyingCamImproved.I.ChangeClippingPlanes(0.030f, -1f);
        FlyingCamImproved.I.FlySpeed = 1f;

        PlCtrl.I.ControlWeapon.ChooseWeapon(WeaponsSubTypes.FISTS);

        movements[0].runner.gameObject.SetActive(true);
        movements[1].runner.gameObject.SetActive(true);
        movements[2].runner.gameObject.SetActive(true);

        camMoves[0].DoMovement();
        // This opening produces three Progress calls toward the count in stepLength[0]: two on
        // arrival and one when the dialog ends.
        movements[0].DoMovement(() => {
            movements[0].runner.AI.LookAtTarget(movements[2].runner.transform);
            Progress();
        });
        movements[1].DoMovement(() => {
            movements[1].runner.AI.LookAtTarget(movements[2].runner.transform);
            Progress();
        });
        movements[2].DoMovement();
        
        TimCtrlN.Instance.AddTimer(1f, () => {
            QuestMsgN.PlayDialog(1, 2, Progress);
            // Fear is set to 0.75 after a delay that depends on StaticData.RUL; case 0 sets it
            // back to 0.
            TimCtrlN.Instance.AddTimer(StaticData.RUL ? 3.98f : 3.901f, () => { // Фраза и испуг
                movements[2].runner.Anim.SetFloat("Fear", 0.75f);
            });
        });
    }

    public override void Act(int stepIndex) {
        switch (stepIndex) {
            case 0:
                movements[2].runner.Anim.SetFloat("Fear", 0f);
                movements[2].DoMovement(Progress);
                TimCtrlN.Instance.AddTimer(1.5f, () => {
                    movements[0].DoMovement(Progress);
                    movements[1].DoMovement(Progress);
                });
                break;
            case 1:
                // The car is snapped to tCP1 so that the coroutine in case 2 starts there; only
                // movements[2] reports Progress in this step.
                tCar.position = tCP1.position;
                tCar.rotation = tCP1.rotation;
                camMoves[1].DoMovement();
                movements[2].DoMovement(Progress);
                movements[0].DoMovement();
                movements[1].DoMovement();
                break;
            case 2:
                movements[2].runner.gameObject.SetActive(false);
                // LerpMove calls Progress when the car finishes its 1.5 s run, alongside the two
                // character arrivals.
                StartCoroutine(LerpMove(tCar, tCP1, tCP2, 1.5f, tCarCur));
                QuestMsgN.PlayDialog(1, 3);
                movements[0].DoMovement(Progress);
                movements[1].DoMovement(Progress);
                break;
            case 3:
                // Restores the normal camera and clipping, then leaves cutscene mode, which raises
                // EndCutScene.
                FlyingCamImproved.I.ChangeClippingPlanes(1f, -1f);
                FlyingCamImproved.I.enabled = false;
                FreeLookCam.I.enabled = true;
                CutsceneMode(false);
                Blackening(false);
                break;
        }
    }
}
