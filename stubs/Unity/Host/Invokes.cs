// Part of the Unity engine stand-in: MonoBehaviour.Invoke/InvokeRepeating timers.
using System.Collections.Generic;
using UnityEngine;

namespace UnityHost
{
    internal static class Invokes
    {
        sealed class Entry
        {
            public MonoBehaviour Owner;
            public string Method;
            public float Due;
            public float Repeat;
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Entries.Add(new Entry { Owner = owner, Method = method, Due = Time.time + delay, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            s_Entries.RemoveAll(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return s_Entries.Exists(e => ReferenceEquals(e.Owner, owner) && (method == null || e.Method == method));
        }

        internal static void Run()
        {
            foreach (Entry e in s_Entries.ToArray())
            {
                if (e.Due > Time.time || !s_Entries.Contains(e)) continue;
                if (e.Owner.m_Destroyed)
                {
                    s_Entries.Remove(e);
                    continue;
                }
                if (e.Repeat > 0f) e.Due += e.Repeat;
                else s_Entries.Remove(e);
                Messages.InvokeNamed(e.Owner, e.Method, null);
            }
        }

        internal static void Clear() { s_Entries.Clear(); }
    }
}
