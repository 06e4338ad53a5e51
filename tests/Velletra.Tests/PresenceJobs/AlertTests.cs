using System.Linq;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Job 22: a failure the user causes in the room (dictation in the chat, on a machine without
    /// a speech recognizer) is kept as an alert; the room's Alerts opens the alert list, and Send
    /// To Velletra posts the report to the server.
    /// </summary>
    [Collection("UnityEngine")]
    public class AlertTests
    {
        [Fact]
        public void FailureIsListedAndItsReportSent()
        {
            using var program = Presence.Join();
            Assert.False(program.Screen.Contains("[button Alerts]"));
            Assert.True(ScreenReader.Click("Chat"));
            Assert.True(ScreenReader.Click("Dictate"));
            Assert.True(program.RunUntilShown("[button Alerts]"), program.Screen);
            Assert.True(ScreenReader.Click("Alerts"));
            Assert.True(program.RunUntilShown("no speech recognizer:"), program.Screen);
            Assert.True(ScreenReader.Click("Send To Velletra"));
            Assert.True(program.RunUntil(() => program.Data.exceptionReports.ToArray().Any(r => r.message.Contains("speech recognizer"))), program.Screen);
            program.Quit();
        }
    }
}
