/*
 * Edits a constant scalar through a text field and step buttons. Typing emits a new
 * ScalarGeneratorConst through change on each input change and commits when the edit ends.
 * Increment and Decrement move the current value to the next scale in that direction from
 * ObjectActions.GetNextScale and commit at once. ValueUpdated loads incoming constants with
 * debounce raised, so loading does not count as an edit.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.EngineConnector;
using Velletra.HoloScript.RoomScriptingSystem;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Content {
    public class ScalarScalerEditor : AGeneratorEditor<double, ScalarGeneratorMetadata> {
        readonly ISetting<double> input = new Setting<double>();
        
        bool debounce;

        protected override void DoSetup() {
            var inputField = GetComponentInChildren<VelletraInputField>();
            inputField.onEndEdit.AddListener((v) => {
                commit.Invoke();
            });
            
            // Shown with three decimals; text that ParseSingle cannot read keeps the current
            // value, so "x" leaves 2.000 unchanged.
            changeableStrings["Const"] = input.Translating (f => f.ToString("F3"), s => s.ParseSingle() ?? input.Value);
            // The change hook is tied to this component's destruction.
            DisposableDestructionHelpers.DisposeOnDestroy(input.Hook(InputOnChangedEvent), this);
        }

        private void InputOnChangedEvent(double newvalue, double oldvalue) {
            if (debounce)
                return;
            
            change?.Invoke(new ScalarGeneratorConst(newvalue));
        }

        public void Increment() {
            if (debounce)
                return;
            var inc = ObjectActions.GetNextScale((float)input.Value, ObjectActions.ScaleDirection.up);
            change?.Invoke(new ScalarGeneratorConst(inc));
            commit?.Invoke();
        }
        
        public void Decrement() {
            if (debounce)
                return;
            var inc = ObjectActions.GetNextScale((float)input.Value, ObjectActions.ScaleDirection.down);
            change?.Invoke(new ScalarGeneratorConst(inc));
            commit?.Invoke();
        }
        
        public override void MetaUpdated(ScalarGeneratorMetadata meta) { }
        
        public override void ValueUpdated(IGenerator<double> newvalue) {
            // Generators other than constants leave the field as it is.
            if (newvalue is ScalarGeneratorConst const1ref)
            {
                debounce = true;
                input.Value=const1ref.Value;
                debounce = false;
            }
        }
        
        public override void Dispose()
        {
            base.Dispose();
            input.ChangedEvent -= InputOnChangedEvent;
        }
    }
}
