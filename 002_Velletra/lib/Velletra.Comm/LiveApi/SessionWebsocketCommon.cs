/*
 * Gives every live socket transport the room address and a way to raise its status, error and data
 * events on the scheduler's thread. Subclasses supply the connecting, the sending and the
 * shutdown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// What every live socket transport shares: the address, and raising status, error and data
    /// events on the scheduler's thread. Transports implement connecting and sending.
    /// </summary>
    public abstract class SessionWebsocketCommon : ISessionWebsocketRaw
    {
        protected readonly IScheduler scheduler;
        /// <summary>When the current connection attempt began.</summary>
        protected DateTime initTime;

        protected SessionWebsocketCommon(IScheduler scheduler)
        {
            this.scheduler = scheduler;
        }

        public event Action<byte[]> DataReceivedEvent;
        public event Action<ConnectionStatusEnum> StatusChangedEvent;
        public event Action<string> ErrorEvent;

        /// <summary>"ws(s)://server/api/live/{room}/v2?RoomId=..&amp;Authorization=..&amp;X-Customer-Domain=.."</summary>
        public static Uri LiveUri(RestApiEndpoint ep, string sessionId)
        {
            // RoomId is always included; the other parameters are added only when they have a
            // value.
            var dict = new Dictionary<string, string> { { "RoomId", sessionId } };
            // The token is added whenever it is non-null, even if empty, unlike the other optional
            // values.
            if (ep.AuthorizationToken != null)
                dict.Add("Authorization", ep.AuthorizationToken);
            if (!string.IsNullOrEmpty(ep.CustomerSubDomain))
                dict.Add("X-Customer-Domain", ep.CustomerSubDomain);
            if (!string.IsNullOrEmpty(IntegrationInfo.Info.DeviceId))
                dict.Add("DeviceId", IntegrationInfo.Info.DeviceId);
            if (!string.IsNullOrEmpty(IntegrationInfo.Info.DeviceMode))
                dict.Add("DeviceMode", IntegrationInfo.Info.DeviceMode);
            // Values are escaped but keys are not; for example, RoomId "a b" gives RoomId=a%20b.
            var query = string.Join("&", dict.Select(h => h.Key + "=" + Uri.EscapeDataString(h.Value)));
            // The session id also appears in the path, escaped there as well.
            return new Uri($"{(ep.UseSsl ? "wss" : "ws")}://{ep.Server}/api/live/{Uri.EscapeDataString(sessionId)}/v2?{query}");
        }

        public abstract void Initialize(RestApiEndpoint ep, string sessionId);

        public abstract void Shutdown();

        protected abstract void SendData(byte[] data);

        public void Send(byte[] data) => SendData(data);

        private void OnScheduler(Action a)
        {
            // With no scheduler, or when already on its thread, the event is raised at once;
            // otherwise it is queued.
            if (scheduler == null || scheduler.IsInSchedulerThread())
                a();
            else
                scheduler.InsertTaskImmediate(a, "SessionWebsocket");
        }

        protected void NotifyChangedStatus(ConnectionStatusEnum status) => OnScheduler(() => StatusChangedEvent?.Invoke(status));

        protected void OnError(string error)
        {
            DebugOutput.Warning($"Live socket error: {error}");
            OnScheduler(() => ErrorEvent?.Invoke(error));
        }

        protected void ReceiveData(byte[] data) => OnScheduler(() => DataReceivedEvent?.Invoke(data));
    }
}
