/*
 * Turns a pointer drag into rotation about a fixed axis. The constructor fixes a plane
 * perpendicular to the axis through the first hit and remembers the vector from the axis origin to
 * that hit. Each HandleMovement call meets the pointer ray with that plane, measures the signed
 * angle between the remembered vector and the new one, may round it to 22.5-degree steps, and
 * emits only the change since the previous call. TotalRotationChange carries the running angle
 * between calls, so one instance must serve the whole drag.
 */
using UnityEngine;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

public class DragRotateAroundAxis : IManipulateObjectByRay
{
    public Ray RotationAxis;
    private Vector3 startingVector;
    private Plane hitPlane;
    ISetting<bool> snapByDefault;

    private Vector3 startingEulerAngles;
    private bool startingAnglesSet = false;

    private const float angleJump = 22.5f;
    public ISetting<float> TotalRotationChange = new Setting<float>(0f);

    public DragRotateAroundAxis(Ray axis, Vector3 startingHitPos, ISetting<bool> defaultSnap)
    {
        RotationAxis = axis;
        startingVector = HelperFunctions.FromTo(RotationAxis.origin, startingHitPos);

        // The plane's normal is the axis, so every hit stays in the rotation plane and pointer
        // movement along the axis does not change the angle.
        hitPlane = new Plane(RotationAxis.direction, startingHitPos);
        snapByDefault = defaultSnap;
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData,
        MovementStrategyInputState inpState)
    {
        float rayDist = 0f;
        Vector3 hitPoint = Vector3.zero;

        // If the pointer ray is parallel to the plane or the plane lies behind the ray, nothing is
        // emitted on this call.
        if (hitPlane.Raycast(ps.PointerRay, out rayDist))
        {
            hitPoint = ps.PointerRay.GetPoint(rayDist);

            if (!startingAnglesSet)
            {
                startingEulerAngles = manipulationPoint.Rot;
                startingAnglesSet = true;
            }

            Vector3 hitFromCenter = HelperFunctions.FromTo(RotationAxis.origin, hitPoint);
            float angleDiff = AngleOffAroundAxis(startingVector.normalized, hitFromCenter.normalized, RotationAxis.direction);

            // Holding shift inverts the snap setting. Rounding picks the nearest multiple: 30
            // leaves a remainder of 7.5, at most 11.25, so it becomes 22.5; 40 leaves 17.5, so it
            // becomes 40 + 5 = 45.
            if (ps.ShiftDown ^ snapByDefault.Value)
            {
                float stepSlip = angleDiff % angleJump;

                float stepAngles;
                if (stepSlip <= angleJump / 2)
                    stepAngles = angleDiff - stepSlip;
                else
                    stepAngles = angleDiff + (angleJump - stepSlip);

                angleDiff = stepAngles;
            }

            // The manipulation is relative, so only the delta is emitted: with a stored total of
            // 22.5 and a new angle of 45, this call turns by 22.5.
            var rotChange = angleDiff - TotalRotationChange.Value;
            TotalRotationChange.Value = angleDiff;

            outManips.manips.Add(new TransformManipulationRotateAround()
            {
                angle = rotChange,
                aroundPoint = focusPoint.Pos,
                axis = RotationAxis.direction,
            });
        }
    }

    /// <summary>
    /// Builds a basis perpendicular to axis from forward and returns the angle of v in that basis,
    /// in degrees within -180..180. With a unit axis, as Ray.direction is, both basis vectors have
    /// equal length, so their scale cancels in Atan2. Passing clockwise false flips the sign
    /// convention.
    /// </summary>
    public static float AngleOffAroundAxis(Vector3 v, Vector3 forward, Vector3 axis, bool clockwise = true)
    {
        const float R2D = 180 / Mathf.PI;
        Vector3 right;

        if (clockwise)
        {
            right = Vector3.Cross(forward, axis);
            forward = Vector3.Cross(axis, right);
        }
        else
        {
            right = Vector3.Cross(axis, forward);
            forward = Vector3.Cross(right, axis);
        }

        return Mathf.Atan2(Vector3.Dot(v, right), Vector3.Dot(v, forward)) * R2D;
    }
}
