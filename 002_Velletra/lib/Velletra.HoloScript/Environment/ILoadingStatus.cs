using System;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// Whether the room has finished loading, so scripts can wait for their objects.
    /// </summary>
    public interface ILoadingStatus
    {
        /// <summary>Calls <paramref name="callme"/> once the room has loaded; dispose the result to stop waiting.</summary>
        IDisposable OnRoomLoadingComplete(Action callme);

        bool IsRoomLoadComplete { get; }
    }
}
