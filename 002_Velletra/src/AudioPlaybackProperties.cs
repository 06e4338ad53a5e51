/*
 * Exposes a sibling AudioSource as a property container. Setup defines type, name, clip, volume,
 * pan and spatial properties whose bindings write changes back to the source. It then seeds the
 * base class's shared playback properties from the clip's play-on-awake flag, loop flag and
 * length. Changes to the playback model's time, playing flag and speed all go through
 * SetPlaybackState, which pauses, seeks and sets pitch on the source. Turning audioSpatial on
 * defines extra spread and distance properties, and turning it off removes them. Shutdown detaches
 * the event handlers before the base disposes the registered items.
 */
using System;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector.Objects;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Base.Settings;
using UnityEngine;
using Velletra.EngineConnector;

public class AudioPlaybackProperties : CommonPlaybackProperties, IPropertyBoundComponentAlternatePath, IPropertyBoundComponentObjectIsNotANode
{
    public string AudioComponentId;
        
    public string ComponentId => AudioComponentId;
        
    private PropertySetManager container;

    private AudioSource audioSource;
        
    private IBooleanProperty reverseBnd;
    private IScalarProperty pitchBnd;

    private IDisposable spatialSpread;
    private IHook spatialSpreadBnd;
        
    private IDisposable spatialMin;
    private IDisposable spatialMax;
    private IHook spatialMinBnd;
    private IHook spatialMaxBnd;
        
    public override void Setup(PropertySetManager contextContainer)
    {
        // With no id set, properties go on the container passed in. Otherwise they go on the
        // container found under that id, while parent still links back to the passed-in container.
        container = string.IsNullOrWhiteSpace(AudioComponentId) ? contextContainer : contextContainer.SearchForContainer(new PropertyId(AudioComponentId));

        Reg(container.DefineStringProperty("type", "part", PropertyDefs.PropertyContext_Type_Meta));
        Reg(container.DefineStringProperty("parttype", "audio", PropertyDefs.PropertyContext_PartType_Meta));
        Reg(container.DefineLinkProperty("parent", new PropertyId("../" + contextContainer.Id), PropertyDefs.Objects_Parent_Meta));
            
        // This must come before the playbackTime and playbackLoop lookups and the PlaybackState
        // subscriptions below, because it defines those properties and creates PlaybackState.
        SetupPlaybackProperties(container, WellKnownPropertyCategories.Audio);
            
        audioSource = GetComponent<AudioSource>();
            
        // Setup dereferences the AudioSource and its clip here, so both must exist.
        Reg(container.DefineStringProperty("name", audioSource.clip.name, PropertyDefs.Objects_Name_Meta));
        Reg(container.DefineStringProperty("audioClip", audioSource.clip.name, PropertyDefs.Objects_AudioClip_Meta));
        Reg(container.GetStringProperty("audioClip").Bind(clip => audioSource.clip.name = clip));
            
        Reg(container.DefineScalarProperty("audioVolume", audioSource.volume, PropertyDefs.Objects_AudioVolume_Meta));
        Reg(container.GetScalarProperty("audioVolume").Bind(v => audioSource.volume = (float)v));
            
        Reg(container.DefineScalarProperty("audioPan", audioSource.panStereo, PropertyDefs.Objects_AudioPan_Meta));
        Reg(container.GetScalarProperty("audioPan").Bind(p => audioSource.panStereo = (float)p));
            
        Reg(container.DefineBooleanProperty("audioSpatial", audioSource.spatialize, PropertyDefs.Objects_AudioSpatial_Meta));
        // SetSpatial handles both values of audioSpatial, adding or removing the spatial
        // sub-properties.
        Reg(container.GetBooleanProperty("audioSpatial").Bind(SetSpatial));
            
        // The play-time generator is anchored to the moment the root object was created, which is
        // looked up through the game object's root id.
        var objectId = Singletons.SessionObjectTracker().FindIdWithGameObject(this.gameObject).ToRootId();
        var createTime = (LiveTime)Singletons.SessionController().CreateObjectController.GetCreateTimeOfId(objectId);
            
        var playTimeProp = container.GetScalarProperty("playbackTime");
        // Replaces the base class's stopped default with a generator built from the source's
        // playOnAwake flag and wrapped with the creation time.
        playTimeProp.UpdateValue(
            WellKnownAssignmentIds.ContentAssigned,
            WellKnownAssignmentIds.ContentAssignedPriority,
            Singletons.SessionController().LiveJournal.PropertiesBinding.WrapGeneratorForInitTime(
                new ScalarGeneratorPlaybackBasic(audioSource.playOnAwake, 0, 1)
                , createTime
                , playTimeProp)
        );
            
        container.GetStringProperty("playbackLoop").UpdateValue(
            WellKnownAssignmentIds.ContentAssigned,
            WellKnownAssignmentIds.ContentAssignedPriority,
            new StringGeneratorConst(audioSource.loop ? "Loop" : "None")
        );
            
        PlaybackState.EvaluatedPlayTime.ChangedEvent += PlayTimeOnChangedEvent;
        PlaybackState.Playing.ChangedEvent += IsPlayingOnChangedEvent;
        PlaybackState.Speed.ChangedEvent += SpeedWhilePlayingOnChangedEvent;
            
        Reg(container.DefineScalarProperty("playbackLayer", -1, PropertyDefs.Objects_PlaybackLayer_Meta));
            
        // Applies the current model state once, because the change events fire only on later
        // changes.
        SetPlaybackState(PlaybackState.Playing.Value, PlaybackState.EvaluatedPlayTime.Value, PlaybackState.Speed.Value);
        SetPlaybackLength(audioSource.clip.length);
            
        Reg(container.AddContext(new HoloPartPropertyContainerContext(contextContainer.AbsoluteId, "audio")));
        Reg(container.AddContext(new AudioPlayableContainerContext(PlaybackState)));
    }

