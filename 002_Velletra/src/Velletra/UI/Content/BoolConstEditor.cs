/*
 * Edits a constant boolean generator through a local setting. Setup exposes the setting under the
 * "Const" key and listens to it. Incoming constant values are written into it without being
 * reported. Each user change becomes a new BooleanGeneratorConst, passed to change and then to
 * commit.
 */
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.Gen;

namespace Velletra.UI.Content
{
    public class BoolConstEditor : AGeneratorEditor<bool, BooleanGeneratorMetadata>
    {
        private ISetting<bool> input = new Setting<bool>();
        private bool           debounce;

        public void SetValue(bool val)
        {
            input.Value = val;
        }

        protected override void DoSetup()
        {
            changeableBools["Const"] = input;
            input.ChangedEvent += InputOnChangedEvent;
        }

        public override void MetaUpdated(BooleanGeneratorMetadata meta)
        {
        }

        public override void ValueUpdated(IGenerator<bool> newvalue)
        {
            if (newvalue is BooleanGeneratorConst con)
            {
                // Raising debounce around the write makes InputOnChangedEvent return early, so a
                // value pushed in from outside is not echoed back as a new edit; non-constant
                // generators leave the setting unchanged.
                debounce    = true;
                input.Value = con.Value;
                debounce    = false;
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            input.ChangedEvent -= InputOnChangedEvent;
        }

        private void InputOnChangedEvent(bool newvalue, bool oldvalue)
        {
            if (debounce)
            {
                return;
            }
            
            change?.Invoke(new BooleanGeneratorConst(newvalue));
            commit?.Invoke();
        }
    }
}
