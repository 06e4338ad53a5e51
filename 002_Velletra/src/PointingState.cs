/*
 * Holds one pointing sample: the input state behind it, the raycast result, and whether the hit
 * lies within view. Most properties read through InputState or Res with null-conditional
 * fallbacks, so a state missing either part still gives usable values. The property id of the hit
 * object is looked up lazily through the session object tracker and kept in a field; a null lookup
 * result is not kept, so the lookup runs again on the next read.
 */
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Per-controller data holding a beam-enabled setting that starts as true.
/// </summary>
public class PointingStateData 
{
    public readonly ISetting<bool> BeamEnabled = new Setting<bool>(true);
}

public class PointingState
{
    public InputState InputState;

    public PointerRaycastResult Res;
    public bool HitWithinView;

    /// <summary>
    /// Cache for PropertyIdRaycastedTo; it stays null until that property is first read and finds
    /// an id.
    /// </summary>
    PropertyId objectIdRaycastedTo;

    public Ray PointerRay => InputState?.PointerRay ?? new Ray();
    public Ray OffsetRay => InputState?.OffsetRay ?? new Ray();
    public Camera InputCamera => InputState?.InputCamera;

    public Vector3 ControllerPosition => InputState?.ControllerPosition ?? InputState?.PointerRay.origin ?? new Vector3();
    public Vector3 ControllerOrientation => InputState?.ControllerOrientation ?? InputState?.PointerRay.direction.DirectionToEulerAngles() ?? new Vector3();

    public bool ShiftDown => InputState?.ShiftDown ?? false;
    public bool AltDown => InputState?.AltDown ?? false;
    public bool CtrlDown => InputState?.CtrlDown ?? false;

    public GameObject ObjectRaycastedTo => Res?.ObjectRaycastedTo;
    /// <summary>
    /// Without a raycast result the hit is treated as 1000 units down the pointer ray, with a
    /// normal facing back along the ray; HitPos and HitNormal use the same fallback.
    /// </summary>
    public float HitDistance => Res?.HitDistance ?? 1000;
    public Vector3 HitPos => Res?.HitPos ?? PointerRay.GetPoint(1000);
    public Vector3 HitNormal => Res?.HitNormal ?? -PointerRay.direction;

    public bool IsScreenSpace => InputState?.IsScreenSpace ?? false;

    public PropertyId PropertyIdRaycastedTo => objectIdRaycastedTo ?? (objectIdRaycastedTo = Singletons.SessionObjectTracker().FindIdWithGameObject(ObjectRaycastedTo));

    public PointingState()
    {
        // Placeholder state: zero-length rays, no hit object, distance 0 and not within view, so
        // nothing reads as null.
        InputState = new InputState(null, new Ray(Vector3.zero, Vector3.zero), new Ray(Vector3.zero, Vector3.zero), 0);
        Res = new PointerRaycastResult(0, Vector3.zero, Vector3.zero, null);
        HitWithinView = false;
    }

    public PointingState(InputState inputState, GameObject obj, float dist, Vector3 hitPos, Vector3 hitNormal, bool inView)
    {
        InputState = inputState;
        Res = new PointerRaycastResult(dist, hitPos, hitNormal, obj);
        HitWithinView = inView;
    }

    public PointingState(InputState inputState, PointerRaycastResult res, bool inView)
    {
        InputState = inputState;
        // A null result stays null, so the Res-based properties fall back to their defaults;
        // otherwise a new PointerRaycastResult is built from res.
        this.Res = res != null ? new PointerRaycastResult(res) : null;
        HitWithinView = inView;
    }
}
