// Stand-in for NGUI's UIScrollView: a scrolled panel that can go back to where it started; the host sets isDragging.
using System;
using UnityEngine;

public class UIScrollView : MonoBehaviour, ICloneState
{
    bool mHasStart;
    Vector3 mStartPosition;
    Vector2 mStartOffset;

    /// <summary>True while the content is being dragged (NGUI: pressed and moved); the host sets it to act a drag.</summary>
    public bool isDragging { get; set; }

    UIPanel panel { get { return GetComponent<UIPanel>(); } }

    void Awake() { Remember(); }

    void Remember()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        mStartOffset = p != null ? p.clipOffset : Vector2.zero;
    }

    /// <summary>Scrolls back to the start: the panel's position and clip offset as they were when the view woke, stopping any spring.</summary>
    public void ResetPosition()
    {
        Remember();
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartOffset;
    }

    /// <summary>
    /// NGUI re-fits the scroll position to changed content here. The stand-in measures no content, so the view
    /// stays where it is.
    /// </summary>
    public void UpdatePosition() { Remember(); }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
