// Part of the Unity engine stand-in: MonoBehaviour.Invoke timers.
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
        }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour owner, string method, float delay)
        {
            s_Entries.Add(new Entry { Owner = owner, Method = method, Due = Time.time + delay });
        }

        internal static void Cancel(MonoBehaviour owner)
        {
            s_Entries.RemoveAll(e => ReferenceEquals(e.Owner, owner));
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
                s_Entries.Remove(e);
                Messages.InvokeNamed(e.Owner, e.Method);
            }
        }

        internal static void Clear() { s_Entries.Clear(); }
    }
}
