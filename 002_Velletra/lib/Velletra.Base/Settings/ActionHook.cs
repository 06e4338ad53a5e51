using System;
using System.Threading;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A hook that runs its unsubscribe action once, on the first Dispose.
    /// </summary>
    internal sealed class ActionHook : IHook
    {
        private Action unhook;

        public ActionHook(Action unhook)
        {
            this.unhook = unhook;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref unhook, null)?.Invoke();
        }
    }
}
