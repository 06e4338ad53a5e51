using UnityEngine.XR;
using UnityHost;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>Job 46, XR part: the XR device chosen in Settings restarts the client on the headset.</summary>
    [Collection("UnityEngine")]
    public class XrDeviceTests
    {
        [Fact]
        public void ChosenDeviceRestartsTheClientOnTheHeadset()
        {
            using var program = Headset.Start();
            Assert.True(program.RunUntil(() => Singletons.RightControllerContext() != null && Singletons.LeftControllerContext() != null), program.Screen);
            Assert.Equal("Oculus", XRSettings.loadedDeviceName);
            Assert.Equal("Oculus Loader", Velletra.EngineConnector.UserSettings.Instance.XRLoader.Value);
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            program.Quit();
        }

        /// <summary>A loader that can't start (no headset attached) resets the choice to None: the client starts on the desktop.</summary>
        [Fact]
        public void WithoutAHeadsetTheChoiceFallsBackToTheDesktop()
        {
            using var program = Headset.Start(attached: false);
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            Assert.Equal("None", Velletra.EngineConnector.UserSettings.Instance.XRLoader.Value);
            Assert.Equal("", XRSettings.loadedDeviceName);
            Assert.Null(Singletons.RightControllerContext());
            program.Quit();
        }
    }
}
