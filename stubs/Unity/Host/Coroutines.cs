// Part of the Unity engine stand-in: the coroutine scheduler (nested IEnumerators, yield null,
// WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate, CustomYieldInstruction, AsyncOperation, Coroutine).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
    internal enum CoroutinePhase
    {
        Update,
        FixedUpdate,
        EndOfFrame,
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> s_Active = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            s_Active.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs the coroutine until its next wait (nested enumerators run inline).</summary>
        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e, c.m_Owner);
                    Finish(c);
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.m_Stack.Push(nested);
                    continue;
                }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) c.m_WaitUntil = Time.time + ws.m_Seconds;
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
            s_Active.Remove(c);
        }

        static bool Ready(Coroutine c, CoroutinePhase phase)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return phase == CoroutinePhase.EndOfFrame;
            if (w is WaitForFixedUpdate) return phase == CoroutinePhase.FixedUpdate;
            if (phase != CoroutinePhase.Update || Time.frameCount <= c.m_WaitFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil;
            if (w is Coroutine other) return other.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        internal static void Resume(CoroutinePhase phase)
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (c.m_Done || !Ready(c, phase)) continue;
                c.m_Wait = null;
                Step(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine handle)
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (c.m_Owner != owner) continue;
                if (c == handle)
                {
                    Finish(c);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (ReferenceEquals(c.m_Owner, owner)) Finish(c);
            }
        }

        internal static void StopAllOn(GameObject go)
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                if (ReferenceEquals(c.m_Owner.m_GameObject, go)) Finish(c);
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine c in s_Active.ToArray())
            {
                Finish(c);
            }
        }
    }
}
