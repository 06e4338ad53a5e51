/*
 * Shared playback properties for media components. SetupPlaybackProperties defines playbackTime,
 * playbackLength and playbackLoop on a container and wraps them in PlaybackState, which subclasses
 * read and subscribe to. The setters later overwrite the length and loop values. Setup must run
 * before the setters or PlaybackState are used, because both rely on the stored container.
 */
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;

public abstract class CommonPlaybackProperties : APropertyBoundComponent
{
    public WrappedPlaybackDataModel PlaybackState;
        
    /// <summary>
    /// This is a private copy, separate from any field in a subclass. Shutdown nulls it, so the
    /// setters must not be called after Shutdown.
    /// </summary>
    private PropertySetManager container;

    protected void SetupPlaybackProperties(PropertySetManager container, PropertyCategory pc)
    {
        this.container = container;
            
        Reg(container.DefineScalarProperty("playbackTime", 0, PropertyDefs.Objects_PlaybackTime_Meta_Cat(pc)));
        // Time starts as a stopped generator, and subclasses may replace it under the same
        // assignment id and priority.
        container.GetScalarProperty("playbackTime").UpdateValue(
            WellKnownAssignmentIds.ContentAssigned,
            WellKnownAssignmentIds.ContentAssignedPriority,
            new ScalarGeneratorPlaybackBasic(false, 0, 1));
            
        Reg(container.DefineScalarProperty("playbackLength", 0, PropertyDefs.Objects_PlaybackLength_Meta));
            
        Reg(container.DefineStringProperty("playbackLoop", "None", PropertyDefs.Objects_PlaybackLoop_Meta_Cat(pc)));
            
        PlaybackState = new WrappedPlaybackDataModel(container, "playbackTime", "playbackLength", "playbackLoop");
    }

    public void SetPlaybackLength(double length)
    {
        container.GetScalarProperty("playbackLength").UpdateValue(
            WellKnownAssignmentIds.ContentAssigned,
            WellKnownAssignmentIds.ContentAssignedPriority,
            new ScalarGeneratorConst(length)
        );
    }
        
    public void SetPlaybackLoopDefault(string loop)
    {
        container.GetStringProperty("playbackLoop").UpdateValue(
            WellKnownAssignmentIds.ContentAssigned,
            WellKnownAssignmentIds.ContentAssignedPriority,
            new StringGeneratorConst(loop)
        );
    }
        
    public override void Shutdown()
    {
        PlaybackState = null;
        container = null;
        
        base.Shutdown();
    }
}
