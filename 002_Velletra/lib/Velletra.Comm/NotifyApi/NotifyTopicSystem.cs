/*
 * Keeps one topic of the notify socket in step with the server. Listen requests go out through the
 * send callback, and every incoming message for the topic is passed to Handle. Handle creates,
 * updates or removes the live record, or settles the requests waiting on it. Listen-all requests
 * wait in one list until a Complete message arrives, while per-id requests wait until that id's
 * data or an error arrives. Reset empties the records and fails every waiter, so a later listen
 * starts from scratch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>
    /// One kind of record on the notify socket (users, spaces, objects...): the records received,
    /// kept current as the server pushes changes, and requests to listen to all or to one.
    /// </summary>
    public class NotifyTopicSystem<TData, TLive> where TLive : class
    {
        private readonly string topic;
        private readonly Action<NotifyMessage> send;
        private readonly Func<string, TData, TLive> create;
        private readonly Action<TLive, TData> update;
        private readonly NotifyDictionary<string, TLive> info = new NotifyDictionary<string, TLive>();
        /// <summary>
        /// Waiters per id: several callers asking for the same unknown id share one list, and a
        /// null id is filed under the empty string.
        /// </summary>
        private readonly Dictionary<string, List<TaskCompletionSource<TLive>>> pendingOne = new Dictionary<string, List<TaskCompletionSource<TLive>>>();
        /// <summary>
        /// Each entry carries either callbacks or a task source, depending on which
        /// StartListeningAll variant added it.
        /// </summary>
        private readonly List<(Action ok, Action<ErrorInfo> err, TaskCompletionSource<bool> tcs)> pendingAll = new List<(Action, Action<ErrorInfo>, TaskCompletionSource<bool>)>();
        /// <summary>
        /// Set by a Complete message and cleared by Reset. While it is true, listen-all calls
        /// finish at once and send nothing.
        /// </summary>
        private readonly Setting<bool> requestAllIsComplete = new Setting<bool>(false);

        public NotifyTopicSystem(string topic, Action<NotifyMessage> send, Func<string, TData, TLive> create, Action<TLive, TData> update)
        {
            this.topic = topic;
            this.send = send;
            this.create = create;
            this.update = update;
        }

        public IReadonlyNotifyDictionary<string, TLive> Info => info;
        public IReadonlySetting<bool> RequestAllIsComplete => requestAllIsComplete;

        public TLive GetIfExists(string id) => id != null && info.TryGetValue(id, out var v) ? v : null;

        /// <summary>Asks for every record of the topic and for changes to them.</summary>
        public Task StartListeningAllAsync()
        {
            // RunContinuationsAsynchronously keeps awaiting code from running inside Handle's loop
            // over pendingAll, where starting another listen would change the list mid-iteration.
            var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (requestAllIsComplete.Value)
                return Task.CompletedTask;
            pendingAll.Add((null, null, tcs));
            // Calling again before Complete sends another listen message and adds another waiter;
            // Complete settles all of them together.
            send(new NotifyMessage { listen = topic });
            return tcs.Task;
        }

        public void StartListeningAll(Action ok, Action<ErrorInfo> err)
        {
            if (requestAllIsComplete.Value)
            {
                ok?.Invoke();
                return;
            }
            pendingAll.Add((ok, err, null));
            send(new NotifyMessage { listen = topic });
        }

        /// <summary>The record with this id, kept current; throws <see cref="ErrorInfo"/> (404) when there is none.</summary>
        public Task<TLive> StartListeningSpecificAsync(string id)
        {
            var existing = GetIfExists(id);
            if (existing != null)
                return Task.FromResult(existing);
            var tcs = new TaskCompletionSource<TLive>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (!pendingOne.TryGetValue(id ?? "", out var list))
                pendingOne[id ?? ""] = list = new List<TaskCompletionSource<TLive>>();
            list.Add(tcs);
            // The listen is sent even when other waiters for this id are already pending.
            send(new NotifyMessage { listen = topic, id = id });
            return tcs.Task;
        }

        internal void Handle(NotifyMessage m)
        {
            // Complete ends every listen-all request at once, in the order the requests were made.
            if (m.type == NotifyMessage.Complete)
            {
                requestAllIsComplete.Value = true;
                foreach (var p in pendingAll)
                {
                    p.ok?.Invoke();
                    p.tcs?.TrySetResult(true);
                }
                pendingAll.Clear();
                return;
            }

            if (m.type == NotifyMessage.Error)
            {
                // The message text comes from the payload when one is present; otherwise it names
                // the topic and the id.
                var err = new ErrorInfo { status = m.status, code = "NotifyRefused", message = m.data?.ToString() ?? $"{topic} {m.id} refused" };
                // An error with an id fails only the waiters for that id. An error without an id
                // fails every listen-all waiter. An error for an id that nobody waits on is
                // ignored.
                if (m.id != null && pendingOne.TryGetValue(m.id, out var waiting))
                {
                    pendingOne.Remove(m.id);
                    waiting.ForEach(t => t.TrySetException(err));
                }
                else if (m.id == null)
                {
                    foreach (var p in pendingAll)
                    {
                        p.err?.Invoke(err);
                        p.tcs?.TrySetException(err);
                    }
                    pendingAll.Clear();
                }
                return;
            }

            // A removal drops the record and reads no payload.
            if (m.removed)
            {
                info.Remove(m.id);
                return;
            }

            var data = m.data.ToObject<TData>();
            // An existing record is updated in place so every holder sees the change; only a new
            // id goes through create.
            if (info.TryGetValue(m.id, out var live))
            {
                update(live, data);
            }
            else
            {
                live = create(m.id, data);
                info[m.id] = live;
            }

            // Waiters are released only after the record is stored, so they can also find it
            // through Info.
            if (pendingOne.TryGetValue(m.id, out var list))
            {
                pendingOne.Remove(m.id);
                list.ForEach(t => t.TrySetResult(live));
            }
        }

        internal void Reset()
        {
            // Clearing the records and the complete flag means the next listen-all request goes to
            // the server again instead of finishing at once.
            info.Clear();
            requestAllIsComplete.Value = false;
            var err = new ErrorInfo { status = 0, code = "Disconnected", message = "Notify connection closed." };
            foreach (var l in pendingOne.Values)
                l.ForEach(t => t.TrySetException(err));
            pendingOne.Clear();
            foreach (var p in pendingAll)
                p.tcs?.TrySetException(err);
            pendingAll.Clear();
        }
    }
}
