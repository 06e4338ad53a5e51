/*
 * While snapping is active, turns an object about a fixed axis so that one of its own axes lines
 * up with a nearby world direction lying in the rotation plane. OverridesMovement picks a model
 * axis not too close to the rotation axis and tests it against world directions in that plane.
 * When one is within 20 degrees, it stores the signed correction in angleDiff. HandleMovement
 * emits that correction as a rotation around the focus point, and ManipulateObjectByState applies
 * the same stored angle to a TransformData, swinging its position around centerPoint.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using Velletra.Base.Settings;

public class SnapRotationToWorldAxes : IMovementStrategy
{
    public Ray RotationAxis;
    private Transform centerPoint;

    private float? angleDiff = null;
    ISetting<bool> snapByDefault;

    public SnapRotationToWorldAxes(Ray ray, Transform centerPoint, ISetting<bool> defaultSnap)
    {
        RotationAxis = ray;
        this.centerPoint = centerPoint;
        snapByDefault = defaultSnap;
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData,
        MovementStrategyInputState inpState)
    {
        if (ps.ShiftDown ^ snapByDefault.Value)
            if (OverridesMovement(manipulationPoint, ps))
            {
                if (angleDiff != null)
                {
                    outManips.afterManips.Add(new TransformManipulationRotateAround()
                    {
                        aroundPoint = focusPoint.Pos,
                        axis = RotationAxis.direction,
                        angle = angleDiff.Value
                    });
                }
            }
    }

    public bool OverridesMovement(TransformData intendedPosData, PointingState pointing)
    {
        if (!(pointing.ShiftDown ^ snapByDefault.Value))
            return false;

        Plane planeOfMovement = new Plane(RotationAxis.direction, RotationAxis.origin);

        Plane x = new Plane(new Vector3(0f, 1f, 0f), RotationAxis.origin);
        Plane y = new Plane(new Vector3(1f, 0f, 0f), RotationAxis.origin);
        Plane z = new Plane(new Vector3(0f, 0f, 1f), RotationAxis.origin);

        List<Vector3> localAxes = new List<Vector3>();

        Vector3 modelSnapVector = TransformCalculationHelpers.Instance.GetRight(intendedPosData);
        // Model axes within about 45 degrees of the rotation axis are dropped, since their
        // projection onto the plane is short; the rest are projected into the plane. If the three
        // axes are orthonormal, their squared dots with a unit axis sum to 1, so at least one is
        // under 0.58 and the list is not empty.
        if (Mathf.Abs(Vector3.Dot(planeOfMovement.normal, modelSnapVector)) < .7f)
            localAxes.Add(Vector3.ProjectOnPlane(modelSnapVector, planeOfMovement.normal));

        modelSnapVector = TransformCalculationHelpers.Instance.GetForward(intendedPosData);
        if (Mathf.Abs(Vector3.Dot(planeOfMovement.normal, modelSnapVector)) < .7f)
            localAxes.Add(Vector3.ProjectOnPlane(modelSnapVector, planeOfMovement.normal));

        modelSnapVector = TransformCalculationHelpers.Instance.GetUp(intendedPosData);
        if (Mathf.Abs(Vector3.Dot(planeOfMovement.normal, modelSnapVector)) < .7f)
            localAxes.Add(Vector3.ProjectOnPlane(modelSnapVector, planeOfMovement.normal));

        // Only the first kept axis is matched, taken in right, forward, up order.
        Vector3 firstModelAxis = localAxes.First();
        angleDiff = null;
        // Each world normal not close to the axis yields, by cross product, a world direction
        // lying in the rotation plane; both it and its opposite are tried, and a later match
        // overwrites an earlier one. For an axis of world up, the first normal is skipped, the
        // second gives ±Z and the third ±X.
        if (Mathf.Abs(Vector3.Dot(planeOfMovement.normal, x.normal)) < .7f)
        {
            Vector3 rotAround = Vector3.Cross(planeOfMovement.normal, x.normal);
            angleDiff = CheckAngleToVector(rotAround, firstModelAxis) ?? angleDiff;
            angleDiff = CheckAngleToVector(-rotAround, firstModelAxis) ?? angleDiff;
        }

        if (Mathf.Abs(Vector3.Dot(planeOfMovement.normal, y.normal)) < .7f)
        {
            Vector3 rotAround = Vector3.Cross(planeOfMovement.normal, y.normal);
            angleDiff = CheckAngleToVector(rotAround, firstModelAxis) ?? angleDiff;
            angleDiff = CheckAngleToVector(-rotAround, firstModelAxis) ?? angleDiff;
        }

        if (Mathf.Abs(Vector3.Dot(planeOfMovement.normal, z.normal)) < .7f)
        {
            Vector3 rotAround = Vector3.Cross(planeOfMovement.normal, z.normal);
            angleDiff = CheckAngleToVector(rotAround, firstModelAxis) ?? angleDiff;
            angleDiff = CheckAngleToVector(-rotAround, firstModelAxis) ?? angleDiff;
        }

        return angleDiff != null;
    }

    private float? CheckAngleToVector(Vector3 v, Vector3 modelSnapVector)
    {
        // Signed angle around the rotation axis that turns the model axis onto v; the projected
        // vector's length does not affect it. Only corrections under 20 degrees count as snaps.
        float angleToSnap =
            Vector3.SignedAngle(modelSnapVector, v, RotationAxis.direction);

        if (Mathf.Abs(angleToSnap) < 20f)
        {
            return angleToSnap;
        }

        return null;
    }

    public TransformData ManipulateObjectByState(TransformData intendedPosData, PointingState pointing)
    {
        // angleDiff.Value throws if the last OverridesMovement found no match, so this relies on
        // OverridesMovement having returned true for the same state.
        if (!(pointing.ShiftDown ^ snapByDefault.Value))
            return intendedPosData;

        Vector3 currRot = intendedPosData.Rot;

        // currRot holds the rotation before the change, so the position is swung around
        // centerPoint by the same turn the rotation just received.
        intendedPosData.Rot =
            TransformCalculationHelpers.Instance.RotateTranformAroundAxis(intendedPosData, RotationAxis.direction, angleDiff.Value);

        intendedPosData.Pos =
                TransformCalculationHelpers.Instance.RotatePosAroundPoint(
                    intendedPosData.Pos, centerPoint.transform.position, currRot, intendedPosData.Rot);

        return intendedPosData;
    }
}
