using System;

namespace Velletra.Comm.Prop
{
    /// <summary>A property read without knowing its type (expressions, diagnostics).</summary>
    public interface IUntypedPropertyValue : IPropertyValue
    {
        /// <summary>The current value, or the error that prevents one.</summary>
        object CurrentObject(out Exception error);

        /// <summary>Calls <paramref name="onChange"/> whenever the value changes; dispose to stop.</summary>
        IDisposable SubscribeUntyped(Action onChange);
    }
}
