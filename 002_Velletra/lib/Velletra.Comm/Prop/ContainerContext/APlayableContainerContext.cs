/*
 * Base for container contexts that can be played back. It only stores the wrapped playback data
 * model and the optional enabled-property name. Both are fixed at construction, and the name is
 * null when the caller does not give one.
 */
using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.Prop.ContainerContext
{
    public abstract class APlayableContainerContext : IPlayableContainerContext
    {
        protected APlayableContainerContext(WrappedPlaybackDataModel playbackDataModel, string enabledPropertyName = null)
        {
            PlaybackDataModel = playbackDataModel;
            EnabledPropertyName = enabledPropertyName;
        }

        public WrappedPlaybackDataModel PlaybackDataModel { get; }
        public string EnabledPropertyName { get; }
    }
}
