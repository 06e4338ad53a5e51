using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// The avatars in the space: a user whose profile holds no avatar data joins with the default
    /// hands and no body.
    /// </summary>
    [Collection("UnityEngine")]
    public class AvatarDisplayTests
    {
        [Fact]
        public void AUserWithoutAvatarDataJoinsWithTheDefaultHands()
        {
            using var program = new RunningProgram();
            program.Data.User("u-alice").avatarData = "";
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            UnityEngine.Transform Root(string name) => Singletons.SessionController().UsersController.LocalUser.Value?.display?.transform.Find(name);
            Assert.True(program.RunUntil(() => Root("Hands Root")?.childCount > 0), program.Screen);
            Assert.Equal(0, Root("Body Root").childCount);
            program.Quit();
        }
    }
}
