// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0, T1> (UnityEngine.CoreModule).
using System;

namespace UnityEngine.Events
{
    /// <summary>An event with 2 arguments; the product subclasses it for its typed events.</summary>
    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0, T1> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (var call in PrepareInvoke())
                ((UnityAction<T0, T1>)call)(arg0, arg1);
        }
    }
}
