using System;
using System.Collections.Generic;

namespace Velletra.Base.Core
{
    /// <summary>
    /// Collects disposables and disposes them together, newest first. Disposables added after
    /// disposal are disposed at once.
    /// </summary>
    public class MultiDisposalHelper : IDisposable
    {
        readonly List<IDisposable> items = new List<IDisposable>();
        bool disposed;

        /// <summary>Adds <paramref name="disposable"/> (null is ignored) and returns it.</summary>
        public T Also<T>(T disposable) where T : IDisposable
        {
            if (disposable == null)
                return disposable;
            bool now;
            lock (items)
            {
                now = disposed;
                if (!now)
                    items.Add(disposable);
            }
            if (now)
                disposable.Dispose();
            return disposable;
        }

        public void Dispose()
        {
            IDisposable[] toDispose;
            lock (items)
            {
                disposed = true;
                toDispose = items.ToArray();
                items.Clear();
            }
            for (int i = toDispose.Length - 1; i >= 0; i--)
                toDispose[i].Dispose();
        }
    }
}
