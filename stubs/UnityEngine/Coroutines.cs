// Stand-in for Unity's coroutine types: Coroutine, yield instructions and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal bool done;
        internal int frame;
        internal double until;
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        bool _done;
        public bool isDone { get { return _done; } }
        /// <summary>
        /// A handler added after completion is never called here; Unity calls it right away.
        /// </summary>
        public event Action<AsyncOperation> completed;

        protected internal void MarkDone()
        {
            if (Environment.CurrentManagedThreadId != Host.mainThread) { Host.posted.Enqueue(MarkDone); return; }
            if (_done) return;
            _done = true;
            completed?.Invoke(this);
        }
    }
}
