// Stands in for the Velletra server: the translation requests of a room's transcription.
using Microsoft.AspNetCore.Builder;

namespace Velletra.Server
{
    public static partial class RestEndpoints
    {
        private static void TranslationEndpoints(WebApplication app, ServerState s)
        {
        }
    }
}
