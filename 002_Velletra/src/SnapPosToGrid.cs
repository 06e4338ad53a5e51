/*
 * Snaps a dragged position to the nearest crossing of a world-aligned grid whose spacing comes
 * from the user's grid units. OverridesMovement finds the grid cell around the current point and
 * shoots 24 rays along the cell's edges, each edge from both ends. It keeps the points where those
 * rays meet either a plane through the point (plane constructor) or scene geometry via a pointer
 * raycast (context constructor). The hit nearest the point, if within one grid step, becomes
 * closestIntersect, and HandleMovement emits a move to it. The optional centerHandler converts
 * between the object's root and its snapping point on the way in and out.
 */
using UnityEngine;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.Comm.Prop;

public class SnapPosToGrid : IMovementStrategy
{
    public ObjectCenterPointHandler centerHandler;

    public Plane? Plane = null;
    ISetting<bool> snapByDefault;
    IContextAccessor context = null;

    public ISetting<Vector3> manipPoint = new Setting<Vector3>();
    public ISetting<Vector3> finalizedPoint = new Setting<Vector3>();
    public Vector3? closestIntersect = null;

    public ISetting<bool> usingSnap = new Setting<bool>(false);
    public ISetting<Vector3> intersectPoint = new Setting<Vector3>();

    public SnapPosToGrid(Plane plane, ObjectCenterPointHandler centerHandler, ISetting<bool> defaultSnap)
    {
        Plane = plane;
        this.centerHandler = centerHandler;
        snapByDefault = defaultSnap;
    }

    public SnapPosToGrid(IContextAccessor c, ObjectCenterPointHandler centerHandler, ISetting<bool> defaultSnap)
    {
        context = c;
        this.centerHandler = centerHandler;
        snapByDefault = defaultSnap;
    }

