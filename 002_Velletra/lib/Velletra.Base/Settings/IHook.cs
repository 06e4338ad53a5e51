using System;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A subscription; disposing it unsubscribes.
    /// </summary>
    public interface IHook : IDisposable
    {
    }
}
