/*
 * A component with empty Start and Update methods; it holds no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIAchievmentsPanel: MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
