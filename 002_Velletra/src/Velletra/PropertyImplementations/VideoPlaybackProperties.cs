/*
 * Adds volume and mute properties on top of the shared playback properties. Changes to either are
 * pushed to the child VideoPlayerWrapper. The shared playback state is wired into that player, and
 * a playable context is attached to the container. Muted and Volume expose read-only views of the
 * two properties.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.EngineConnector.Objects;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using UnityEngine;

namespace Velletra.PropertyImplementations
{
    public class VideoPlaybackProperties : CommonPlaybackProperties
    {
        public IReadonlySetting<bool> Muted;
        
        public IReadonlySetting<double> Volume;
        
        public override void Setup(PropertySetManager container)
        {
            SetupPlaybackProperties(container, WellKnownPropertyCategories.Video);

            Muted     = container.GetBooleanProperty("playbackMuted").Current.Translating(c => c.Value);
            Volume     = container.GetScalarProperty("playbackVolume").Current.Translating(c => c.Value);


            Reg(container.DefineScalarProperty("playbackVolume", 0.8, PropertyDefs.Objects_VideoPlaybackVolume_Meta));
            
            Reg(container.GetScalarProperty("playbackVolume").Bind(v =>
            {
                // The wrapper is looked up on every change, so it must still exist among the
                // children whenever volume changes.
                GetComponentInChildren<VideoPlayerWrapper>().SetVolume((float)v);
            }));
            
            Reg(container.DefineBooleanProperty("playbackMuted", false, PropertyDefs.Objects_VideoPlaybackMuted_Meta));
            
            Reg(container.GetBooleanProperty("playbackMuted").Bind(m =>
            {
                GetComponentInChildren<VideoPlayerWrapper>().SetMute(m);
            }));
            
            // Feeds the player the shared play flag, evaluated play time and speed, with speed
            // converted from double to float.
            GetComponentInChildren<VideoPlayerWrapper>().SetupModel(PlaybackState.Playing, PlaybackState.EvaluatedPlayTime, PlaybackState.Speed.Translating(s => (float)s));

            
            container.AddContext(new VideoPlayableContainerContext(PlaybackState));
        }

        public override void Shutdown()
        {
            base.Shutdown();
        }
    }
}
