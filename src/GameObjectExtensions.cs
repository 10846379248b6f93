/*
 * True for a destroyed Unity object whose reference still exists.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static bool IsDestroyed(this GameObject gameObject)
    {
        return gameObject == null && !ReferenceEquals(gameObject, null);
    }
}
