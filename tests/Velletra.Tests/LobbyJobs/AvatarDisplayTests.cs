using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>The profile's avatar preview of a saved body it cannot show.</summary>
    [Collection("UnityEngine")]
    public class AvatarDisplayTests
    {
        [Fact]
        public void ASavedBodyThatIsAPictureLeavesThePreviewWithoutABody()
        {
            using var program = new RunningProgram();
            program.Data.objects.Add(new NotifyObjectData
            {
                _id = "img-photo", name = "Photo", filename = "photo.png", creatorId = "u-alice", objectCategory = (int)ObjectCategoryEnum.Image,
                members = { new NotifyObjectMemberData { entityId = "u-alice", entityType = "User", access = "Owner" } },
            });
            SaveBody(program, "img-photo");
            var preview = OpenProfile(program);
            // The hands load after the body: once they show, the body's load has ended, and no error was shown.
            Assert.True(program.RunUntil(() => preview.Find("Hands Root").childCount > 0), program.Screen);
            Assert.Equal(0, preview.Find("Body Root").childCount);
            Assert.DoesNotContain("An error was detected", program.Screen);
            CloseProfileAndQuit(program);
        }

        /// <summary>Saves the body to the user's profile, with the library's avatar as hands.</summary>
        private static void SaveBody(RunningProgram program, string contentId) => program.Data.User("u-alice").avatarData = RestUserProfile.AvatarToText(
            new AvatarDataLive { AvatarBody = new AvatarSelectionDataLive { ContentId = contentId }, AvatarHands = new ContentTypeId("holo-library-avatar") }.ToPb());

        /// <summary>Opens the profile from the home menu; the preview's avatar.</summary>
        private static UnityEngine.Transform OpenProfile(RunningProgram program)
        {
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Pick Body]"), program.Screen);
            return Singletons.AvatarRealTimeDisplayHelper().transform.Find("AvatarTransform/AvatarRoot");
        }

        private static void CloseProfileAndQuit(RunningProgram program)
        {
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Pick Body]")), program.Screen);
            program.Quit();
        }
    }
}
