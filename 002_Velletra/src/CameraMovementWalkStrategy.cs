/*
 * Moves a walking camera one step per Execute call. It turns MovementVelocity into a world
 * direction from the eye, spectator or controller-beam transform. It casts rays ahead so the
 * camera stops short of solid obstacles and slides along them once, then snaps the result onto
 * flat ground below. Whether the start point has ground beneath it decides if movement is
 * flattened to the horizontal plane. Each step also compares requested and achieved travel,
 * feeding a shared time average that opens or closes a stuck dialog.
 */
using System.Linq;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.UI.Content;
using UnityEngine;
using Ray = UnityEngine.Ray;

public class CameraMovementWalkStrategy : ACameraMovementStrategyDirect
{
    /// <summary>
    /// In spatial mode this is the vertical offset from the camera rig to the eye; otherwise it is
    /// the default focus point height. Ground snapping and the obstacle ray heights are all
    /// measured down from the eye by this amount.
    /// </summary>
    private float bodyHeight => isSpatial ? Velletra.EngineConnector.HelperFunctions.FromTo(Singletons.CameraRigTransform().position, 
                                           Singletons.EyePosition().position).y : CameraData.Default.FocusPoint.Y;
    
    private SpatialCameraForwardSource forwardSource;
    private bool isSpatial;
    /// <summary>
    /// When false, Execute moves one step and then returns RequestEnd.
    /// </summary>
    public bool Continuous = true;
    public IReadonlySetting<bool> Boost = new Setting<bool>(false);
    /// <summary>
    /// Requested speed per axis: x moves along the source's right, y along its up (dropped on
    /// ground), z along its forward.
    /// </summary>
    public Vector3 MovementVelocity;

    private float boostSpeed => UserSettings.Instance.ShiftDownSpeed.Value;

    private float boostMod => Boost.Value ? boostSpeed : 1f;

    private int viewCullingMask;

    /// <summary>
    /// Static, so the stuck history is shared by all instances, while stuckPromptOpen belongs to
    /// each instance.
    /// </summary>
    public static TimedAverage timedAverageStuck = new TimedAverage(3);

    public CameraMovementWalkStrategy(bool isSpatial, SpatialCameraForwardSource forwardSource = SpatialCameraForwardSource.EyePosition)
    {
        this.forwardSource = forwardSource;
        this.isSpatial = isSpatial;
        this.viewCullingMask = isSpatial
            ? Singletons.EyePosition().GetComponent<Camera>().cullingMask
            : Singletons.DeviceInitManager().Device.Spectator.CurrentCamera.cullingMask;
    }
    public override MovementStrategyState Execute(CameraData targetData, float timestep)
    {
        Vector3 eyePos = TypeConverters.ToVec3(targetData.EyePosition);
        bool initialOnGround = GetSnapToGroundRaycast(eyePos) != null;
        Vector3 moveVec = GetForwardVelocity(initialOnGround);
        // Speed times boost times timestep; e.g. a velocity magnitude of 2 with boost off and
        // timestep 0.05 gives 0.1 units this step.
        float distance = moveVec.magnitude * boostMod * timestep;
        Vector3 moveTo = GetBouncedMovePos(eyePos, GetNormalizedForwardVelocty(initialOnGround), distance);
        PointerRaycastResult snapGroundRaycast = GetSnapToGroundRaycast(moveTo);
        if (snapGroundRaycast != null)
        {
            // The eye is placed bodyHeight above the ground hit, which lets it step up or down
            // within the snap range.
            moveTo = snapGroundRaycast.HitPos + new Vector3(0, bodyHeight, 0);
        }
        float actualDist = Velletra.EngineConnector.HelperFunctions.FromTo(eyePos, moveTo).magnitude;
        // Counts as stuck when less than a third of the requested distance was achieved:
        // requesting 0.3 but moving 0.05 gives 0.3 > 0.15. A zero request is never stuck.
        bool stuck = distance > actualDist * 3f;
        HandleStuck(stuck);
        targetData.SetCameraPosition(moveTo.ToFloat3(), targetData.Distance);
        if (!Continuous)
            return MovementStrategyState.RequestEnd;
        return MovementStrategyState.Running;
    }

    private void HandleStuck(bool stuck)
    {
        // Time is truncated to whole seconds for the sample key; 1 marks a stuck step, 0 a free
        // one.
        timedAverageStuck.AddTimedData((long)Time.time, stuck ? 1f : 0f);
        IContextAccessor c;
        if (isSpatial)
            c = Singletons.GetOneSpatialContext();
        else
            c = Singletons.DesktopScenePointerContext();
        bool isStuck = timedAverageStuck.GetCurrAverage((long)Time.time) > 0.3f;
        // The flag stops the dialog being created again on every step while the average stays
        // above 0.3, and closes it once when the average drops.
        if (!stuckPromptOpen & isStuck)
        {
            DialogHelper.Create.CharacterControllerStuck(c, "stuck");
            stuckPromptOpen = true;
        }
        else if (stuckPromptOpen && !isStuck)
        {
            DialogHelper.Close.CloseById(c, "stuck");
            stuckPromptOpen = false;
        }
    }

    bool stuckPromptOpen = false;

