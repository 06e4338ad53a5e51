/*
 * Drives a playback slider, a play toggle and a speed field from the playback model of the nearest
 * playable container context. DoSetup wraps that model in a WrappedPlaybackUiHelper. Its callback
 * turns each play-time change into a live "playbackTime" scalar op, which is posted as transient
 * during a run of edits and completed at the end. Play state is mirrored between the wrapper's
 * IsPlaying and the local isUiPlaying setting, and isPlayingDeBounce stops model-driven updates
 * from echoing back as user input. A slider drag pauses playback and restores it on release, and
 * starting playback or a drag also switches on the animation-enabled property when it is off.
 */
using System;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.EngineConnector;
using Velletra.HoloScript.RoomScriptingSystem;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Content {
    public class ScalarPlaybackEditor : AGeneratorEditor<System.Double, ScalarGeneratorMetadata> {
        
        /// <summary>
        /// Local play flag behind the "Play" and "Playing" bindings, kept in step with the
        /// wrapper's IsPlaying in both directions.
        /// </summary>
        ISetting<bool> isUiPlaying = new Setting<bool>(false);
        
        [SerializeField()]
        private VelletraSlider slider;
        
        /// <summary>
        /// True only while a model change is being copied into isUiPlaying, so uiPlayingHook
        /// ignores that write instead of pushing it back to the model.
        /// </summary>
        private bool isPlayingDeBounce;
        
        // bind vars
        private System.IDisposable srcPlayingHook;
        
        private System.IDisposable srcValidTimeHook;
        
        private System.IDisposable uiPlayingHook;
        
        private IPlayableContainerContext playableContext;
        
        private WrappedPlaybackDataModel playbackModel;
        
        private WrappedPlaybackUiHelper playbackWrapper;

        protected override void DoSetup() {
            playableContext = dnh.FirstContextOfType<APlayableContainerContext>();
            playbackModel = playableContext?.PlaybackDataModel;
            // Captured by the callback below, so one live op is reused across a run of transient
            // updates and dropped after the final completed post; the next run then creates a
            // fresh op.
            LiveOpHandler<Velletra.Comm.Comm.LocalTypes.OpPropertyUpdateLive> livePlaybackOp= null;

            playbackWrapper = new WrappedPlaybackUiHelper(this.playbackModel, (propVal, transient) => {
                // Targets the property's absolute id with "playbackTime" pushed onto it.
                var op = PropertyOperationHelpers.BuildScalarPropertyOp(dnh.AbsoluteId.Push("playbackTime"),propVal);
                if (livePlaybackOp == null)
                    livePlaybackOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
                else
                    livePlaybackOp.OpData = op;
                
                // Transient posts keep the op open for further updates; a non-transient value
                // completes it and clears the shared reference.
                if (transient)
                    livePlaybackOp.PostAsTransient();
                else{
                    livePlaybackOp.PostAndComplete();
                    livePlaybackOp = null;
                }
            });
            
            slider.minValue = 0;
            // The content length is read once here, so the slider's upper bound is fixed at setup.
            slider.maxValue = (float)playbackWrapper.ContentLength.Value;
            slider.wholeNumbers = false;
            
            // Shared by the start and stop listeners to remember the play state from before the
            // drag.
            bool wasPlayingWhenStartSliderRecord = false;
            slider.OnStartPointerData.AddListener((ev, v) => {
                // Pauses and enters the transient state for the duration of the drag.
                wasPlayingWhenStartSliderRecord = playbackWrapper.IsPlaying.Value;
                playbackWrapper.InTransientState.Value= true;
                playbackWrapper.IsPlaying.Value = false;
            });
            slider.OnStopPointerData.AddListener((ev, v) => {
                // Restores the remembered play state before leaving the transient state.
                playbackWrapper.IsPlaying.Value = wasPlayingWhenStartSliderRecord;
                playbackWrapper.InTransientState.Value = false;
            });
            
            // Initial copy of the play state, done before the hooks exist so it triggers no play
            // logic.
            isUiPlaying.Value = playbackWrapper.IsPlaying.Value;
            
            //HOOK LOAD ACTUAL PLAY SETTING FROM DATAMODEL
            srcPlayingHook = playbackWrapper.IsPlaying.Hook(p => {
                // The try/finally clears the flag even if a listener of isUiPlaying throws, so
                // later user toggles are not swallowed.
                try {
                    isPlayingDeBounce = true;
                    isUiPlaying.Value = p;
                }
                finally {
                    isPlayingDeBounce = false;
                }                
            });
            
            // Reacts only to user-driven changes; pausing writes straight to the wrapper, while
            // playing goes through DoMakePlaying.
            uiPlayingHook = isUiPlaying.Hook(uiplaying => {
                if (!isPlayingDeBounce) {
                    if (uiplaying)
                        DoMakePlaying();
                    else 
                        playbackWrapper.IsPlaying.Value = false;
                }                    
            });
        
            #region Binds NEW
            
            void DoMakePlaying() {
                // Playing from at or past the end rewinds first: with length 10 and evaluated time
                // 10, PlayTime is set to 0 under the transient state before IsPlaying becomes
                // true.
                if (playbackModel.EvaluatedPlayTime.Value >= playbackModel.Length.Value) {
                    playbackWrapper.InTransientState.Value = true;
                    playbackWrapper.PlayTime.Value = 0;
                }
                
                 playbackWrapper.IsPlaying.Value = true;
                 playbackWrapper.InTransientState.Value = false;
                
                AutoEnableAnimation();
            }

            // The same setting is exposed as the writable "Play" and the read-only "Playing".
            changeableBools["Play"] = isUiPlaying;
            bools["Playing"] = isUiPlaying;
            changeableFloats["SliderValue"] = playbackWrapper.PlayTime;
            
            // Speed is shown as text; text that float.TryParse rejects becomes 1, so "abc" sets
            // speed 1.
            var speedBinding =  new TranslatingBidirSetting<float, string>(playbackWrapper.SpeedWhilePlaying, n => $"{n}", s => float.TryParse(s, out float v) ? v : 1);
            changeableStrings["SpeedValue"] = speedBinding;
            
            // Added after the pause listener, so a drag also turns on the animation-enabled
            // property.
            slider.OnStartPointerData.AddListener((ev, f) => {
                AutoEnableAnimation();
            });
            
            #endregion
        }

        public override void MetaUpdated(ScalarGeneratorMetadata meta) { }

        public override void ValueUpdated(IGenerator<double> newvalue) { }

        private void AutoEnableAnimation() {
            // Acts only when the context names an enabled property and that property currently
            // reads false; it then posts and completes a one-off op setting it to true.
            if (playableContext?.EnabledPropertyName != null) {
                if (dnh.GetBoolean(playableContext.EnabledPropertyName) == false) {
                    var op = PropertyOperationHelpers.BuildBoolPropertyOp(dnh.AbsoluteId.Push("animationEnabledState"),new BooleanPropertyValue { Constant = true });
                    Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op).PostAndComplete();
                }
            }    
        }
        
        /// <summary>
        /// Releases the play hooks after the base cleanup and clears the slider's start listeners.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            srcPlayingHook?.Dispose();
            srcPlayingHook = null;
            uiPlayingHook?.Dispose();
            uiPlayingHook = null;
            
            //Remove any ongoing UnityEvent listeners
            slider.OnStartPointerData.RemoveAllListeners();
        }
    }
}
