// Stand-in for UnityEngine.ParticleSystem (the legacy settable properties) and ParticleSystemRenderer: state only, no particles.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component, ICloneState
    {
        public float emissionRate = 10f;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public float startSize = 1f;
        public Color startColor = Color.white;
        public bool loop = true;
        public bool playOnAwake = true;
        public bool enableEmission = true;
        float length = 5f;
        [NonSerialized] bool touched, playing, paused;
        [NonSerialized] float startedAt;

        public float duration { get { return length; } set { length = value; } }

        // Until a script plays or stops it, a playOnAwake system counts as playing while its object is in the scene and active.
        public bool isPlaying
        {
            get
            {
                if (!touched) return playOnAwake && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy;
                return playing && (loop || Time.time - startedAt < length + startLifetime);
            }
        }
        public bool isPaused { get { return touched && paused; } }
        public bool isStopped { get { return !isPlaying && !isPaused; } }
        public int particleCount { get { return 0; } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.paused || !ps.touched) ps.startedAt = Time.time;
                ps.touched = ps.playing = true;
                ps.paused = false;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) { ps.touched = true; ps.playing = ps.paused = false; }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (!ps.isPlaying) continue;
                ps.touched = ps.paused = true;
                ps.playing = false;
            }
        }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ComponentState.Copy(this, clone, remap); }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public float velocityScale;
        public float lengthScale = 2f;
    }
}
