/*
 * Shared tag strings for the player and for wreck objects.
 */
using UnityEngine;

public class TagsData
{
    public const string PlayerTag = "Player";
    public const string WreckTag = "Wreck";
}
