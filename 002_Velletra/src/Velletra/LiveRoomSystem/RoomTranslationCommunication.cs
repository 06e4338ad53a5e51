using System.Threading.Tasks;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.LiveRoomSystem
{
    /// <summary>The room's translation requests to its server, as its other REST requests go.</summary>
    public class RoomTranslationCommunication : RestCommunicationBase
    {
        public class TranslationRequest
        {
            public string text;
            public string language;
        }

        public class TranslationResult
        {
            public string text;
            public string language;
        }

        public RoomTranslationCommunication(RestApiEndpoint endpoint, INetworkRequestImplementation network) : base(endpoint, network)
        {
        }

        /// <summary>The text translated into the language (a language code such as "de-DE").</summary>
        public Task<TranslationResult> PostTranslateAsync(string roomId, TranslationRequest req) =>
            PostJson<TranslationResult>($"api/rooms/{E(roomId)}/translate", req);
    }
}
