/*
 * Dropdown editor for constant string generators whose allowed values come from the metadata's
 * enumeration options. The selected value is kept in input, and each user selection becomes a
 * StringGeneratorConst that is reported and then committed.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.ExpressionEval;
using Esprima;
using Newtonsoft.Json;
using System.Linq;

namespace Velletra.UI.Content 
{
    public class EnumConstEditor : AGeneratorEditor<string, StringGeneratorMetadata>
    {
        /// <summary>
        /// Raised while ValueUpdated copies an incoming constant into input, so that write does not
        /// trigger change and commit.
        /// </summary>
        private bool debounce;
        private ISetting<string> input = new Setting<string>();
        private NotifyList<DropdownOption> opts = new NotifyList<DropdownOption>();

        protected override void DoSetup()
        {
            dropdownItemLists["EnumOpts"] = opts;
            // The same input setting serves as the dropdown's current value, so a selection raises
            // InputOnChangedEvent directly.
            dropdownValues["Const"] = input;

            input.ChangedEvent += InputOnChangedEvent;
        }

        private void InputOnChangedEvent(string newvalue, string oldvalue)
        {
            if (debounce) return;
            change?.Invoke(new StringGeneratorConst(newvalue));
            commit?.Invoke();
        }

        public override void MetaUpdated(StringGeneratorMetadata meta)
        {
            // Each option keeps EnumValue as its stored value and DisplayText as its label; if the
            // metadata, its Edit section or the option list is null, null is passed on instead of
            // a list.
            opts.UpdateToMatch(meta?.Edit?.EnumerationOptions?.Select(eo => new DropdownOption(eo.EnumValue, eo.DisplayText))?.ToList());
        }

        public override void ValueUpdated(IGenerator<string> newvalue)
        {
            if (!(newvalue is StringGeneratorConst sgc)) return;

            debounce = true;
            input.Value = sgc.Value;
            debounce = false;
        }

        public override void Dispose()
        {
            base.Dispose();
            input.ChangedEvent -= InputOnChangedEvent;
        }
    }
}
