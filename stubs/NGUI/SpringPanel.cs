// Stand-in for NGUI's SpringPanel: eases a panel's localPosition to a target, keeping its clip offset in step.
using System;
using UnityEngine;

public class SpringPanel : MonoBehaviour, ICloneState
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    /// <summary>Starts (or retargets) the spring on the panel's GameObject and returns it.</summary>
    public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }

    void Update()
    {
        Vector3 before = transform.localPosition;
        // Exponential approach: each second closes all but exp(-strength) of the gap (unscaled time, like NGUI).
        float t = 1f - (float)Math.Exp(-strength * Time.unscaledDeltaTime);
        Vector3 after = before + (target - before) * t;
        bool done = (target - after).sqrMagnitude < 0.0001f;
        if (done) after = target;
        transform.localPosition = after;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector2 offset = panel.clipOffset;
            panel.clipOffset = new Vector2(offset.x - (after.x - before.x), offset.y - (after.y - before.y));
        }
        if (done) enabled = false;
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
