using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>The profile's avatar preview of a saved body it cannot show: it shows no body, no error, and ends its loading.</summary>
    [Collection("UnityEngine")]
    public class AvatarDisplayTests
    {
        [Fact]
        public void ASavedBodyThatIsAPictureLeavesThePreviewWithoutABody()
        {
            using var program = new RunningProgram();
            program.Data.objects.Add(Entry("img-photo", "Photo", ObjectCategoryEnum.Image));
            SaveBody(program, "img-photo");
            var preview = OpenProfile(program);
            // The hands load after the body: once they show, the body's load has ended, and no error was shown.
            Assert.True(program.RunUntil(() => preview.Find("Hands Root").childCount > 0), program.Screen);
            Assert.Equal(0, preview.Find("Body Root").childCount);
            Assert.DoesNotContain("An error was detected", program.Screen);
            CloseProfileAndQuit(program);
        }

        /// <summary>A picture, an avatar whose model is missing, an avatar gone from the library: the preview's loading ends.</summary>
        [Theory]
        [InlineData("img-photo")]
        [InlineData("holo-unconverted")]
        [InlineData("holo-gone")]
        public void ASavedBodyThatCannotLoadEndsThePreviewsLoading(string body)
        {
            using var program = new RunningProgram();
            program.Data.objects.Add(Entry("img-photo", "Photo", ObjectCategoryEnum.Image));
            program.Data.objects.Add(Entry("holo-unconverted", "Unconverted", ObjectCategoryEnum.Holo));
            SaveBody(program, body);
            var preview = OpenProfile(program);
            Assert.True(program.RunUntil(() => preview.Find("Hands Root").childCount > 0), program.Screen);
            Assert.True(program.RunUntil(() => !Singletons.AvatarRealTimeDisplayHelper().AvatarUploading.Value), program.Screen);
            CloseProfileAndQuit(program);
        }

        /// <summary>A library entry of Alice's without a model.</summary>
        private static NotifyObjectData Entry(string id, string name, ObjectCategoryEnum category) => new NotifyObjectData
        {
            _id = id, name = name, filename = id, creatorId = "u-alice", objectCategory = (int)category, usage = ObjectUsageEnumRest.FullAvatar,
            members = { new NotifyObjectMemberData { entityId = "u-alice", entityType = "User", access = "Owner" } },
        };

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
