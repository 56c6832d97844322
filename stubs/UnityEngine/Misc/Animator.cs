// Stand-in for UnityEngine's Animator and legacy Animation: parameters and play state kept, nothing animated.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public sealed class Animator : Behaviour, ICloneState
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        public float speed = 1f;
        /// <summary>The state last asked for with Play (the host reads it).</summary>
        [NonSerialized] public string playedState;
        /// <summary>Every trigger set, by name where known, oldest first (the host reads it).</summary>
        [NonSerialized] public readonly List<string> triggerLog = new List<string>();

        /// <summary>A stable 32-bit FNV-1a hash of the UTF-8 name.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) h = (h ^ b) * 16777619;
            lock (names) names[(int)h] = name;
            return (int)h;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }
        public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
        public void SetInteger(int id, int value) { ints[id] = value; }
        public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
        public int GetInteger(int id) { return ints.TryGetValue(id, out int v) ? v : 0; }
        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        /// <summary>Also reads a trigger: true from SetTrigger until ResetTrigger (no state machine consumes it here).</summary>
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id)
        {
            bools[id] = true;
            lock (names) triggerLog.Add(names.TryGetValue(id, out string n) ? n : id.ToString());
        }
        public void ResetTrigger(string name) { ResetTrigger(StringToHash(name)); }
        public void ResetTrigger(int id) { bools[id] = false; }

        public void Play(string stateName) { playedState = stateName; }
        public void Play(string stateName, int layer) { playedState = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { playedState = stateName; }
        public void Play(int stateNameHash) { lock (names) playedState = names.TryGetValue(stateNameHash, out string n) ? n : stateNameHash.ToString(); }

        void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ComponentState.Copy(this, clone, remap); }
    }

    public sealed class Animation : Behaviour
    {
        [NonSerialized] string playing;

        /// <summary>Plays the default clip (named "" here) until Stop: there are no clip lengths.</summary>
        public bool Play() { return Play(""); }
        public bool Play(string animation)
        {
            playing = animation ?? "";
            return true;
        }
        public void Stop() { playing = null; }
        public void Stop(string name) { if (playing == name) playing = null; }
        public bool isPlaying { get { return playing != null; } }
        public bool IsPlaying(string name) { return playing == name; }
    }
}
