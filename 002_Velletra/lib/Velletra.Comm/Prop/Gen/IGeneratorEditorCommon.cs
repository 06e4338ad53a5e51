using System;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>An editor control for a generator; disposing it stops its callbacks.</summary>
    public interface IGeneratorEditorCommon : IDisposable
    {
    }

    /// <summary>An editor of generators of <typeparamref name="T"/> that reports edits as new generators.</summary>
    public interface IGeneratorEditor<T, TMeta> : IGeneratorEditorCommon
    {
        /// <summary>Starts editing; <paramref name="change"/> receives each edited generator, <paramref name="commit"/> marks the end of an edit.</summary>
        void Setup(IGenerator<T> value, TMeta meta, PropertySetManager context, Action<IGenerator<T>> change, Action commit);
        void UpdateValue(IGenerator<T> value);
        void UpdateMeta(TMeta meta);
    }

    /// <summary>An editor that works on any generator (for instance one that only shows the kind's name).</summary>
    public interface IUntypedGeneratorEditor : IGeneratorEditorCommon
    {
        void Setup(IGenerator value, PropertySetManager context, Action<IGenerator> change, Action commit);
        void UpdateValue(IGenerator value);
    }

    /// <summary>An editor that works on the property itself rather than on its generator (for instance a read-only value display).</summary>
    public interface IPropertyDirectEditor : IGeneratorEditorCommon
    {
        void Setup(IProperty property, PropertySetManager context, Action<IGenerator> change, Action commit);
    }
}
