using System.Linq;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Text chat: the ribbon's Chat opens the chat panel; Send with nothing typed posts
    /// nothing, a typed message reaches the room's journal and the list, and Delete in its context
    /// menu (right click on the message) removes it.
    /// </summary>
    [Collection("UnityEngine")]
    public class ChatTests
    {
        [Fact]
        public void SendAMessageAndDeleteItFromItsContextMenu()
        {
            using var program = Presence.Join();
            Assert.True(ScreenReader.Click("Chat"), program.Screen);
            var before = Presence.Journal(program).Length;
            Assert.True(ScreenReader.Click("Send"));
            Assert.True(ScreenReader.Type("Chat Input", "Hello team\n"), program.Screen);
            Assert.True(program.RunUntil(() => Presence.Journal(program).Any(op => op.Contains("Hello team"))));
            Assert.Equal(before + 1, Presence.Journal(program).Length);
            Assert.True(program.RunUntilShown("[button Hello team]"), program.Screen);

            Assert.True(Presence.RightClick("Hello team"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Delete"), 5), program.Screen);
            Assert.True(program.RunUntil(() => Presence.Journal(program).Any(op => op.Contains("removeOps"))), string.Join("\n", Presence.Journal(program)));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Hello team")), program.Screen);
            program.Quit();
        }
    }
}
