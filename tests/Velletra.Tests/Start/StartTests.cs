using Xunit;

namespace Velletra.Tests.Start
{
    /// <summary>
    /// The program's start as the example runs it, against the server stand-in: boot to the login
    /// menu, log in as a user the stand-in holds, see that user's spaces, join one, quit.
    /// </summary>
    [Collection("UnityEngine")]
    public class StartTests
    {
        [Fact]
        public void BootsLogsInJoinsASpaceAndQuits()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.Contains("Workshop", program.Screen);
            program.JoinSpace("Demo Space");
            program.Quit();
        }
    }
}
