using System.IO;
using System.Linq;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// A failure the user causes in the room (an image over the size limit picked with
    /// File...) is kept as an alert; the room's Alerts opens the alert list, and Send To Velletra
    /// posts the report to the server.
    /// </summary>
    [Collection("UnityEngine")]
    public class AlertTests
    {
        [Fact]
        public void RefusedFileIsListedAndItsReportSent()
        {
            var huge = Path.Combine(Directory.CreateTempSubdirectory("velletra-huge").FullName, "huge.png");
            using (var file = File.Create(huge))
                file.SetLength(129L * 1024 * 1024);
            using var devices = new Devices(huge);
            using var program = Presence.Join();
            Assert.False(program.Screen.Contains("[button Alerts]"));
            Assert.True(ScreenReader.Click("File..."));
            Assert.True(program.RunUntilShown("[button Alerts]"), program.Screen);
            Assert.True(ScreenReader.Click("Alerts"));
            Assert.True(program.RunUntilShown("[button Images larger than 128MB are not supported.]"), program.Screen);
            Assert.True(ScreenReader.Click("Send To Velletra"));
            Assert.True(program.RunUntil(() => program.Data.exceptionReports.ToArray().Any(r => r.severity == "Error" && r.roomName == "Demo Space")), program.Screen);
            File.Delete(huge);
            program.Quit();
        }
    }
}
