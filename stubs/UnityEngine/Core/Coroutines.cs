// Stand-in for Unity's coroutines (Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate, CustomYieldInstruction ...) and for MonoBehaviour.Invoke's timer list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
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

        public void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private readonly float seconds;
        private float until = -1f;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + seconds;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1f;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }

        internal System.Collections.IEnumerator Waiter()
        {
            while (!isDone) yield return null;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Fixed, Routine }

        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Wait wait;
        internal float resumeAt;
        internal Coroutine awaited;
        internal int stepFrame;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal static List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (Object.IsNull(owner) || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (Object.IsNull(owner) ? "null" : owner.name) + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            running.Add(co);
            Step(co);
            return co;
        }

        private static void Step(Coroutine co)
        {
            co.stepFrame = Time.frameCount;
            while (!co.done)
            {
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    co.stack.Push((IEnumerator)y);
                    continue;
                }
                co.awaited = null;
                if (y is WaitForSeconds)
                {
                    co.wait = Coroutine.Wait.Seconds;
                    co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
                }
                else if (y is WaitForEndOfFrame) co.wait = Coroutine.Wait.EndOfFrame;
                else if (y is WaitForFixedUpdate) co.wait = Coroutine.Wait.Fixed;
                else if (y is Coroutine)
                {
                    co.wait = Coroutine.Wait.Routine;
                    co.awaited = (Coroutine)y;
                }
                else if (y is AsyncOperation)
                {
                    co.stack.Push(((AsyncOperation)y).Waiter());
                    co.wait = Coroutine.Wait.NextFrame;
                }
                else co.wait = Coroutine.Wait.NextFrame;
                return;
            }
        }

        private static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine co in running.ToList())
            {
                if (!co.done && ready(co)) Step(co);
            }
            running.RemoveAll(c => c.done);
        }

        internal static void ResumeFixed()
        {
            Resume(co => co.wait == Coroutine.Wait.Fixed);
        }

        internal static void ResumeUpdate()
        {
            Resume(co => co.stepFrame < Time.frameCount && (
                co.wait == Coroutine.Wait.NextFrame ||
                co.wait == Coroutine.Wait.Seconds && Time.time >= co.resumeAt - 1e-5f ||
                co.wait == Coroutine.Wait.Routine && co.awaited.done));
        }

        internal static void ResumeEndOfFrame()
        {
            Resume(co => co.wait == Coroutine.Wait.EndOfFrame);
        }

        private static void StopWhere(Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in running.Where(match).ToList()) co.done = true;
            running.RemoveAll(c => c.done);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            StopWhere(c => c == routine && c.owner == owner);
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            StopWhere(c => c.owner == owner && c.root == routine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            StopWhere(c => ReferenceEquals(c.owner, owner));
        }

        internal static void StopOn(GameObject go)
        {
            StopWhere(c => ReferenceEquals(c.owner.owner, go));
        }
    }

    internal static class Invokes
    {
        private class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float due;
        }

        private static readonly List<Entry> entries = new List<Entry>();

        internal static void Clear()
        {
            entries.Clear();
        }

        internal static void Add(MonoBehaviour owner, string method, float time)
        {
            entries.Add(new Entry { owner = owner, method = method, due = Time.time + time });
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            entries.RemoveAll(e => ReferenceEquals(e.owner, owner));
        }

        internal static bool IsInvoking(MonoBehaviour owner)
        {
            return entries.Any(e => ReferenceEquals(e.owner, owner));
        }

        internal static void Process()
        {
            entries.RemoveAll(e => Object.IsNull(e.owner));
            foreach (Entry e in entries.Where(e => Time.time >= e.due - 1e-5f).OrderBy(e => e.due).ToList())
            {
                if (!entries.Contains(e)) continue;
                entries.Remove(e);
                if (!Object.IsNull(e.owner)) Messages.Send(e.owner, e.method);
            }
        }
    }
}
