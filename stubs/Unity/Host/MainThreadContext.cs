// Part of the Unity engine stand-in: Unity's main-thread SynchronizationContext; continuations posted
// from other threads run on the main thread when the player loop pumps it each frame.
using System.Collections.Concurrent;
using System.Threading;

namespace UnityHost
{
    internal sealed class MainThreadContext : SynchronizationContext
    {
        readonly ConcurrentQueue<System.Collections.Generic.KeyValuePair<SendOrPostCallback, object>> m_Queue =
            new ConcurrentQueue<System.Collections.Generic.KeyValuePair<SendOrPostCallback, object>>();

        internal int MainThreadId { get; set; }

        public override void Post(SendOrPostCallback d, object state)
        {
            m_Queue.Enqueue(new System.Collections.Generic.KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == MainThreadId)
            {
                d(state);
                return;
            }
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Post(s =>
                {
                    try
                    {
                        d(s);
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state);
                done.Wait();
            }
        }

        public override SynchronizationContext CreateCopy() { return this; }

        /// <summary>Runs what was queued before this call; work queued meanwhile waits for the next frame.</summary>
        internal void Pump()
        {
            int count = m_Queue.Count;
            for (int i = 0; i < count && m_Queue.TryDequeue(out var item); i++)
            {
                try
                {
                    item.Key(item.Value);
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }

        internal bool HasWork { get { return !m_Queue.IsEmpty; } }
    }
}
