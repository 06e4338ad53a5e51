using System;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>The byte link to a room's live socket; events are raised on the scheduler's thread.</summary>
    public interface ISessionWebsocketRaw
    {
        event Action<byte[]> DataReceivedEvent;
        event Action<ConnectionStatusEnum> StatusChangedEvent;
        event Action<string> ErrorEvent;

        /// <summary>Connects to /api/live/{sessionId}/v2 on the endpoint's server.</summary>
        void Initialize(RestApiEndpoint ep, string sessionId);

        void Send(byte[] data);

        void Shutdown();
    }
}
