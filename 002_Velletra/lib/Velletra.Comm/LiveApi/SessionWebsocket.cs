/*
 * Runs the live room socket over a ClientSocketLink. Initialize records the start time, reports
 * SettingUp and starts the link on the address from LiveUri, and the link's open or closed state
 * maps to Running or Failed.
 */
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>The live room socket over <see cref="System.Net.WebSockets.ClientWebSocket"/>.</summary>
    public class SessionWebsocket : SessionWebsocketCommon
    {
        private readonly ClientSocketLink link;

        public SessionWebsocket(IScheduler scheduler) : base(scheduler)
        {
            // Link callbacks go through the base class, which moves them onto the scheduler
            // thread.
            link = new ClientSocketLink(open => NotifyChangedStatus(open ? ConnectionStatusEnum.Running : ConnectionStatusEnum.Failed), OnError, ReceiveData);
        }

        public override void Initialize(RestApiEndpoint ep, string sessionId)
        {
            initTime = System.DateTime.UtcNow;
            NotifyChangedStatus(ConnectionStatusEnum.SettingUp);
            link.Start(LiveUri(ep, sessionId), true);
        }

        public override void Shutdown() => link.Stop();

        protected override void SendData(byte[] data) => link.Send(data);
    }
}
