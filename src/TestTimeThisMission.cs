/*
 * Records a start moment and returns the game seconds elapsed since then.
 */
using UnityEngine;

public static class TestTimeThisMission
{

    private static float time;

    public static void SetTime()
    {
        time = Time.time;
    }

    public static float GetdDeltaTime()
    {
        return Time.time - time;
    }
}
