using Velletra.Base.Settings;
using UnityEngine;

/// <summary>
/// Turns a device's raw input (mouse, touch, pen, controller) into the context's pointer ray and
/// button events.
/// </summary>
public interface IInputHandler
{
    ISetting<Ray> CurrentPointerRay { get; }
}
