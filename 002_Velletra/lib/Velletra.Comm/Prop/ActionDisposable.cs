/*
 * Wraps an action so that it runs on the first Dispose only.
 */
using System;

namespace Velletra.Comm.Prop
{
    /// <summary>Runs an action when disposed.</summary>
    public sealed class ActionDisposable : IDisposable
    {
        private Action action;

        public ActionDisposable(Action action)
        {
            this.action = action;
        }

        public void Dispose()
        {
            var a = action;
            // The field is cleared before the call, so a second or re-entrant Dispose does
            // nothing.
            action = null;
            a?.Invoke();
        }
    }
}