    private void SetSpatial(bool isSpatial)
    {
        if (isSpatial)
        {
            // A blend of 1 makes the source fully 3D, and the 0 in the else branch makes it fully
            // 2D.
            audioSource.spatialBlend = 1.0f;
                
            spatialSpread = container.DefineScalarProperty("audioSpread", audioSource.spread, PropertyDefs.Objects_SpatialSpread_Meta);
            spatialSpreadBnd = container.GetScalarProperty("audioSpread").Bind(v => audioSource.spread = (float)v);
                
            spatialMin = container.DefineScalarProperty("audioSpatialMin", audioSource.minDistance, PropertyDefs.Objects_AudioSpatialMin_Meta);
            spatialMax = container.DefineScalarProperty("audioSpatialMax", audioSource.maxDistance, PropertyDefs.Objects_AudioSpatialMax_Meta);
            spatialMinBnd = container.GetScalarProperty("audioSpatialMin").Bind(v => audioSource.minDistance = (float)v);
            spatialMaxBnd = container.GetScalarProperty("audioSpatialMax").Bind(v => audioSource.maxDistance = (float)v);
                
            // The definitions are registered so Shutdown disposes them, while the three bindings
            // are kept in fields for UnHookSpatial.
            Reg(spatialSpread);
            Reg(spatialMin);
            Reg(spatialMax);
        }
        else
        {
            audioSource.spatialBlend = 0.0f;
            UnHookSpatial();
        }
    }

    private void IsPlayingOnChangedEvent(bool newValue, bool oldValue)
    {
        SetPlaybackState(newValue, PlaybackState.EvaluatedPlayTime.Value, PlaybackState.Speed.Value);
    }
        
    private void PlayTimeOnChangedEvent(double newValue, double oldValue)
    {
        SetPlaybackState(PlaybackState.Playing.Value, newValue, PlaybackState.Speed.Value);
    }
        
    private void SpeedWhilePlayingOnChangedEvent(double newvalue, double oldvalue)
    {
        SetPlaybackState(PlaybackState.Playing.Value, PlaybackState.EvaluatedPlayTime.Value, newvalue);
    }

    private void SetPlaybackState(bool toPlay, double time, double speed)
    {
        // Without a clip there is nothing to play or measure, so the call returns without doing
        // anything.
        if (audioSource.clip == null) return;
            
        SetPlaybackLength(audioSource.clip.length);
        
        // Requested times past the end of the clip are clamped: a time of 12.0 on a 10.0 s clip
        // seeks to 10.0.
        if (time > audioSource.clip.length)
            time = audioSource.clip.length;

        // Speed maps directly to pitch, so a speed of 2 plays twice as fast and an octave higher.
        audioSource.pitch = (float)speed;

        if (!toPlay)
        {
            audioSource.Pause();
            return;
        }

        // A playing source within half a second of the target is not seeked, so small drift does
        // not restart it. A target of 3.2 while at 3.0 keeps playing, while a target of 3.6 seeks.
        if (audioSource.isPlaying && Math.Abs(time - audioSource.time) < 0.5)
            return;
            
        audioSource.time = (float)time;
        audioSource.Play();
    }

    private void UnHookSpatial()
    {
        // Each pair is set to null, so a later call or a toggle back on starts from an empty
        // state.
        if (spatialSpread != null)
        {
            spatialSpread.Dispose();
            spatialSpread = null;
            spatialSpreadBnd.Dispose();
            spatialSpreadBnd = null;
        }
        if (spatialMin != null)
        {
            spatialMin.Dispose();
            spatialMin = null;
            spatialMinBnd.Dispose();
            spatialMinBnd = null;
        }
        if (spatialMax != null)
        {
            spatialMax.Dispose();
            spatialMax = null;
            spatialMaxBnd.Dispose();
            spatialMaxBnd = null;
        }
    }
        
    public override void Shutdown()
    {
        // PlaybackState is null if setup never created it or if the base Shutdown has already run.
        if (PlaybackState != null)
        {
            PlaybackState.EvaluatedPlayTime.ChangedEvent -= PlayTimeOnChangedEvent;
            PlaybackState.Playing.ChangedEvent -= IsPlayingOnChangedEvent;
            PlaybackState.Speed.ChangedEvent -= SpeedWhilePlayingOnChangedEvent;
        }
            
        // The base clears PlaybackState and the container, then disposes the registered items
        // newest first.
        base.Shutdown();
    }
}
