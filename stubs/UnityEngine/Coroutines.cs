// Stand-in for the Unity engine (not rebuilt): coroutine handle and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;

        public WaitForSeconds(float seconds)
        {
            _seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>Waits while keepWaiting is true; a coroutine runs it as a nested routine.</summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext() => keepWaiting;

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        internal object _wait;
        internal float _resumeAt;
        internal int _yieldFrame;
        internal bool _stopped, _done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _stack.Push(routine);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (_wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || Time.frameCount <= _yieldFrame)
                return false;
            switch (_wait)
            {
                case WaitForSeconds _:
                    return Time.time >= _resumeAt;
                case AsyncOperation op:
                    return op.isDone;
                case Coroutine c:
                    return c._done || c._stopped;
                default:
                    return true;
            }
        }

        /// <summary>Runs until the next yield; a nested IEnumerator runs in place.</summary>
        internal void Step()
        {
            while (!_stopped)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                    _done = true;
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    if (_stack.Count == 0)
                    {
                        _done = true;
                        return;
                    }
                    continue;
                }
                _wait = top.Current;
                if (_wait is IEnumerator nested)
                {
                    _stack.Push(nested);
                    continue;
                }
                _yieldFrame = Time.frameCount;
                if (_wait is WaitForSeconds w)
                    _resumeAt = Time.time + w._seconds;
                return;
            }
        }
    }
}
