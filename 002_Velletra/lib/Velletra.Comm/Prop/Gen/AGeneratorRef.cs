using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>
    /// A generator that follows another property of the same type. <see cref="Ref"/> is absolute or relative
    /// to the container of the property it is assigned to ("_Uvs", "../transform").
    /// </summary>
    public abstract class AGeneratorRef<T> : IGenerator<T>
    {
        protected AGeneratorRef(PropertyId reference)
        {
            Ref = reference ?? PropertyId.Empty;
        }

        public PropertyId Ref { get; }

        /// <summary>Finds (or creates) the referenced property of this generator's type.</summary>
        protected abstract IPropertyValue<T> FindTarget(PropertySetManager start, PropertyId id);

        public ILiveGeneratorValue<T> Evaluate(GeneratorContext context)
        {
            if (Ref.IsEmpty)
                return new LiveGeneratorValue<T>(Maybes.Fail<T>(new InvalidOperationException("Empty property reference")));

            IPropertyValue<T> target;
            try
            {
                target = FindTarget(context.Container, Ref);
            }
            catch (Exception ex)
            {
                return new LiveGeneratorValue<T>(Maybes.Fail<T>(ex));
            }

            var live = new LiveGeneratorValue<T>(target.Current.Value);
            SettingChangeEvent<Maybe<T>> handler = (n, o) => live.Set(n);
            target.Current.ChangedEvent += handler;
            live.AlsoOnDispose(() => target.Current.ChangedEvent -= handler);
            return live;
        }

        public override bool Equals(object obj)
        {
            return obj != null && obj.GetType() == GetType() && ((AGeneratorRef<T>)obj).Ref == Ref;
        }

        public override int GetHashCode()
        {
            return Ref.GetHashCode();
        }

        public override string ToString()
        {
            return $"{GetType().Name}({Ref})";
        }
    }
}
