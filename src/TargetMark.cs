/*
 * Marker that hides and detaches itself at start. SetMark shows it five units above a target as a
 * child, so it follows that target, and Clear detaches and hides it again.
 */
using UnityEngine;

public class TargetMark : MonoBehaviour
{
    void Start()
    {
        Clear();
    }

    void Update()
    {

    }

    public void SetMark(GameObject target)
    {
        gameObject.SetActive(true);
        transform.SetParent(target.transform);
        transform.localPosition = new Vector3(0, 5, 0);
    }

    public void Clear()
    {
        transform.SetParent(null);
        gameObject.SetActive(false);
    }
}
