/*
 * When the scene starts, sets this walker's movement type to walking through the inherited AI.
 */
using UnityEngine;

public class npcTestTrash : WlkrMainCtrl {

    public Transform Old;
    public Transform New;

    [ContextMenu("Check")]
    public void Check() {

    }
    // Use this for initialization
    private void Start () {

        AI.Character.MoveControl.Info.TypeMove = MovementType.Walk;
    }
}
