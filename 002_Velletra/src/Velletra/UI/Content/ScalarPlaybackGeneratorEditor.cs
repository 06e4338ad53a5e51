/*
 * Edits a scalar playback generator (play flag, time and speed) through a slider, a play toggle
 * and a speed field, and emits a new ScalarGeneratorPlaybackBasic through change for each user
 * edit. ValueUpdated wraps the incoming generator in a live evaluator so that currentTime follows
 * its evaluated value, and it reloads the play flag and speed. MetaUpdated binds currentLength to
 * the property named by the metadata's length reference. updateDebounce is raised around every
 * programmatic write, so the Input_ handlers bound to the same settings do not echo those writes
 * back as edits. During a slider drag each move calls change, but commit runs only once, on
 * release, tracked by isLiveUpdating and hasLiveUpdates.
 */
using System;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Content {
    public class ScalarPlaybackGeneratorEditor : AGeneratorEditor<double, ScalarGeneratorMetadata> {
        /// <summary>
        /// Local state shared by the UI bindings and the generator; the length defaults to 1 until
        /// metadata supplies one.
        /// </summary>
        ISetting<float> currentTime = new Setting<float>(0);
        ISetting<float> currentLength = new Setting<float>(1);
        ISetting<float> currentSpeed = new Setting<float>(1);
        ISetting<bool> currentPlaying = new Setting<bool>(false);
        
        [SerializeField()]
        private VelletraSlider slider;

        // bind vars
        private GeneratorLiveValueEvaluator<double> currentGenEval;
        private IDisposable currentGenEvalBind;
        private bool updateDebounce;
        private bool isPlayingDeBounce;
        private IDisposable sliderLengthBind;
        private IDisposable lengthBind;
        private IDisposable inputTimeBind;
        private IDisposable inputSpeedBind;
        private IDisposable inputPlayingBind;
        /// <summary>
        /// isLiveUpdating is true while the slider is held; hasLiveUpdates records that a time
        /// change was sent but not yet committed.
        /// </summary>
        private bool isLiveUpdating = false;
        private bool hasLiveUpdates = false;

        protected override void DoSetup() {
            // Raised during binding so any handler call made while the binds are set up is
            // ignored.
            updateDebounce = true;

            slider.minValue = 0;
            // The slider's upper bound follows currentLength.
            sliderLengthBind = currentLength.Bind(l => slider.maxValue = l);
            slider.wholeNumbers = false;
            
            changeableBools["Play"] = currentPlaying;
            bools["Playing"] = currentPlaying;
            changeableFloats["SliderValue"] = currentTime;
            // Speed as text; when ParseSingleFinite yields nothing the speed becomes 1.
            var spdEdit = currentSpeed.Translating(n => $"{n}", s => s.ParseSingleFinite() ?? 1);
            changeableStrings["SpeedValue"] = spdEdit;
            
            //Watch back and forth for changing values
            inputSpeedBind = currentSpeed.Bind(Input_UpdateSpeed);
            inputPlayingBind =  currentPlaying.Bind(Input_UpdatePlaying);
            inputTimeBind = currentTime.Bind(Input_UpdateTime);
            updateDebounce = false;

            // While held, time edits call change but defer commit.
            slider.OnStartPointerData.AddListener((ev, v)=> {
                isLiveUpdating = true;
            });
            slider.OnStopPointerData.AddListener((ev, v)=> {
                // Commits once on release, and only if the drag actually moved the time.
                if (hasLiveUpdates)
                    commit?.Invoke();
                
                //make sure to make these false after invoking commit
                hasLiveUpdates = false;
                isLiveUpdating = false;
            });
        }
        
        void Input_UpdateSpeed(float spd) {
            if (updateDebounce)
                return;
            // Speed changes keep the current play flag and time and commit at once, which also
            // settles any pending drag edit.
            change?.Invoke(new ScalarGeneratorPlaybackBasic(currentPlaying.Value, (double) currentTime.Value, (double) spd));
            commit?.Invoke();
            hasLiveUpdates = false;
        }

        void Input_UpdatePlaying(bool playing) {
            if (updateDebounce)
                return;
            // Starting at or past the end restarts from 0: with time 5 and length 5, the new
            // generator plays from 0 at the current speed.
            if (playing)
                if (currentTime.Value >= currentLength.Value)
                    change?.Invoke(new ScalarGeneratorPlaybackBasic(true, 0, (double) currentSpeed.Value));
                else
                    change?.Invoke(new ScalarGeneratorPlaybackBasic(true, (double) currentTime.Value,(double) currentSpeed.Value));
            else {
                change?.Invoke(new ScalarGeneratorPlaybackBasic(false, (double) currentTime.Value, (double) currentSpeed.Value));
            }

            commit?.Invoke();
            hasLiveUpdates = false;
        }

        void Input_UpdateTime(float t) {
            if (updateDebounce)
                return;
            change?.Invoke(new ScalarGeneratorPlaybackBasic(currentPlaying.Value, (double) t, (double) currentSpeed.Value));
            // Outside a drag each time change commits at once; inside one it is only marked
            // pending.
            if (!isLiveUpdating) {
                hasLiveUpdates = false;
                commit?.Invoke();
            } else {
                hasLiveUpdates = true;
            }
        }

        public override void MetaUpdated(ScalarGeneratorMetadata meta) {
            if (meta != null) {
                // A length reference is followed live; any earlier length bind is disposed first,
                // so only one source drives currentLength.
                if (meta.Edit?.PlaybackLengthRef != null){ 
                    lengthBind?.Dispose();
                    var lengthValue = dnh.SearchForScalarProperty(new PropertyId(meta?.Edit?.PlaybackLengthRef));
                    lengthBind = lengthValue.Bind(v => {
                        currentLength.Value = (float)v;
                    });
                    return;
                }
            }
            
            // Without metadata or a length reference, the length falls back to 1.
            currentLength.Value = 1;
        }

        public override void ValueUpdated(IGenerator<double> newvalue) {
            try {
                updateDebounce = true;
            
            //Clear back and forth binding
            currentGenEvalBind?.Dispose();
            currentGenEval?.Dispose();
            // The generator is wrapped for the journal's current time and evaluated against this
            // property's context.
            currentGenEval = new GeneratorLiveValueEvaluator<double>(Singletons.SessionController().RoomSystem.LiveJournal.PropertiesBinding.WrapGeneratorForCurrentTime(newvalue) as IGenerator<double>, new GeneratorContext(dnh));
            // Each evaluated value moves currentTime with the debounce raised, so playback
            // progress is not sent back as a user edit.
            currentGenEvalBind = currentGenEval.CurrentValue.Bind(v => {
                try {
                    updateDebounce = true;
                    currentTime.Value = (float)v;
                }
                finally {
                    updateDebounce = false;
                }
            });

            // Raised again because the bind callback's finally may already have cleared it, and
            // the writes below must stay silent.
            updateDebounce = true;

            // Any other generator type shows as paused at speed 1.
            if (newvalue is ScalarGeneratorPlaybackBasic playgen) {
                currentPlaying.Value = playgen.Playing;
                currentSpeed.Value = (float)playgen.SpeedWhilePlaying;
            }
            else {
                currentPlaying.Value = false;
                currentSpeed.Value = 1;
            }
            }
            finally {
                updateDebounce = false;
            }
        }
        
        /// <summary>
        /// Disposes every bind and the evaluator, then clears both slider listener lists.
        /// </summary>
        public override void Dispose() {
            base.Dispose();
            lengthBind?.Dispose();
            lengthBind = null;
            sliderLengthBind?.Dispose();
            sliderLengthBind = null;

            currentGenEvalBind?.Dispose();
            currentGenEvalBind = null;
            currentGenEval?.Dispose();
            currentGenEval = null;

            inputPlayingBind?.Dispose();
            inputPlayingBind = null;
            inputSpeedBind?.Dispose();
            inputSpeedBind = null;
            inputTimeBind?.Dispose();
            inputTimeBind = null;
            
            //Remove any ongoing UnityEvent listeners
            slider.OnStartPointerData.RemoveAllListeners();
            slider.OnStopPointerData.RemoveAllListeners();
        }
    }
}