    /// <summary>
    /// Grid spacing in scene units: if one scene unit converts to 4 grid units, SnapDist is 0.25.
    /// </summary>
    public float SnapDist => 1f / UnitConversion.ConvertToUnits(1f, UserSettings.Instance.GridUnits.Value);

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData,
        MovementStrategyInputState inpState)
    {
        if (OverridesMovement(focusPoint, ps))
        {
            // closestIntersect is non-null here because OverridesMovement returned true; the
            // offset is taken from focusPoint, the same position that call snapped.
            outManips.afterManips.Add(new TransformManipulationMoveBy() { moveBy = closestIntersect.Value - focusPoint.Pos });
            // Overwrites the value OverridesMovement just stored with the pointer's own hit
            // position.
            intersectPoint.Value = ps.HitPos;
        }
    }

    public bool OverridesMovement(TransformData intendedPosData, PointingState pointing)
    {
        Vector3 movePoint = intendedPosData.Pos;
        
        // Grid math runs on the snapping point rather than the object root; SnapToRoot converts
        // the result back further down.
        if (!HelperFunctions.NullOrDestroyed(centerHandler))
        {
            movePoint = centerHandler.RootToSnap(intendedPosData.Pos);
        }
        
        if (Plane != null)
        {
            // Keeps the plane's normal but moves it to pass through the current point, so plane
            // hits lie level with where the object is now.
            Plane = new Plane(Plane.Value.normal, movePoint);
        }

        manipPoint.Value = movePoint;

        usingSnap.Value = pointing.ShiftDown ^ snapByDefault.Value;

        if (!usingSnap.Value)
            return false;

        // Remainder above the cell's lower grid line; C# % keeps the sign of x, so negatives get
        // SnapDist added. With SnapDist 1, x = 2.3 gives 0.3, next +0.7 (3), previous -0.3 (2); x
        // = -0.3 gives 0.7, next +0.3 (0), previous -0.7 (-1).
        float xSnap = movePoint.x % SnapDist;
        if (movePoint.x < 0)
            xSnap = SnapDist + xSnap;
        float toNextXSnap = SnapDist - xSnap;
        float toPrevXSnap = -xSnap;

        float ySnap = movePoint.y % SnapDist;
        if (movePoint.y < 0)
            ySnap = SnapDist + ySnap;
        float toNextYSnap = SnapDist - ySnap;
        float toPrevYSnap = -ySnap;

        float zSnap = movePoint.z % SnapDist;
        if (movePoint.z < 0)
            zSnap = SnapDist + zSnap;
        float toNextZSnap = SnapDist - zSnap;
        float toPrevZSnap = -zSnap;

        // The eight corners of the grid cell holding movePoint, each combining the next or
        // previous grid line on every axis.
        Vector3 corner1 = movePoint + new Vector3(toNextXSnap, toNextYSnap, toNextZSnap);
        Vector3 corner2 = movePoint + new Vector3(toNextXSnap, toNextYSnap, toPrevZSnap);
        Vector3 corner3 = movePoint + new Vector3(toPrevXSnap, toNextYSnap, toNextZSnap);
        Vector3 corner4 = movePoint + new Vector3(toPrevXSnap, toNextYSnap, toPrevZSnap);

        Vector3 corner5 = movePoint + new Vector3(toNextXSnap, toPrevYSnap, toNextZSnap);
        Vector3 corner6 = movePoint + new Vector3(toNextXSnap, toPrevYSnap, toPrevZSnap);
        Vector3 corner7 = movePoint + new Vector3(toPrevXSnap, toPrevYSnap, toNextZSnap);
        Vector3 corner8 = movePoint + new Vector3(toPrevXSnap, toPrevYSnap, toPrevZSnap);

        List<Vector3> intersections = new List<Vector3>();
        // From each corner, rays run along the three cell edges that point back into the cell.
        FindIntersections(corner1, new Vector3(-1, 0, 0), new Vector3(0, -1, 0), new Vector3(0, 0, -1), pointing, intersections);
        FindIntersections(corner2, new Vector3(-1, 0, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), pointing, intersections);
        FindIntersections(corner3, new Vector3(1, 0, 0), new Vector3(0, -1, 0), new Vector3(0, 0, -1), pointing, intersections);
        FindIntersections(corner4, new Vector3(1, 0, 0), new Vector3(0, -1, 0), new Vector3(0, 0, 1), pointing, intersections);
        FindIntersections(corner5, new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, -1), pointing, intersections);
        FindIntersections(corner6, new Vector3(-1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), pointing, intersections);
        FindIntersections(corner7, new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, -1), pointing, intersections);
        FindIntersections(corner8, new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), pointing, intersections);

        closestIntersect = null;
        // Only hits within one grid step count; among those the nearest wins, and on equal
        // distance the earlier one is kept.
        foreach (Vector3 v in intersections)
        {
            float dist = HelperFunctions.FromTo(movePoint, v).magnitude;

            if (dist <= SnapDist)
            {
                if (closestIntersect == null || dist < HelperFunctions.FromTo(movePoint, closestIntersect.Value).magnitude)
                {
                    closestIntersect = v;
                }
            }
        }

        finalizedPoint.Value = closestIntersect ?? manipPoint.Value;

        // Converted back to root space so the MoveBy in HandleMovement shifts the object root, not
        // its snapping point.
        if (closestIntersect != null)
            closestIntersect = centerHandler?.SnapToRoot(closestIntersect.Value) ?? closestIntersect;
        else
            closestIntersect = null;

        // Holds the snapped point, or the unsnapped one when nothing was in range, in root space.
        intersectPoint.Value = centerHandler?.SnapToRoot(finalizedPoint.Value) ?? finalizedPoint.Value;

        return closestIntersect != null;
    }

    private void FindIntersections(Vector3 pos, Vector3 v1, Vector3 v2, Vector3 v3, PointingState pointing,
        List<Vector3> results)
    {
        var result = FindIntersectoin(new Ray(pos, v1), pointing);
        if (result != null)
        {
            results.Add(result.Value);
        }

        var result2 = FindIntersectoin(new Ray(pos, v2), pointing);
        if (result2 != null)
        {
            results.Add(result2.Value);
        }

        var result3 = FindIntersectoin(new Ray(pos, v3), pointing);
        if (result3 != null)
        {
            results.Add(result3.Value);
        }
    }

    /// <summary>
    /// The ray directions are unit axes, so the dot is the plane normal's component on that axis;
    /// only edges within about 45 degrees of the normal (|dot| over 0.7) are raycast against the
    /// plane.
    /// </summary>
    private Vector3? FindIntersectoin(Ray ray, PointingState pointing)
    {
        Vector3? intersect = null;
        if (Plane != null)
        {
            float planeDist = 0f;
            if (Mathf.Abs(Vector3.Dot(Plane.Value.normal, ray.direction)) > .7f)
            {
                if (Plane.Value.Raycast(ray, out planeDist))
                {
                    intersect = ray.GetPoint(planeDist);
                }
            }
        }

        // When a context and input state exist, a scene raycast along the edge, capped at 1000,
        // replaces the plane result, with null when nothing is hit; the predicate tests each hit
        // for a PointingIgnoreFlag component.
        if (context != null && pointing.InputState != null)
        {
            var result = PointerIntersection.PointerRaycast(ray, pointing.InputState.BeamAcceleration,
            pointing.InputState.PointerCullingMask,
            1000f,
            context,
            rh => rh?.gameObject?.GetComponent<Velletra.EngineConnector.DataFlags.PointingIgnoreFlag>() != null);

            intersect = result?.HitPos;
        }

        return intersect;
    }
}
