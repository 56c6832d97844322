// Stand-in for NGUI's TweenWidth: tweens the width of the UIWidget on its GameObject.
using System;
using UnityEngine;

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    public int value
    {
        get
        {
            UIWidget w = GetComponent<UIWidget>();
            return w != null ? w.width : 0;
        }
        set
        {
            UIWidget w = GetComponent<UIWidget>();
            if (w != null) w.width = value;
        }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = (int)Math.Round(from + (to - from) * factor); }
}
