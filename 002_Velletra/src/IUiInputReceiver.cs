using UnityEngine;

/// <summary>
/// An object in the scene or UI that takes pointer input directly (grab handles, gizmos, tags,
/// script triggers), ahead of the current mode when its priority allows.
/// </summary>
public interface IUiInputReceiver : IInputReceiver
{
    /// <summary>
    /// True when the user's interaction permissions decide whether it may be used.
    /// </summary>
    bool DependentOnInteractionPermissions { get; }

    /// <summary>
    /// Higher levels win over lower ones when several receivers are pointed at.
    /// </summary>
    int PriorityLevel { get; }

    CursorData OverridingCursor { get; }

    bool ReceivePointingAllowed(IContextAccessor context, PointingState state);
    void ReceivePointingBegin(IContextAccessor context, PointingState state);
    void ReceivePointingEnd(IContextAccessor context, PointingState state);

    GameObject GetGameObject();

    /// <summary>
    /// Name of the interaction shown to the user (for example "Pick Up").
    /// </summary>
    string GetContextName();
}
