// Stands in for the Velletra server: the translation requests of a room's transcription.
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json.Linq;

namespace Velletra.Server
{
    public static partial class RestEndpoints
    {
        /// <summary>
        /// A member of the room may have a text translated. There is no translation model here: the
        /// answer is the text marked with the language asked for, "[de-DE] Hello".
        /// </summary>
        private static void TranslationEndpoints(WebApplication app, ServerState s)
        {
            Map(app, s, "POST", "/api/rooms/{id}/translate", (ctx, st, b) =>
            {
                RoomOf(ctx, st, Caller(ctx, st));
                var req = Body<JObject>(b);
                var text = (string)req?["text"];
                var language = (string)req?["language"];
                if (string.IsNullOrWhiteSpace(text) || string.IsNullOrWhiteSpace(language))
                    throw ServerState.Err(400, "InvalidTranslation", "A text and a language are needed.");
                return new JObject { ["text"] = $"[{language}] {text}", ["language"] = language };
            });
        }
    }
}
