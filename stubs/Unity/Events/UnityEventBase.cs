// Stand-in for Unity's UnityEngine.Events.UnityEventBase (UnityEngine.CoreModule).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// The listener list shared by every UnityEvent. Listeners added at run time are kept in order;
    /// an Invoke runs the listeners present when it started, so adding or removing listeners from
    /// inside a listener takes effect on the next Invoke, as in Unity. There are no persistent
    /// (inspector-wired) listeners: scenes and prefabs are built in code.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Calls = new List<Delegate>();
        private Delegate[] m_ExecutingCalls;

        protected UnityEventBase()
        {
        }

        public void RemoveAllListeners()
        {
            m_Calls.Clear();
            m_ExecutingCalls = null;
        }

        protected void AddCall(Delegate call)
        {
            if (call == null)
                return;
            m_Calls.Add(call);
            m_ExecutingCalls = null;
        }

        protected void RemoveCall(Delegate call)
        {
            if (call == null)
                return;
            if (m_Calls.RemoveAll(c => c.Equals(call)) > 0)
                m_ExecutingCalls = null;
        }

        /// <summary>The listeners an Invoke starting now runs (a snapshot).</summary>
        protected Delegate[] PrepareInvoke()
        {
            if (m_ExecutingCalls == null)
                m_ExecutingCalls = m_Calls.ToArray();
            return m_ExecutingCalls;
        }

        public override string ToString()
        {
            return base.ToString() + " " + GetType().FullName;
        }
    }
}
