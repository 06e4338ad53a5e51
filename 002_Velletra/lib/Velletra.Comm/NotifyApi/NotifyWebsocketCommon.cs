/*
 * Defines the byte-level notify socket and a base class that raises all three of its events on the
 * scheduler thread. A transport subclass starts its link in Initialize, reports status, errors and
 * received bytes through the protected helpers, and sends through SendData; Send only forwards to
 * it. The concrete transport wraps a ClientSocketLink and turns its open or closed signal into
 * Running or Failed.
 */
using System;
using Velletra.Base.Core;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>The byte link to the notify socket; events are raised on the scheduler's thread.</summary>
    public interface INotifyWebsocketRaw
    {
        event Action<byte[]> DataReceivedEvent;
        event Action<ConnectionStatusEnum> StatusChangedEvent;
        event Action<string> ErrorEvent;

        void Initialize(RestApiEndpoint ep, bool providesPresence);
        void Send(byte[] data);
        void Shutdown();
    }

    /// <summary>
    /// What every notify socket transport shares: the address and raising events on the
    /// scheduler's thread. Transports implement connecting and sending.
    /// </summary>
    public abstract class NotifyWebsocketCommon : INotifyWebsocketRaw
    {
        protected readonly IScheduler scheduler;
        protected DateTime initTime;

        protected NotifyWebsocketCommon(IScheduler scheduler)
        {
            this.scheduler = scheduler;
        }

        public event Action<byte[]> DataReceivedEvent;
        public event Action<ConnectionStatusEnum> StatusChangedEvent;
        public event Action<string> ErrorEvent;

        /// <summary>"ws(s)://server/api/notify?Authorization=..&amp;X-Customer-Domain=.." (…/api/hub with presence).</summary>
        public static Uri NotifyUri(RestApiEndpoint ep, bool providesPresence)
        {
            var q = new System.Collections.Generic.List<string>();
            // Each query pair is added only when its value is present, and values are escaped.
            // With SSL, a token and no sub-domain, the result uses the wss scheme and the notify
            // path, and Authorization is the only pair. With neither value, the URI ends in a bare
            // question mark.
            if (ep.AuthorizationToken != null)
                q.Add("Authorization=" + Uri.EscapeDataString(ep.AuthorizationToken));
            if (!string.IsNullOrEmpty(ep.CustomerSubDomain))
                q.Add("X-Customer-Domain=" + Uri.EscapeDataString(ep.CustomerSubDomain));
            return new Uri($"ws{(ep.UseSsl ? "s" : "")}://{ep.Server}/api/{(providesPresence ? "hub" : "notify")}?{string.Join("&", q)}");
        }

        public abstract void Initialize(RestApiEndpoint ep, bool providesPresence);
        public abstract void Shutdown();
        protected abstract void SendData(byte[] data);

        public void Send(byte[] data) => SendData(data);

        private void OnScheduler(Action a)
        {
            // With no scheduler, or when already on the scheduler thread, the action runs at once
            // and synchronously; otherwise it is queued.
            if (scheduler == null || scheduler.IsInSchedulerThread())
                a();
            else
                scheduler.InsertTaskImmediate(a, "NotifyWebsocket");
        }

        protected void NotifyChangedStatus(ConnectionStatusEnum status) => OnScheduler(() => StatusChangedEvent?.Invoke(status));

        protected void OnError(string error)
        {
            // The warning is logged on the calling thread before the event is handed to the
            // scheduler.
            DebugOutput.Warning($"Notify socket error: {error}");
            OnScheduler(() => ErrorEvent?.Invoke(error));
        }

        protected void ReceiveData(byte[] data) => OnScheduler(() => DataReceivedEvent?.Invoke(data));
    }

    /// <summary>The notify socket over <see cref="System.Net.WebSockets.ClientWebSocket"/>.</summary>
    public class NotifyWebsocket : NotifyWebsocketCommon
    {
        private readonly ClientSocketLink link;

        public NotifyWebsocket(IScheduler scheduler) : base(scheduler)
        {
            // A true open signal becomes Running and any false one becomes Failed.
            link = new ClientSocketLink(open => NotifyChangedStatus(open ? ConnectionStatusEnum.Running : ConnectionStatusEnum.Failed), OnError, ReceiveData);
        }

        public override void Initialize(RestApiEndpoint ep, bool providesPresence)
        {
            initTime = DateTime.UtcNow;
            // Raised before the link starts, so SettingUp is delivered ahead of any status the
            // link reports.
            NotifyChangedStatus(ConnectionStatusEnum.SettingUp);
            link.Start(NotifyUri(ep, providesPresence), false);
        }

        public override void Shutdown() => link.Stop();

        protected override void SendData(byte[] data) => link.Send(data);
    }
}
