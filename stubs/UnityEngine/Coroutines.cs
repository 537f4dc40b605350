// Stand-in for Unity's coroutine scheduler and UnityEngine.Coroutine: a started IEnumerator
// resumed by the engine loop according to what it yields (null, WaitForSeconds, realtime and
// custom waits, end of frame, fixed update, a nested IEnumerator, another Coroutine, an
// AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal double resumeAt;
        internal int lastStepFrame;
        internal bool done;

        internal Coroutine()
        {
        }
    }

    internal static class Coroutines
    {
        internal enum Phase
        {
            FixedUpdate,
            Frame,
            EndOfFrame
        }

        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.owner == owner)
            {
                Finish(co);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.owner == owner && ReferenceEquals(co.routine, routine))
                {
                    Finish(co);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (ReferenceEquals(co.owner, owner))
                {
                    Finish(co);
                }
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in running)
            {
                co.done = true;
            }
            running.Clear();
        }

        private static void Finish(Coroutine co)
        {
            co.done = true;
            co.stack.Clear();
            running.Remove(co);
        }

        internal static void Resume(Phase phase)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (!co.done && IsReady(co, phase))
                {
                    Advance(co);
                }
            }
        }

        private static bool IsReady(Coroutine co, Phase phase)
        {
            object wait = co.waitingOn;
            if (wait is WaitForEndOfFrame)
            {
                return phase == Phase.EndOfFrame;
            }
            if (co.lastStepFrame >= Time.frameCount)
            {
                return false;
            }
            // This wait resumes no more than once per frame, because of the frame check above and
            // the single fixed phase the engine runs per step, whereas Unity can run several fixed
            // steps in one frame and resume such a coroutine after each.
            if (wait is WaitForFixedUpdate)
            {
                return phase == Phase.FixedUpdate;
            }
            if (phase != Phase.Frame)
            {
                return false;
            }
            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.timeAsDouble >= co.resumeAt;
                case CustomYieldInstruction custom:
                    return !custom.keepWaiting;
                case Coroutine other:
                    return other.done;
                case AsyncOperation op:
                    return op.isDone;
                default:
                    return true;
            }
        }

        // Runs the coroutine until it yields something to wait for or ends; a yielded IEnumerator
        // runs nested, its caller continuing when it ends.
        private static void Advance(Coroutine co)
        {
            co.lastStepFrame = Time.frameCount;
            co.waitingOn = null;
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.done)
                {
                    return;
                }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        Finish(co);
                        return;
                    }
                    continue;
                }
                object yielded = top.Current;
                if (yielded is IEnumerator nested && !(yielded is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = yielded;
                if (yielded is WaitForSeconds seconds)
                {
                    co.resumeAt = Time.timeAsDouble + seconds.seconds;
                }
                return;
            }
        }
    }
}
