// Stand-in for NGUI's UIDragScrollView: marks a widget whose drags scroll the given scroll view.
using System;
using UnityEngine;

public class UIDragScrollView : MonoBehaviour, ICloneState
{
    public UIScrollView scrollView;

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
