/*
 * Base editor for generators defined by an expression string. The text field bound as "Const" is
 * filled from incoming expression generators. When the user edits it, the text is parsed, and the
 * subclass turns it into a new generator that is reported through change and then committed.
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
    public abstract class AExpressionEditor<T, TMetadata> : AGeneratorEditor<T, TMetadata>
    {
        /// <summary>
        /// Set while ValueUpdated writes into input, so the ChangedEvent that write raises is not
        /// treated as a user edit and does not produce a new generator and commit.
        /// </summary>
        private bool debounce;
        private ISetting<string> input = new Setting<string>();

        protected abstract IGenerator<T> ConstructTypedExpressionGenerator(string inputValue);


        protected override void DoSetup()
        {
            changeableStrings["Const"] = input;

            input.ChangedEvent += InputOnChangedEvent;
        }

        public override void MetaUpdated(TMetadata meta)
        { 
        }

        public override void ValueUpdated(IGenerator<T> newvalue)
        {
            // Generators that are not expression evaluators leave the current text untouched.
            if (!(newvalue is AExpressionEvaluator expressionEvaluator)) return;

            debounce = true;
            input.Value = expressionEvaluator.JsFunction;
            debounce = false;
        }

        public override void Dispose()
        {
            base.Dispose();
            input.ChangedEvent -= InputOnChangedEvent;
        }

        private void InputOnChangedEvent(string newvalue, string oldvalue)
        {
            if (debounce) return;

            // Text that fails to parse is dropped quietly, with no change and no commit until the
            // expression parses; exceptions other than ParserException still propagate.
            try
            {
                AExpressionEvaluator.CheckExpressionValidityOrThrow(input.Value);
            }
            catch (ParserException) { return; }

            change?.Invoke(ConstructTypedExpressionGenerator(input.Value));
            commit?.Invoke();
        }
    }
}
