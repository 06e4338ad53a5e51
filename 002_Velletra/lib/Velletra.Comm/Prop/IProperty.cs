using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop
{
    /// <summary>
    /// A synchronised property: metadata, a set of generator assignments (the highest priority wins) and the
    /// live value of the winning generator.
    /// </summary>
    public interface IProperty : IPropertyValue
    {
        /// <summary>Null until the property is defined.</summary>
        IReadonlySetting<PropertyMetadata> BaseMeta { get; }

        /// <summary>True while some code has defined the property (given it metadata and a default).</summary>
        IReadonlySetting<bool> DefinedSetting { get; }

        /// <summary>The generator editing model the property editor works on, started from the live generator.</summary>
        GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories);

        /// <summary>Drops an assignment (an undo, a removed operation); the next highest one takes over.</summary>
        bool RemoveAssignment(string assignmentId);
    }

    public interface IProperty<T> : IProperty, IPropertyValue<T>
    {
        /// <summary>The assignment whose generator gives the current value; null while only the defined default applies.</summary>
        IReadonlySetting<GeneratorAssignment<T>> LiveGeneratorAssignment { get; }

        /// <summary>The current value; throws the error when there is none.</summary>
        T ValueOrThrow();
    }
}
