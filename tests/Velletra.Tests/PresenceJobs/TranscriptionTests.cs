using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Job 19 at the stand-in's boundary (it has no transcription or translation service): a user
    /// without a spoken language gets the first transcription language in their metadata on the server.
    /// </summary>
    [Collection("UnityEngine")]
    public class TranscriptionTests
    {
        [Fact]
        public void SpokenLanguageIsRecordedInTheUsersMetadata()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.True(program.RunUntil(() => program.Data.User("u-alice").userMetadata.TryGetValue(Velletra.TranscriptionHelper.SpokenKey, out var lang) && lang == "en-US"));
            program.Quit();
        }
    }
}
