using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.Prop.ContainerContext
{
    /// <summary>A node whose content plays over time (audio, video, particles, animation).</summary>
    public interface IPlayableContainerContext : IPropertyContainerContext
    {
        WrappedPlaybackDataModel PlaybackDataModel { get; }

        /// <summary>The boolean property that must be on for playback to show, or null when there is none.</summary>
        string EnabledPropertyName { get; }
    }
}
