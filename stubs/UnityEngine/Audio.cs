// Part of the plain stand-in of the Unity engine API: an AudioSource plays nothing but keeps time, so
// isPlaying holds from Play until Stop, or until the clip's length has passed unless it loops.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        readonly List<float> oneShotsLeft = new List<float>();
        bool playing, paused;

        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public float spatialBlend;
        public bool playOnAwake = true;

        /// <summary>Seconds played of the clip.</summary>
        public float time { get; set; }

        public bool isPlaying { get { return (playing && !paused) || oneShotsLeft.Count > 0; } }

        /// <summary>A disabled or inactive source doesn't play, as in Unity.</summary>
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true;
            paused = false;
            time = 0f;
        }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled) oneShotsLeft.Add(clip.length);
        }

        public void Stop()
        {
            playing = paused = false;
            time = 0f;
            oneShotsLeft.Clear();
        }

        public void Pause() { if (playing) paused = true; }
        public void UnPause() { paused = false; }

        internal override void EngineEnable() { if (playOnAwake && clip != null) Play(); }
        internal override void EngineDisable() { Stop(); }

        /// <summary>Sound runs on real time, whatever Time.timeScale is.</summary>
        internal override void EngineUpdate()
        {
            float dt = Time.unscaledDeltaTime;
            for (int i = oneShotsLeft.Count - 1; i >= 0; i--)
                if ((oneShotsLeft[i] -= dt) <= 0f) oneShotsLeft.RemoveAt(i);
            if (!playing || paused) return;
            if (clip == null) { playing = false; return; }
            time += dt;
            if (time < clip.length) return;
            if (loop) time = clip.length > 0f ? time % clip.length : 0f;
            else { playing = false; time = 0f; }
        }
    }
}
