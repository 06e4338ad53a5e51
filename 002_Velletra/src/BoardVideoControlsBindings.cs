/*
 * Drives the video controls panel of a board. Setup finds the playback properties under the given
 * id, binds the slider, time text, play and mute state into the menu dictionaries, and hooks the
 * slider pointer events. Seek and volume changes are sent as live property operations: while a
 * drag goes on they are posted as transient updates on one reused operation, and on release the
 * operation is completed and dropped, so the next drag starts a new one. Mute is sent as a single
 * operation. Listeners on the data model are removed when the object is destroyed.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.PropertyImplementations;
using Velletra.UI;
using UnityEngine;

public class BoardVideoControlsBindings : MenuBindingsAttachment
{
    [SerializeField] private VelletraSlider videoSlider;
    [SerializeField] private VelletraSlider volumeSlider;

    /// <summary>
    /// Read-only view of the content's playbackMuted flag, bound to the IsMuted menu value.
    /// </summary>
    private IReadonlySetting<bool> muted;

    private WrappedPlaybackUiHelper playState;
    private IReadonlySetting<double> volume;
    private WrappedPlaybackDataModel dataModel;
    private PropertyId surfaceId;

    /// <summary>
    /// Volume operation of the drag in progress; null between drags.
    /// </summary>
    private LiveOpHandler<OpPropertyUpdateLive> _liveVolumeOp;
    /// <summary>
    /// Set while VolumeOnChangedEvent moves the slider, so the onValueChanged listener does not
    /// post that value back as a new volume.
    /// </summary>
    private bool _applyingVolume;

    public void Setup(PropertyId id)
    {
        // Every property this panel reads or writes lives under the content child of the given id.
        surfaceId = id.Push("content");
        var contentContainer = Singletons.SessionController().PropertiesSystem.SearchForContainer(surfaceId);

        var  cpb = Singletons.SessionObjectTracker().FindGameObjectWithId(id).GetComponentInChildren<VideoPlaybackProperties>(true);
        dataModel = cpb.PlaybackState;
        // Captured by the callback below, so one live operation is reused across a seek drag and
        // cleared once a non-transient value is posted.
        LiveOpHandler<OpPropertyUpdateLive> livePlaybackOp = null;
        playState = new WrappedPlaybackUiHelper(dataModel, (propVal, transient) =>
        {
            var op = PropertyOperationHelpers.BuildScalarPropertyOp(contentContainer.AbsoluteId.Push("playbackTime"), propVal);
            
            if(livePlaybackOp == null)
                livePlaybackOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create<OpPropertyUpdateLive>(op);
            else
                livePlaybackOp.OpData = op;
            
            if (transient)
                livePlaybackOp.PostAsTransient();
            else
            {
                livePlaybackOp.PostAndComplete();
                livePlaybackOp = null;
            }
        });
        volume = cpb.Volume;

        muted = contentContainer.GetBooleanProperty("playbackMuted").Current.Translating(c => c.Value);
        
        // Remembers whether the video was playing when a drag began, so OnStopPointerData can
        // resume it.
        bool cachedPlaying = false;

        changeableFloats["VideoSlider"] = new Setting<float>();
        videoSlider.OnStartPointerData.AddListener((cpe, t) =>
        {
            playState.InTransientState.Value = true;
            // The slider value is a fraction of the length: 0.25 on a 120-second clip seeks to 30
            // seconds. Playback is paused for the whole drag.
            var time = playState.ContentLength.Value * t;
            cachedPlaying = playState.IsPlaying.Value;
            playState.IsPlaying.Value = false;
            playState.PlayTime.Value = (float) time;
        });
        
        videoSlider.OnChangePointerData.AddListener((cpe, t) =>
        {
            playState.InTransientState.Value = true;
            var time = playState.ContentLength.Value * t;
            playState.IsPlaying.Value = false;
            playState.PlayTime.Value = (float) time;
        });
        
        videoSlider.OnStopPointerData.AddListener((cpe, t) =>
        {
            var time = playState.ContentLength.Value * t;
            playState.IsPlaying.Value = cachedPlaying;
            playState.PlayTime.Value = (float) time;
            // Transient state is cleared last, after the final time is set, so that time change is
            // still made inside the drag.
            playState.InTransientState.Value = false;
        });

        // Formats seconds as hours, minutes and seconds: 3725 s becomes 01:02:05.
        var currentTime = playState.PlayTime.Translating(time => TimeSpan.FromSeconds(time).ToString("hh\\:mm\\:ss") ?? "");
        var totalTime = playState.ContentLength.Translating(totalTime => TimeSpan.FromSeconds(totalTime).ToString("hh\\:mm\\:ss") ?? "");
        var stateString = new MultiTranslatingSetting<string, string, string>(currentTime, totalTime,
            (time, total) => time + "/" + total);
        strings["VideoTimeState"] = stateString;
        bools["IsPlaying"] = playState.IsPlaying.Translating(b => b);
        
        bools["IsMuted"] = muted;

        // Dragging posts transient volume updates and releasing posts the final one.
        // onValueChanged also covers changes that do not come through these pointer events, unless
        // _applyingVolume is set.
        volumeSlider.OnChangePointerData.AddListener((VelletraPointerEvent cpe, float v) =>
        {
            SetVideoVolume(surfaceId, v, false);
        });
        volumeSlider.onValueChanged.AddListener(v =>
        {
            if (!_applyingVolume)
                SetVideoVolume(surfaceId, v, false);
        });
        volumeSlider.OnStopPointerData.AddListener((VelletraPointerEvent cpe, float v) =>
        {
            SetVideoVolume(surfaceId, v, true);
        });
        
        playState.PlayTime.ChangedEvent += CurrentFrameOnChangedEvent;
        volume.ChangedEvent += VolumeOnChangedEvent;
        
        // Brings both sliders in line with the current values once, since the change events fire
        // only on later changes.
        VolumeOnChangedEvent(volume.Value, 0.0);
        CurrentFrameOnChangedEvent(playState.PlayTime.Value, 0);
        
        changeableFloats["VolumeSlider"] = new Setting<float>((float) volume.Value);
        
        this.ExecOnDestroy(() =>
        {
            playState.PlayTime.ChangedEvent -= CurrentFrameOnChangedEvent;
            volume.ChangedEvent -= VolumeOnChangedEvent;
        });
    }

    public void MuteVideo()
    {
        SetVideoMuted(surfaceId,true);
    }
    
    public void UnMuteVideo()
    {
        SetVideoMuted(surfaceId,false);
    }

    public void Play()
    {
        // At or past the end, pressing play rewinds to the start first.
        if (dataModel.EvaluatedPlayTime.Value >= dataModel.Length.Value)
            playState.PlayTime.Value = 0;
        
        playState.IsPlaying.Value = true;
    }
    public void Pause() => playState.IsPlaying.Value = false;

    private void VolumeOnChangedEvent(double newvalue, double oldvalue)
    {
        _applyingVolume = true;
        volumeSlider.value = (float)newvalue;
        _applyingVolume = false;
    }

    /// <summary>
    /// Posts a single mute assignment. No live operation is kept, unlike volume and seek.
    /// </summary>
    private void SetVideoMuted(PropertyId id, bool muted)
    {
        var op = new OpPropertyUpdateLive
        {
            Property = id.Push("playbackMuted"),
            Assignment = new BooleanPropertyAssignmentLive
            {
                AssignmentId = "-",
                GeneratorPb = new BooleanPropertyValue
                {
                    Constant = muted
                }
            }
        };

       Singletons.SessionController().PostOperation(op, null);
    }
    
    private void SetVideoVolume(PropertyId id, float volume, bool finalize)
    {
        // The first call of a drag creates the live operation; later calls only overwrite its
        // constant.
        if (_liveVolumeOp == null)
        {
            var op = new OpPropertyUpdateLive
            {
                Property = id.Push("playbackVolume"),
                Assignment = new ScalarPropertyAssignmentLive
                {
                    AssignmentId = "-",
                    GeneratorPb = new ScalarPropertyValue
                    {
                        Constant = volume
                    }
                }
            };

            _liveVolumeOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create<OpPropertyUpdateLive>(op);
        }

        ((ScalarPropertyAssignmentLive)_liveVolumeOp.OpData.Assignment).GeneratorPb.Constant = volume;
        
        if (!finalize)
            _liveVolumeOp.PostAsTransient();
        else
        {
            _liveVolumeOp.PostAndComplete();
            _liveVolumeOp = null;
        }
    }

    private void CurrentFrameOnChangedEvent(float newvalue, float oldvalue)
    {
        // A length of 0 would divide by zero, so the slider is parked at 0. Otherwise 30 s of 120
        // s gives 0.25.
        if (playState.ContentLength.Value == 0)
        {
            videoSlider.value = 0;
            return;
        }
        videoSlider.value = (float) (newvalue / playState.ContentLength.Value);
    }
}
