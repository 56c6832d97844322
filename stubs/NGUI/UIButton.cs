// Stand-in for NGUI's UIButton: a UIButtonColor that can be enabled or disabled (through its collider when it has one).
using UnityEngine;

public class UIButton : UIButtonColor
{
    /// <summary>
    /// Whether the button takes clicks: the component is enabled and its collider, if any, is enabled.
    /// Setting it switches the collider (or the component when there is none) and the Normal/Disabled state.
    /// </summary>
    public bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
            state = value ? State.Normal : State.Disabled;
        }
    }
}
