using Velletra.Base.Settings;

namespace Velletra.Comm.Prop
{
    /// <summary>A named value in a property container.</summary>
    public interface IPropertyValue
    {
        /// <summary>The property's name inside its container.</summary>
        string Identifier { get; }
        PropertySetManager Container { get; }
        PropertyId AbsoluteId { get; }
    }

    /// <summary>A named value of type <typeparamref name="T"/>: its current value or the error that prevents one.</summary>
    public interface IPropertyValue<T> : IPropertyValue
    {
        IReadonlySetting<Maybe<T>> Current { get; }
    }
}
