/*
 * Plays its sound at the object's position each time the object is enabled.
 */
using UnityEngine;

public class SpecialEffect : MonoBehaviour
{
    public AudioClip Sound;

    void OnEnable()
    {
        AudioController.PlaySoundAtPosition(this.Sound, this.transform.position);
    }
}
