using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// A keyed cache of results made by process tasks on a pipeline. <see cref="Request(TKey, string, IReadonlySetting{int})"/>
    /// returns a handle to the result for a key, starting the work only for the first holder.
    /// When the last holder releases, the key is dropped: unfinished work is cancelled and a
    /// result it produced is passed to <see cref="Release(TKey, TVal)"/>. Work that fails or is
    /// cancelled leaves the cache, so a later request tries again.
    /// </summary>
    public abstract class ProcessPipelineStore<TKey, TVal>
    {
        class Entry
        {
            public ProcessTask<TVal> Task;
            public int Holders;
        }

        protected readonly ProcessPipeline<TVal> pipeline;
        readonly Dictionary<TKey, Entry> entries = new Dictionary<TKey, Entry>();

        protected ProcessPipelineStore(ProcessPipeline<TVal> pipeline)
        {
            this.pipeline = pipeline ?? throw new ArgumentNullException(nameof(pipeline));
        }

        /// <summary>The progress step of the work for <paramref name="k"/>; <paramref name="providedDescription"/> is the first requester's reason.</summary>
        protected abstract ProgressStep DescribeTask(TKey k, string providedDescription);

        /// <summary>Makes the value for <paramref name="k"/>.</summary>
        protected abstract Task<TVal> Process(TKey k, IProcessFeedback pf);

        /// <summary>Frees a value the store drops; the store itself holds nothing more to free.</summary>
        protected virtual void Release(TKey k, TVal v)
        {
        }

        /// <summary>
        /// Forgets every stored key, so the next request for a key makes its value anew. Handles
        /// already given out keep their values until they are released.
        /// </summary>
        public void Flush()
        {
            lock (entries)
                entries.Clear();
        }

        /// <summary>Keys held now.</summary>
        public int Count
        {
            get
            {
                lock (entries)
                    return entries.Count;
            }
        }

        public IProcessTaskHandle<TVal> Request(TKey key, string description, int priority) =>
            Request(key, description, (IReadonlySetting<int>)new Setting<int>(priority));

        /// <summary>As the <see cref="IReadonlySetting{T}"/> overload (a <see cref="Setting{T}"/> also reads as an int).</summary>
        public IProcessTaskHandle<TVal> Request(TKey key, string description, Setting<int> priority) =>
            Request(key, description, (IReadonlySetting<int>)priority);

        /// <summary>
        /// A claim on the value for <paramref name="key"/>; the work is queued with
        /// <paramref name="priority"/> (higher first) when no one holds the key yet.
        /// </summary>
        public IProcessTaskHandle<TVal> Request(TKey key, string description, IReadonlySetting<int> priority = null)
        {
            Entry entry;
            bool created = false;
            lock (entries)
            {
                if (!entries.TryGetValue(key, out entry))
                {
                    var step = DescribeTask(key, description);
                    var task = new ProcessTask<TVal>(step?.Description ?? description ?? key?.ToString());
                    task.Setup(pf => Process(key, pf), step);
                    entry = new Entry { Task = task };
                    entries[key] = entry;
                    created = true;
                }
                entry.Holders++;
            }
            if (created)
            {
                var e = entry;
                e.Task.Task.ContinueWith(t =>
                {
                    if (t.Status == TaskStatus.RanToCompletion)
                        return;
                    lock (entries)
                    {
                        if (entries.TryGetValue(key, out var current) && current == e)
                            entries.Remove(key);
                    }
                }, TaskContinuationOptions.ExecuteSynchronously);
                pipeline.Enqueue(entry.Task, priority);
            }
            return new StoreHandle(this, key, entry);
        }

        void ReleaseHolder(TKey key, Entry entry)
        {
            lock (entries)
            {
                if (--entry.Holders > 0)
                    return;
                if (entries.TryGetValue(key, out var current) && current == entry)
                    entries.Remove(key);
            }
            entry.Task.Cancel();
            entry.Task.Task.ContinueWith(t =>
            {
                if (t.Status != TaskStatus.RanToCompletion)
                    return;
                try
                {
                    Release(key, t.Result);
                }
                catch (Exception e)
                {
                    entry.Task.Messages.Error($"Releasing '{key}' failed", e);
                }
            }, TaskContinuationOptions.ExecuteSynchronously);
        }

        class StoreHandle : IProcessTaskHandle<TVal>
        {
            readonly ProcessPipelineStore<TKey, TVal> store;
            readonly TKey key;
            readonly Entry entry;
            int released;

            public StoreHandle(ProcessPipelineStore<TKey, TVal> store, TKey key, Entry entry)
            {
                this.store = store;
                this.key = key;
                this.entry = entry;
            }

            public Task<TVal> Task => entry.Task.Task;
            Task IProcessTaskHandle.Task => entry.Task.Task;
            public IProgressStatusView Progress => entry.Task.Progress;
            public ProcessMessages Messages => entry.Task.Messages;
            public IReadonlySetting<ProcessTaskState> ProcessState => entry.Task.ProcessState;

            public void Release()
            {
                if (System.Threading.Interlocked.Exchange(ref released, 1) == 0)
                    store.ReleaseHolder(key, entry);
            }
        }
    }
}
