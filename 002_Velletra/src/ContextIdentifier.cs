using UnityEngine;

/// <summary>
/// Marks a controller root with the hand or screen it stands for.
/// </summary>
public class ContextIdentifier : MonoBehaviour
{
    /// <summary>
    /// Desktop comes first: a controller without an identifier (mouse, touch) reads as Desktop.
    /// </summary>
    public enum ControllerType
    {
        Desktop,
        LeftHand,
        RightHand,
    }

    public ControllerType Type;
}
