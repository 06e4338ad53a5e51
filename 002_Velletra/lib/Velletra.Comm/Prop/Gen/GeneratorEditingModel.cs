using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>
    /// What the property editor edits: a generator being built, the kinds it can be switched to and, for
    /// generators made of other generators, the editing models of those parts. Edits change the model
    /// only; the editor turns <c>Construct()</c> into an operation (see PropertyOperationHelpers), and the
    /// property's new assignment comes back into the model through <see cref="BindEditingModelToProperty"/>.
    /// </summary>
    public abstract class GeneratorEditingModel
    {
        protected GeneratorEditingModel(GeneratorFactorySet factories)
        {
            Factories = factories ?? GeneratorFactorySet.Default;
        }

        public GeneratorFactorySet Factories { get; }

        /// <summary>Editing models of the generators this one is made of (empty for simple generators).</summary>
        public NotifyList<GeneratorEditingModel> ChildGenerators { get; } = new NotifyList<GeneratorEditingModel>();

        /// <summary>The part the editor shows collapsed in place of this model, if any.</summary>
        public Setting<GeneratorEditingModel> PrimaryChildGenerator { get; } = new Setting<GeneratorEditingModel>();

        public abstract IReadonlySetting<GeneratorMetadata> BaseMeta { get; }

        /// <summary>The generator as it is now.</summary>
        public abstract IReadonlySetting<IGenerator> ReadonlyBaseSrcGenerator { get; }

        protected abstract Type ValueType { get; }

        /// <summary>The kinds this value can be switched to: A is the kind's id, B its display name.</summary>
        public IEnumerable<Pair<string, string>> GetFactoryOptions()
        {
            return Factories.FactoriesFor(ValueType).Select(f => new Pair<string, string>(f.Id, f.Name));
        }

        /// <summary>Calls <paramref name="onChange"/> when the offered kinds change.</summary>
        public IDisposable HookFactoryOptionsChanging(Action onChange)
        {
            Action handler = () => onChange();
            Factories.FactoriesChanged += handler;
            return new ActionDisposable(() => Factories.FactoriesChanged -= handler);
        }

        /// <summary>The id of the current generator's kind (null for a kind the factory set does not know).</summary>
        public IReadonlySetting<string> GetMyFactoryId()
        {
            return ReadonlyBaseSrcGenerator.Translating(g => Factories.FactoryOf(g)?.Id);
        }

        /// <summary>Switches to a new generator of kind <paramref name="factoryId"/>, keeping the current value where the kind can.</summary>
        public abstract void ChangeGenerator(string factoryId);

        internal abstract void SetGeneratorUntyped(IGenerator value);

        /// <summary>The editing model of a part of a composite generator (vector and number parts).</summary>
        protected static GeneratorEditingModel ForPart(string name, IGenerator part, GeneratorFactorySet factories)
        {
            switch (part)
            {
                case IGenerator<Velletra.Base.Math.Float4> v:
                    return new GeneratorEditingModel<Velletra.Base.Math.Float4, VectorProp.VectorGeneratorMetadata>(v, new VectorProp.VectorGeneratorMetadata { Name = name }, factories);
                case IGenerator<double> d:
                    return new GeneratorEditingModel<double, ScalarProp.ScalarGeneratorMetadata>(d, new ScalarProp.ScalarGeneratorMetadata { Name = name }, factories);
                default:
                    return null;
            }
        }

        /// <summary>Keeps this model following the property's live assignment and metadata; dispose to stop.</summary>
        public abstract IDisposable BindEditingModelToProperty(IProperty property, GeneratorFactorySet factories);
    }
}
