/*
 * Merges lanes by moving every child of Lanes[1] and later lanes under Lanes[0], tagging each with
 * its old parent's name, so Point under LaneB becomes Point_LaneB.
 */
using UnityEngine;

public class CombineLanes : MonoBehaviour
{
    public Transform[] Lanes;

    public void Combine()
    {
        if (Lanes.Length == 0)
            return;
        Transform tempRootFirst = Lanes[0];
        //Для каждого объекта
        for (int i = 1; i < Lanes.Length; i++)
        {
            Transform tempRout = Lanes[i];
            Debug.Log(tempRout.childCount);
            // Walks backward because each reparented child leaves tempRout and shifts the indices
            // after it.
            for (int j = tempRout.childCount - 1; j >= 0; j--)
            {
                Debug.Log("AA");
                GameObject go = tempRout.GetChild(j).gameObject;
                go.name += "_" + tempRout.gameObject.name;
                //Переносим их в первый корневой элемент
                tempRout.GetChild(j).SetParent(tempRootFirst);
            }
        }
    }
    public void CatchEndsLane()
    {
    }
}
