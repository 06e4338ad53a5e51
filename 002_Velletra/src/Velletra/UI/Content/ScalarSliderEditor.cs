/*
 * Edits a constant scalar through an integer-stepped slider and a decimal text field, both limited
 * by the metadata's UI range and increment. The slider works in increment units: MetaUpdated sets
 * its bounds to min and max divided by uiIncrement, ValueUpdated divides incoming values the same
 * way, and slider moves are multiplied back. Either input emits a new ScalarGeneratorConst through
 * change, and releasing the slider or ending the text edit commits. debounce stops values loaded
 * by ValueUpdated from being treated as user edits.
 */
using System;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Content {
    public class ScalarSliderEditor : AGeneratorEditor<double, ScalarGeneratorMetadata> {
        [SerializeField]
        private VelletraSlider slider;

        [SerializeField]
        private VelletraInputField inputField;
        
        private Setting<float> sliderValueSetting;
        private Setting<string> inputFieldValueSetting;
        
        private float min;
        private float max;
        private float uiIncrement;

        private bool debounce;

        protected override void DoSetup() {
            
            // At most five characters, decimal input only.
            inputField.characterLimit = 5;
            inputField.characterValidation = TMP_InputField.CharacterValidation.Decimal;
            
            sliderValueSetting = new Setting<float>();
            inputFieldValueSetting = new Setting<string>();
            
            changeableFloats["SliderValue"] = sliderValueSetting;
            changeableStrings["InputFieldValue"] = inputFieldValueSetting;
            
            GetComponentInChildren<VelletraSlider>().OnStopPointerData.AddListener((ev, v) => {
                commit?.Invoke();
            });
            
            GetComponentInChildren<VelletraInputField>().onEndEdit.AddListener((v) => {
                commit?.Invoke();
            });
            
            inputFieldValueSetting.ChangedEvent += InputFieldFieldChanged;
            sliderValueSetting.ChangedEvent += SliderValueSettingOnChangedEvent;
        }

        public override void MetaUpdated(ScalarGeneratorMetadata meta) {
            // Missing metadata gives the range 0 to 1 with an increment of 0.01.
            min = (float)(meta?.Edit?.UiRangeMin ?? 0);
            max = (float)(meta?.Edit?.UiRangeMax ?? 1);
            uiIncrement = (float)(meta?.Edit?.UiIncrement ?? 0.01f);

            // With min 0, max 1 and increment 0.01 the range is 100 steps, so the slider spans 0
            // to 100; with min -1, max 1 and increment 0.5 it spans -2 to 2.
            var range = Mathf.Abs(min - max) / uiIncrement;
            slider.maxValue = (min / uiIncrement) + range;
            slider.minValue = min / uiIncrement;
            slider.wholeNumbers = true;
        }

        public override void ValueUpdated(IGenerator<double> newValue){
            if (!(newValue is ScalarGeneratorConst const1ref))
                return;
            
            debounce = true;

            var val = (float)const1ref.Value;
            // Converted to slider steps: 0.25 with increment 0.01 becomes 25.
            sliderValueSetting.Value = val / uiIncrement;

            // The text is not overwritten while the user is typing in the field.
            if(!inputField.isFocused)
                inputFieldValueSetting.Value = String.Format("{0:F3}", val);

            debounce = false;
        }
        
        
        private void InputFieldFieldChanged(string newValue, string oldValue) {
            if (debounce)
                return;

            float val = GetClampedInputFieldValue(newValue);

            float finalVal = val / uiIncrement;
            // Moves the slider without raising its value event, so typing is not reported a second
            // time through the slider.
            slider.SetValueWithoutNotify(finalVal);

            SetAndNotifyGeneratorValue(val);
        }

        private float GetClampedInputFieldValue(string inputValue)
        {
            // On a failed parse TryParse leaves 0, which is then clamped: an empty text with range
            // 0.5 to 1 gives 0.5.
            float.TryParse(inputValue, out var val);
            return Mathf.Clamp(val, min, max);
        }
        
        private void SliderValueSettingOnChangedEvent(float sliderValue, float oldValue) {
            if (debounce)
                return;

            // Steps back to a value: slider 25 with increment 0.01 gives 0.25.
            float val = sliderValue * uiIncrement;
            
            SetAndNotifyGeneratorValue(val);
        }
        
        private void SetAndNotifyGeneratorValue(float value) {
            change?.Invoke(new ScalarGeneratorConst(value));
        }

        public override void Dispose() {
            base.Dispose();
        }
    }
}