    private Vector3 GetNormalizedForwardVelocty(bool isOnGround)
    {
        return GetForwardVelocity(isOnGround).normalized;
    }
    private Vector3 GetForwardVelocity(bool isOnGround)
    {
        Transform cam = isSpatial ? Singletons.EyePosition() : Singletons.DeviceInitManager().Device.Spectator.brain.transform;
        if (isSpatial && forwardSource == SpatialCameraForwardSource.LeftBeam)
        {
            cam = Singletons.LeftControllerContext().Get<LocalBeamVisualizer>().transform;
        }
        if (isSpatial && forwardSource == SpatialCameraForwardSource.RightBeam)
        {
            cam = Singletons.RightControllerContext().Get<LocalBeamVisualizer>().transform;
        }
        // On ground, right and forward are flattened and renormalised and the up term is dropped,
        // so pitch changes neither speed nor height; if the source looks straight down, flattened
        // forward is zero and forward input does nothing.
        Vector3 right = new Vector3(cam.right.x, 0, cam.right.z);
        Vector3 forward = new Vector3(cam.forward.x, 0, cam.forward.z);
        return (isOnGround ? right.normalized : cam.right) * MovementVelocity.x +
               (isOnGround ? Vector3.zero : cam.up) * MovementVelocity.y +
               (isOnGround ? forward.normalized : cam.forward) * MovementVelocity.z;
    }

    private float snapUpHeight = 0.5f;
    private float snapDownHeight = 0.8f;
    private PointerRaycastResult GetSnapToGroundRaycast(Vector3 pos)
    {
        // The ray starts snapUpHeight above the feet and runs snapUpHeight + snapDownHeight down,
        // covering 0.5 above to 0.8 below the feet; the predicate singles out hits lacking a
        // SolidSurface or whose normal is not flat ground.
        return PointerIntersection.PointerRaycast(
            pos - new Vector3(0, bodyHeight - snapUpHeight, 0), Vector3.down, Vector3.zero, viewCullingMask,
            snapUpHeight + snapDownHeight, null,
            hit => hit.gameObject?.GetComponent<SolidSurface>() == null || !hit.worldHitNormal.NormalIsFlatGroundSurface());
    }

    private float bounceBack = 0.4f;

    private Vector3 GetBouncedMovePos(Vector3 eyePos, Vector3 normalizedForward, float moveDist)
    {
        PointerRaycastResult closestWalkingRaycast = GetClosestWalkingRaycast(eyePos, normalizedForward, moveDist + bounceBack);
        if (closestWalkingRaycast != null)
        {
            // Stop bounceBack short of the hit, never moving backwards; e.g. moveDist 1 with a hit
            // at 0.9 gives dist 0.5 and leaves 0.5 to slide along the wall.
            float dist = Mathf.Max(closestWalkingRaycast.HitDistance - bounceBack, 0);
            Vector3 bouncePos = eyePos + dist * normalizedForward;

            // The slide direction is the move direction projected onto the wall plane; a head-on
            // move projects to zero and so does not slide.
            Vector3 bounceDir = Vector3.ProjectOnPlane(normalizedForward, closestWalkingRaycast.HitNormal).normalized;
            float bounceDist = moveDist - dist;
            if (bounceDist <= 0)
                return bouncePos;
            // Only one slide is tried; a second obstacle just stops the move bounceBack short of
            // it.
            closestWalkingRaycast = GetClosestWalkingRaycast(bouncePos, bounceDir, bounceDist + bounceBack);
            if (closestWalkingRaycast != null)
            {
                dist = Mathf.Max(closestWalkingRaycast.HitDistance - bounceBack, 0);
                return bouncePos + (dist * bounceDir);
            }
            return bouncePos + (bounceDir * bounceDist);
        }
        return eyePos + normalizedForward * moveDist;
    }

    private float stupidOffsetBullshit = -0.1f;
    private PointerRaycastResult GetClosestWalkingRaycast(Vector3 avatarPos, Vector3 moveVector, float moveDist)
    {
        PointerRaycastResult closestResult = null;
        // Three parallel rays: at eye height, halfway down, and just above step-up height. With
        // bodyHeight 1.7 the lower two sit 0.55 and 1.1 below the eye, so obstacles lower than
        // about 0.6 above the feet are left to ground snapping.
        closestResult = GetIndividualRaycast(new Ray(avatarPos, moveVector), moveDist);
        PointerRaycastResult r1 = GetIndividualRaycast(new Ray(
                avatarPos
                - new Vector3(0, (bodyHeight - snapUpHeight + stupidOffsetBullshit) / 2, 0), moveVector),
            moveDist);
        if (r1 != null)
        {
            if (closestResult == null || r1.HitDistance < closestResult.HitDistance)
                closestResult = r1;
        }
        
        PointerRaycastResult r2 = GetIndividualRaycast(new Ray(
            avatarPos
            - new Vector3(0, bodyHeight - snapUpHeight + stupidOffsetBullshit, 0), moveVector),
            moveDist);
        if (r2 != null)
        {
            if (closestResult == null || r2.HitDistance < closestResult.HitDistance)
                closestResult = r2;
        }
        return closestResult;
    }
    private PointerRaycastResult GetIndividualRaycast(Ray ray, float moveDist)
    {
        return PointerIntersection.PointerRaycast(ray, Vector3.zero, viewCullingMask, moveDist, null,
            hit => hit.gameObject?.GetComponent<SolidSurface>() == null);
    }

    /// <summary>
    /// True when a capsule of radius 0.4, reaching from pos down the default camera height,
    /// overlaps any collider carrying a SolidSurface.
    /// </summary>
    private bool CheckCapsuleAreaValid(Vector3 pos)
    {
        return Physics.OverlapCapsule(pos, pos - new Vector3(0, CameraData.DEFAULT_CAMERAHEIGHT, 0), 0.4f).Any(c => c.GetComponent<SolidSurface>() != null);
    }


}
