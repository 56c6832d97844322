// Stand-in for NGUI's UIButtonColor: a button state (normal, hover, pressed, disabled) shown as the target widget's colour.
using System;
using UnityEngine;

public class UIButtonColor : MonoBehaviour, ICloneState
{
    public enum State { Normal, Hover, Pressed, Disabled }

    /// <summary>The GameObject whose UIWidget shows the state colour; its own GameObject when unset.</summary>
    public GameObject tweenTarget;
    public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
    public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
    public Color disabledColor = Color.grey;

    [SerializeField] Color mDefaultColor = Color.white;
    [SerializeField] bool mHasDefault;
    State mState = State.Normal;

    UIWidget targetWidget
    {
        get
        {
            GameObject go = tweenTarget != null ? tweenTarget : gameObject;
            return go.GetComponent<UIWidget>();
        }
    }

    /// <summary>The colour in the Normal state; until set, the target widget's colour when first asked.</summary>
    public Color defaultColor
    {
        get
        {
            TakeDefault();
            return mDefaultColor;
        }
        set
        {
            mDefaultColor = value;
            mHasDefault = true;
            if (mState == State.Normal) Apply();
        }
    }

    /// <summary>The button's state; setting it colours the target widget at once.</summary>
    public State state
    {
        get { return mState; }
        set
        {
            TakeDefault();
            mState = value;
            Apply();
        }
    }

    void TakeDefault()
    {
        if (mHasDefault) return;
        UIWidget w = targetWidget;
        if (w != null) mDefaultColor = w.color;
        mHasDefault = true;
    }

    void Apply()
    {
        UIWidget w = targetWidget;
        if (w == null) return;
        switch (mState)
        {
            case State.Hover: w.color = hover; break;
            case State.Pressed: w.color = pressed; break;
            case State.Disabled: w.color = disabledColor; break;
            default: w.color = defaultColor; break;
        }
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
