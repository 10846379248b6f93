using UnityEngine;

/// <summary>
/// тест рейкаста
/// </summary>
public class PhysicsUtility : MonoBehaviour {
    /// <summary>
    /// Has no body.
    /// </summary>
    public void SetCast()
    {
    }
}
