// Stand-in for Unity's coroutines and yield instructions (plain, for running the scripts off-device).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    // Resumes the coroutine that yields it in the first frame where keepWaiting is false.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal bool atEndOfFrame;
        float resumeAt;
        object waitingOn;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        // Whether what the coroutine yielded lets it go on now.
        internal bool Ready(bool endOfFrame)
        {
            if (done || atEndOfFrame != endOfFrame) return false;
            if (waitingOn is CustomYieldInstruction c) return !c.keepWaiting;
            if (waitingOn is Coroutine other) return other.done;
            return Time.time >= resumeAt;
        }

        internal void Step()
        {
            waitingOn = null;
            atEndOfFrame = false;
            resumeAt = 0;
            while (stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (System.Exception e)
                {
                    Host.Caught(e);
                    done = true;
                    return;
                }
                if (!more) { stack.Pop(); continue; }
                object y = stack.Peek().Current;
                if (y is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                else if (y is WaitForEndOfFrame) atEndOfFrame = true;
                else if (y is CustomYieldInstruction || y is Coroutine) waitingOn = y;
                else if (y is IEnumerator nested) { stack.Push(nested); continue; }
                else resumeAt = Time.time + Time.deltaTime / 2;
                return;
            }
            done = true;
        }
    }
}
