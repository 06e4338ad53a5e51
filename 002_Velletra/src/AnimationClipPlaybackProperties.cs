using System;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector.Objects;
using UnityEngine;
using Velletra.EngineConnector;

/// <summary>
/// Publishes the playback of one animation clip of a model (the clip named <see cref="ClipName"/> in the
/// object's Animation component) as playback properties in the container of the clip's component, and
/// poses the animated transforms at the shared play time.
/// </summary>
public class AnimationClipPlaybackProperties : CommonPlaybackProperties, IPropertyBoundComponentAlternatePath, IPropertyBoundComponentObjectIsNotANode
{
    public int ClipLayer;
    public string ClipName;

    /// <summary>Id of the clip's component; its properties live in the sibling container of that id.</summary>
    public string AnimComponentId;

    /// <summary>The transform properties the clip moves, relative to the clip's container (for example "../&lt;id&gt;/transform").</summary>
    public string[] AnimatedTransformPropertyPaths = new string[0];

    public string ComponentId => AnimComponentId;

    private AnimationClip clip;
    private double playTime;

    public override void Setup(PropertySetManager contextContainer)
    {
        var container = string.IsNullOrWhiteSpace(AnimComponentId) ? contextContainer : contextContainer.SearchForContainer(new PropertyId("../" + AnimComponentId));

        SetupPlaybackProperties(container, WellKnownPropertyCategories.General);
        Reg(container.DefineStringProperty("name", ClipName, PropertyDefs.Objects_Name_Meta));
        Reg(container.DefineScalarProperty("playbackLayer", ClipLayer, PropertyDefs.Objects_PlaybackLayer_Meta));

        clip = GetComponent<Animation>()?.GetClip(ClipName);
        if (clip != null)
        {
            SetPlaybackLength(clip.length);
            SetPlaybackLoopDefault(clip.wrapMode == WrapMode.Loop ? "Loop" : "None");
        }

        PlaybackState.EvaluatedPlayTime.ChangedEvent += PlayTimeOnChangedEvent;
        playTime = PlaybackState.EvaluatedPlayTime.Value;
        Pose();

        Reg(container.AddContext(new HoloPartPropertyContainerContext(contextContainer.AbsoluteId, "animation")));
    }

    private void PlayTimeOnChangedEvent(double newValue, double oldValue)
    {
        playTime = newValue;
        Pose();
    }

    /// <summary>While playing, the clip runs on locally between play time updates, at the shared speed.</summary>
    private void Update()
    {
        if (PlaybackState == null || clip == null || !PlaybackState.Playing.Value)
            return;

        playTime += Time.deltaTime * PlaybackState.Speed.Value;
        var length = clip.length;
        if (length > 0)
            playTime = clip.wrapMode == WrapMode.Loop ? playTime % length : Math.Min(playTime, length);
        Pose();
    }

    private void Pose()
    {
        if (clip != null)
            clip.SampleAnimation(gameObject, (float)playTime);
    }

    public override void Shutdown()
    {
        if (PlaybackState != null)
            PlaybackState.EvaluatedPlayTime.ChangedEvent -= PlayTimeOnChangedEvent;

        base.Shutdown();
    }
}
