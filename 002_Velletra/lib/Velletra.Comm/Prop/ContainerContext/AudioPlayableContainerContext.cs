using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Marks a node whose audio plays by its playback properties.</summary>
    public class AudioPlayableContainerContext : APlayableContainerContext
    {
        public AudioPlayableContainerContext(WrappedPlaybackDataModel playbackDataModel) : base(playbackDataModel)
        {
        }
    }
}
