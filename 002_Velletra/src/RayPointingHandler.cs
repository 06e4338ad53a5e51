/*
 * Casts the pointer ray of each input sample and hands the result to the ModeInteractor from the
 * context, wrapped in a PointingState. Setup must run before ReceiveInputs or ReceiveButtonEvent,
 * because both use the interactor it stores. Up to two overlay culling masks are tried before the
 * primary mask. An overlay pass counts only when it hits an object, and then its interactor result
 * is returned and later masks are skipped. The primary pass forwards its result even without a
 * hit.
 */
using Velletra.Base.Core;
using Velletra.EngineConnector.DataFlags;
using System;
using UnityEngine;
using Velletra.Base.Collections;

public class RayPointingHandler : ControllerAttachment
{
    ModeInteractor interactionController;

    public void Setup()
    {
        interactionController = Context.Get<ModeInteractor>();
    }

    public bool ReceiveInputs(InputState pointerInputs)
    {
        if (pointerInputs.PointerOverlayCullingMask != null)
        {
            var overlayCheck = PointWithMask(pointerInputs, pointerInputs.PointerOverlayCullingMask.Value, false);

            if (overlayCheck.A)
            {
                return overlayCheck.B;
            }
        }

        if (pointerInputs.PointerSecondaryOverlayCullingMask != null)
        {
            var overlayCheck = PointWithMask(pointerInputs, pointerInputs.PointerSecondaryOverlayCullingMask.Value, false);

            if (overlayCheck.A)
            {
                return overlayCheck.B;
            }
        }

        var primary =  PointWithMask(pointerInputs, pointerInputs.PointerCullingMask);
        return primary.B;
    }


    /// <summary>
    /// Returns a pair: A tells whether the result was forwarded to the interactor, B is the
    /// interactor's answer. With forceUseResult false, a pass that hits nothing returns (false,
    /// false) and the caller moves on to the next mask.
    /// </summary>
    Pair<bool, bool> PointWithMask(InputState pointerInputs, int mask, bool forceUseResult = true)
    {
        // Rays reach 10000 units unless the input state gives its own RayMaxDist.
        float maxDist = 10000f;
        if (pointerInputs.RayMaxDist != null)
        {
            maxDist = pointerInputs.RayMaxDist.Value;
        }

        PointerRaycastResult res = PointerIntersection.PointerRaycast(pointerInputs.PointerRay,
                pointerInputs.BeamAcceleration, mask, maxDist, Context, (hit) => hit?.gameObject?.GetComponent<PointingIgnoreFlag>() != null);

        if (res?.ObjectRaycastedTo != null || forceUseResult)
        {
            var interpRes = interactionController.ReceivePointingInputs(new PointingState(pointerInputs, res, !BehindCamera(res?.HitPos, pointerInputs.InputCamera)));
            return new Pair<bool, bool>(true, interpRes);
        }

        return new Pair<bool, bool>(false, false);
    }


    public bool ReceiveButtonEvent(ButtonState state)
    {
        var retVal = false;
        // Any exception thrown by the interactor is logged with its stack trace, and the button
        // event is reported as not handled.
        try
        {
            retVal = interactionController.ReceiveButtonEvent(state);
        }
        catch (Exception e)
        {
            DebugOutput.Error(e.Message + ":\n" + e.StackTrace);
        }

        return retVal;
    }

    /// <summary>
    /// Without a hit position nothing is behind the camera. A missing or orthographic camera counts
    /// as behind. Otherwise the hit is behind when it lies more than 100 degrees from the camera's
    /// forward axis: a point straight behind gives 180 and counts, a point 90 degrees to the side
    /// does not.
    /// </summary>
    bool BehindCamera(Vector3? hitPos, Camera cam)
    {
        if (hitPos == null)
        {
            return false;
        }

        if (cam == null || cam.orthographic)
        {
            return true;
        }

        return Vector3.Angle(cam.transform.forward, hitPos.Value - cam.transform.position) > 100;

    }
}
