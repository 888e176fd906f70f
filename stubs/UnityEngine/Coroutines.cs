// Part of the engine stand-in: runs MonoBehaviour coroutines and Invoke timers each frame (driven by EngineLoop.Step).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        sealed class PendingInvoke
        {
            public MonoBehaviour m_Owner;
            public string m_Method;
            public float m_Time;
            public float m_RepeatRate;
        }

        static readonly List<Coroutine> g_Running = new List<Coroutine>();
        static readonly List<PendingInvoke> g_Invokes = new List<PendingInvoke>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            Advance(co);
            if (!co.m_Done)
            {
                g_Running.Add(co);
            }
            return co;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Advance(Coroutine co)
        {
            co.m_WaitFor = null;
            co.m_ResumeTime = 0f;
            co.m_ResumeFrame = EngineLoop.FrameCount + 1;
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0)
                {
                    co.m_Done = true;
                    return;
                }
                IEnumerator top = co.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    co.m_Done = true;
                    return;
                }
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                // Any value not handled below only delays the coroutine to the next frame. Unity
                // gives some yield instructions their own timing, such as WaitForEndOfFrame, which
                // resumes late in the same frame.
                if (current is WaitForSeconds wait)
                {
                    co.m_ResumeTime = Time.time + wait.m_Seconds;
                }
                else if (current is Coroutine || current is AsyncOperation)
                {
                    co.m_WaitFor = current;
                }
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (EngineLoop.FrameCount < co.m_ResumeFrame || Time.time < co.m_ResumeTime)
            {
                return false;
            }
            if (co.m_WaitFor is Coroutine other)
            {
                return other.m_Done;
            }
            if (co.m_WaitFor is AsyncOperation op)
            {
                return op.isDone;
            }
            return true;
        }

        internal static void Tick()
        {
            foreach (Coroutine co in g_Running.ToArray())
            {
                if (co.m_Done || Object.IsNull(co.m_Owner))
                {
                    co.m_Done = true;
                    continue;
                }
                if (Ready(co))
                {
                    Advance(co);
                }
            }
            g_Running.RemoveAll(co => co.m_Done);

            foreach (PendingInvoke inv in g_Invokes.ToArray())
            {
                if (Object.IsNull(inv.m_Owner))
                {
                    g_Invokes.Remove(inv);
                    continue;
                }
                if (Time.time < inv.m_Time || !g_Invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.m_RepeatRate > 0f)
                {
                    inv.m_Time += inv.m_RepeatRate;
                }
                else
                {
                    g_Invokes.Remove(inv);
                }
                LifeCycle.CallByName(inv.m_Owner, inv.m_Method);
            }
        }

        internal static void Stop(Coroutine co)
        {
            if (co != null)
            {
                co.m_Done = true;
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in g_Running)
            {
                if (co.m_Owner == owner && co.m_Stack.Contains(routine))
                {
                    co.m_Done = true;
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in g_Running)
            {
                if (ReferenceEquals(co.m_Owner, owner))
                {
                    co.m_Done = true;
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeatRate)
        {
            g_Invokes.Add(new PendingInvoke { m_Owner = owner, m_Method = method, m_Time = Time.time + time, m_RepeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            g_Invokes.RemoveAll(inv => ReferenceEquals(inv.m_Owner, owner) && (method == null || inv.m_Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return g_Invokes.Exists(inv => ReferenceEquals(inv.m_Owner, owner) && inv.m_Method == method);
        }

        internal static void Clear()
        {
            g_Running.Clear();
            g_Invokes.Clear();
        }
    }
}
