using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector.Objects;
using UnityEngine;
using Velletra.EngineConnector;

public class ParticlePlaybackProperties : CommonPlaybackProperties, IPropertyBoundComponentAlternatePath
{
    public string ParticleComponentId;
    public ParticleSystem ps;

    public string ComponentId => ParticleComponentId;

    public override void Setup(PropertySetManager contextcontainer)
    {
        ps = GetComponent<ParticleSystem>();

        // A blank component id binds to the given container; otherwise a sibling container named
        // by the id is used.
        var sm = string.IsNullOrWhiteSpace(ParticleComponentId) ? contextcontainer : contextcontainer.SearchForContainer(new PropertyId("../" + ParticleComponentId));
        
        SetupPlaybackProperties(sm, WellKnownPropertyCategories.Particles);

        initialParticleSystemSimulationSpeed = ps.main.simulationSpeed;

        // A zero or negative authored speed would break the divisions and scaling below, so it
        // falls back to 1.
        if (initialParticleSystemSimulationSpeed <= 0)
            initialParticleSystemSimulationSpeed = 1;

        //The base (untouched) duration of the particle system, used for evaluating the velocity of playback
        SetPlaybackLength(GetComponent<ParticleSystem>().main.duration / initialParticleSystemSimulationSpeed);

        var spid = Singletons.SessionObjectTracker().FindIdWithGameObject(gameObject);

        //Sets this object's scalar and string property fields with each particle-specific setting's value,
        //and binds so that it's replicated between scenes
        var ct = Singletons.SessionController().CreateObjectController.GetCreateTimeOfId(spid == null ? null : HelperFunctions.ToRootId(spid));

        var playbackTimeProp = sm.GetScalarProperty("playbackTime");
                
        // Playback time starts at zero, running only if the system plays on awake, and is tied to
        // the object's create time so late joiners land at the same point.
        playbackTimeProp.UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, 
            Singletons.SessionController().LiveJournal.PropertiesBinding
                .WrapGeneratorForInitTime(new ScalarGeneratorPlaybackBasic(ps.main.playOnAwake, 0f, 1), ct,
                    playbackTimeProp));
        sm.GetStringProperty("playbackLoop").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, new StringGeneratorConst(ps.main.loop ? "Loop" : "None"));

        //Listening over the network, set up our local particle's simulation state
        PlaybackState.EvaluatedPlayTime.ChangedEvent += PlayTimeOnChangedEvent;
        PlaybackState.Playing.ChangedEvent += IsPlayingOnChangedEvent;
        PlaybackState.Speed.ChangedEvent += SpeedWhilePlayingOnChangedEvent;

        //Set the initial state of the playable state (which has our settings to use for play mode and time)
        SetPlaybackState(PlaybackState.Playing.Value);

        //Set the initial values of time (which, among other things, lets our playback duration be calculated) and speed. NB -- order is important here
        SetPlaybackTime(PlaybackState.EvaluatedPlayTime.Value);
        SetPlaybackSpeed(PlaybackState.Speed.Value);

        //Context for holding our pausible state, whether or not we're playing, and for tracking speed and time
        Reg(sm.AddContext(new ParticlesPlayableContainerContext(PlaybackState)));
    }

    private void OnEnable()
    {
    }

    private void IsPlayingOnChangedEvent(bool newvalue, bool oldvalue)
    {
        SetPlaybackState(newvalue);
    }

    private void PlayTimeOnChangedEvent(double newvalue, double oldvalue)
    {
        SetPlaybackTime(newvalue);
    }

    private void SpeedWhilePlayingOnChangedEvent(double newvalue, double oldvalue)
    {
        SetPlaybackSpeed(newvalue);
    }

    private void SetPlaybackSpeed(double newvalueorig)
    {
        var main = ps.main;
        main.simulationSpeed = (float)newvalueorig * initialParticleSystemSimulationSpeed;
    }
    
    private float initialParticleSystemSimulationSpeed = 1f;
    
    private void SetPlaybackTime(double newvalueorig)
    {
        // Shared time is scaled into particle time: shared 3 at authored speed 2 seeks to 6.
        var newvalue = newvalueorig * initialParticleSystemSimulationSpeed;

        // Drifts under half a second are left alone while playing, so small network corrections
        // don't cause visible restarts.
        if (ps.isPlaying && Math.Abs(ps.time - newvalue) < 0.5)
            return;

        ps.time = (float)newvalue;

        // Setting time can stop the system, so playback is resumed when the shared state says it
        // should be playing.
        if (PlaybackState.Playing.Value) //Restart
            SetPlaybackState(PlaybackState.Playing.Value);
    }

    private void SetPlaybackState(bool playing)
    {
        if (!playing)
            ps.Pause();
        else
            ps.Play();
    }

    public override void Shutdown()
    {
        if (PlaybackState != null)
        {
            // These handlers are removed so a shut down component no longer drives its particle
            // system from shared state.
            PlaybackState.EvaluatedPlayTime.ChangedEvent -= PlayTimeOnChangedEvent;
            PlaybackState.Playing.ChangedEvent -= IsPlayingOnChangedEvent;
            PlaybackState.Speed.ChangedEvent -= SpeedWhilePlayingOnChangedEvent;
        }

        base.Shutdown();
    }
}
