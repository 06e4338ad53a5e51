/*
 * Constrains dragging to the line given by WorldMoveRay. The pointer ray is intersected with a
 * helper plane that contains the line, and that hit is projected onto the line. HandleMovement
 * emits the difference between the projections for the previous and current rays.
 * HandlePointRayMovement instead sets the position to the current projection.
 */
using Velletra;
using Velletra.EngineConnector;
using UnityEngine;

public class MoveOnVector : IManipulatePointByRay
{
    public Ray WorldMoveRay;

    public MoveOnVector(Ray worldMoveRay)
    {
        WorldMoveRay = worldMoveRay;
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        var moveDragPlane = GetPlaneForRay(WorldMoveRay, ps.InputCamera);

        if (moveDragPlane.Raycast(prev.PointerRay, out var distanceFromOrigin) && moveDragPlane.Raycast(ps.PointerRay, out var distanceFromOrigin2))
        {
            var planeTestWorldPos = prev.PointerRay.GetPoint(distanceFromOrigin);
            var fromWorldRefPointToPosOld = HelperFunctions.FromTo(WorldMoveRay.origin, planeTestWorldPos);
            // Projection onto the line: with origin (0,0,0), direction (1,0,0) and a plane hit at
            // (2,1,0), the result is (2,0,0).
            var projectionPosOld = WorldMoveRay.origin + Vector3.Project(fromWorldRefPointToPosOld, WorldMoveRay.direction.normalized);

            var planeTestWorldPos2 = ps.PointerRay.GetPoint(distanceFromOrigin2);
            var fromWorldRefPointToPosNew = HelperFunctions.FromTo(WorldMoveRay.origin, planeTestWorldPos2);
            var projectionPosNew = WorldMoveRay.origin + Vector3.Project(fromWorldRefPointToPosNew, WorldMoveRay.direction.normalized);

            outManips.manips.Add(new TransformManipulationMoveBy()
            {
                moveBy = projectionPosNew - projectionPosOld
            });
        }
    }

    /// <summary>
    /// Returns data with Pos unchanged when the pointer ray misses the helper plane.
    /// </summary>
    public TransformData HandlePointRayMovement(TransformData data, PointingState ps, MovementStrategyInputState inpState)
    {
        var moveDragPlane = GetPlaneForRay(WorldMoveRay, ps.InputCamera);
        float distanceFromOrigin = 0.0f;


        if (moveDragPlane.Raycast(ps.PointerRay, out distanceFromOrigin))
        {
            var planeTestWorldPos = ps.PointerRay.GetPoint(distanceFromOrigin);
            var fromWorldRefPointToPos = HelperFunctions.FromTo(WorldMoveRay.origin, planeTestWorldPos);
            var projection = WorldMoveRay.origin + Vector3.Project(fromWorldRefPointToPos, WorldMoveRay.direction.normalized);
            data.Pos = projection;
        }

        return data;
    }


    /// <summary>
    /// The normal is perpendicular to both the line and the camera's up vector, so the plane
    /// contains the line and that up vector.
    /// </summary>
    public static Plane GetPlaneForRay(Ray ray, Camera cam)
    {
        Vector3 planeNormal;

        var rayOriginCameraVectorDot = Mathf.Abs(Vector3.Dot(ray.direction.normalized, cam.transform.up.normalized));

        // When the line lies within about 26 degrees of camera up (|dot| at least 0.9), the cross
        // product with up nears zero, so camera right is used instead.
        if (rayOriginCameraVectorDot < 0.9f)
        {
            planeNormal = Vector3.Cross(ray.direction.normalized, cam.transform.up.normalized);
        }
        else
        {
            planeNormal = Vector3.Cross(ray.direction.normalized, cam.transform.right.normalized);
        }

        var planeTestWorldPos = ray.origin;

        // Flipping the normal's sign doesn't change which points lie on the plane.
        return new Plane(-planeNormal, planeTestWorldPos);
    }
}
