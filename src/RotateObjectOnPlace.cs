using UnityEngine;

/// <summary>
/// Turns its object around the vertical axis while enabled, so a shop model is seen from every
/// side.
/// </summary>
public class RotateObjectOnPlace : MonoBehaviour {
    public float Speed = 30f;//degrees per second

    private void Update() {
        transform.Rotate(0f, Speed * Time.deltaTime, 0f);
    }
}
