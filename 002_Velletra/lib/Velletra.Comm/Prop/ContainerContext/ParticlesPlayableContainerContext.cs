using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Marks a node whose particles plays by its playback properties.</summary>
    public class ParticlesPlayableContainerContext : APlayableContainerContext
    {
        public ParticlesPlayableContainerContext(WrappedPlaybackDataModel playbackDataModel) : base(playbackDataModel)
        {
        }
    }
}
