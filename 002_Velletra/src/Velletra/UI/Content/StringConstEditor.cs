/*
 * Edits a constant string through a text field in one of two modes chosen by
 * curMeta.Edit.IsScript. For plain strings each input change emits a new StringGeneratorConst
 * through change, and ending the edit commits. For scripts nothing is emitted while typing; when
 * the edit ends the text is test-compiled, and only text that compiles is emitted and committed,
 * while other text is dropped. ValueUpdated loads incoming constants with debounce raised.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector;
using Velletra.HoloScript.RoomScriptingSystem;
using TMPro;
using UnityEngine;

namespace Velletra.UI.Content {
    public class StringConstEditor : AGeneratorEditor<string, StringGeneratorMetadata> {
        readonly ISetting<string> input = new Setting<string>();
        bool debounce;
        
        protected override void DoSetup() {
            var inputField = GetComponentInChildren<VelletraInputField>();
            inputField.onEndEdit.AddListener((v) => {
                // Script text that does not compile ends the edit without change or commit.
                if (curMeta?.Edit?.IsScript == true && !ModuleScript.TestCompileScript(v, out _)) {
                    return;
                }

                if (curMeta?.Edit?.IsScript == true) {
                    change?.Invoke(new StringGeneratorConst(v));
                    commit?.Invoke();
                }
                else 
                    commit?.Invoke();
            });

            changeableStrings["Const"] = input;
            input.ChangedEvent += InputOnChangedEvent;
        }

        public override void MetaUpdated(StringGeneratorMetadata meta) { }
        
        public override void ValueUpdated(IGenerator<string> newvalue) {
            // Generators other than constants leave the field as it is.
            if (newvalue is StringGeneratorConst const1ref)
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
        
        private void InputOnChangedEvent(string newvalue, string oldvalue) {
            if (debounce)
                return;
            
            if (curMeta?.Edit?.IsScript != true)  //if editing scripts lets wait until commit to change, we are doing deeper checking thant bools and scriners
                change?.Invoke(new StringGeneratorConst(newvalue));
        }
    }
}
