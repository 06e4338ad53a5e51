using UnityEngine.XR;
using UnityHost;
using Velletra.EngineConnector;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>The XR device chosen in Settings restarts the client on the headset, and Off from the headset back on the desktop.</summary>
    [Collection("UnityEngine")]
    public class XrDeviceTests
    {
        [Fact]
        public void ChosenDeviceRestartsOnTheHeadsetAndOffFromTheHeadsetOnTheDesktop()
        {
            using var program = Headset.Start();
            Assert.True(program.RunUntil(() => Singletons.RightControllerContext() != null && Singletons.LeftControllerContext() != null), program.Screen);
            Assert.Equal("Oculus", XRSettings.loadedDeviceName);
            Assert.Equal("Oculus Loader", UserSettings.Instance.XRLoader.Value);

            // In the headset, logged in (the launcher is built again on each login state): the
            // launcher's Settings, VR, XR Device, Off, and the restart dialog.
            Assert.True(Headset.Shown(program, "[button Profile]"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Settings"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "VR"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "XR Device"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Off"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Restart"), ScreenReader.ReadSpatial());
            program.Restart();
            Assert.True(program.RunUntilShown("Demo Space"), program.Screen);
            Assert.Equal("None", UserSettings.Instance.XRLoader.Value);
            Assert.Equal("", XRSettings.loadedDeviceName);
            Assert.Null(Singletons.RightControllerContext());
            Assert.Equal("(nothing in the headset)", ScreenReader.ReadSpatial());
            program.Quit();
        }

        /// <summary>A loader that can't start (no headset attached) resets the choice to None: the client starts on the desktop.</summary>
        [Fact]
        public void WithoutAHeadsetTheChoiceFallsBackToTheDesktop()
        {
            using var program = Headset.Start(attached: false);
            Assert.True(program.RunUntilShown("Demo Space"), program.Screen);
            Assert.Equal("None", UserSettings.Instance.XRLoader.Value);
            Assert.Equal("", XRSettings.loadedDeviceName);
            Assert.Null(Singletons.RightControllerContext());
            program.Quit();
        }
    }
}
