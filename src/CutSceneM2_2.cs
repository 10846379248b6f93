using UnityEngine;

/// <summary>
/// Mission 2's second scene: Tommy's car stands where the chase ended, Tommy gets out and flees
/// into the building, the player runs after him, and control returns for the shootout.
/// Runners: 0 Tommy, 1 the player. stepLength {3, 1}: Tommy's run, the player's run and the
/// line close step 0; the player's second run closes step 1.
/// </summary>
public class CutSceneM2_2 : CSbaseNN {
    [SerializeField]
    Transform tCar, tCP;

    public void MainStart(CharAbout Tommy, CharAbout Main, Transform carTommy) {
        gameObject.SetActive(true);

        movements[0].runner = Tommy;
        movements[1].runner = Main;
        tCar = carTommy;

        Script();
    }

    public override void Script() {
        Refresh();
        CutsceneMode(true);
        Blackening(false);
        FreeLookCam.I.enabled = false;
        FlyingCamImproved.I.enabled = true;

        tCar.position = tCP.position;
        tCar.rotation = tCP.rotation;

        movements[0].runner.gameObject.SetActive(true);

        camMoves[0].DoMovement();
        movements[0].DoMovement(Progress);
        movements[1].DoMovement(Progress);
        QuestMsgN.PlayDialog(1, 5, Progress);
    }

    public override void Act(int stepIndex) {
        switch (stepIndex) {
            case 0:
                // Tommy is inside; he is shown again in the scene after the shootout.
                movements[0].runner.gameObject.SetActive(false);
                camMoves[1].DoMovement();
                movements[1].DoMovement(Progress);
                break;
            case 1:
                FlyingCamImproved.I.enabled = false;
                FreeLookCam.I.enabled = true;
                CutsceneMode(false);
                Blackening(false);
                break;
        }
    }
}
