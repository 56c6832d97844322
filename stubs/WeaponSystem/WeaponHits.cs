// Stand-in helper for the weapon packages (Forge3D guns, WeaponLauncher rockets): finds who fired and calls the game's damage methods by name.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

static class WeaponHits
{
    const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
    // The game's classes that carry guns or launchers; the nearest one above a muzzle is the shooter.
    static readonly string[] shooterTypes = { "PlayerCar", "AI_Player", "OpponentCar", "PoliceCarV2", "Helicopter" };

    internal static Transform Shooter(Transform muzzle)
    {
        for (Transform t = muzzle; t != null; t = t.parent)
            if (shooterTypes.Any(n => t.GetComponent(n) != null)) return t;
        return muzzle.root;
    }

    internal static bool Is(Transform t, string typeName) { return t != null && t.GetComponent(typeName) != null; }

    static MethodInfo Find(Type type, string method, int args)
    {
        return type.GetMethods(Members).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args);
    }

    static object[] Fit(MethodInfo m, object[] args)
    {
        ParameterInfo[] ps = m.GetParameters();
        return args.Select((a, i) => a == null || ps[i].ParameterType.IsInstanceOfType(a) ? a : Convert.ChangeType(a, ps[i].ParameterType)).ToArray();
    }

    static object Invoke(MethodInfo m, object target, object[] args)
    {
        try { return m.Invoke(m.IsStatic ? null : target, Fit(m, args)); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
    }

    /// <summary>The object (this one or a parent) whose script has the method.</summary>
    internal static GameObject Receiver(GameObject hit, string method, int args)
    {
        for (Transform t = hit.transform; t != null; t = t.parent)
            foreach (Component c in t.gameObject.GetComponents<MonoBehaviour>())
                if (Find(c.GetType(), method, args) != null) return t.gameObject;
        return null;
    }

    /// <summary>Calls the method on the first script of the object (or a parent) that has it; the result, or null when none has it.</summary>
    internal static object Call(GameObject hit, string method, params object[] args)
    {
        for (Transform t = hit.transform; t != null; t = t.parent)
            foreach (Component c in t.gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = Find(c.GetType(), method, args.Length);
                if (m != null) return Invoke(m, c, args) ?? true;
            }
        return null;
    }

    /// <summary>A racer's shared car state: the `state` field of the racer script on the object or a parent (AI_Player, PlayerCar, OpponentCar).</summary>
    internal static object State(GameObject hit)
    {
        for (Transform t = hit.transform; t != null; t = t.parent)
            foreach (Component c in t.gameObject.GetComponents<MonoBehaviour>())
            {
                object state = c.GetType().GetField("state", Members)?.GetValue(c);
                if (state != null && Find(state.GetType(), "takeDamageRockete", 3) != null) return state;
            }
        return null;
    }

    internal static object CallOn(object target, string method, params object[] args)
    {
        MethodInfo m = Find(target.GetType(), method, args.Length);
        return m == null ? null : Invoke(m, target, args) ?? true;
    }

    internal static object Field(object target, string field)
    {
        return target.GetType().GetField(field, Members)?.GetValue(target);
    }
}
