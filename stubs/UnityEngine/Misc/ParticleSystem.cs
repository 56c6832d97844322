// Stand-in for UnityEngine.ParticleSystem (the legacy settable properties) and ParticleSystemRenderer: state only, no particles.
using System;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component, ICloneState
    {
        public float emissionRate = 10f;
        public float startLifetime = 5f;
        public float startSpeed = 5f;
        public bool loop = true;
        public bool playOnAwake = true;
        float length = 5f;
        [NonSerialized] bool touched, playing;
        [NonSerialized] float startedAt;

        // Until a script plays or stops it, a playOnAwake system counts as playing while its object is in the scene and active.
        public bool isPlaying
        {
            get
            {
                if (!touched) return playOnAwake && gameObject != null && !gameObject.isAsset && gameObject.activeInHierarchy;
                return playing && (loop || Time.time - startedAt < length + startLifetime);
            }
        }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.startedAt = Time.time;
                ps.touched = ps.playing = true;
            }
        }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) { ps.touched = true; ps.playing = false; }
        }

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? gameObject.GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ComponentState.Copy(this, clone, remap); }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public float velocityScale;
    }
}
