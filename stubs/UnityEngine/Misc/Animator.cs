// Stand-in for UnityEngine's Animator and legacy Animation: parameters and plays taken, nothing kept or animated.
using System;
using System.Text;

namespace UnityEngine
{
    public sealed class Animator : Behaviour, ICloneState
    {
        /// <summary>A stable 32-bit FNV-1a hash of the UTF-8 name.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (byte b in Encoding.UTF8.GetBytes(name ?? "")) h = (h ^ b) * 16777619;
            return (int)h;
        }

        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { }

        void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { ComponentState.Copy(this, clone, remap); }
    }

    public sealed class Animation : Behaviour
    {
        public bool Play() { return Play(""); }
        public bool Play(string animation)
        {
            return true;
        }
    }
}
