using Velletra.Base.Settings;

namespace Velletra.Base.Collections
{
    /// <summary>
    /// A counted subscription to shared data (e.g. a user's video texture): the provider produces
    /// <see cref="Data"/> while at least one holder has called <see cref="Request"/> without a
    /// matching <see cref="Release"/>.
    /// </summary>
    /// <typeparam name="T">The data provided.</typeparam>
    /// <typeparam name="TReq">The request parameter (e.g. a wanted resolution).</typeparam>
    public interface IRegistrationHook<T, TReq>
    {
        IReadonlySetting<T> Data { get; }

        /// <summary>Starts (or keeps) the data coming.</summary>
        void Request();

        /// <summary>Starts (or keeps) the data coming with a request parameter.</summary>
        void Request(TReq request);

        /// <summary>Ends this holder's interest; the provider stops when no holder remains.</summary>
        void Release();
    }
}
