// Stand-in for the Unity engine: MonoBehaviour and coroutines (YieldInstruction, WaitForSeconds, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine to its first yield now; Engine.Step resumes it after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, frame = Time.frameCount };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Engine.coroutines)
            {
                if (c.owner == this) c.done = true;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>A running routine: nested IEnumerators run as sub-routines on its stack.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal double wakeAt;
        internal int frame;
        internal bool done;

        internal bool Ready => waitFor switch
        {
            WaitForSeconds _ => Time.now >= wakeAt - 1e-9,
            Coroutine c => c.done,
            AsyncOperation a => a.isDone,
            _ => true,
        };

        internal void Resume()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Engine.LogException(e);
                    done = true;
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator sub)
                {
                    stack.Push(sub);
                    continue;
                }
                waitFor = top.Current;
                if (waitFor is WaitForSeconds w) wakeAt = Time.now + w.seconds;
                return;
            }
        }
    }
}
