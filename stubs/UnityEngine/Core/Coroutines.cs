// Stand-in for Unity's coroutine and yield types (Coroutine, WaitForSeconds, WaitUntil,
// AsyncOperation, ...): the frame loop in EngineLoop resumes them; Unity is not available here.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal string methodName;
        internal object waitingFor;
        internal int yieldFrame;
        internal float resumeTime;
        internal bool done;

        internal void Stop()
        {
            done = true;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitUntil = -1f;

        public WaitForSecondsRealtime(float time)
        {
            waitTime = time;
        }

        public float waitTime { get; set; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < waitUntil;
                if (!wait) waitUntil = -1f;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return !predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public override bool keepWaiting
        {
            get { return predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        Func<bool> doneCheck;
        bool finished;
        event Action<AsyncOperation> completedHandlers;

        public AsyncOperation()
        {
        }

        internal AsyncOperation(Func<bool> doneCheck)
        {
            this.doneCheck = doneCheck;
        }

        internal void SetDone()
        {
            if (finished) return;
            finished = true;
            var h = completedHandlers;
            completedHandlers = null;
            if (h != null) h(this);
        }

        public bool isDone
        {
            get
            {
                if (!finished && doneCheck != null && doneCheck()) SetDone();
                return finished;
            }
        }

        public float progress
        {
            // This gives only 0 or 1. Unity reports values in between while an operation is still
            // running.
            get { return isDone ? 1f : 0f; }
        }

        public int priority { get; set; }
        /// <summary>
        /// The value is only stored. In Unity, false holds a scene load at a progress of 0.9, with
        /// isDone false, until it is set back to true.
        /// </summary>
        public bool allowSceneActivation { get; set; } = true;

        public event Action<AsyncOperation> completed
        {
            add
            {
                if (isDone) value(this);
                else completedHandlers += value;
            }
            remove { completedHandlers -= value; }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object loaded;

        internal ResourceRequest(Object loaded)
        {
            this.loaded = loaded;
            SetDone();
        }

        public Object asset
        {
            get { return loaded; }
        }
    }
}
