// Part of the plain stand-in of the Unity engine API: a ParticleSystem keeps its settings and its play
// state (a system that doesn't loop ends when its duration and its particles' lifetime have passed);
// emitted particles are counted until their lifetime ends. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        readonly List<float> particleEnds = new List<float>();
        bool playing;

        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;

        /// <summary>Seconds since Play.</summary>
        public float time { get; set; }

        public bool isPlaying { get { return playing; } }
        public int particleCount { get { Expire(); return particleEnds.Count; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            if (!playing) time = 0f;
            playing = true;
            if (withChildren) foreach (var child in Children()) child.Play(false);
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            playing = false;
            if (withChildren) foreach (var child in Children()) child.Stop(false);
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            particleEnds.Clear();
            if (withChildren) foreach (var child in Children()) child.Clear(false);
        }

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) particleEnds.Add(Time.time + startLifetime);
        }

        IEnumerable<ParticleSystem> Children()
        {
            foreach (var ps in gameObject.GetComponentsInChildren<ParticleSystem>(true))
                if (ps != this) yield return ps;
        }

        void Expire() { particleEnds.RemoveAll(end => end <= Time.time); }

        internal override void EngineEnable() { if (playOnAwake) Play(false); }
        internal override void EngineDisable() { playing = false; particleEnds.Clear(); }

        internal override void EngineUpdate()
        {
            if (!playing) return;
            time += Time.deltaTime;
            if (loop) { if (duration > 0f && time >= duration) time %= duration; }
            else if (time >= duration + startLifetime) Stop(false);
        }
    }
}
