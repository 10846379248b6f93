/*
 * Keeps a giver character near its start point. Each frame it measures the squared distance from
 * startPos to the character, sends the walker back when it strays too far, and stops it on
 * arrival, turned to face target. The moveToPos flag makes each command fire once per trip.
 */
using UnityEngine;

public class AI_Givers : MonoBehaviour
{
    public Transform startPos;
    public Transform target;

    private CharAbout character;
    private Transform giverPos;
    private CharacterInfo sd;
    private WlkrMainCtrl walker;

    private float dist;

    private bool moveToPos;


    private void Awake()
    {
        character = GetComponent<CharAbout>();
        walker = GetComponent<WlkrMainCtrl>();

        giverPos = character.TF;

        moveToPos = false;
    }

    private void Update()
    {
        float x1 = startPos.position.x, y1 = startPos.position.y, z1 = startPos.position.z;
        float x2 = giverPos.position.x, y2 = giverPos.position.y,z2 = giverPos.position.z;

        // This is the squared distance, so the thresholds below are squared too: a giver 2 units
        // away gives 4, which is above 2.5, so walking starts.
        dist = ((x2 - x1) * (x2 - x1)) + ((y2 - y1) * (y2 - y1)) + ((z2 - z1) * (z2 - z1));

        if (dist > 2.5f && !moveToPos)
        {
            moveToPos = true;
            GoPos();
        }

        // The stop threshold of 1.6 sits below the start threshold of 2.5, so the giver does not
        // flip between walking and stopping at a single boundary.
        if (dist < 1.6f && moveToPos)
        {
            moveToPos = false;
            Stop();
        }
    }

    private void GoPos()
    {
        walker.AI.AITypeTarget = ImprovedAICharacterControl.TypeAITarget.Static;
        walker.AI.SetTarget(startPos);
        walker.IgnoreWalking = true;
        walker.AI.autoStopDisable = true;
        walker.AI.TypeMove = MovementType.Walk;
        walker.AI.Move();
    }

    private void Stop()
    {
        walker.AI.TypeMove = MovementType.Idle;
        walker.AI.Stop();
        Vector3 lookPos = new Vector3(target.position.x, character.TF.position.y, target.position.z);
        character.TF.LookAt(lookPos);
    }
}
