using UnityEngine;
using UnityHost;
using Velletra.EngineConnector;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.ShellJobs
{
    /// <summary>Jobs 43-48 (camera movement, UI shell, settings, grid) driven through the running program.</summary>
    [Collection("UnityEngine")]
    public class ShellJobTests
    {
        /// <summary>Logs in, joins the demo space and closes the controls popup shown on first join.</summary>
        private static RunningProgram InSpace()
        {
            var program = new RunningProgram();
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

        /// <summary>Job 43: W walks the desktop camera forward; Home returns it to the start.</summary>
        [Fact]
        public void WalkingMovesTheCameraAndHomeReturnsIt()
        {
            using var program = InSpace();
            var camera = Camera.main.transform;
            var start = camera.position;
            HostInput.SetKey(KeyCode.W, true);
            program.RunUntil(() => camera.position.z > start.z + 1f, 5);
            HostInput.SetKey(KeyCode.W, false);
            Assert.True(camera.position.z > start.z + 1f, camera.position.ToString());
            Press(KeyCode.Home);
            Assert.True(program.RunUntil(() => Vector3.Distance(camera.position, start) < 0.01f, 5), camera.position + " vs " + start);
            program.Quit();
        }

        /// <summary>Job 45: the top ribbon's Tools button closes the tools menu (open on entry) and opens it again.</summary>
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
        /// Job 46: Settings opens the preferences popup; its Dark Mode toggle switches the theme, which is
        /// stored in PlayerPrefs; F11 then hides the menus and shows them again.
        /// </summary>
        [Fact]
        public void SettingsAreStoredAndF11HidesTheMenus()
        {
            using var program = InSpace();
            Assert.True(ScreenReader.Click("Settings"));
            Assert.True(program.RunUntilShown("[ ] Dark Mode"), program.Screen);
            Assert.True(ScreenReader.Click("Dark Mode"));
            Assert.True(program.RunUntilShown("[x] Dark Mode"), program.Screen);
            Assert.Equal("Dark", PlayerPrefs.GetString("ColorScheme" + AppInfo.PreferencesKey));
            Assert.True(ScreenReader.Click("Close"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Dark Mode")), program.Screen);
            Press(KeyCode.F11);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Exit Space")), program.Screen);
            Press(KeyCode.F11);
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            program.Quit();
        }

        /// <summary>Job 47: the Grid button (SpaceDropdownBindings.ToggleGrid) lays the grid material over the ground and takes it off again.</summary>
        [Fact]
        public void GridToggleShowsTheGridOnTheGround()
        {
            using var program = InSpace();
            var ground = Object.FindObjectOfType<DefaultGroundController>().GetComponentInChildren<Renderer>();
            var grid = Singletons.WellKnownAssets().gridMaterial;
            Assert.DoesNotContain(ground.sharedMaterials, m => m.name == grid.name);
            Assert.True(ScreenReader.Click("Grid"));
            Assert.Contains(ground.sharedMaterials, m => m.name == grid.name);
            Assert.True(ScreenReader.Click("Grid"));
            Assert.DoesNotContain(ground.sharedMaterials, m => m.name == grid.name);
            program.Quit();
        }

        /// <summary>Job 48: AR mode from the top ribbon turns the screen camera off (the device camera shows instead); tablet mode turns it back on.</summary>
        [Fact]
        public void ArModeSwitchesTheScreenCameraOffAndBack()
        {
            using var program = InSpace();
            var ribbon = Object.FindObjectOfType<Velletra.UI.Content.TopRibbon.TopRibbonMenuBindings>();
            var camera = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera;
            Assert.True(camera.enabled);
            ribbon.SwitchToArMode();
            Assert.False(camera.enabled);
            ribbon.SwitchToTabletMode();
            Assert.True(camera.enabled);
            program.Quit();
        }
    }
}
