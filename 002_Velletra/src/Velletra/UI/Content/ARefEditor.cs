/*
 * Base editor for generators that refer to another property by PropertyId. The "Const" text field
 * shows the referenced id. Each user edit is decoded into a PropertyId and handed to the subclass,
 * which builds a new reference generator that is reported and then committed.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;

namespace Velletra.UI.Content
{
    public abstract class ARefEditor<T, TMetadata> : AGeneratorEditor<T, TMetadata>
    {
        private bool debounce;
        private ISetting<string> input = new Setting<string>();

        /// <summary>
        /// Subclasses return true and the referenced id when the generator is their reference type;
        /// on false, ValueUpdated leaves the field unchanged.
        /// </summary>
        protected abstract bool IsApplicableGenerator(IGenerator<T> newvalue, out PropertyId val);
        protected abstract IGenerator<T> ConstructTypedRefGenerator(PropertyId inputValue);

        protected override void DoSetup()
        {
            changeableStrings["Const"] = input;

            input.ChangedEvent += InputOnChangedEvent;
        }

        public override void MetaUpdated(TMetadata meta) {}

        public override void ValueUpdated(IGenerator<T> newvalue)
        {
            if (IsApplicableGenerator(newvalue, out var val))
            {
                debounce = true;
                // A null id clears the field, and debounce keeps this write from being sent back
                // as an edit.
                input.Value = val is null ? null : val.ToString();
                debounce = false;
            }
        }

        public new void Dispose()
        {
            input.ChangedEvent -= InputOnChangedEvent;
        }

        private void InputOnChangedEvent(string newvalue, string oldvalue)
        {
            if (debounce) return;

            // The text is decoded from its encoded string form, the same form ToString produces
            // when ValueUpdated fills the field.
            var id = PropertyId.FromEncodedString(input.Value);

            change?.Invoke(ConstructTypedRefGenerator(id));
            commit?.Invoke();
        }
    }
}
