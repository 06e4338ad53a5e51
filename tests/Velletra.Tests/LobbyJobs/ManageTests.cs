/*
 * Manages existing spaces both from their home menu tiles and from inside a joined space.
 * Tile-menu actions go through InviteTests.OpenTileMenu. In-space actions go through the Space
 * Options dropdown after Join has signed in, joined and closed the controls. Each change is
 * confirmed in the server Data and on screen. The thumbnail test follows the uploaded JPEG from
 * the room's URL to the stored file and compares its pixels with what the tile shows, using Pixels
 * to read the rendered texture back.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>Managing spaces: rename, archive and unarchive, duplicate, make a template, set a thumbnail.</summary>
    [Collection("UnityEngine")]
    public class ManageTests
    {
        /// <summary>
        /// Runs rename, a refused blank rename, archive, unarchive and duplicate in sequence on
        /// Workshop, so each step starts from the name left by the one before.
        /// </summary>
        [Fact]
        public void RenamesArchivesUnarchivesAndDuplicatesFromTheTileMenu()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            InviteTests.OpenTileMenu(program, "Workshop", "Rename");
            // The trailing newline submits the new name.
            ScreenReader.Type("Space name", "Workshop 2\n");
            Assert.True(program.RunUntilShown("[button Workshop 2]"), program.Screen);
            Assert.Equal("Workshop 2", program.Data.Room("r-workshop").name);
            // A blank name is refused: the tile's field gets the name back.
            InviteTests.OpenTileMenu(program, "Workshop 2", "Rename");
            // The rename field is found by its placeholder text and kept, so its state can be
            // checked after it closes.
            var field = UnityEngine.Object.FindObjectsOfType<TMP_InputField>().Single(f => f.placeholder.GetComponent<TMP_Text>().text == "Space name");
            ScreenReader.Type("Space name", "\b\n");
            // Passes only once the field is hidden and its text is back to "Workshop 2"; the
            // stored name is unchanged too.
            Assert.True(program.RunUntil(() => !field.gameObject.activeInHierarchy && field.text == "Workshop 2"), program.Screen);
            Assert.Equal("Workshop 2", program.Data.Room("r-workshop").name);
            Assert.Contains("[button Workshop 2]", program.Screen);
            InviteTests.OpenTileMenu(program, "Workshop 2", "Archive");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Workshop 2]") && !program.Screen.Contains("[button Rename]")), program.Screen);
            // Archiving sets hidden on u-alice's membership, which removes the tile from the
            // default list.
            Assert.True(program.Data.Room("r-workshop").members["u-alice"].hidden);
            ScreenReader.Click("View Archived");
            InviteTests.OpenTileMenu(program, "Workshop 2", "Unarchive");
            // Unarchiving clears hidden, so the tile leaves the archived view.
            Assert.True(program.RunUntil(() => !program.Data.Room("r-workshop").members["u-alice"].hidden && !program.Screen.Contains("[button Workshop 2]")), program.Screen);
            ScreenReader.Click("Hide Archived");
            InviteTests.OpenTileMenu(program, "Workshop 2", "Duplicate");
            Assert.True(program.RunUntilShown("Duplicate: Workshop 2"), program.Screen);
            // The duplicate dialog prefills the name with " (Copy)" appended.
            Assert.Contains("[input Name] Workshop 2 (Copy)", program.Screen);
            // Without a name nothing is copied.
            ScreenReader.Type("Name", "\b");
            ScreenReader.Click("Duplicate");
            ScreenReader.Type("Name", "Workshop B");
            ScreenReader.Click("Duplicate");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Duplicate: Workshop 2")), program.Screen);
            // Exactly three rooms remain after the two Duplicate clicks, showing that the nameless
            // attempt created nothing. The names are sorted so the comparison does not depend on
            // storage order.
            Assert.Equal(new[] { "Demo Space", "Workshop 2", "Workshop B" }, program.Data.rooms.Select(r => r.name).OrderBy(n => n));
            program.Quit();
        }

        [Fact]
        public void InTheSpaceSetsTheThumbnailAndDuplicatesIt()
        {
            using var program = Join();
            SpaceOption(program, "Set Thumbnail");
            // The upload finishes asynchronously, so the test waits for a URL to be stored.
            Assert.True(program.RunUntil(() => program.Data.Room("r-demo").thumbnailUrl != null), program.Screen);
            // An address the app downloads the picture from, of the JPEG it sent.
            var thumbnail = new System.Uri(program.Data.Room("r-demo").thumbnailUrl);
            // GetLeftPart(Authority) keeps the scheme, host and port, which must be the local test
            // server.
            Assert.Equal($"http://127.0.0.1:{program.Port}", thumbnail.GetLeftPart(System.UriPartial.Authority));
            // Segments[3] is the third path component, for example "z/" in "/x/y/z/"; with its
            // slash trimmed it is the key of the stored file.
            Assert.Equal("image/jpeg", program.Data.files[thumbnail.Segments[3].TrimEnd('/')].contentType);
            SpaceOption(program, "Duplicate Space");
            Assert.True(program.RunUntilShown("[input Name] Demo Space (Copy)"), program.Screen);
            ScreenReader.Click("Duplicate");
            Assert.True(program.RunUntilShown("Demo Space (Copy) has been created!"), program.Screen);
            ScreenReader.Click("Join New Space");
            Assert.True(program.RunUntil(() => Singletons.SessionController().SessionName.Value == "Demo Space (Copy)"), program.Screen);
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            // Back on the home menu, the space's tile shows the picture in place of the default tile.
            ScreenReader.Click("Exit Space");
            Assert.True(program.RunUntilShown("Are you sure you want to exit?"), program.Screen);
            ScreenReader.Click("Yes");
            Assert.True(program.RunUntilShown("[button Demo Space]"), program.Screen);
            // The 2×2 size is a placeholder, since LoadImage resizes the texture to the decoded
            // picture.
            var picture = new Texture2D(2, 2);
            // The stored file data is base64, which is decoded into the bytes of the uploaded
            // image.
            Assert.True(picture.LoadImage(System.Convert.FromBase64String(program.Data.files[thumbnail.Segments[3].TrimEnd('/')].data)));
            // Finds the Demo Space tile by the label under its Join child.
            Transform Tile() => UnityEngine.Object.FindObjectsOfType<Velletra.UI.Content.HomeMenuRoomTileEntry>().Single(t => t.transform.Find("Join/Label").GetComponent<TMP_Text>().text == "Demo Space").transform;
            RawImage Shown() => Tile().Find("Space Image").GetComponent<RawImage>();
            // The tile's picture must be shown, loaded and pixel-equal to the uploaded image.
            Assert.True(program.RunUntil(() => Shown().gameObject.activeInHierarchy && Shown().texture != null && Pixels(Shown().texture).SequenceEqual(Pixels(picture))), program.Screen);
            // The default tile art is switched off while the picture is shown.
            Assert.False(Tile().Find("Default Tile").gameObject.activeSelf);
            program.Quit();
        }

        /// <summary>What a texture shows, read back through a render target (the app's pictures are not readable).</summary>
        private static Color32[] Pixels(Texture texture)
        {
            // The render target has no depth buffer, since only colour is read back.
            var target = new RenderTexture(texture.width, texture.height, 0);
            Graphics.Blit(texture, target);
            // ReadPixels reads from the active render target, so the target is made active for the
            // copy and reset to null afterwards.
            RenderTexture.active = target;
            var copy = new Texture2D(texture.width, texture.height);
            copy.ReadPixels(new Rect(0, 0, texture.width, texture.height), 0, 0);
            RenderTexture.active = null;
            return copy.GetPixels32();
        }

        [Fact]
        public void MakesATemplateOfTheSpaceAndStartsASpaceFromIt()
        {
            using var program = Join();
            // Make Template opens a dialog whose Create Template and Space both saves the template
            // and starts a space from it.
            SpaceOption(program, "Make Template");
            Assert.True(program.RunUntilShown("[button Create Template and Space]"), program.Screen);
            ScreenReader.Click("Create Template and Space");
            // The new space is named after the source with " From Template" appended.
            Assert.True(program.RunUntil(() => Singletons.SessionController().SessionName.Value == "Demo Space From Template"), program.Screen);
            var template = program.Data.rooms.Single(r => r.isTemplate);
            // Only one room is a template; it keeps the space's name and has user scope.
            Assert.Equal(("Demo Space", "user"), (template.name, template.templateScope));
            // The template id is added to u-alice's own default templates, not the customer's.
            Assert.Contains(template._id, program.Data.User("u-alice").defaultRoomTemplates);
            program.Quit();
        }

        private static RunningProgram Join()
        {
            // The program is returned undisposed, so each caller's using statement owns and
            // disposes it.
            var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            return program;
        }

        /// <summary>Opens the room's Space Options dropdown and clicks the entry.</summary>
        private static void SpaceOption(RunningProgram program, string entry)
        {
            // Space Options is a dropdown, so the entry is clicked only once it is on screen.
            ScreenReader.Click("Space Options");
            Assert.True(program.RunUntilShown($"[button {entry}]"), program.Screen);
            ScreenReader.Click(entry);
        }
    }
}
