/*
 * Text editor for constant numeric generators. The double is shown with three decimals and typed
 * text is parsed back into a number. Each accepted change becomes a ScalarGeneratorConst that is
 * reported and then committed.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using Velletra.Base.Collections;

namespace Velletra.UI.Content 
{
    public class ScalarConstEditor : AGeneratorEditor<double, ScalarGeneratorMetadata>
    {
        private bool debounce;
        private ISetting<double> input = new Setting<double>();

        protected override void DoSetup()
        {
            // Values are shown with exactly three decimals, so 2.5 reads "2.500"; text that
            // Parse.ParseSingle rejects falls back to the current value, so typing "abc" leaves
            // the number as it was.
            changeableStrings["Const"] = input.Translating(v => v.ToString("F3"), s =>  Parse.ParseSingle(s) ?? input.Value);

            input.ChangedEvent += InputOnChangedEvent;
        }

        public override void MetaUpdated(ScalarGeneratorMetadata meta)
        {
            
        }

        public override void ValueUpdated(IGenerator<double> newvalue)
        {
            if (!(newvalue is ScalarGeneratorConst sgc)) return;

            // Debounce keeps this incoming value from being reported again as a user edit.
            debounce = true;
            input.Value = sgc.Value;
            debounce = false;
        }

        public override void Dispose()
        {
            base.Dispose();
            input.ChangedEvent -= InputOnChangedEvent;
        }

        private void InputOnChangedEvent(double newvalue, double oldvalue)
        {
            if(debounce) return;
            change?.Invoke(new ScalarGeneratorConst(newvalue));
            commit?.Invoke();
        }
    }
}
