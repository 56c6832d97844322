// Stand-in for NGUI's UIPlayTween: plays the tweens on a target GameObject (and its children) forward or in reverse.
using System;
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class UIPlayTween : MonoBehaviour, ICloneState
{
    /// <summary>The GameObject whose tweens play; its own GameObject when unset.</summary>
    public GameObject tweenTarget;
    /// <summary>Only tweens with this tweenGroup play.</summary>
    public int tweenGroup;
    public Direction playDirection = Direction.Forward;
    /// <summary>Puts each tween back at its start before playing it.</summary>
    public bool resetOnPlay;
    public bool includeChildren;
    /// <summary>Called once every tween that a Play started has finished (at once when it started none).</summary>
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    int playing, plays;

    /// <summary>
    /// Plays the target's tweens. The direction is `forward` combined with playDirection: Forward keeps it,
    /// Reverse flips it, Toggle toggles each tween. An inactive target plays nothing.
    /// </summary>
    public void Play(bool forward)
    {
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if (!go.activeInHierarchy) return;
        bool playForward = forward == (playDirection != Direction.Reverse);
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
        playing = 0;
        int play = ++plays;
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (onFinished.Count > 0 && tw.gameObject.activeInHierarchy)
            {
                playing++;
                Action done = null;
                done = () => { tw.finished -= done; if (play == plays && --playing == 0) EventDelegate.Execute(onFinished); };
                tw.finished += done;
            }
            if (playDirection == Direction.Toggle)
            {
                tw.Toggle();
                continue;
            }
            tw.Play(playForward);
            if (resetOnPlay) tw.ResetToBeginning();
        }
        if (playing == 0) EventDelegate.Execute(onFinished);
    }

    /// <summary>NGUI plays on a click by default.</summary>
    void OnClick()
    {
        if (enabled) Play(true);
    }

    void ICloneState.CopyStateTo(Component clone, Func<object, object> remap) { NGUIClone.Copy(this, clone, remap); }
}
