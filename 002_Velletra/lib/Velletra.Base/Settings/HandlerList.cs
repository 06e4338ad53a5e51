using System;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// The handlers of one event. Kept as a list rather than a multicast delegate because handlers
    /// of a variant delegate type may arrive as different runtime types, which cannot be combined.
    /// </summary>
    internal sealed class HandlerList<TDelegate> where TDelegate : Delegate
    {
        private readonly List<TDelegate> handlers = new List<TDelegate>();

        public void Add(TDelegate handler)
        {
            if (handler == null)
                return;
            lock (handlers)
            {
                handlers.Add(handler);
            }
        }

        public void Remove(TDelegate handler)
        {
            lock (handlers)
            {
                var i = handlers.LastIndexOf(handler);
                if (i >= 0)
                    handlers.RemoveAt(i);
            }
        }

        /// <summary>The handlers as they are now, to be called outside the lock.</summary>
        public TDelegate[] Snapshot()
        {
            lock (handlers)
            {
                return handlers.Count == 0 ? Array.Empty<TDelegate>() : handlers.ToArray();
            }
        }
    }
}
