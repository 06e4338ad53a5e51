/*
 * Holds the generator a property editor is building, and its editor hints, as observable settings.
 * A model can be started from a property's live generator (ForProperty) or bound so it follows one
 * (BindEditingModelToProperty). It switches between generator kinds through the factory set. For
 * composite generators it mirrors each part as a child editing model. A new generator shape
 * rebuilds the children, a same-shaped change pushes the part values into them, and a child edit
 * rebuilds the composite here. The syncing flag stops these two directions from feeding back into
 * each other.
 */
using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>The editing model of a generator of <typeparamref name="T"/> with editor hints <typeparamref name="TMeta"/>.</summary>
    public class GeneratorEditingModel<T, TMeta> : GeneratorEditingModel where TMeta : GeneratorMetadata
    {
        private readonly Setting<IGenerator<T>> generator;
        private readonly Setting<TMeta> meta;
        private readonly IReadonlySetting<IGenerator> untyped;
        private readonly IReadonlySetting<GeneratorMetadata> baseMeta;

        public GeneratorEditingModel(IGenerator<T> initial, TMeta metadata, GeneratorFactorySet factories) : base(factories)
        {
            generator = new Setting<IGenerator<T>>(initial);
            meta = new Setting<TMeta>(metadata);
            // Untyped and base-typed views of the same two settings, for callers of the
            // non-generic base class.
            untyped = generator.Translating(g => (IGenerator)g);
            baseMeta = meta.Translating(m => (GeneratorMetadata)m);
            generator.ChangedEvent += (n, o) => SyncChildren(n);
            SyncChildren(initial);
        }

        public IReadonlySetting<TMeta> Meta => meta;
        public override IReadonlySetting<GeneratorMetadata> BaseMeta => baseMeta;
        public override IReadonlySetting<IGenerator> ReadonlyBaseSrcGenerator => untyped;
        protected override Type ValueType => typeof(T);

        /// <summary>The generator the edits have built.</summary>
        public IGenerator<T> Construct()
        {
            return generator.Value;
        }

        /// <summary>Replaces the generator (an edit of its value, or the property's new assignment).</summary>
        public void UpdateGenerator(IGenerator<T> newGenerator)
        {
            // A null generator is ignored, so the current one stays.
            if (newGenerator != null)
                generator.Value = newGenerator;
        }

        public void UpdateMeta(TMeta newMeta)
        {
            meta.Value = newMeta;
        }

        public override void ChangeGenerator(string factoryId)
        {
            // Only a constant passes its value on as the seed; any other kind seeds the new
            // generator with default(T). For example, a scalar constant of 0.5 switched to
            // Expression gives the script 0.5.
            var seed = generator.Value is AGeneratorConst<T> c ? c.Value : default;
            ChangeGenerator(factoryId, seed);
        }

        /// <summary>Switches to a new generator of kind <paramref name="factoryId"/> seeded with <paramref name="currentValue"/>.</summary>
        public void ChangeGenerator(string factoryId, T currentValue)
        {
            var factory = Factories.Find(typeof(T), factoryId);
            // An unknown kind, or the kind already in use, does nothing, so picking the current
            // kind again keeps its settings.
            if (factory == null || Factories.FactoryOf(generator.Value) == factory)
                return;
            // A factory whose result is not an IGenerator<T> leaves the generator unchanged.
            if (factory.Create(currentValue) is IGenerator<T> made)
                generator.Value = made;
        }

        private bool syncing;

        /// <summary>
        /// Keeps <see cref="GeneratorEditingModel.ChildGenerators"/> matching the parts of a composite generator: new
        /// children when the kind of generator changes, the same children (updated in place) when only part
        /// values change. An edit of a child rebuilds this generator from all children.
        /// </summary>
        private void SyncChildren(IGenerator<T> current)
        {
            if (syncing)
                return;
            syncing = true;
            try
            {
                var parts = (current as ICompositeGenerator)?.Parts;
                // A composite with 3 parts followed by another of the same type with 3 parts
                // counts as the same shape and updates the 3 children in place. A different type
                // or part count rebuilds the children.
                var sameShape = parts != null && ChildGenerators.Count == parts.Count && current.GetType() == shapeType;
                if (sameShape)
                {
                    for (int i = 0; i < parts.Count; i++)
                        ChildGenerators[i].SetGeneratorUntyped(parts[i].Value);
                    return;
                }

                ChildGenerators.Clear();
                // Remembers the type the children were built for; it is null when there is no
                // generator.
                shapeType = current?.GetType();
                if (parts == null)
                    return;
                foreach (var part in parts)
                {
                    var child = ForPart(part.Key, part.Value, Factories);
                    // Parts without an editing model get no child. The child count then differs
                    // from the part count, so every later change takes the rebuild path.
                    if (child == null)
                        continue;
                    child.ReadonlyBaseSrcGenerator.ChangedEvent += (n, o) => ChildEdited();
                    ChildGenerators.Add(child);
                }
            }
            finally
            {
                syncing = false;
            }
        }

        private Type shapeType;

        private void ChildEdited()
        {
            if (syncing || !(generator.Value is ICompositeGenerator composite))
                return;
            // Collects each child's current generator in order, to build a replacement composite
            // of the same kind.
            var parts = new IGenerator[ChildGenerators.Count];
            for (int i = 0; i < parts.Length; i++)
                parts[i] = ChildGenerators[i].ReadonlyBaseSrcGenerator.Value;
            // Set while the rebuilt generator is stored, so SyncChildren does not push it back
            // into the children that produced it.
            syncing = true;
            try
            {
                if (composite.WithParts(parts) is IGenerator<T> rebuilt)
                    generator.Value = rebuilt;
            }
            finally
            {
                syncing = false;
            }
        }

        internal override void SetGeneratorUntyped(IGenerator value)
        {
            if (value is IGenerator<T> typed)
                UpdateGenerator(typed);
        }

        public override IDisposable BindEditingModelToProperty(IProperty property, GeneratorFactorySet factories)
        {
            if (!(property is IProperty<T> typed))
                throw new ArgumentException($"{property} does not hold {typeof(T).Name} values");

            // Follows the property's live generator, unwrapped, and its metadata; values of
            // another type are ignored.
            SettingChangeEvent<IGenerator> onGenerator = (n, o) =>
            {
                if (n is IGenerator<T> g)
                    UpdateGenerator(g.Unwrap());
            };
            SettingChangeEvent<PropertyMetadata> onMeta = (n, o) =>
            {
                if (n?.ToGeneratorMetadata() is TMeta m)
                    UpdateMeta(m);
            };
            var diagnostics = (IPropertyDiagnostics)typed;
            diagnostics.LiveGeneratorUntyped.ChangedEvent += onGenerator;
            property.BaseMeta.ChangedEvent += onMeta;
            // Applies the current generator and metadata at once instead of waiting for the next
            // change.
            onGenerator(diagnostics.LiveGeneratorUntyped.Value, null);
            onMeta(property.BaseMeta.Value, null);
            // Disposing the result only unhooks the two handlers; the model keeps its last values.
            return new ActionDisposable(() =>
            {
                diagnostics.LiveGeneratorUntyped.ChangedEvent -= onGenerator;
                property.BaseMeta.ChangedEvent -= onMeta;
            });
        }

        /// <summary>The editing model for <paramref name="property"/>, started from its live generator.</summary>
        public static GeneratorEditingModel<T, TMeta> ForProperty(IProperty<T> property, GeneratorFactorySet factories)
        {
            // A missing generator and metadata of another type both become null here.
            return new GeneratorEditingModel<T, TMeta>((((IPropertyDiagnostics)property).LiveGeneratorUntyped.Value as IGenerator<T>)?.Unwrap(),
                property.BaseMeta.Value?.ToGeneratorMetadata() as TMeta, factories);
        }
    }
}
