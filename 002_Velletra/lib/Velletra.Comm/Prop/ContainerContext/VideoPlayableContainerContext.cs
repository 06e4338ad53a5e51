using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>Marks a node whose video plays by its playback properties.</summary>
    public class VideoPlayableContainerContext : APlayableContainerContext
    {
        public VideoPlayableContainerContext(WrappedPlaybackDataModel playbackDataModel) : base(playbackDataModel)
        {
        }
    }
}
