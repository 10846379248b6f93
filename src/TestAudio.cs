/*
 * Test hooks that play Sound at Target through AudioController. Each method builds its flag
 * combination from its own variant and the unscale argument.
 */
using UnityEngine;

public class TestAudio : MonoBehaviour
{
    public AudioClip Sound;
    public Transform Target;

    public void Play3DSound(bool unscale)
    {
        // When unscale is false the flag part is 0, which leaves Is3DSound on its own. The 2D
        // variants still pass Target.position.
        AudioController.PlaySoundAtPosition(Sound, Target.position, (unscale ? AudioFlags.UnscaledTime : 0) | AudioFlags.Is3DSound);
    }

    public void Play2DSound(bool unscale)
    {
        AudioController.PlaySoundAtPosition(Sound, Target.position, unscale ? AudioFlags.UnscaledTime : 0);
    }

    public void Play3DLoopSound(bool unscale)
    {
        AudioController.PlaySoundAtPosition(Sound, Target.position, (unscale ? AudioFlags.UnscaledTime : 0) | AudioFlags.Is3DSound | AudioFlags.Loop, 1f, 10f);
    }

    public void Play2DLoopSound(bool unscale)
    {
        AudioController.PlaySoundAtPosition(Sound, Target.position, (unscale ? AudioFlags.UnscaledTime : 0) | AudioFlags.Loop, 1f, 10f);
    }

    public void Pause(bool state)
    {
        AudioController.Pause(state);
    }
}
