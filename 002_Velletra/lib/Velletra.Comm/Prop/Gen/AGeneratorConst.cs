/*
 * Base for generators with a fixed value. Every Evaluate returns a new live value that already
 * holds the value. Equality and hashing go by concrete type and value, so two constants of the
 * same kind and value compare equal, and a null value hashes to 0.
 */
namespace Velletra.Comm.Prop.Gen
{
    /// <summary>A generator that always gives the same value.</summary>
    public abstract class AGeneratorConst<T> : IGenerator<T>
    {
        protected AGeneratorConst(T value)
        {
            Value = value;
        }

        public T Value { get; }

        public ILiveGeneratorValue<T> Evaluate(GeneratorContext context)
        {
            return new LiveGeneratorValue<T>(Maybes.Of(Value));
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && Equals(((AGeneratorConst<T>)obj).Value, Value);
        }

        public override int GetHashCode()
        {
            return Value?.GetHashCode() ?? 0;
        }

        public override string ToString()
        {
            return $"{GetType().Name}({Value})";
        }
    }
}
