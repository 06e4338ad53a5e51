using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.EngineConnector;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.ShellJobs
{
    /// <summary>The camera movement, UI shell, settings and grid jobs driven through the running program.</summary>
    [Collection("UnityEngine")]
    public class ShellJobTests
    {
        /// <summary>Logs in, joins the demo space and closes the controls popup shown on first join.</summary>
        private static RunningProgram InSpace(RunningProgram program = null, bool logIn = true)
        {
            program ??= new RunningProgram();
            if (logIn)
                program.LogIn();
            program.JoinSpace();
            Assert.True(program.RunUntilShown("Controls"), program.Screen);
            Assert.True(ScreenReader.Click("Close"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Controls")), program.Screen);
            return program;
        }

        private static void Press(KeyCode key)
        {
            HostInput.SetKey(key, true);
            Player.Frame();
            HostInput.SetKey(key, false);
            Player.Frame();
        }

        private static void MouseClick(Vector2 at, int button = 0)
        {
            HostInput.SetMousePosition(at);
            Player.Frame();
            HostInput.SetMouseButton(button, true);
            Player.Frame();
            HostInput.SetMouseButton(button, false);
            Player.Frame();
        }

        /// <summary>Opens a ribbon dropdown and clicks its entry.</summary>
        private static void Pick(RunningProgram program, string menu, string entry)
        {
            Assert.True(ScreenReader.Click(menu));
            Assert.True(program.RunUntilShown("[button " + entry + "]"), program.Screen);
            Assert.True(ScreenReader.Click(entry));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button " + entry + "]")), program.Screen);
        }

        /// <summary>Opens a dropdown and picks the option once its list is placed on the screen.</summary>
        private static void Choose(RunningProgram program, string dropdown, string option)
        {
            Assert.True(ScreenReader.Click(dropdown));
            Assert.True(program.RunUntil(() => ScreenReader.Click(option)), program.Screen);
        }

        /// <summary>Holds a key until the condition holds (or five seconds pass).</summary>
        private static bool Hold(RunningProgram program, KeyCode key, System.Func<bool> until)
        {
            HostInput.SetKey(key, true);
            var done = program.RunUntil(until, 5);
            HostInput.SetKey(key, false);
            Player.Frame();
            return done;
        }

        /// <summary>
        /// The ribbon's Camera menu switches the walk modes (first person lower, over the
        /// shoulder to the side, flat movement along the view, fly up with E) and the top, front and
        /// side ortho views; Reset Position returns to the start; the on-screen pad moves forward; a
        /// placed board's Go To Object (walking) and F (flying) go to it, S back, and Home returns to the start.
        /// </summary>
        [Fact]
        public void CameraMenuSwitchesModesAndViewsAndReturnsHome()
        {
            using var program = InSpace();
            var camera = Camera.main.transform;
            var start = camera.position;
            Pick(program, "Camera", "Walk - 1st Person");
            Assert.True(program.RunUntil(() => camera.position.y < start.y - 1f, 5), camera.position.ToString());
            Pick(program, "Camera", "Walk - Interactive");
            Assert.True(program.RunUntil(() => camera.position.x > 0.5f, 5), camera.position.ToString());
            Pick(program, "Camera", "Flat Movement");
            var y = camera.position.y;
            Assert.True(Hold(program, KeyCode.W, () => camera.position.y < y - 0.1f), camera.position.ToString());
            Pick(program, "Camera", "Fly");
            y = camera.position.y;
            Assert.True(Hold(program, KeyCode.E, () => camera.position.y > y + 1f), camera.position.ToString());
            foreach (var (view, yaw, pitch) in new[] { ("Top", 180f, 90f), ("Front", 180f, 0f), ("Side", 270f, 0f) })
            {
                Pick(program, "Camera", view);
                Assert.True(program.RunUntil(() => Camera.main.orthographic && Mathf.Abs(Mathf.DeltaAngle(camera.eulerAngles.y, yaw)) < 1f
                    && Mathf.Abs(Mathf.DeltaAngle(camera.eulerAngles.x, pitch)) < 2f, 5), view + " " + camera.eulerAngles);
            }
            Pick(program, "Camera", "Walk");
            Pick(program, "Camera", "Reset Position");
            Assert.True(program.RunUntil(() => !Camera.main.orthographic && Vector3.Distance(camera.position, start) < 0.01f, 5), camera.position + " vs " + start);
            Assert.True(ScreenReader.Click("Joystick"));
            Assert.True(ScreenReader.Click("Open Pad"));
            var pad = new Vector3[4];
            ((RectTransform)Object.FindObjectOfType<Velletra.UI.VelletraSliderArea>().transform).GetWorldCorners(pad);
            HostInput.SetMousePosition(Vector2.Lerp(pad[0], pad[2], 0.5f) + new Vector2(0, (pad[2].y - pad[0].y) * 0.4f));
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            Assert.True(program.RunUntil(() => camera.position.z > start.z + 0.5f, 5), camera.position.ToString());
            HostInput.SetMouseButton(0, false);
            Assert.True(ScreenReader.Click("Hide Pad"));
            Assert.True(ScreenReader.Click("Whiteboard"));
            Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
            MouseClick(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Board board = null;
            Assert.True(program.RunUntil(() => (board = Object.FindObjectOfType<Board>()) != null), program.Screen);
            var target = board.GetComponentInChildren<Collider>().bounds.center;
            foreach (var mode in new[] { "Walk", "Fly" })
            {
                Pick(program, "Camera", mode);
                var far = Vector3.Distance(camera.position, target);
                if (mode == "Walk")
                {
                    MouseClick(Camera.main.WorldToScreenPoint(target), 1);
                    // The menu is placed at the pointer once laid out.
                    Assert.True(program.RunUntil(() => ScreenReader.Click("Go To Object")), program.Screen);
                }
                else
                {
                    HostInput.SetMousePosition(Camera.main.WorldToScreenPoint(target));
                    Press(KeyCode.F);
                }
                Assert.True(program.RunUntil(() => Vector3.Distance(camera.position, target) < far - 1f, 5), mode + " " + camera.position + " " + target);
                Assert.True(Hold(program, KeyCode.S, () => Vector3.Distance(camera.position, target) > far), camera.position.ToString());
            }
            Pick(program, "Camera", "Walk");
            Press(KeyCode.Home);
            Assert.True(program.RunUntil(() => Vector3.Distance(camera.position, start) < 0.01f, 5), camera.position + " vs " + start);
            program.Quit();
        }

        /// <summary>
        /// In the top view a right-drag pans the view and leaves it looking straight down.
        /// </summary>
        [Fact]
        public void RightDragInTheTopViewPansWithoutTurning()
        {
            using var program = InSpace();
            var camera = Camera.main.transform;
            Pick(program, "Camera", "Top");
            Assert.True(program.RunUntil(() => Camera.main.orthographic && Mathf.Abs(Mathf.DeltaAngle(camera.eulerAngles.y, 180f)) < 1f
                && Mathf.Abs(Mathf.DeltaAngle(camera.eulerAngles.x, 90f)) < 2f, 5), camera.eulerAngles.ToString());
            var start = camera.position;
            var at = new Vector2(Screen.width / 2f, Screen.height / 2f);
            HostInput.SetMousePosition(at);
            Player.Frame();
            HostInput.SetMouseButton(1, true);
            Player.Frame();
            var turned = Vector3.zero;
            Assert.True(program.RunUntil(() =>
            {
                if (Mathf.Abs(Mathf.DeltaAngle(camera.eulerAngles.y, 180f)) >= 1f || Mathf.Abs(Mathf.DeltaAngle(camera.eulerAngles.x, 90f)) >= 2f)
                    turned = camera.eulerAngles;
                at += new Vector2(5, 0);
                HostInput.SetMousePosition(at);
                return Vector3.Distance(camera.position, start) > 0.5f;
            }, 5), camera.position + " vs " + start);
            HostInput.SetMouseButton(1, false);
            Player.Frame();
            Assert.True(turned == Vector3.zero, turned.ToString());
            program.Quit();
        }

        /// <summary>
        /// Modes the space's policies forbid are refused: the default walk falls back to the
        /// next allowed mode on joining, and neither it nor flying is offered in the Camera menu.
        /// </summary>
        [Fact]
        public void CameraModesForbiddenByPolicyAreRefused()
        {
            var program = new RunningProgram();
            foreach (var mode in new[] { "groundWalkHigh", "groundWalkFly" })
                program.Data.policies.Single(p => p.action == "scene:playerMovement:desktop:" + mode).enabled = false;
            using (InSpace(program))
            {
                Assert.True(ScreenReader.Click("Camera"));
                Assert.True(program.RunUntil(() => program.Screen.Contains("[button Top]") && !program.Screen.Contains("[button Fly]")), program.Screen);
                Assert.DoesNotContain("[button Walk]", program.Screen);
                Assert.Matches(@"\[button Walk - Interactive\]\s+\(on\)", program.Screen);
                program.Quit();
            }
        }

        /// <summary>
        /// The room's menus: a ribbon button's tooltip; the floor's context menu, closed by a click
        /// elsewhere; the Menu's profile, guest invitation and controls help
        /// (with its pages); Space Options' properties and a new thumbnail for the space; Restore
        /// Defaults asks first and then confirms; Exit Space asks before leaving.
        /// </summary>
        [Fact]
        public void RibbonMenusTooltipsAndDialogs()
        {
            using var program = InSpace();
            var room = program.Data.rooms.Single(r => r.name == "Demo Space");
            Assert.True(ScreenReader.Click("Grid"));
            Assert.True(program.RunUntil(() => Regex.IsMatch(program.Screen, @"== Tooltips Canvas\s+Hide Grid")), program.Screen);
            MouseClick(new Vector2(1100, 300), 1);
            Assert.True(program.RunUntilShown("[button Tag Library]"), program.Screen);
            MouseClick(new Vector2(600, 700));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Tag Library]")), program.Screen);
            Pick(program, "Menu", "Profile");
            Assert.True(program.RunUntilShown("[button Logout]"), program.Screen);
            Assert.True(ScreenReader.Click("Close"));
            Pick(program, "Menu", "Invite Guests");
            Assert.True(program.RunUntilShown("Invite Guests: \"Demo Space\""), program.Screen);
            MouseClick(new Vector2(10, 10));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Invite Guests: ")), program.Screen);
            Pick(program, "Menu", "Tips and Shortcuts");
            Assert.True(program.RunUntilShown("Home: back to the start"), program.Screen);
            Assert.True(ScreenReader.Click("Mouse"));
            Assert.True(program.RunUntilShown("Middle drag: pan"), program.Screen);
            Assert.True(ScreenReader.Click("Close"));
            Pick(program, "Space Options", "Space Properties");
            Assert.True(program.RunUntilShown("Properties: Environment"), program.Screen);
            Pick(program, "Space Options", "Set Thumbnail");
            Assert.True(program.RunUntil(() => room.thumbnailUrl != null), program.Screen);
            Assert.True(ScreenReader.Click("Settings"));
            Assert.True(program.RunUntilShown("[button Preferences]"), program.Screen);
            Assert.True(ScreenReader.Click("Preferences"));
            Assert.True(ScreenReader.Click("Dark Mode"));
            Assert.True(ScreenReader.Click("Restore Defaults"));
            Assert.True(program.RunUntilShown("Restore to default?"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Assert.True(program.RunUntilShown("Defaults restored"), program.Screen);
            Assert.True(ScreenReader.Click("OK"));
            Assert.True(program.RunUntilShown("[ ] Dark Mode"), program.Screen);
            Assert.True(ScreenReader.Click("Close"));
            Assert.True(ScreenReader.Click("Exit Space"));
            Assert.True(program.RunUntilShown("[button No]"), program.Screen);
            Assert.True(ScreenReader.Click("No"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button No]")), program.Screen);
            Assert.Contains("[button Exit Space]", program.Screen);
            program.Quit();
        }

        /// <summary>The top ribbon's Tools button closes the tools menu (open on entry) and opens it again.</summary>
        [Fact]
        public void ToolsButtonClosesAndOpensTheToolsMenu()
        {
            using var program = InSpace();
            Assert.Contains("[button Explore]", program.Screen);
            Assert.True(ScreenReader.Click("Tools"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Explore]")), program.Screen);
            Assert.True(ScreenReader.Click("Tools"));
            Assert.True(program.RunUntilShown("[button Explore]"), program.Screen);
            program.Quit();
        }

        /// <summary>
        /// The welcome popup's theme button turns Dark Mode on; it, the grid units (Settings,
        /// Preferences) and the volume (Notifications) are kept across a restart with the same profile;
        /// F11 hides the room's menus and shows them again.
        /// </summary>
        [Fact]
        public void SettingsAreKeptAcrossARestartAndF11HidesTheMenus()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.True(program.RunUntilShown("Welcome to PriraVik!"), program.Screen);
            Assert.True(ScreenReader.Click("Dark Mode"));
            Assert.True(program.RunUntilShown("[button Light Mode]"), program.Screen);
            InSpace(program, false);
            Assert.True(ScreenReader.Click("Settings"));
            Assert.True(program.RunUntilShown("[button Preferences]"), program.Screen);
            Assert.True(ScreenReader.Click("Preferences"));
            Assert.True(program.RunUntilShown("[x] Dark Mode"), program.Screen);
            Choose(program, "Units", "Feet");
            Assert.True(program.RunUntilShown("[button Feet]"), program.Screen);
            Assert.True(ScreenReader.Click("Notifications"));
            Assert.True(program.RunUntilShown("[button Volume]"), program.Screen);
            Assert.True(ScreenReader.Click("Volume"));
            Assert.Equal(0.5f, UserSettings.Instance.Volume.Value, 2);
            Assert.True(ScreenReader.Click("Close"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Notifications")), program.Screen);
            Press(KeyCode.F11);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Exit Space") && !program.Screen.Contains("Explore")), program.Screen);
            Press(KeyCode.F11);
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            program.Quit();
            // Started again on the same profile: the settings are read back from it.
            program.Restart();
            InSpace(program, false);
            Assert.True(ScreenReader.Click("Settings"));
            Assert.True(program.RunUntilShown("[button Preferences]"), program.Screen);
            Assert.True(ScreenReader.Click("Preferences"));
            Assert.True(program.RunUntilShown("[x] Dark Mode"), program.Screen);
            Assert.Contains("[button Feet]", program.Screen);
            Assert.Equal(0.5f, UserSettings.Instance.Volume.Value, 2);
            program.Quit();
        }

        /// <summary>
        /// A link asking for full screen fills the monitor (DesktopFullscreenResolutionHandler
        /// takes its largest mode). Leaving it restores the Windows window through user32, which this
        /// host does not have.
        /// </summary>
        [Fact]
        public void FullScreenFromTheLinkFillsTheMonitor()
        {
            Display.main.systemWidth = 2560;
            Display.main.systemHeight = 1440;
            try
            {
                using var program = new RunningProgram(port => $"priravik://127.0.0.1:{port}/open?fullscreen=true");
                Assert.True(program.RunUntil(() => Screen.fullScreen && Screen.width == 2560 && Screen.height == 1440), Screen.width + "x" + Screen.height);
                program.Quit();
            }
            finally
            {
                Display.main.systemWidth = 1920;
                Display.main.systemHeight = 1080;
                Screen.SetResolution(1920, 1080, false);
            }
        }

        /// <summary>The Grid button lays the grid over the ground and takes it off again (snapping to it: MoveTests).</summary>
        [Fact]
        public void GridButtonShowsAndHidesTheGrid()
        {
            using var program = InSpace();
            var ground = Object.FindObjectOfType<DefaultGroundController>().GetComponentInChildren<Renderer>();
            var grid = Singletons.WellKnownAssets().gridMaterial;
            Assert.DoesNotContain(ground.sharedMaterials, m => m.name == grid.name);
            Assert.True(ScreenReader.Click("Grid"));
            Assert.True(program.RunUntil(() => ground.sharedMaterials.Any(m => m.name == grid.name)), program.Screen);
            Assert.True(ScreenReader.Click("Grid"));
            Assert.True(program.RunUntil(() => ground.sharedMaterials.All(m => m.name != grid.name)), program.Screen);
            program.Quit();
        }
    }
}
