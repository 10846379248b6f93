/*
 * Checkpoint on the ground. It fires OnChecked when the player, or an object under another
 * checkpoint, enters its trigger, and then hides itself.
 */
using UnityEngine;

/// <summary>
/// A subclass of a kechpoint - a point on the ground
/// </summary>
public class StationaryPoint : CheckPoint {

    public bool isChecked;
    public Transform pointTransform;
    private GameObject mark;

    public override Transform GetPointPosition()
    {
        return pointTransform;
    }

    public override void SetActive()
    {
        // Unlike the base version, this leaves isActive unchanged.
        gameObject.SetActive(true);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.GetComponentInParent<CheckPoint>() != null)
        {
            // With no listener attached, entering does nothing and the point stays visible.
            if (OnChecked != null)
            {
                OnChecked(gameObject);
                gameObject.SetActive(false);
            }
        }
    }
}
