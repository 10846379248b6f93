/*
 * Runs one checkpoint course at a time: each child of this object is a course, and each child of a
 * course is a checkpoint in order. GetNewCourse picks a course at random and hides the others and
 * all checkpoints. ActivateMainCheckPoint shows the current checkpoint and adds it to the pointer
 * arrow; each ReachedActiveMainCheckPoint moves on, and after the last one Finish fires.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CheckpointsCars : MonoBehaviour
{

    Transform[] points;
    Transform[] courses;
    Transform currentCourse;

    public static CheckpointsCars I;
    int currentPoint = 0;


    [HideInInspector] public TriggerZone MainCheckPoint;

    public event UnityAction Finish;

    void Awake()
    {
        I = this;
        courses = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++)
        {
            courses[i] = transform.GetChild(i);
        }
        GetNewCourse();
    }
	    
    public void ActivateMainCheckPoint()
    {
        MainCheckPoint.gameObject.SetActive(true);
        CheckPointArrow.Instance.AddTarget(MainCheckPoint.gameObject.transform);
    }

    public void DeactivateMainCheckPoint()
    {
        MainCheckPoint.gameObject.SetActive(false);
    }

    public void ReachedActiveMainCheckPoint()
    {
        // Incrementing first means reaching point 0 sets currentPoint to 1; with three points the
        // third reach makes it 3, equal to Length, so Finish fires.
        currentPoint++;
        if (currentPoint < points.Length)
        {
            MainCheckPoint.gameObject.SetActive(false);
            CheckPointArrow.Instance.Remove(MainCheckPoint.gameObject.transform);
            MainCheckPoint = points[currentPoint].GetComponent<TriggerZone>();
            ActivateMainCheckPoint();
        }
        else
        {
            MainCheckPoint.gameObject.SetActive(false);
            CheckPointArrow.Instance.Remove(MainCheckPoint.gameObject.transform);
            if (Finish != null)
                Finish();
        }
    }

    public Transform GetCurrentCheckpoint()
    {
        // Valid only before the finish, since afterwards currentPoint equals points.Length.
        return points[currentPoint];
    }

    public bool IsFinish()
    {
        // True both before the first checkpoint is reached and after the last one.
        if (currentPoint >= points.Length || currentPoint == 0)
            return true;
        return false;
    }

    public void GetNewCourse()
    {
        if (points != null)
        {
            // currentCourse is still the previous course here, so its checkpoints are re-enabled
            // before a new one is picked.
            for (int i = 0; i < currentCourse.childCount; i++)
            {
                points[i].gameObject.SetActive(true);
            }
        }
        currentPoint = 0;
        int rand = Random.Range(0, transform.childCount);
        currentCourse = courses[rand];
        currentCourse.gameObject.SetActive(true);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (i != rand)
            {
                courses[i].gameObject.SetActive(false);
            }
        }
        MainCheckPoint = currentCourse.GetChild(0).GetComponent<TriggerZone>();
        MainCheckPoint.gameObject.SetActive(false);
        points = new Transform[currentCourse.childCount];
        for (int i = 0; i < currentCourse.childCount; i++)
        {
            points[i] = currentCourse.GetChild(i);
            // Point 0 is skipped because MainCheckPoint, taken from it, is already hidden.
            if (i != 0)
            {
                points[i].gameObject.SetActive(false);
            }
        }
    }

    public float GetTimeToNextCheckPoint()
    {
        if (currentPoint < points.Length && currentPoint != 0)
            return Vector3.Distance(points[currentPoint - 1].position, points[currentPoint].position) / 5;
        else
            return 0;
    }
}
