using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Example;
using Velletra.Tests.Start;
using Velletra.UI.Content;
using Xunit;

namespace Velletra.Tests.LibraryJobs
{
    /// <summary>
    /// The content library as the running program shows it: the top ribbon opens it on
    /// the user's uploads; an entry is inserted, promoted and deleted.
    /// The avatar body picker and the image tag library open the same library.
    /// </summary>
    [Collection("UnityEngine")]
    public class LibraryJobTests
    {
        [Fact]
        public void UploadedFileIsListedAndInsertedFromTheLibrary()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            var id = JoinWithUpload(program, uploads);
            OpenLibrary(program);
            Assert.True(ScreenReader.Click("red"), program.Screen);
            Assert.True(program.RunUntilShown("[button Insert]"), program.Screen);
            Assert.True(ScreenReader.Click("Insert"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Add File]") && program.Screen.Contains("anywhere on the floor to insert")), program.Screen);
            HostInput.SetMousePosition(new Vector2(Screen.width * 0.7f, Screen.height / 3f));
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            Player.Frame();
            HostInput.SetMouseButton(0, false);
            Assert.True(program.RunUntil(() => Created(program, id) == 1), program.Screen);
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectOfType<ImageBoardController>()?.GetComponent<Renderer>().sharedMaterial.mainTexture?.width == 3), program.Screen);
            program.Quit();
        }

        [Fact]
        public void PromoteAndDeleteFromTheEntryContextMenuReachTheServer()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            var id = JoinWithUpload(program, uploads);
            var menu = OpenLibrary(program);
            RightClick(program, "red");
            // The menu is placed at the pointer once its entries have hidden (Un-Promote here): clicked once on the screen.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Un-Promote]") && ScreenReader.Click("Promote")), program.Screen);
            Assert.True(program.RunUntil(() => program.Data.objects.Single(o => o._id == id).members.Any(m => m.entityType == "Project" && m.userSet == "")), program.Screen);
            Assert.True(program.RunUntil(() => ((IPromotableLibraryEntry)menu.SelectedLibraryEntries[0]).IsPromoted.Value));
            RightClick(program, "red");
            // The entry now shows as shared: its menu offers Un-Promote.
            Assert.True(program.RunUntil(() => program.Screen.Contains("[button Un-Promote]") && !program.Screen.Contains("[button Promote]") && ScreenReader.Click("Delete")), program.Screen);
            Assert.True(program.RunUntilShown("[button Delete Items]"), program.Screen);
            Assert.True(ScreenReader.Click("Delete Items"));
            Assert.True(program.RunUntil(() => !program.Data.objects.Any(o => o._id == id) && !program.Screen.Contains("[button red")), program.Screen);
            program.Quit();
        }

        [Fact]
        public void SearchNarrowsTheListAndCopyMetadataCopiesTheEntry()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            var id = JoinWithUpload(program, uploads, "blue");
            OpenLibrary(program);
            Assert.True(program.RunUntilShown("[button blue]"), program.Screen);
            // The tiles lie side by side in a row of the grid, not one to a screen.
            Assert.True(program.RunUntil(() => TileCentre("red").y == TileCentre("blue").y && TileCentre("red").x != TileCentre("blue").x), program.Screen);
            Assert.True(ScreenReader.Type("Search", "RE"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button blue]") && program.Screen.Contains("[button red]")), program.Screen);
            Assert.True(ScreenReader.Type("Search", "x"));
            Assert.True(program.RunUntilShown("No content to show"), program.Screen);
            HostInput.TypeText("\b");
            Player.Frame();
            Assert.True(program.RunUntilShown("[button red]"), program.Screen);
            RightClick(program, "red");
            Assert.True(program.RunUntil(() => ScreenReader.Click("Copy Metadata")), program.Screen);
            Assert.Contains("\"_id\":\"" + id + "\"", GUIUtility.systemCopyBuffer);
            program.Quit();
        }

        [Fact]
        public void EntriesBeyondTheGridsRowsAreScrolledIntoTheList()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            for (var i = 1; i <= 16; i++)
                program.Data.objects.Add(new NotifyObjectData { _id = "o-blue-" + i, name = "blue " + i, filename = "blue" + i + ".png", creatorId = "u-alice", objectCategory = (int)ObjectCategoryEnum.Image2d_2, members = { new NotifyObjectMemberData { entityId = "u-alice", entityType = "User", access = "Owner" } } });
            JoinWithUpload(program, uploads);
            var menu = OpenLibrary(program);
            // With 16 more of the user's objects, more tiles than the grid's two rows of eight hold: the wheel brings the last of them into the list (the built-in boards come after it).
            var list = (RectTransform)menu.GetComponentInChildren<UnityEngine.UI.ScrollRect>().transform;
            var grid = menu.GetComponentInChildren<Velletra.UI.FlexibleGridLayout>().transform;
            var last = Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).GetComponentInChildren<TMPro.TMP_Text>().text).Last(t => t.StartsWith("blue"));
            // The last tile starts below the list: its top is outside it.
            Assert.False(RectTransformUtility.RectangleContainsScreenPoint(list, RunningProgram.Corners(Tile(last))[1], null), program.Screen);
            // The user turns the wheel down (toward them), and a few notches bring it in.
            HostInput.SetMousePosition(TileCentre("red"));
            Assert.True(program.ScrollDownInto(list, () => Tile(last)), program.Screen);
            Assert.True(ScreenReader.Click(last));
            Assert.True(program.RunUntil(() => menu.SelectedLibraryEntries.Count == 1 && menu.SelectedLibraryEntries[0].Name.Value == last), program.Screen);
            program.Quit();
        }

        [Fact]
        public void TwoEntriesInsertedTogetherArePlacedOneAfterTheOther()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            var red = JoinWithUpload(program, uploads, "blue");
            OpenLibrary(program);
            Assert.True(ScreenReader.Click("red"));
            HostInput.SetKey(KeyCode.LeftControl, true);
            Assert.True(program.RunUntil(() => ScreenReader.Click("blue")), program.Screen);
            HostInput.SetKey(KeyCode.LeftControl, false);
            Assert.True(program.RunUntilShown("2 items"), program.Screen);
            Assert.True(ScreenReader.Click("Insert"));
            foreach (var (x, placed) in new[] { (0.3f, "1 of 2"), (0.7f, "2 of 2") })
            {
                Assert.True(program.RunUntilShown(placed), program.Screen);
                HostInput.SetMousePosition(new Vector2(Screen.width * x, Screen.height / 3f));
                Player.Frame();
                HostInput.SetMouseButton(0, true);
                Player.Frame();
                HostInput.SetMouseButton(0, false);
            }
            var blue = program.Data.objects.Single(o => o.name == "blue")._id;
            Assert.True(program.RunUntil(() => Created(program, red) == 1 && Created(program, blue) == 1), program.Screen);
            program.Quit();
        }

        [Fact]
        public void TheListViewShowsEachColumnHeaderOnce()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            JoinWithUpload(program, uploads);
            OpenLibrary(program);
            Assert.True(ScreenReader.Click("List View"), program.Screen);
            Assert.True(program.RunUntilShown("[button Rarity]"), program.Screen);
            foreach (var header in new[] { "Name", "File Size", "Upload Date", "Rarity" })
                Assert.True(program.Screen.Split("[button " + header + "]").Length == 2, program.Screen);
            program.Quit();
        }

        /// <summary>
        /// A right click on the library tile where it comes to rest: the first selection opens the
        /// details panel, which scrolls the list, and the list springs back into place over a few
        /// tenths of a second; the user clicks the tile once it stands still.
        /// </summary>
        private static void RightClick(RunningProgram program, string tile)
        {
            var at = Vector2.zero;
            Assert.True(program.RunUntil(() =>
            {
                var was = at;
                at = TileCentre(tile);
                return at == was;
            }), program.Screen);
            HostInput.SetMousePosition(at);
            Player.Frame();
            HostInput.SetMouseButton(1, true);
            Player.Frame();
            HostInput.SetMouseButton(1, false);
            Player.Frame();
        }

        /// <summary>The library tile of that name.</summary>
        private static RectTransform Tile(string tile) =>
            (RectTransform)UnityEngine.Object.FindObjectsOfType<LibraryMenuEntryBindings>().Single(e => e.GetComponentInChildren<TMPro.TMP_Text>().text == tile).transform;

        /// <summary>The centre of the library tile of that name.</summary>
        private static Vector2 TileCentre(string tile) => RunningProgram.Centre(Tile(tile));

        /// <summary>
        /// Logs in, joins and uploads a 3x2 PNG "red" (and others, each of another colour) with the
        /// library's Add File, as the user does, then closes the library; red's object id.
        /// </summary>
        private static string JoinWithUpload(RunningProgram program, Uploads uploads, params string[] others)
        {
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            Assert.True(ScreenReader.Click("Library"), program.Screen);
            Assert.True(program.RunUntilShown("[button Add File]"), program.Screen);
            uploads.AddFile(program, "red.png", Red);
            foreach (var name in others)
                uploads.AddFile(program, name + ".png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAIAAAASFvFNAAAAD0lEQVR4nGNgYPgPQzAWADXeBfvilmCeAAAAAElFTkSuQmCC"));
            var red = program.Data.objects.Single(o => o.filename == "red.png");
            Assert.Equal("u-alice", red.creatorId);
            // A click beside the library closes it.
            HostInput.SetMousePosition(new Vector2(10, 10));
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            Player.Frame();
            HostInput.SetMouseButton(0, false);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Add File]")), program.Screen);
            return red._id;
        }

        /// <summary>A 3x2 red PNG.</summary>
        public static readonly byte[] Red = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAAEUlEQVR4nGP4z8DwH4YZkDkAm34L9XKwuTwAAAAASUVORK5CYII=");

        /// <summary>How many create operations for the object the space's journal holds.</summary>
        private static int Created(RunningProgram program, string id) => program.Data.Room("r-demo").journal.ToArray()
            .Select(e => OpLive.FromOp(JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op)).OfType<OpCreateObjectLive>()
            .Count(op => (op.ObjectType as ContentTypeId)?.ContentId == id);

        /// <summary>Opens the library with the room's Library button and waits for the uploaded file's tile.</summary>
        private static LibraryMenuBindings OpenLibrary(RunningProgram program)
        {
            Assert.True(ScreenReader.Click("Library"), program.Screen);
            Assert.True(program.RunUntilShown("[button red"), program.Screen);
            return UnityEngine.Object.FindObjectOfType<LibraryMenuBindings>();
        }
    }
}
