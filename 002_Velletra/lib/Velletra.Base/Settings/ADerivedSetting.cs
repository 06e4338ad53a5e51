using System;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// Base of the settings whose value follows other settings. While nobody listens to
    /// <see cref="ChangedEvent"/>, the value is computed on each read and the sources are not hooked;
    /// the first listener hooks the sources and caches the value, and the last one to leave unhooks
    /// them again (eager settings stay hooked until disposed). A source change raises
    /// <see cref="ChangedEvent"/> only when the computed value really changes, unless
    /// <see cref="RaisesEveryChange"/> says otherwise.
    /// </summary>
    public abstract class ADerivedSetting<T> : IReadonlySetting<T>, IDisposable
    {
        protected readonly object Sync = new object();
        private SettingChangeEvent<T> changed;
        private bool attached;
        private bool eager;
        private bool disposed;
        private T cached;

        /// <summary>True while the sources are hooked and the value is cached.</summary>
        protected bool IsAttached => attached;

        public T Value
        {
            get
            {
                lock (Sync)
                {
                    return attached ? cached : Compute();
                }
            }
        }

        public event SettingChangeEvent<T> ChangedEvent
        {
            add
            {
                lock (Sync)
                {
                    changed += value;
                    if (!disposed)
                        Attach();
                }
            }
            remove
            {
                lock (Sync)
                {
                    changed -= value;
                    if (changed == null && !eager)
                        Detach();
                }
            }
        }

        /// <summary>True when every source change raises <see cref="ChangedEvent"/>, even with an equal value.</summary>
        protected virtual bool RaisesEveryChange => false;

        /// <summary>Computes the value from the sources.</summary>
        protected abstract T Compute();

        /// <summary>Subscribes to the sources.</summary>
        protected abstract void HookSources();

        /// <summary>Unsubscribes from the sources.</summary>
        protected abstract void UnhookSources();

        /// <summary>Keeps the sources hooked and the value cached until disposed.</summary>
        protected void StayAttached()
        {
            lock (Sync)
            {
                eager = true;
                if (!disposed)
                    Attach();
            }
        }

        /// <summary>Recomputes after a source changed and raises the change if there is one.</summary>
        protected void SourceChanged()
        {
            T newValue;
            T oldValue;
            SettingChangeEvent<T> handlers;
            lock (Sync)
            {
                if (!attached)
                    return;
                newValue = Compute();
                oldValue = cached;
                if (!RaisesEveryChange && EqualityComparer<T>.Default.Equals(newValue, oldValue))
                    return;
                cached = newValue;
                handlers = changed;
            }

            handlers?.Invoke(newValue, oldValue);
        }

        protected void SourceChanged<TSrc>(TSrc newValue, TSrc oldValue)
        {
            SourceChanged();
        }

        private void Attach()
        {
            if (attached)
                return;
            attached = true;
            HookSources();
            cached = Compute();
        }

        private void Detach()
        {
            if (!attached)
                return;
            attached = false;
            UnhookSources();
            cached = default;
        }

        /// <summary>Unhooks the sources and drops the listeners.</summary>
        public virtual void Dispose()
        {
            lock (Sync)
            {
                disposed = true;
                changed = null;
                Detach();
            }
        }
    }
}
