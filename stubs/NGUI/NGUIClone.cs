// Stand-in for NGUI's serialized state: copies the NGUI stand-ins' serialized fields when the engine clones a component.
using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine stand-in copies serialized fields only for script types outside its own assembly, and the NGUI
/// stand-ins share that assembly, so each NGUI component hands its public and [SerializeField] fields over here.
/// </summary>
static class NGUIClone
{
    internal static void Copy(Component from, Component to, Func<object, object> remap)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            if (t.Assembly != typeof(NGUIClone).Assembly) continue;
            foreach (FieldInfo f in t.GetFields(flags))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                if (f.IsPublic || f.IsDefined(typeof(SerializeField))) f.SetValue(to, remap(f.GetValue(from)));
            }
        }
    }
}
