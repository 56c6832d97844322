// Stand-in for the engine's coroutines and yield instructions (WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>Anything a coroutine can wait on until it reports done (WWW, AsyncOperation).</summary>
    public interface IEngineWait { bool keepWaiting { get; } }

    public class AsyncOperation : YieldInstruction, IEngineWait
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        bool IEngineWait.keepWaiting { get { return !isDone; } }
    }

    internal enum YieldPhase { Update, Fixed, EndOfFrame }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingOn;
        float resumeAt;
        int steppedFrame = -1;
        /// <summary>
        /// Unity's Coroutine has no public members; this flag is set by Stop, so it turns true when
        /// the routine runs out, throws or is stopped.
        /// </summary>
        public bool finished { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            finished = true;
            owner.routines.Remove(this);
        }

        internal bool Waits(YieldPhase phase)
        {
            if (finished || steppedFrame == Time.frameCount) return false;
            switch (waitingOn)
            {
                case WaitForFixedUpdate _: return phase == YieldPhase.Fixed;
                case WaitForEndOfFrame _: return phase == YieldPhase.EndOfFrame;
                default: return phase == YieldPhase.Update;
            }
        }

        internal void Step()
        {
            if (finished) return;
            steppedFrame = Time.frameCount;
            if (waitingOn is WaitForSeconds && Time.time < resumeAt) return;
            if (waitingOn is Coroutine inner && !inner.finished) return;
            if (waitingOn is IEngineWait wait && wait.keepWaiting) return;
            waitingOn = null;
            while (!finished)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                waitingOn = y;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (y is Coroutine c && c.finished) continue;
                if (y is IEngineWait ew && !ew.keepWaiting) { waitingOn = null; return; }
                return;
            }
        }
    }
}
