// Stand-in for Unity's UnityEngine.Events.UnityEvent (UnityEngine.CoreModule).
using System;

namespace UnityEngine.Events
{
    /// <summary>A zero-argument event with run-time listeners.</summary>
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (var call in PrepareInvoke())
                ((UnityAction)call)();
        }
    }
}
