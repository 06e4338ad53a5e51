/*
 * Scales an object along chosen axes as the pointer is dragged along a line. As in line dragging,
 * the previous and current pointer rays are projected onto WorldMoveRay through a plane that
 * contains the line. The ratio of their distances from the focus point becomes the scale factor,
 * and vecToScale decides which axes it acts on. The shift key together with
 * defaultToScalePositionsOnly picks one of three actions: scaling in place, scaling about the
 * focus point, or only moving positions away from it.
 */
using System;
using Velletra;
using Velletra.EngineConnector;
using UnityEngine;

public class ScaleOnVector : IManipulateObjectByRay
{
    public Ray WorldMoveRay;
    private Vector3? startingWorldIntersectPos;

    private Vector3 vecToScale;
    private bool defaultToScalePositionsOnly;

    public ScaleOnVector(Ray worldMoveRay, Vector3 vecToScale, bool defaultToScalePositionsOnly)
    {
        WorldMoveRay = worldMoveRay;
        this.vecToScale = vecToScale;
        this.defaultToScalePositionsOnly = defaultToScalePositionsOnly;
    }


    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData, MovementStrategyInputState inpState)
    {
        var moveDragPlane = GetPlaneForRay(WorldMoveRay, ps.InputCamera);

        if (moveDragPlane.Raycast(prev.PointerRay, out var distanceFromOrigin) && moveDragPlane.Raycast(ps.PointerRay, out var distanceFromOrigin2))
        {

            var planeTestWorldPos = prev.PointerRay.GetPoint(distanceFromOrigin);
            var fromWorldRefPointToPosOld = HelperFunctions.FromTo(WorldMoveRay.origin, planeTestWorldPos);
            var projectionPosOld = WorldMoveRay.origin + Vector3.Project(fromWorldRefPointToPosOld, WorldMoveRay.direction.normalized);

            var planeTestWorldPos2 = ps.PointerRay.GetPoint(distanceFromOrigin2);
            var fromWorldRefPointToPosNew = HelperFunctions.FromTo(WorldMoveRay.origin, planeTestWorldPos2);
            var projectionPosNew = WorldMoveRay.origin + Vector3.Project(fromWorldRefPointToPosNew, WorldMoveRay.direction.normalized);

            // Both distances are clamped to at least 0.001, so a projection landing on the focus
            // point can't divide by zero or give a zero ratio; distances of 2 and then 3 give a
            // ratio of 1.5.
            var distBetween = MathF.Max(0.001f, Vector3.Distance(projectionPosOld, focusPoint.Pos));
            var distDifference = MathF.Max(0.001f, Vector3.Distance(projectionPosNew, focusPoint.Pos)) / distBetween;

            // In positions-only mode, shift scales about the focus point and plain dragging only
            // spreads positions; otherwise plain dragging scales in place and shift scales about
            // the focus point.
            if (defaultToScalePositionsOnly)
            {
                if (inpState.ShiftDown)
                {
                    outManips.manips.Add(new TransformManipulationScaleByFrom()
                    {
                        fromPt = focusPoint.Pos,
                        scaleBy = CalculateScalingToApplyForScalingRatio(distDifference),
                    });
                }
                else
                {
                    outManips.manips.Add(new TransformManipulationMoveMultiplicativelyAwayFrom()
                    {
                        fromPt = focusPoint.Pos,
                        scalePosBy = CalculateScalingToApplyForScalingRatio(distDifference),
                    });
                }
            }
            else
            {
                if (!inpState.ShiftDown)
                {
                    outManips.manips.Add(new TransformManipulationScaleBy()
                    {
                        scaleBy = CalculateScalingToApplyForScalingRatio(distDifference),
                    });
                }
                else
                {
                    outManips.manips.Add(new TransformManipulationScaleByFrom()
                    {
                        fromPt = focusPoint.Pos,
                        scaleBy = CalculateScalingToApplyForScalingRatio(distDifference),
                    });
                }
            }
        }
    }


    private Vector3 CalculateScalingToApplyForScalingRatio(float scaleByRatio)
    {
        // Each axis is scaled by 1 + weight*(ratio-1): with vecToScale (1,0,0) and ratio 1.5 the
        // result is (1.5,1,1), and a weight of 0.5 would give 1.25.
        return (vecToScale * (scaleByRatio - 1)) + Vector3.one;
    }

    /// <summary>
    /// Returns null when the pointer ray misses the helper plane; otherwise returns its projection
    /// onto the line.
    /// </summary>
    private Vector3? GetRayWorldPos(PointingState ps)
    {
        var moveDragPlane = GetPlaneForRay(WorldMoveRay, ps.InputCamera);
        float distanceFromOrigin = 0.0f;

        if (moveDragPlane.Raycast(ps.PointerRay, out distanceFromOrigin))
        {

            var planeTestWorldPos = ps.PointerRay.GetPoint(distanceFromOrigin);
            var fromWorldRefPointToPos = HelperFunctions.FromTo(WorldMoveRay.origin, planeTestWorldPos);
            var projection = WorldMoveRay.origin + Vector3.Project(fromWorldRefPointToPos, WorldMoveRay.direction.normalized);
            return projection;
        }
    
        return null;
    }


    /// <summary>
    /// Builds the same plane as MoveOnVector.GetPlaneForRay, falling back to camera right when the
    /// line is within |dot| 0.9 of camera up.
    /// </summary>
    public static Plane GetPlaneForRay(Ray ray, Camera cam)
    {
        Vector3 planeNormal;

        var rayOriginCameraVectorDot = Mathf.Abs(Vector3.Dot(ray.direction.normalized, cam.transform.up.normalized));

        if (rayOriginCameraVectorDot < 0.9f)
        {
            planeNormal = Vector3.Cross(ray.direction.normalized, cam.transform.up.normalized);
        }
        else
        {
            planeNormal = Vector3.Cross(ray.direction.normalized, cam.transform.right.normalized);
        }

        var planeTestWorldPos = ray.origin;

        return new Plane(-planeNormal, planeTestWorldPos);
    }
}
