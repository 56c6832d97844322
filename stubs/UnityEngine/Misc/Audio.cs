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
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public int samples { get { return (int)(length * frequency); } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f) { channels = channels, frequency = frequency };
        }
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
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt, pausedElapsed;
        /// <summary>How many times Play, PlayOneShot or PlayClipAtPoint sounded here (the host reads it).</summary>
        [NonSerialized] public int playCount;

        float Elapsed { get { return paused ? pausedElapsed : Time.time - startedAt; } }
        bool Ended { get { return !loop && clip != null && clip.length > 0f && Elapsed >= clip.length; } }

        public bool isPlaying { get { return playing && !Ended; } }
        public float time
        {
            get
            {
                if (!playing && !paused) return 0f;
                float t = Elapsed;
                return clip != null && clip.length > 0f ? (loop ? t % clip.length : Math.Min(t, clip.length)) : t;
            }
            set
            {
                if (paused) pausedElapsed = value; else startedAt = Time.time - value;
            }
        }

        void Awake() { if (playOnAwake && clip != null) Play(); }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.time;
            playCount++;
        }
        public void Play(ulong delay) { Play(); }
        public void Stop() { playing = paused = false; }
        public void Pause()
        {
            if (!isPlaying) return;
            pausedElapsed = Elapsed;
            paused = true;
            playing = false;
        }
        public void UnPause()
        {
            if (!paused) return;
            startedAt = Time.time - pausedElapsed;
            paused = false;
            playing = true;
        }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) playCount++; }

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
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }
}
