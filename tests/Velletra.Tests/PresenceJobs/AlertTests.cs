using System.Linq;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>Job 22: an error the program reports opens the alert menu; Send To Velletra posts it to the server.</summary>
    [Collection("UnityEngine")]
    public class AlertTests
    {
        [Fact]
        public void ReportedErrorIsSentToTheServer()
        {
            using var program = new RunningProgram();
            program.LogIn();
            AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Error, "Upload failed", true, "IOException: disk full");
            Assert.True(program.RunUntilShown("[button Send To Velletra]"), program.Screen);
            Assert.True(ScreenReader.Click("Send To Velletra"));
            Assert.True(program.RunUntil(() => program.Data.exceptionReports.ToArray().Any(r => r.message.Contains("disk full"))), program.Screen);
            program.Quit();
        }
    }
}
