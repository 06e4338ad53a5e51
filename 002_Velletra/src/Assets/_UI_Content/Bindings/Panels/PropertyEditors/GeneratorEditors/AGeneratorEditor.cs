using System;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.UI;

namespace Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors
{
    /// <summary>
    /// The base of the property editor's generator editors (constant, slider, reference, expression...).
    /// PropertyEditorLine calls Setup once, then UpdateValue/UpdateMeta whenever the edited generator or its
    /// metadata changes; the editor reports edits as new generators through <see cref="change"/> and the end of
    /// an edit through <see cref="commit"/>.
    /// </summary>
    public abstract class AGeneratorEditor<T, TMeta> : MenuBindingsAttachment, IGeneratorEditor<T, TMeta>
    {
        protected Action<IGenerator<T>> change;
        protected Action commit;

        /// <summary>The property node being edited (references and playback contexts are looked up here).</summary>
        protected PropertySetManager dnh;
        protected TMeta curMeta;

        public void Setup(IGenerator<T> value, TMeta meta, PropertySetManager context, Action<IGenerator<T>> change, Action commit)
        {
            this.change = change;
            this.commit = commit;
            dnh = context;
            curMeta = meta;
            DoSetup();
            MetaUpdated(meta);
            ValueUpdated(value);
        }

        public void UpdateValue(IGenerator<T> value)
        {
            ValueUpdated(value);
        }

        public void UpdateMeta(TMeta meta)
        {
            curMeta = meta;
            MetaUpdated(meta);
        }

        protected abstract void DoSetup();
        public abstract void MetaUpdated(TMeta meta);
        public abstract void ValueUpdated(IGenerator<T> newvalue);

        public virtual void Dispose()
        {
            change = null;
            commit = null;
        }
    }
}
