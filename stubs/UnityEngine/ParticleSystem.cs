// Part of the plain stand-in of the Unity engine API: a ParticleSystem keeps the settings the game gives
// it. Nothing is drawn and nothing reads its particles, so playing, stopping and emitting leave no trace.

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float duration { get; set; } = 5f;
        public bool loop { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;

        public void Play() { }
        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Stop(bool withChildren) { }
        public void Clear() { }
        public void Emit(int count) { }
    }
}
