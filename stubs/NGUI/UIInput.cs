// Stand-in for NGUI's UIInput: a text field that keeps its value (typed by the host) and shows it on its label.
using System;
using UnityEngine;

public class UIInput : MonoBehaviour, ICloneState
{
    /// <summary>The label that shows the value; when unset, the UILabel on its GameObject or children, if any.</summary>
    public UILabel label;
    [SerializeField] string mValue = "";
    bool mSelected;

    /// <summary>The text in the field; the host's `type` command sets it.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            mValue = value ?? "";
            UILabel l = label != null ? label : GetComponentInChildren<UILabel>();
            if (l != null) l.text = mValue;
        }
    }

    /// <summary>Whether the field has the keyboard focus.</summary>
    public bool isSelected { get { return mSelected; } set { mSelected = value; } }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
