/*
 * Read-only label that shows the factory-set name of a generator's type and refreshes it whenever
 * UpdateValue is called.
 */
using System;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;

namespace Velletra.UI.Content
{
    public class NamedGeneratorEditor : MenuBindingsAttachment, IUntypedGeneratorEditor
    {
        private ISetting<string> name = new Setting<string>("");
        private PropertySetManager context;

        public void Setup(IGenerator gen, PropertySetManager context, Action<IGenerator> change, Action commit)
        {
            this.context = context;
            strings["Name"] = name;
            // A generator type with no metadata, or metadata with no name, shows an empty string.
            name.Value = context.FactorySet.MetadataForGeneratorType(gen)?.Name ?? "";
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Depends on the context stored by Setup; calling it before Setup fails on a null context.
        /// </summary>
        public void UpdateValue(IGenerator gen)
        {
            name.Value = context.FactorySet.MetadataForGeneratorType(gen)?.Name ?? "";
        }
    }
}
