// Stand-in for NGUI's UIPanel: the container that holds an alpha for its widgets and a clip region (size and offset).
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour, ICloneState
{
    [SerializeField] float mAlpha = 1f;
    [SerializeField] Vector2 mClipSize = Vector2.zero;
    [SerializeField] Vector2 mClipOffset = Vector2.zero;

    public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }

    /// <summary>Width of the clip region; a panel that does not clip (size 0) covers the screen.</summary>
    public float width { get { return mClipSize.x > 0f ? mClipSize.x : Screen.width; } set { mClipSize.x = value; } }
    public float height { get { return mClipSize.y > 0f ? mClipSize.y : Screen.height; } set { mClipSize.y = value; } }

    /// <summary>How far the clip region has scrolled; it moves opposite to the panel's transform when scrolling.</summary>
    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
