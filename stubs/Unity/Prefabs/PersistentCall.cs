// Part of the Unity engine stand-in: a UnityEvent's persistent call with a fixed argument (the
// inspector's static parameter), as the prefab loader builds it. It is kept as a component on the
// object that holds the event, so Instantiate copies it with the prefab and re-binds the listener
// and the call's target to the copies.
using System.Reflection;
using UnityEngine;

namespace UnityHost
{
    public sealed class PersistentCall : Component
    {
        internal Object m_Target;
        internal string m_Method;
        internal object m_Argument;

        /// <summary>Calls the method on the target with the fixed argument (none when the method takes none).</summary>
        public void Invoke()
        {
            if (m_Target == null) return;
            MethodInfo method = null;
            foreach (MethodInfo m in m_Target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
            {
                if (m.Name == m_Method && m.GetParameters().Length == (m_Argument == null ? 0 : 1)) { method = m; break; }
            }
            method?.Invoke(m_Target, m_Argument == null ? null : new[] { m_Argument });
        }

        /// <summary>The listener of an event with an argument: the event's argument is not passed on.</summary>
        public void InvokeIgnoring<T>(T eventArgument) { Invoke(); }

        public void InvokeIgnoring<T0, T1>(T0 a, T1 b) { Invoke(); }
    }
}
