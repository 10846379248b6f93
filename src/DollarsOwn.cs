/*
 * Makes a character drop money where it dies. It subscribes to the character's LifeControl.OnDeath
 * while enabled and unsubscribes on disable, so no handler stays attached after that.
 */
using UnityEngine;

/// <summary>
/// NPC dropped money after killing
/// </summary>
public class DollarsOwn : MonoBehaviour {

    CharAbout character;

    void Awake()
    {
        character = GetComponent<CharAbout>();
    }

    void OnEnable()
    {
        character.LifeControl.OnDeath += OnDeath;
    }

    void OnDisable()
    {
        character.LifeControl.OnDeath -= OnDeath;
    }

    void OnDeath(GameObject sender)
    {
        Vector3 pos = sender.transform.position;
        DropObjects.DropMoney(-1, ref pos);
    }
}
