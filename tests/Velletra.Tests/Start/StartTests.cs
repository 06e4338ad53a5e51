using System.Linq;
using UnityEngine;
using Xunit;

namespace Velletra.Tests.Start
{
    /// <summary>
    /// The program's start as the example runs it, against the server stand-in: boot to the login
    /// menu, log in as a user the stand-in holds, see that user's spaces, join one (wearing the
    /// avatar library's body, as a user who never chose one does), quit.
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
            Assert.True(program.RunUntil(() => Singletons.SessionController().UsersController.LocalUser.Value?.display?.GetComponentsInChildren<MeshFilter>().Any(m => m.name == "Body" && m.sharedMesh?.vertexCount == 8) == true), program.Screen);
            program.Quit();
        }
    }
}
