// A plain stand-in of the Unity engine for this project's player: coroutines, stepped once a
// frame after the updates.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_wait;
        internal bool m_done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_running = new List<Coroutine>();

        /// <summary>
        /// The first step runs at once even when the owner's GameObject is inactive. Unity instead
        /// refuses to start a coroutine there and logs an error; this stub stops it at the next
        /// StepAll.
        /// </summary>
        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine(owner, routine);
            Step(coroutine);
            if (!coroutine.m_done)
            {
                s_running.Add(coroutine);
            }
            return coroutine;
        }

        public static void Stop(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                coroutine.m_done = true;
                s_running.Remove(coroutine);
            }
        }

        public static void StopAll(MonoBehaviour owner)
        {
            foreach (var coroutine in s_running.ToArray())
            {
                if (ReferenceEquals(coroutine.m_owner, owner))
                {
                    Stop(coroutine);
                }
            }
        }

        public static void StepAll()
        {
            foreach (var coroutine in s_running.ToArray())
            {
                if (coroutine.m_owner == null || !coroutine.m_owner.gameObject.activeInHierarchy)
                {
                    Stop(coroutine);
                }
                else if (!coroutine.m_done)
                {
                    Step(coroutine);
                }
                if (coroutine.m_done)
                {
                    s_running.Remove(coroutine);
                }
            }
        }

        public static void Clear()
        {
            s_running.Clear();
        }

        private static bool Waiting(Coroutine c)
        {
            var operation = c.m_wait as AsyncOperation;
            var other = c.m_wait as Coroutine;
            return operation != null && !operation.isDone
                || other != null && !other.m_done;
        }

        /// <summary>Runs the routine up to its next wait; a yielded routine runs nested.</summary>
        private static void Step(Coroutine c)
        {
            if (Waiting(c))
            {
                return;
            }
            c.m_wait = null;
            while (!c.m_done)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more = false;
                if (!Player.Guard(() => more = top.MoveNext()))
                {
                    c.m_done = true;
                }
                if (c.m_done)
                {
                    return;
                }
                if (!more)
                {
                    c.m_stack.Pop();
                    c.m_done = c.m_stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null)
                {
                    c.m_stack.Push(nested);
                    continue;
                }
                c.m_wait = current;
                return;
            }
        }
    }
}
