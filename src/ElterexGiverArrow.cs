/*
 * Points the checkpoint arrow at a ready quest giver whenever the player has no mission, and
 * removes the arrow once a mission is taken. A coroutine polls QuestKosiliCtrl every frame. The
 * arrowCreated and arrowEnabled flags make sure a target is added once and removed once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using OSM;

public class ElterexGiverArrow : MonoBehaviour
{
    public GameObject[] giversObj = new GameObject[2];
    public Transform[] giversTF = new Transform[2];
    OSM.OSMQuestGiver[] giversData = new OSMQuestGiver[2];

    public bool arrowCreated;
    public bool arrowEnabled;

    Transform targetGiverTF;

    /// <summary>
    /// Both giversObj entries must be assigned and must carry OSMQuestGiver components.
    /// </summary>
    void Start ()
    {
        giversData[0] = giversObj[0].GetComponent<OSMQuestGiver>();
        giversData[1] = giversObj[1].GetComponent<OSMQuestGiver>();

        giversTF[0] = giversObj[0].GetComponent<Transform>();
        giversTF[1] = giversObj[1].GetComponent<Transform>();

        StartCoroutine(UpdCor());
    }

    IEnumerator UpdCor()
    {
        for (; ; )
        {
            yield return null;

            if (QuestKosiliCtrl.I.haveMission)
                TryOffArrow();
            else if (!QuestKosiliCtrl.I.haveMission)
                TryCreateArrow();
        }
    }

    void TryCreateArrow()
    {
        if (arrowCreated || arrowEnabled)
            return;

        // Giver 0 takes priority. Giver 1 is chosen only when giver 0 is not Ready, and if neither
        // is Ready the check repeats on the next frame.
        if(giversData[0].Info.State == OSMQuestGiverState.Ready)
        {
            targetGiverTF = giversTF[0];
            CheckPointArrow.Instance.AddTarget(targetGiverTF);
            arrowCreated = true;
            arrowEnabled = true;
            return;
        }

        if (giversData[1].Info.State == OSMQuestGiverState.Ready)
        {
            targetGiverTF = giversTF[1];
            CheckPointArrow.Instance.AddTarget(targetGiverTF);
            arrowCreated = true;
            arrowEnabled = true;
            return;
        }
    }

    void TryOffArrow()
    {
        if (!arrowEnabled)
            return;

        // targetGiverTF is kept so that the same transform that was added is the one removed.
        CheckPointArrow.Instance.Remove(targetGiverTF);

        arrowEnabled = false;
        arrowCreated = false;
    }
}
