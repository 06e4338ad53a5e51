using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.Example;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.ContentJobs
{
    /// <summary>
    /// Content jobs as the running program does them: boards from the room
    /// canvas's Insert menu placed on the floor or in a batch, deleted, duplicated;
    /// files dropped or picked, uploaded and placed and shown, PDF paging, video play and scrub
    /// and frame off, each as a user joining later sees it, the F10 screenshot.
    /// </summary>
    [Collection("UnityEngine")]
    public class ContentJobTests
    {
        [Fact]
        public void InsertWhiteboardPlacesABoardOnTheFloorAndPostsIt()
        {
            using var program = Joined();
            var board = Place(program, "Whiteboard");
            Assert.NotNull(board.GetComponentInChildren<WhiteboardController>());
            Assert.True(program.RunUntil(() => Journal(program).OfType<OpCreateObjectLive>().Any(op => op.ObjectType is ContentTypeWhiteboard)));
            program.Quit();
        }

        [Fact]
        public void TheFrameGoesOffAndOnAndTheTopBarDeletesTheBoard()
        {
            using var program = Joined();
            var board = Place(program, "Whiteboard");
            var id = Singletons.SessionObjectTracker().FindIdWithGameObject(board);
            var frame = board.GetComponentInChildren<Board>().gameObject;
            // The frame closes round the board: the pointer meets its top and its sides all along them.
            var sides = frame.GetComponent<Board>();
            var half = sides.CurrentSize.Value / 2;
            foreach (var t in new[] { -0.9f, 0f, 0.9f })
                foreach (var (side, at) in new[] { (sides.TopSide, new Vector3(t * half.x, half.y + 0.025f)), (sides.LeftSide, new Vector3(-half.x - 0.025f, t * half.y)), (sides.RightSide, new Vector3(half.x + 0.025f, t * half.y)) })
                    Assert.True(Physics.Raycast(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(frame.transform.TransformPoint(at))), out var hit) && hit.collider.transform.IsChildOf(side.transform), $"{side.name} {t}");
            // Frame off from the top bar's menu, and on again from the board's own menu.
            ClickControl(board, "Options");
            Assert.True(program.RunUntil(() => ScreenReader.Click("Toggle Frame"), 5), program.Screen);
            Assert.True(program.RunUntil(() => !frame.activeInHierarchy && Frame(program) == "false"), program.Screen);
            RightClickOn(board);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Toggle Frame"), 5), program.Screen);
            Assert.True(program.RunUntil(() => frame.activeInHierarchy && Frame(program) == "true"), program.Screen);
            ClickControl(board, "Delete");
            Assert.True(program.RunUntilShown("Remove \"Whiteboard"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Assert.True(program.RunUntil(() => board == null && Journal(program).OfType<OpRemoveOpsLive>().Any()));
            Assert.Null(Singletons.SessionObjectTracker().FindGameObjectWithId(id));
            // Off on a new board: a user joining later sees it without its frame.
            ClickControl(Place(program, "Whiteboard"), "Options");
            Assert.True(program.RunUntil(() => ScreenReader.Click("Toggle Frame"), 5), program.Screen);
            Assert.True(program.RunUntil(() => Frame(program) == "false"), program.Screen);
            using var second = SecondUser(program);
            Assert.True(second.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Board>(true).SingleOrDefault()?.gameObject.activeSelf == false), second.Screen);
            second.Quit();
        }

        [Fact]
        public void FilesDroppedOnTheWindowAreUploadedAndShownAndAnUnknownTypeIsRefused()
        {
            using var program = Joined();
            var dir = Directory.CreateTempSubdirectory("velletra-drop").FullName;
            File.WriteAllBytes(Path.Combine(dir, "red.png"), Red);
            File.WriteAllBytes(Path.Combine(dir, "two.pdf"), Convert.FromBase64String(TwoPagePdf));
            File.WriteAllText(Path.Combine(dir, "notes.xyz"), "not content");
            HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Player.Frame();
            B83.Win32.UnityDragAndDropHook.DropFiles(new[] { "red.png", "two.pdf", "notes.xyz" }.Select(f => Path.Combine(dir, f)).ToList(), new B83.Win32.POINT(0, 0));
            Assert.True(program.RunUntilShown("does not support .xyz files"), program.Screen);
            // The image is converted (by the server's importer) into a picture standing in the room.
            Assert.True(program.RunUntil(() => Picture()?.width == 3 && UnityEngine.Object.FindObjectOfType<PDFController>()?.PageCount.Value == 2, 60), program.Screen);
            var placed = Journal(program).OfType<OpCreateObjectLive>().Select(op => (op.ObjectType as ContentTypeId)?.ContentId).ToList();
            Assert.Equal(new[] { "red.png", "two.pdf" }, program.Data.objects.Where(o => placed.Contains(o._id)).Select(o => o.filename).OrderBy(f => f));
            program.Quit();
        }

        /// <summary>The header of an MP4 of that many seconds (320x240), as a video file begins; no frames.</summary>
        public static byte[] Mp4(int seconds)
        {
            static byte[] Box(string type, params byte[][] content)
            {
                var body = content.SelectMany(c => c).ToArray();
                return BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(body.Length + 8)).Concat(System.Text.Encoding.ASCII.GetBytes(type)).Concat(body).ToArray();
            }
            static byte[] Be(int v) => BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(v));
            return Box("ftyp", System.Text.Encoding.ASCII.GetBytes("isom\0\0\0\0isom")).Concat(Box("moov",
                Box("mvhd", new byte[12], Be(1000), Be(seconds * 1000), new byte[80]),
                Box("trak", Box("tkhd", new byte[76], Be(320 << 16), Be(240 << 16))))).ToArray();
        }

        [Fact]
        public void VideoPlaysAndIsScrubbedFromItsBoardControls()
        {
            using var program = Joined();
            // Dropped on the floor, where the pointer is.
            var file = Path.Combine(Directory.CreateTempSubdirectory("velletra-drop").FullName, "clip.mp4");
            File.WriteAllBytes(file, Mp4(600));
            HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Player.Frame();
            B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { file }, new B83.Win32.POINT(0, 0));
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectOfType<UnityEngine.Video.VideoPlayer>()?.length == 600 && Boards().Length == 1), program.Screen);
            var video = Boards().Single();
            ClickControl(video, "Play");
            Assert.True(program.RunUntil(() => Playback(program)?.Contains("\"playing\": true") == true), program.Screen);
            // Scrubbed: the seek bar dragged from a quarter to three quarters of its length (of 600 s).
            var seek = video.GetComponentsInChildren<Velletra.UI.VelletraSlider>().Single(x => x.name == "Seek");
            var corners = new Vector3[4];
            ((RectTransform)seek.transform).GetWorldCorners(corners);
            Vector2 start = Camera.main.WorldToScreenPoint((corners[0] + corners[1]) / 2f), end = Camera.main.WorldToScreenPoint((corners[2] + corners[3]) / 2f);
            Velletra.Tests.EditJobs.EditRoom.Drag(Vector2.Lerp(start, end, 0.25f), (end - start) * 0.05f);
            // The pointer lands on the bar through a ray, so the time is three quarters within a fraction of a second.
            Assert.True(program.RunUntil(() => Math.Abs(PlaybackTime(program) - 450) < 1), Playback(program));
            Assert.StartsWith("00:07:", video.GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.name == "Time").text);
            // A user joining later sees it playing, past the place it was scrubbed to.
            using var second = SecondUser(program);
            Assert.True(second.RunUntil(() => UnityEngine.Object.FindObjectOfType<UnityEngine.Video.VideoPlayer>() is var p && p?.isPlaying == true && p.time >= 449), second.Screen);
            second.Quit();
        }

        [Fact]
        public void FilesPickedWithTheFileButtonAndAWindowCaptureAreUploadedAndPlaced()
        {
            var dir = Directory.CreateTempSubdirectory("velletra-pick").FullName;
            var picks = Path.Combine(dir, "picks.txt");
            using var proxy = new SystemProxyHost(0, new FilePicker(null, picks));
            proxy.Start();
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, proxy.Port.ToString());
            try
            {
                using var program = Joined();
                File.WriteAllBytes(Path.Combine(dir, "red.png"), Red);
                File.WriteAllBytes(Path.Combine(dir, "two.pdf"), Convert.FromBase64String(TwoPagePdf));
                foreach (var (file, shown) in new (string, Func<bool>)[] { ("red.png", () => ShownImage()?.width == 3), ("two.pdf", () => UnityEngine.Object.FindObjectOfType<PDFController>()?.PageCount.Value == 2) })
                {
                    File.WriteAllText(picks, Path.Combine(dir, file));
                    Assert.True(ScreenReader.Click("File..."), program.Screen);
                    Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
                    ClickFloor(new Vector2(Screen.width / 2f, Screen.height / 3f));
                    Assert.True(program.RunUntil(shown), program.Screen);
                    Assert.Contains(Journal(program).OfType<OpCreateObjectLive>(), op => (op.ObjectType as ContentTypeId)?.ContentId == program.Data.objects.Single(o => o.filename == file)._id);
                }
                // A capture: the Capture Menu lists the host's window, whose tile captures it into an image placed as a picked file is.
                Assert.True(ScreenReader.Click("Window Screenshot"), program.Screen);
                Assert.True(program.RunUntil(() => ScreenReader.Click(HostDevices.WindowCaptureId)), program.Screen);
                Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
                ClickFloor(new Vector2(Screen.width / 4f, Screen.height / 3f));
                Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ImageBoardController>().Any(b => b.GetComponent<Renderer>().sharedMaterial.mainTexture?.width == 320)), program.Screen);
                // A user joining later sees the picked image downloaded and shown on its board.
                using var second = SecondUser(program);
                Assert.True(second.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ImageBoardController>().Select(b => b.GetComponent<Renderer>().sharedMaterial.mainTexture)
                    .Any(t => t?.width == 3 && t.height == 2)), second.Screen);
                second.Quit();
            }
            finally
            {
                Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, null);
            }
        }

        [Fact]
        public void F10SavesAScreenshotOfTheActiveCamera()
        {
            using var program = Joined();
            var before = Directory.Exists(CollabPaths.ScreenshotsPath) ? Directory.GetFiles(CollabPaths.ScreenshotsPath) : new string[0];
            HostInput.SetKey(KeyCode.F10, true);
            Player.Frame();
            HostInput.SetKey(KeyCode.F10, false);
            Assert.True(program.RunUntil(() => Directory.GetFiles(CollabPaths.ScreenshotsPath).Except(before).Any(f => new FileInfo(f).Length > 0)));
            var shot = Directory.GetFiles(CollabPaths.ScreenshotsPath).Except(before).Single();
            Assert.Equal(".jpg", Path.GetExtension(shot));
            File.Delete(shot);
            program.Quit();
        }

        [Fact]
        public void PdfPagesTurnFromTheBoardMenu()
        {
            using var program = Joined();
            var file = Path.Combine(Directory.CreateTempSubdirectory("velletra-drop").FullName, "two.pdf");
            File.WriteAllBytes(file, Convert.FromBase64String(TwoPagePdf));
            HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Player.Frame();
            B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { file }, new B83.Win32.POINT(0, 0));
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectOfType<PDFController>()?.PageCount.Value == 2));
            var pdf = UnityEngine.Object.FindObjectOfType<PDFController>();
            var board = Boards().Single();
            // Each turn shows the page in its own shape (200x100 and 100x300 points), its longer side at the full render size.
            var full = 2048 / UserSettings.Instance.GraphicSettingSelection.Value.GetRenderTargetSizeDivisor();
            var (tall, wide) = ((full / 3, full), (full, full / 2));
            // The board's menu (a right click on the board) turns the pages.
            foreach (var (entry, page, shape) in new[] { ("Next Page", 2, tall), ("Previous Page", 1, wide) })
            {
                RightClickOn(board);
                // Once the menu has taken its size (it first shows every entry), the entry is on screen.
                Assert.True(program.RunUntil(() => ScreenReader.Click(entry)), program.Screen);
                Assert.True(program.RunUntil(() => pdf.CurrentPage.Value == page && Page(program) == page && Shown(pdf) == shape), $"{Shown(pdf)} {program.Screen}");
            }
            // Its own controls, above the floor, offer Next but no Previous on the first page, and Next turns it too.
            Assert.True(program.RunUntil(() => Offers(board, "Next") && !Offers(board, "Previous")));
            var next = Control(board, "Next");
            ClickControl(board, "Next");
            Assert.True(program.RunUntil(() => pdf.CurrentPage.Value == 2 && Page(program) == 2 && Shown(pdf) == tall), $"{Shown(pdf)} {program.Screen}");
            // On the last page they offer Previous but no Next: a press where Next stood meets the page and selects the board.
            Assert.True(program.RunUntil(() => Offers(board, "Previous") && !Offers(board, "Next")));
            ClickFloor(next);
            Assert.True(program.RunUntilShown("[button Deselect]"), program.Screen);
            // A user joining later sees the page it was turned to; the journal's page never went past the last.
            using var second = SecondUser(program);
            Assert.True(second.RunUntil(() => UnityEngine.Object.FindObjectOfType<PDFController>()?.CurrentPage.Value == 2), second.Screen);
            Assert.All(Pages(program), p => Assert.InRange(p, 1, 2));
            second.Quit();
        }

        /// <summary>The playback clock the journal last set on a video (its operation as protobuf JSON).</summary>
        private static string Playback(RunningProgram program) => Velletra.Tests.PresenceJobs.Presence.Journal(program).LastOrDefault(op => op.Contains("playbackTime"));
        private static double PlaybackTime(RunningProgram program) => System.Text.RegularExpressions.Regex.Match(Playback(program) ?? "", "\"time\": ([0-9.E+-]+)") is { Success: true } m ? double.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) : double.NaN;

        /// <summary>The frame's visibility the journal last set ("true" or "false").</summary>
        private static string Frame(RunningProgram program) => Velletra.Tests.PresenceJobs.Presence.Journal(program).LastOrDefault(op => op.Contains("frame/vis")) is string op
            ? (op.Contains("\"constant\": true") ? "true" : "false") : null;

        /// <summary>A right click near the top of the board's surface (its menu opens below the pointer).</summary>
        private static void RightClickOn(GameObject board)
        {
            var surface = board.GetComponentInChildren<DrawingSurfaceParameters>().GetComponent<Collider>().bounds;
            Velletra.Tests.EditJobs.EditRoom.Click(1, Camera.main.WorldToScreenPoint(surface.center + Vector3.up * surface.extents.y * 0.8f));
        }

        /// <summary>The page the journal last set on the PDF board.</summary>
        private static double Page(RunningProgram program) => Pages(program).LastOrDefault();

        /// <summary>Every page the journal set on the PDF board, in order.</summary>
        private static float[] Pages(RunningProgram program) => Journal(program).OfType<OpPropertyUpdateLive>().Where(op => op.Property.ToString().EndsWith("content/page"))
            .Select(op => ((ScalarPropertyAssignmentLive)op.Assignment).GeneratorPb.Constant).ToArray();

        /// <summary>Clicks the board's own control (on its frame, in the room) with that label, where it shows on screen.</summary>
        private static void ClickControl(GameObject board, string label) => ClickFloor(Control(board, label));

        /// <summary>Where the board's own control with that label shows on screen.</summary>
        private static Vector2 Control(GameObject board, string label)
        {
            var control = board.GetComponentsInChildren<UnityEngine.UI.Selectable>().Single(c => c.GetComponentInChildren<TMPro.TMP_Text>()?.text == label);
            var corners = new Vector3[4];
            ((RectTransform)control.transform).GetWorldCorners(corners);
            return Camera.main.WorldToScreenPoint((corners[0] + corners[2]) / 2f);
        }

        /// <summary>Whether the board shows its own control with that label.</summary>
        private static bool Offers(GameObject board, string label) => board.GetComponentsInChildren<UnityEngine.UI.Selectable>().Any(c => c.GetComponentInChildren<TMPro.TMP_Text>()?.text == label);

        /// <summary>The size of the page texture the PDF board shows.</summary>
        private static (int, int) Shown(PDFController pdf) => pdf.GetComponent<Renderer>().sharedMaterial.mainTexture is Texture t ? (t.width, t.height) : default;

        /// <summary>Two blank pages, 200x100 and 100x300 points.</summary>
        private const string TwoPagePdf = "JVBERi0xLjQKMSAwIG9iago8PCAvVHlwZSAvQ2F0YWxvZyAvUGFnZXMgMiAwIFIgPj4KZW5kb2JqCjIgMCBvYmoKPDwgL1R5cGUgL1BhZ2VzIC9LaWRzIFszIDAgUiA0IDAgUl0gL0NvdW50IDIgPj4KZW5kb2JqCjMgMCBvYmoKPDwgL1R5cGUgL1BhZ2UgL1BhcmVudCAyIDAgUiAvTWVkaWFCb3ggWzAgMCAyMDAgMTAwXSA+PgplbmRvYmoKNCAwIG9iago8PCAvVHlwZSAvUGFnZSAvUGFyZW50IDIgMCBSIC9NZWRpYUJveCBbMCAwIDEwMCAzMDBdID4+CmVuZG9iagp4cmVmCjAgNQowMDAwMDAwMDAwIDY1NTM1IGYgCjAwMDAwMDAwMDkgMDAwMDAgbiAKMDAwMDAwMDA1OCAwMDAwMCBuIAowMDAwMDAwMTIxIDAwMDAwIG4gCjAwMDAwMDAxOTIgMDAwMDAgbiAKdHJhaWxlcgo8PCAvU2l6ZSA1IC9Sb290IDEgMCBSID4+CnN0YXJ0eHJlZgoyNjMKJSVFT0YK";

        private static readonly byte[] Red = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAAEUlEQVR4nGP4z8DwH4YZkDkAm34L9XKwuTwAAAAASUVORK5CYII=");

        /// <summary>The image on a picture (an imported image's quad) in the room.</summary>
        private static Texture Picture() => UnityEngine.Object.FindObjectsOfType<MeshRenderer>().FirstOrDefault(r => r.name == "red")?.sharedMaterial.mainTexture;

        private static Texture ShownImage() => UnityEngine.Object.FindObjectOfType<ImageBoardController>()?.GetComponent<Renderer>().sharedMaterial.mainTexture;

        private static RunningProgram Joined() => Join(new RunningProgram());

        private static RunningProgram Join(RunningProgram program)
        {
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            return program;
        }

        /// <summary>
        /// The first user quits; Bob, another member of the space, joins it later with what the first
        /// user's server holds.
        /// </summary>
        private static RunningProgram SecondUser(RunningProgram first)
        {
            first.Quit();
            return RunningProgram.JoinedLater(first.Data);
        }

        /// <summary>Clicks the Insert entry, then the floor, and waits for the board the journal builds.</summary>
        private static GameObject Place(RunningProgram program, string insertEntry)
        {
            Assert.True(ScreenReader.Click(insertEntry), program.Screen);
            Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
            ClickFloor(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Assert.True(program.RunUntil(() => Boards().Length == 1), program.Screen);
            return Boards()[0];
        }

        private static GameObject[] Boards() => Singletons.SessionObjectTracker().AllSessionObjects().Values
            .Where(o => o.isObjectRoot && o.obj != null && o.obj.GetComponentInChildren<Board>() != null).Select(o => o.obj).ToArray();

        private static void ClickFloor(Vector2 at)
        {
            HostInput.SetMousePosition(at);
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            Player.Frame();
            HostInput.SetMouseButton(0, false);
            Player.Frame();
        }

        /// <summary>The operations the server stand-in holds in the space's journal.</summary>
        private static OpLive[] Journal(RunningProgram program) => program.Data.Room("r-demo").journal.ToArray()
            .Select(e => OpLive.FromOp(JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op)).ToArray();
    }
}
