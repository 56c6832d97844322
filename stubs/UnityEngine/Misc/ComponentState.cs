// Stand-in for the engine copying a built-in component's settings into the copy that Instantiate makes.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class ComponentState
    {
        // Copies the fields the stand-in classes declare (below Behaviour/Component); [NonSerialized] ones are run-time state and stay fresh.
        internal static void Copy(Component from, Component to, Func<object, object> remap)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                if (t.Assembly != typeof(Component).Assembly) continue;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    object v = f.GetValue(from);
                    f.SetValue(to, v is IDictionary ? Activator.CreateInstance(v.GetType(), v) : remap(v));
                }
            }
        }
    }
}
