// Stand-in for NGUI's UIWidget: a drawn rectangle that keeps its colour, alpha and size, and tells whether it shows.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour, ICloneState
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;

    public Color color { get { return mColor; } set { mColor = value; } }
    public float alpha { get { return mColor.a; } set { mColor.a = Mathf.Clamp01(value); } }
    public int width { get { return mWidth; } set { mWidth = Math.Max(0, value); } }

    /// <summary>
    /// True when the widget would show: its GameObject is active in the hierarchy, it is enabled, its own alpha is
    /// above zero and so is the alpha of every other UIWidget and UIPanel on its GameObject and up its parent chain.
    /// </summary>
    public bool isVisible
    {
        get
        {
            if (!this || !enabled || !gameObject.activeInHierarchy || alpha <= 0f) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (UIWidget w in t.GetComponents<UIWidget>()) if (w != this && w.alpha <= 0f) return false;
                foreach (UIPanel p in t.GetComponents<UIPanel>()) if (p.alpha <= 0f) return false;
            }
            return true;
        }
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
