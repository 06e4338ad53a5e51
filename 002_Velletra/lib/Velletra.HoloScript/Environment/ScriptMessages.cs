using System;
using System.Collections.Generic;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// The scripting system's message stream. Messages written before any writer is bound are kept (up to
    /// a limit) and handed to the first writer bound.
    /// </summary>
    public class ScriptMessages
    {
        private const int MaxPending = 200;

        private readonly List<IScriptMessageWriter> writers = new List<IScriptMessageWriter>();
        private readonly Queue<(string category, string source, string message)> pending = new Queue<(string, string, string)>();

        /// <summary>Sends every later message (and the kept ones) to <paramref name="writer"/>; dispose to unbind.</summary>
        public IDisposable BindWriterTo(IScriptMessageWriter writer)
        {
            lock (writers)
            {
                writers.Add(writer);
                while (pending.Count > 0)
                {
                    var m = pending.Dequeue();
                    writer.Write(m.category, m.source, m.message);
                }
            }
            return new Velletra.Comm.Prop.ActionDisposable(() =>
            {
                lock (writers)
                    writers.Remove(writer);
            });
        }

        public void Write(string category, string source, string message)
        {
            IScriptMessageWriter[] targets;
            lock (writers)
            {
                if (writers.Count == 0)
                {
                    if (pending.Count >= MaxPending)
                        pending.Dequeue();
                    pending.Enqueue((category, source, message));
                    return;
                }
                targets = writers.ToArray();
            }
            foreach (var w in targets)
                w.Write(category, source, message);
        }
    }
}
