// Stand-in for UnityEngine's AudioClip, AudioSource and AudioListener: play state kept in game time, no sound.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>A clip for the host to hand to scripts: a name and a length in seconds (0 = unknown).</summary>
        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
        public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour, ICloneState
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        float Elapsed { get { return Time.time - startedAt; } }
        /// <summary>
        /// Unlike Unity, where playback ends when the sound does, the end here comes from game time
        /// and clip length alone: pitch is ignored, and a clip of length 0 plays until Stop.
        /// </summary>
        bool Ended { get { return !loop && clip != null && clip.length > 0f && Elapsed >= clip.length; } }

        public bool isPlaying { get { return playing && !Ended; } }

        void Awake() { if (playOnAwake && clip != null) Play(); }

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }
        public void Stop() { playing = false; }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.spatialBlend = 1f;
            source.Play();
            Destroy(go, clip.length > 0f ? clip.length : 0f);
        }

        void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ComponentState.Copy(this, clone, remap); }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
