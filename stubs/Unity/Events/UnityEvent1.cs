// Stand-in for Unity's UnityEngine.Events.UnityEvent<T0> (UnityEngine.CoreModule).
using System;

namespace UnityEngine.Events
{
    /// <summary>An event with one argument; the product subclasses it for its typed events.</summary>
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in PrepareInvoke())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
