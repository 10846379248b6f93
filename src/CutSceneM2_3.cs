using UnityEngine;

/// <summary>
/// Mission 2's third scene, after the shootout: Zed and the player walk up to Tommy and make him
/// talk, Zed shoots him, and the two talk about the man Tommy named before control returns.
/// Runners: 0 Tommy, 1 Zed, 2 the player. stepLength {4, 1, 1, 1, 1}: Tommy's, Zed's and the
/// player's places and the questioning close step 0; each later line closes one step.
/// </summary>
public class CutSceneM2_3 : CSbaseNN {

    public void MainStart(CharAbout Tommy, CharAbout Z, CharAbout Main) {
        gameObject.SetActive(true);

        movements[0].runner = Tommy;
        movements[1].runner = Z;
        movements[2].runner = Main;

        Script();
    }

    public override void Script() {
        Refresh();
        CutsceneMode(true);
        Blackening(false);
        FreeLookCam.I.enabled = false;
        FlyingCamImproved.I.enabled = true;

        movements[0].runner.gameObject.SetActive(true);
        movements[1].runner.gameObject.SetActive(true);

        camMoves[0].DoMovement();
        movements[0].DoMovement(Progress);
        movements[1].DoMovement(() => {
            movements[1].runner.AI.LookAtTarget(movements[0].runner.transform);
            Progress();
        });
        movements[2].DoMovement(() => {
            movements[2].runner.AI.LookAtTarget(movements[0].runner.transform);
            Progress();
        });
        QuestMsgN.PlayDialog(1, 6, Progress);
    }

    public override void Act(int stepIndex) {
        switch (stepIndex) {
            case 0:
                QuestMsgN.PlayDialog(1, 7, Progress);
                break;
            case 1:
                // Zed's count ends with the shot.
                movements[0].runner.Anim.SetTrigger("FallGround");
                movements[0].runner.RB.isKinematic = true;
                camMoves[1].DoMovement();
                QuestMsgN.PlayDialog(1, 8, Progress);
                break;
            case 2:
                QuestMsgN.PlayDialog(1, 9, Progress);
                break;
            case 3:
                QuestMsgN.PlayDialog(1, 10, Progress);
                break;
            case 4:
                FlyingCamImproved.I.enabled = false;
                FreeLookCam.I.enabled = true;
                CutsceneMode(false);
                Blackening(false);
                break;
        }
    }
}
