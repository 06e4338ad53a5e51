using System;
using UnityEngine;

/// <summary>
/// Pointer data for one input event. The nullable fields stay null unless the constructor used sets
/// them.
/// </summary>
public class InputState
{
    public Camera         InputCamera;
    public Ray            PointerRay;
    public Ray            OffsetRay;
    public int            PointerCullingMask;
    public Vector3        BeamAcceleration                      = Vector3.zero;
    // Raycast ray max distance, for reducing the amount of things that overlayed are detecting.
    public float?         RayMaxDist;
    public int?           PointerOverlayCullingMask;
    public int?           PointerSecondaryOverlayCullingMask;
    public Vector2?       CursorScreenSpacePosition;
    public Vector3?       ControllerOrientation;
    public Vector3?       ControllerPosition;
    public Boolean        ShiftDown;
    public Boolean        AltDown;
    public Boolean        CtrlDown;
    public Boolean        IsScreenSpace;

    /// <summary>
    /// The camera may be null, as the pen handler passes. The overlay masks and screen position
    /// stay null here.
    /// </summary>
    public InputState(Camera cam, Ray ray, Ray offsetRay, Int32 cull)
    {
        InputCamera = cam;
        PointerRay = ray;
        OffsetRay = offsetRay;
        PointerCullingMask = cull;
    }

    public InputState(Camera cam, Ray ray, Ray offsetRay, Int32 cull, Vector3 position, Vector3 orientation, Vector3 beamAcceleration)
    {
        InputCamera = cam;
        PointerRay = ray;
        OffsetRay = offsetRay;
        PointerCullingMask = cull;
        ControllerOrientation = orientation;
        ControllerPosition = position;
        BeamAcceleration = beamAcceleration;
    }

    /// <summary>
    /// This initializer is used in pretty much all of the MouseUIInputHandler
    /// and GenericOverlayInputHandler events for things like click/drag.
    /// </summary>
    public InputState(Camera cam, Ray ray, Ray offsetRay, Int32 cull, Int32 overlayCull, Vector2 cursorPos, Boolean shift = false, Boolean alt = false, Boolean ctrl = false)
    {
        InputCamera = cam;
        PointerRay = ray;
        OffsetRay = offsetRay;
        PointerCullingMask = cull;
        PointerOverlayCullingMask = overlayCull;
        // This mask always comes from SecondaryOverlayLayer, never from the caller.
        PointerSecondaryOverlayCullingMask = LayerMasker.HitMask(Layers.SecondaryOverlayLayer);
        CursorScreenSpacePosition = cursorPos;
        ShiftDown = shift;
        AltDown = alt;
        CtrlDown = ctrl;
    }

    /// <summary>
    /// When the mouse is being emulated by the touch input handler, there is no ray
    /// for instance, and we just pass the xy position and say that it's screen space
    /// so that there will be no raycast performed to produce the end position.
    /// </summary>
    public InputState(Camera cam, Ray ray, Ray offsetRay, Int32 cull, Vector2 cursorPos, Boolean isScreenSpace = false, Boolean rayCast = false)
    {
        // Overlay masks stay null and all modifier flags stay false with this constructor.
        InputCamera = cam;
        PointerRay = ray;
        OffsetRay = offsetRay;
        PointerCullingMask = cull;
        CursorScreenSpacePosition = cursorPos;
        IsScreenSpace = isScreenSpace;
    }
}
