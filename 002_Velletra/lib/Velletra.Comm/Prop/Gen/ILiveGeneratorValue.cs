using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>A running generator: its current value or the error that stops it from having one.</summary>
    public interface ILiveGeneratorValue<T> : IDisposable
    {
        IReadonlySetting<Maybe<T>> Value { get; }
    }
}
