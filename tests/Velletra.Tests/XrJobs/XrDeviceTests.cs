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
            Assert.True(program.Exceptions.IsEmpty, string.Join("\n-----\n", program.Exceptions));
            program.Quit();
        }
    }
}
