/*
 * Snaps movement that is constrained to a line, so the point stops where the line crosses the
 * nearest world-aligned grid planes, spaced one grid step apart. OverridesMovement builds the six
 * grid planes bounding the current point's cell and meets the line through the point with each. It
 * keeps the nearest crossing within one step as finalizedPoint, and HandleMovement then emits a
 * move from the focus point to it.
 */
using UnityEngine;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

public class SnapToLineGrid : IMovementStrategy
{
    public Ray MoveRay;
    ISetting<bool> snapByDefault;

    public ISetting<Vector3> manipPoint = new Setting<Vector3>();
    public ISetting<Vector3> finalizedPoint = new Setting<Vector3>();
    public Vector3? closestIntersect = null;

    public ISetting<bool> usingSnap = new Setting<bool>(false);
    public ISetting<Plane> planeToShow = new Setting<Plane>();

    public SnapToLineGrid(Ray r, ISetting<bool> defaultSnap)
    {
        MoveRay = r;
        snapByDefault = defaultSnap;
    }

    /// <summary>
    /// Grid spacing in scene units: 1 divided by how many grid units one scene unit converts to.
    /// </summary>
    public float SnapDist => 1f / UnitConversion.ConvertToUnits(1f, UserSettings.Instance.GridUnits.Value);

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData,
        MovementStrategyInputState inpState)
    {
        if (OverridesMovement(focusPoint, ps))
        {
            outManips.afterManips.Add(new TransformManipulationMoveBy() { moveBy = finalizedPoint.Value - focusPoint.Pos });
        }
    }

    public bool OverridesMovement(TransformData intendedPosData, PointingState pointing)
    {
        manipPoint.Value = intendedPosData.Pos;

        usingSnap.Value = pointing.ShiftDown ^ snapByDefault.Value;

        if (!usingSnap.Value)
            return false;

        Ray movementRay = new Ray(intendedPosData.Pos, MoveRay.direction);
        // planeToShow is only written here; it is built from the line through the current point
        // and the input camera.
        planeToShow.Value = MoveOnVector.GetPlaneForRay(movementRay, pointing.InputCamera);

        // Same remainder handling as the grid snap: C# % keeps the sign, so negative coordinates
        // add SnapDist to land in 0..SnapDist.
        float xSnap = intendedPosData.Pos.x % SnapDist;
        if (intendedPosData.Pos.x < 0)
            xSnap = SnapDist + xSnap;
        float toNextXSnap = SnapDist - xSnap;
        float toPrevXSnap = -xSnap;

        float ySnap = intendedPosData.Pos.y % SnapDist;
        if (intendedPosData.Pos.y < 0)
            ySnap = SnapDist + ySnap;
        float toNextYSnap = SnapDist - ySnap;
        float toPrevYSnap = -ySnap;

        float zSnap = intendedPosData.Pos.z % SnapDist;
        if (intendedPosData.Pos.z < 0)
            zSnap = SnapDist + zSnap;
        float toNextZSnap = SnapDist - zSnap;
        float toPrevZSnap = -zSnap;

        // The two grid planes bracketing the point on each axis, with their normals facing back
        // toward it.
        Plane xUp = new Plane(new Vector3(-1, 0, 0), intendedPosData.Pos + new Vector3(toNextXSnap, 0f, 0f));
        Plane xDown = new Plane(new Vector3(1, 0, 0), intendedPosData.Pos + new Vector3(toPrevXSnap, 0f, 0f));
        Plane yUp = new Plane(new Vector3(0, -1, 0), intendedPosData.Pos + new Vector3(0f, toNextYSnap, 0f));
        Plane yDown = new Plane(new Vector3(0, 1, 0), intendedPosData.Pos + new Vector3(0f, toPrevYSnap, 0f));
        Plane zUp = new Plane(new Vector3(0, 0, -1), intendedPosData.Pos + new Vector3(0f, 0f, toNextZSnap));
        Plane zDown = new Plane(new Vector3(0, 0, 1), intendedPosData.Pos + new Vector3(0f, 0f, toPrevZSnap));

        // With SnapDist 1, direction +X and x = 2.3, the Y and Z planes are skipped as parallel, x
        // = 3 lies 0.7 ahead and x = 2 lies 0.3 behind, so 2 is chosen.
        List<Vector3> intersections = new List<Vector3>();
        FindIntersection(xUp, movementRay, intersections);
        FindIntersection(xDown, movementRay, intersections);
        FindIntersection(yUp, movementRay, intersections);
        FindIntersection(yDown, movementRay, intersections);
        FindIntersection(zUp, movementRay, intersections);
        FindIntersection(zDown, movementRay, intersections);

        closestIntersect = null;
        foreach (Vector3 v in intersections)
        {
            float dist = HelperFunctions.FromTo(intendedPosData.Pos, v).magnitude;

            if (dist <= SnapDist)
            {
                if (closestIntersect == null || dist < HelperFunctions.FromTo(intendedPosData.Pos, closestIntersect.Value).magnitude)
                {
                    closestIntersect = v;
                }
            }
        }

        finalizedPoint.Value = closestIntersect ?? manipPoint.Value;

        return closestIntersect != null;
    }

    private void FindIntersection(Plane p, Ray newMoveRay, List<Vector3> results)
    {
        // Rays within about 11.5 degrees of parallel to the plane (|dot| under 0.2) are skipped,
        // as their crossing would be far away or undefined.
        if (Mathf.Abs(Vector3.Dot(p.normal, newMoveRay.direction)) < .2f)
            return;

        // Plane.Raycast returns false but still sets a negative distance when the plane is behind
        // the origin, so the dist test keeps those crossings too and the snap can go either way
        // along the line.
        if (p.Raycast(newMoveRay, out var dist) || dist != 0)
        {
            Vector3 hitPoint = newMoveRay.GetPoint(dist);
            results.Add(hitPoint);
        }
    }
}
