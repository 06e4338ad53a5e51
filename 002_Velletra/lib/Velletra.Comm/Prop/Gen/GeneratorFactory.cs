using System;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>One kind of generator the editor can switch a value to ("Const", "Ref", "Expression"...).</summary>
    public class GeneratorFactory
    {
        public GeneratorFactory(string id, string name, Type valueType, Type generatorType, Func<object, IGenerator> create)
        {
            Id = id;
            Name = name;
            ValueType = valueType;
            GeneratorType = generatorType;
            Create = create;
        }

        public string Id { get; }
        public string Name { get; }

        /// <summary>The value type the generators produce (double, string, PropertyId...).</summary>
        public Type ValueType { get; }

        /// <summary>The generator class this factory makes; generators of it belong to this factory.</summary>
        public Type GeneratorType { get; }

        /// <summary>Makes a generator of this kind, seeded with a current value when the kind can use one (may be null).</summary>
        public Func<object, IGenerator> Create { get; }
    }
}
