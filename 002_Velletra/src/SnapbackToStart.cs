/*
 * Pulls a dragged object back to a rest pose when it is brought near it, blending in over several
 * calls rather than jumping. The rest pose is kept in the parent's local space and turned into
 * world space on each use, so it follows the parent. OverridesMovement updates a blend factor from
 * the distance to the rest position. HandleMovement or ManipulateObjectByState then applies that
 * factor by interpolating position and rotation toward the rest pose.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class SnapbackToStart : IMovementStrategy
{
    /// <summary>
    /// Radius around the rest position, measured in world space, inside which the snap-back builds
    /// up.
    /// </summary>
    private const float snapbackDist = .3f;
    private Vector3 snapbackLocalPos;
    private Vector3 snapbackLocalRot;
    private Transform parent;

    private bool startingInSnapbackArea = false;
    private bool firstCheck = true;
    private bool snappingBack = false;

    private float snapBackLerpPercent = 0f;
    private const float snapBackIncrement = .1f;


    public SnapbackToStart(Vector3 snapLocalPos, Vector3 snapLocalRot, Transform parent)
    {
        snapbackLocalPos = snapLocalPos;
        snapbackLocalRot = snapLocalRot;
        this.parent = parent;
    }

    private TransformData WorldSnapbackPos()
    {
        return TransformCalculationHelpers.Instance.TranslateLocalToWorldSpace(
            new TransformData(parent.position, parent.eulerAngles, parent.lossyScale),
            new TransformData(snapbackLocalPos, snapbackLocalRot)
        );
    }

    public void HandleMovement(TransformManipulation outManips, TransformData manipulationPoint, TransformData focusPoint, PointingState prev, PointingState ps, AxisStateData axisData,
        MovementStrategyInputState inpState)
    {
        if (OverridesMovement(manipulationPoint, ps))
        {
            TransformData newPos = WorldSnapbackPos();
            Vector3 manipPos = Vector3.Lerp(manipulationPoint.Pos, newPos.Pos, snapBackLerpPercent);

            Quaternion restLocalRot = Quaternion.Euler(newPos.Rot);
            Vector3 manipRot = 
                Quaternion.Slerp(Quaternion.Euler(manipulationPoint.Rot), restLocalRot, snapBackLerpPercent).eulerAngles;

            if (snapBackLerpPercent.Equals(0f))
            {
                snappingBack = false;
            }

            outManips.afterManips.Add(new TransformManipulationMoveTo() { moveTo = manipPos });
            outManips.afterManips.Add(new TransformManipulationRotateToEuler() { eulers = manipRot });
        }
    }

    public bool OverridesMovement(TransformData intendedPosData, PointingState pointing)
    {

        float dist = HelperFunctions.FromTo(intendedPosData.Pos, WorldSnapbackPos().Pos).magnitude;

        // If the drag begins inside the radius, snap-back stays off until the point has left the
        // radius once, so the object can be pulled away from rest.
        if (firstCheck)
        {
            if (dist <= snapbackDist)
            {
                startingInSnapbackArea = true;
            }

            firstCheck = false;
        }

        if (startingInSnapbackArea && dist > snapbackDist)
            startingInSnapbackArea = false;

        // Tracking distance of manip-point to snap-back point
        // --> Total Weighted back to Start

        // manipPoint is in snapback area
        if (!startingInSnapbackArea && dist <= snapbackDist)
        {
            // Each call adds or removes 0.1, so a full snap takes ten calls inside the radius and
            // ten calls outside to release.
            snapBackLerpPercent += snapBackIncrement;
        }
        else
        {
            snapBackLerpPercent -= snapBackIncrement;
        }

        snapBackLerpPercent = Mathf.Clamp(snapBackLerpPercent, 0f, 1f);

        // snappingBack is cleared only by HandleMovement or ManipulateObjectByState at factor 0,
        // so one more call returns true after the factor drops to 0; that call blends by 0 and
        // leaves the pose unchanged.
        if (snapBackLerpPercent > 0f)
            snappingBack = true;

        return snappingBack;
    }


    public TransformData ManipulateObjectByState(TransformData intendedPosData, PointingState pointing)
    {
        TransformData newPos = WorldSnapbackPos();
        // At factor 0.5 the position sits halfway to rest and the rotation halfway along the
        // slerp.
        Vector3 manipPos = Vector3.Lerp(intendedPosData.Pos, newPos.Pos, snapBackLerpPercent);

        Quaternion restLocalRot = Quaternion.Euler(newPos.Rot);
        Vector3 manipRot =
            Quaternion.Slerp(Quaternion.Euler(intendedPosData.Rot), restLocalRot, snapBackLerpPercent).eulerAngles;

        if (snapBackLerpPercent.Equals(0f))
        {
            snappingBack = false;
        }

        return new TransformData(manipPos, manipRot);
    }
}
