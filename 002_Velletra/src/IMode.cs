using Velletra.Base.Collections;
using Velletra.Base.Settings;
using UnityEngine;

/// <summary>
/// An input mode of a context (explore, draw, measure, UI, ...). Implemented by AMode.
/// </summary>
public interface IMode : IInputReceiver
{
    IReadonlySetting<CursorData> CurrentCursor { get; }

    /// <summary>
    /// True when the mode keeps pointing from reaching the modes below it.
    /// </summary>
    bool BlocksPointing { get; }

    bool DisablesUiInteractions { get; }

    void SetupMode(IContextAccessor c);

    void ShutdownMode(IContextAccessor c);

    /// <summary>
    /// An object (or the component T itself) that the mode is interacting with and that context
    /// lookups should find first; null when there is none.
    /// </summary>
    Pair<T, GameObject> GetOverridingInteractedObject<T>() where T : class;
}
