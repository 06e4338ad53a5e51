/*
 * Shows a property's live value as read-only text. Setup checks the property's value type,
 * subscribes to its Current stream and rewrites the "Value" string on each update. When a result
 * carries an error, the error message is shown instead of the value. Dispose ends the
 * subscription.
 */
using System;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Base.Collections;
using System.Text.Json.Nodes;
using Velletra.Base.Math;

namespace Velletra.UI.Content
{
    public class PropertyValueConstEditor : MenuBindingsAttachment, IPropertyDirectEditor
    {
        private Setting<string> value = new Setting<string>("");
        private PropertySetManager context;

        /// <summary>
        /// The subscription to the property's Current stream, kept so that Dispose can release it.
        /// </summary>
        private IDisposable pbind;

        public void Setup(IProperty p, PropertySetManager context, Action<IGenerator> change, Action commit)
        {
            this.context = context;
            // Types are tried in order and only the first match is bound; a property of any other
            // type keeps the initial empty string.
            if (p is IProperty<double> scalarProp)
            {
                pbind = scalarProp.Current.Bind(pc =>
                {
                    // A result carrying an error replaces the value: for example, an error whose
                    // message is "bad ref" shows as "ERROR: bad ref".
                    if (pc.Error != null) value.Value = "ERROR: " + pc.Error.Message;
                    else value.Value = pc.Value.ToString();
                });
            }else if (p is IProperty<string> stringProp)
            {
                pbind = stringProp.Current.Bind(pc =>
                {
                    if (pc.Error != null) value.Value = "ERROR: " + pc.Error.Message;
                    else value.Value = pc.Value.ToString();
                });
            }
            else if (p is IProperty<PropertyId> linkProp)
            {
                pbind = linkProp.Current.Bind(pc =>
                {
                    if (pc.Error != null) value.Value = "ERROR: " + pc.Error.Message;
                    else value.Value = pc.Value.ToString();
                });
            }
            else if (p is IProperty<Float4> vecProp)
            {
                pbind = vecProp.Current.Bind(pc =>
                {
                    if (pc.Error != null) value.Value = "ERROR: " + pc.Error.Message;
                    else value.Value = pc.Value.ToString();
                });
            }
            else if (p is IProperty<Velletra.Base.Math.Color4F> colorProp)
            {
                pbind = colorProp.Current.Bind(pc =>
                {
                    if (pc.Error != null) value.Value = "ERROR: " + pc.Error.Message;
                    else value.Value = pc.Value.ToString();
                });
            }
            else if (p is IProperty<bool> boolProp)
            {
                pbind = boolProp.Current.Bind(pc =>
                {
                    if (pc.Error != null) value.Value = "ERROR: " + pc.Error.Message;
                    else value.Value = pc.Value.ToString();
                });
            }
            else if (p is IProperty<JsonObject> jsonProp)
            {
                // JSON objects are written with ToJsonString, giving compact JSON text rather than
                // the indented form their ToString produces.
                pbind = jsonProp.Current.Bind(pc =>
                {
                    if (pc.Error != null) value.Value = "ERROR: " + pc.Error.Message;
                    else value.Value = pc.Value.ToJsonString();
                });
            }

            // Registered after the binding, so this key refers to the same Setting instance that
            // every binding callback writes to.
            strings["Value"] = value;
        }

        public void Dispose()
        {
            // Setting pbind to null afterwards means a second Dispose call does nothing.
            pbind?.Dispose();
            pbind = null;
        }
    }
}
