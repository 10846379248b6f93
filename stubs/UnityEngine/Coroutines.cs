// Part of the plain stand-in of the Unity engine API: coroutines and the yield instructions.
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

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // What the coroutine waits for: a time, a phase, another coroutine or an operation.
        internal float until = float.NegativeInfinity;
        internal int phase; // 0 after Update, 1 end of frame, 2 after a fixed step
        internal Coroutine waitFor;
        internal AsyncOperation operation;
        internal int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(int currentPhase)
        {
            if (done) return false;
            if (waitFor != null && !waitFor.done) return false;
            if (operation != null && !operation.isDone) return false;
            if (phase != currentPhase && currentPhase != -1) return false;
            if (Time.frameCount < resumeFrame) return false;
            return Time.time >= until;
        }

        /// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
        internal void Advance()
        {
            waitFor = null;
            operation = null;
            until = float.NegativeInfinity;
            phase = 0;
            resumeFrame = Time.frameCount + 1;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator) { stack.Push((IEnumerator)y); continue; }
                if (y is WaitForSeconds) until = Time.time + ((WaitForSeconds)y).seconds;
                else if (y is WaitForEndOfFrame) { phase = 1; resumeFrame = Time.frameCount; }
                else if (y is WaitForFixedUpdate) phase = 2;
                else if (y is Coroutine) waitFor = (Coroutine)y;
                else if (y is AsyncOperation) operation = (AsyncOperation)y;
                return;
            }
            Stop();
        }
    }
}
