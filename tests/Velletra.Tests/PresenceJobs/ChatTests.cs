using System.Linq;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>Job 18, text chat: the top ribbon's Chat button opens the chat menu; a message typed there reaches the room's journal and the list.</summary>
    [Collection("UnityEngine")]
    public class ChatTests
    {
        [Fact]
        public void TypedMessageReachesTheJournalAndTheChatList()
        {
            using var program = Presence.Join();
            Assert.True(ScreenReader.Click("Chat"), program.Screen);
            Assert.True(ScreenReader.Type("Chat Input", "Hello team\n"), program.Screen);
            Assert.True(program.RunUntil(() => Presence.Journal(program).Any(op => op.Contains("Hello team"))));
            Assert.True(program.RunUntilShown("Hello team"), program.Screen);
            program.Quit();
        }
    }
}
