using Velletra.Comm.Comm.LiveTypes;
using Velletra.Example;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>Job 17: another user asks this one to stream the application; accepting makes this user present, which the others see.</summary>
    [Collection("UnityEngine")]
    public class PresentTests
    {
        [Fact]
        public void AcceptedStreamRequestStartsPresenting()
        {
            using var program = Presence.Join();
            using var bob = new Presence(program);
            var request = new EvRequestUserStream { V1 = new EvRequestUserStream.Types.V1 { RequestOption = EvRequestUserStream.Types.V1.Types.StreamRequestOption.VelletraApp } };
            bob.Do(() => bob.Conn.SendTransientEvent(new TransientEvent { RequestUserStream = request }, false, false));
            Assert.True(program.RunUntilShown("[button Start]"), program.Screen);
            Assert.True(ScreenReader.Click("Start"));
            Assert.True(program.RunUntil(() => bob.Program.PresentationStreamActive.Value), program.Screen);
            program.Quit();
        }
    }
}
