// Stand-in for NGUI's UISlider: keeps a value between 0 and 1.
using System;
using UnityEngine;

public class UISlider : MonoBehaviour, ICloneState
{
    [SerializeField] float mValue = 1f;

    public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
