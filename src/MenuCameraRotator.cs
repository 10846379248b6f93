/*
 * Turns the object RotationAmount degrees around Y every frame. The amount is read once in Awake,
 * and the speed follows the frame rate.
 */
using UnityEngine;

public class MenuCameraRotator : MonoBehaviour
{
    public float RotationAmount;
    Vector3 RotationVector;

    void Awake()
    {
        RotationVector = new Vector3(0, RotationAmount, 0);
    }

    void Update()
    {
        transform.Rotate(RotationVector);
    }
}
