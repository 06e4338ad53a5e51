using System.Linq;
using UnityEngine;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Tests.LibraryJobs;
using Velletra.Tests.MaterialJobs;
using Velletra.Tests.PropertyJobs;
using Velletra.Tests.Start;
using Velletra.UI.Content;
using Xunit;

namespace Velletra.Tests.TagJobs
{
    /// <summary>Tags on objects: an image tag from the tag library and a text tag typed on a model.</summary>
    [Collection("UnityEngine")]
    public class TagJobTests
    {
        [Fact]
        public void ImageTagFromTheLibraryAndTypedTextTagOnAModel()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            var cube = Model.DropCube(program, new Vector2(Screen.width * 0.6f, Screen.height * 0.25f));

            // Right click on empty space: the tag library's Add File uploads a 3x2 PNG as an image tag.
            Editing.Click(new Vector2(Screen.width * 0.3f, Screen.height * 0.2f), 1);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Tag Library")), program.Screen);
            Assert.True(program.RunUntilShown("[button Add File]"), program.Screen);
            uploads.AddFile(program, "Note.png", LibraryJobTests.Red);
            var tag = program.Data.objects.Single(o => o.filename == "Note.png");
            Assert.Equal(ObjectUsageEnumRest.ImageMaterial, tag.usage);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Note")), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Insert")), program.Screen);
            Assert.True(program.RunUntilShown("Click anywhere on an object to insert"), program.Screen);
            // The floor is no object: the click places nothing and the insert waits on for the cube.
            Editing.Click(new Vector2(Screen.width * 0.3f, Screen.height * 0.2f));
            Editing.Click(Editing.OnScreen(cube));
            Assert.True(Editing.Posted<OpImage3dLive>(program, op => (op.Image as ContentTypeId)?.ContentId == tag._id), program.Screen);
            Assert.Single(Editing.Journal(program).OfType<OpImage3dLive>());
            // The tag shows the image (3x2 pixels, so 150 wide at its height of 100).
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ObjectTagImageBindings>().Any(t => t.vectors["TexSize"].Value.x == 150)), program.Screen);

            Assert.True(ScreenReader.Click("Type"));
            Editing.Click(Editing.OnScreen(cube));
            Assert.True(program.RunUntilShown("[button Done]"), program.Screen);
            Assert.True(ScreenReader.Type("Note", "Hinge"));
            Assert.True(ScreenReader.Click("Done"));
            Assert.True(Editing.Posted<OpText3dLive>(program, op => op.Text == "Hinge"), program.Screen);
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ObjectTagTextBindings>().Any(t => t.strings["Text"].Value == "Hinge")), program.Screen);
            program.Quit();
        }
    }
}
