/*
 * Builds camera movement strategies for the spectator camera: smooth focus moves onto scene
 * objects, hit points or bounds, and pan movements chosen from the desktop movement setting. The
 * focus builders treat any current camera type other than first person and the two third-person
 * types as orthographic. They return either an OrthoSmoothedFocusOnObjectCameraMovement or a
 * one-second SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement. An object focus resolves
 * the tracked id, then uses a focus-locus component, a board layout or the object's hierarchy
 * bounds, and can fall back to a hit point. The helpers only build strategies; none adds them to
 * the camera manager, and a null result means there is nothing to focus on.
 */
using UnityEngine;
using Velletra.EngineConnector.CameraSystem;
using Velletra.EngineConnector;
using Velletra.Base.Math;
using Velletra.Base.Collections;
using Velletra.Holo;
using Velletra.Comm.Comm.LocalTypes;
using System;
using System.Linq;

public static class CameraMovementHelpers
{
    /// <summary>
    /// An untracked object still gets a move to the clicked point. A tracked one passes hitPos on
    /// so the builder can fall back to that point.
    /// </summary>
    public static ICameraMovementStrategy FocusOnObjectIntersectionStrategy(
        GameObject obj, Vector3 hitPos)
    {
        bool isOrtho = Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.FirstPerson &&
            Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonShooter &&
            Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonRPG;
        var cam = Singletons.DeviceInitManager().Device.Spectator.CameraManager;
        var id = Singletons.SessionObjectTracker().FindIdWithGameObject(obj);

        if (id == null)
        {
            return BuildFocusOnPointStrat(hitPos, isOrtho, cam);
        }

        return BuildFocusOnObjectStrat(obj, hitPos, id, cam, isOrtho);
    }

    /// <summary>
    /// The id is replaced by its root id when root selection mode is on or the content policy
    /// denies sub-object selection; the resolved GameObject is then handed to the overload below.
    /// </summary>
    public static ICameraMovementStrategy FocusOnObjectStrategy(Velletra.Comm.Prop.PropertyId id)
    {
        var canSelectSubs = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:objectHierarchy", id);
        if (Singletons.DesktopScenePointerContext().Get<ControllerDataContainer>().Get<SelectionModeState>().SelectingRootObjects.Value
            || !canSelectSubs)
            id = HelperFunctions.ToRootId(id);

        return FocusOnObjectStrategy(Singletons.SessionObjectTracker().FindGameObjectWithId(id));
    }

    public static ICameraMovementStrategy FocusOnObjectStrategy(GameObject obj)
    {
        bool isOrtho = Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.FirstPerson &&
            Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonShooter &&
            Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonRPG;
        var cam = Singletons.DeviceInitManager().Device.Spectator.CameraManager;
        var id = Singletons.SessionObjectTracker().FindIdWithGameObject(obj);

        if (id == null)
        {
            // Without a hit point there is nothing to fall back on, so callers must handle a null
            // strategy.
            return null;
        }

        return BuildFocusOnObjectStrat(obj, null, id, cam, isOrtho);
    }

    /// <summary>
    /// Precedence: a focus-locus component (perspective only) returns at once. Next comes board
    /// framing, then hierarchy-bounds framing. The ortho/perspective choice at the end then applies
    /// to the board and bounds results.
    /// </summary>
    static ICameraMovementStrategy BuildFocusOnObjectStrat(
        GameObject obj, Vector3? hitPos, Velletra.Comm.Prop.PropertyId id,
        CameraDataManager cam, bool isOrtho)
    {
        var objGob = Singletons.SessionObjectTracker().FindGameObjectWithId(id);

        //if there's a focus point component in this object, use it
        var locusComp = objGob.GetComponentInAllParents<FocusLocusComponent>();

        var createCom = HelperFunctions.GetCreateCommand(id);

        // Board and progress content count as boards, and so does ContentTypeId content whose
        // ObjectTypeIdentifier is image, pdf or video.
        bool isBoard = createCom != null &&
            ((createCom.ObjectType is ContentTypeBoard) ||
            (createCom.ObjectType is ContentTypeProgress));

        if (createCom?.ObjectType is ContentTypeId)
        {
            var objType = obj.GetComponent<ObjectTypeIdentifier>();

            if (objType != null)
            {

                if (objType.ObjectType.Value == ObjectTypeIdentifier.MenuType.image || 
                    objType.ObjectType.Value == ObjectTypeIdentifier.MenuType.pdf || 
                    objType.ObjectType.Value == ObjectTypeIdentifier.MenuType.video)

                    isBoard = true;
            }
        }

        Vector3 focus = Vector3.zero;
        Vector3 eye = Vector3.forward;
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);

        // In orthographic mode the locus component is ignored, and the object falls through to
        // board or bounds framing.
        if (locusComp != null && !isOrtho)
        {
            focus = locusComp.transform.TransformPoint(locusComp.Data.Value.RelativeFocusPosition.ToVec3());
            eye = locusComp.transform.TransformPoint(locusComp.Data.Value.RelativeCameraPos.ToVec3());
            
            return new SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement()
            {
                TargetFocus = focus.ToFloat3(),
                TargetEye = eye.ToFloat3(),
                TotalTime = 1f,
            };
        }
        else
        if (isBoard)
        {
            var eyeAndFocus = GetEyeAndFocusForBoard(obj, true);
            eye = eyeAndFocus.A;
            focus = eyeAndFocus.B;
            // This Bounds is made with the board's world scale as its size argument; only its
            // extents are used, and only by the orthographic branch.
            bounds = new Bounds(focus, obj.transform.lossyScale);
        } 
        else
        {
            // This is the same root-id substitution as in FocusOnObjectStrategy(PropertyId), so
            // the framed object matches the selection unit.
            var canSelectSubs = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:objectHierarchy", id);
            if (Singletons.DesktopScenePointerContext().Get<ControllerDataContainer>().Get<SelectionModeState>().SelectingRootObjects.Value
                || !canSelectSubs)
                id = HelperFunctions.ToRootId(id);

            var focusobj = Singletons.SessionObjectTracker().FindGameObjectWithId(id);
            if (focusobj == null) //we're clicking on an object, but there is no create command
            {
                // With no hit point there is no fallback, so null is returned.
                if(hitPos == null)
                    return null;

                return BuildFocusOnPointStrat(hitPos.Value, isOrtho, cam);
            }

            bounds = focusobj.GetHierarchyBounds();
            var aabb = bounds.ToAABB();

            // An inverted box, or one whose center-to-corner distance is under 0.1, is replaced by
            // a box around the object's position with Float3.Ones as the radius, so the framing
            // distance never collapses to near zero.
            if (aabb.IsInverted() || aabb.GetCenterToCornerDistance() < 0.1f)
            {
                aabb = AxisAlignedBoundingBox.FromCenterAndRadius(focusobj.transform.position.ToFloat3(), Float3.Ones);
                bounds = aabb.ToBounds();
            }

            focus = aabb.GetCenter().ToVec3();

            // toEye points from the current eye to the focus. The new eye is placed back along
            // -toEye, on the line to the current camera, so the viewing direction is kept.
            var toEye = Float3.FromTo(
                cam.Current.EyePosition,
                focus.ToFloat3()).Normalize();

            var r = new Velletra.Base.Math.Ray(focus.ToFloat3(), -toEye);

            float distImportance = 0;
            float dist = 0;
            Float3 hit = default;

            // When the ray from the box center toward the camera hits the box, the returned
            // distance is added so the eye starts outside the box.
            if (aabb.CalcRayIntersection(r, ref dist, ref hit))
                distImportance += dist;

            // This adds room to fit the box's Y radius in the field of view. For example, with a
            // radius of 1 and a 60° FOV, tan 30° ≈ 0.577, so 2.2 / 0.577 ≈ 3.81 is added; with an
            // intersection distance of 1, distImportance ≈ 4.81.
            distImportance += 2.2f * aabb.CalculateAxialRadius(Float3.YAxis) / Mathf.Tan(cam.Current.FovRadians * 0.5f);

            eye = focus + -toEye.ToVec3() * distImportance;

            // If the camera is already closer than 90% of that distance, the clicked point becomes
            // the focus instead of pulling the camera back to frame the whole object.
            if (hitPos != null)
            {
                if(Float3.Distance(
                    cam.Current.EyePosition,
                    focus.ToFloat3()) < distImportance * 0.9f)

                    return BuildFocusOnPointStrat(hitPos.Value, isOrtho, cam);
            }

            // If the computed eye is within 0.1 of the camera's current position, the distance is
            // doubled, so repeating the same focus moves the camera outward instead of leaving it
            // in place.
            if (Vector3.Distance(
                Singletons.DeviceInitManager().Device.Spectator
                .CurrentCamera.transform.position, eye) < 0.1f)
                eye = focus + -toEye.ToVec3() * distImportance * 2f;

        }

        if (isOrtho)
        {
            // The ortho height is the largest half-extent, and it is doubled when the current
            // height is already within 0.1 of it. For a board, the bounds come from lossyScale: a
            // scale of (2, 1, 0.1) gives extents (1, 0.5, 0.05) and a maxExtent of 1, which
            // becomes 2 if OrthoHeight is 1.05.
            var maxExtent = Mathf.Max(new float[] { bounds.extents.z, bounds.extents.x, bounds.extents.y });

            if (
                Mathf.Abs(
                    Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.OrthoHeight
                    - maxExtent) < 0.1f)
            {
                maxExtent *= 2f;
            }

            return new OrthoSmoothedFocusOnObjectCameraMovement()
            {
                TargetPosition = focus.ToFloat3(),
                TargetHeight = maxExtent,
                TotalTime = 1f,
            };
        }
        else
        {
            var strat = new SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement()
            {
                TargetFocus = focus.ToFloat3(),
                TargetEye = eye.ToFloat3(),
                TotalTime = 1f,
            };
            
            return strat;
        }
    }

    /// <summary>
    /// This applies the bounds-framing math of BuildFocusOnObjectStrat to given bounds, without the
    /// replacement of tiny or inverted boxes and without any hit-point switch.
    /// </summary>
    public static ICameraMovementStrategy FocusOnBoundsStrategy(Bounds bounds)
    {
        bool isOrtho = Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.FirstPerson &&
            Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonShooter &&
            Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType.Value != CameraType.ThirdPersonRPG;
        var cam = Singletons.DeviceInitManager().Device.Spectator.CameraManager;
        Vector3 focus = Vector3.zero;
        Vector3 eye = Vector3.forward;

        var aabb = bounds.ToAABB();

        focus = bounds.center;

        var toEye = Float3.FromTo(
            cam.Current.EyePosition,
            focus.ToFloat3()).Normalize();

        var r = new Velletra.Base.Math.Ray(focus.ToFloat3(), -toEye);

        float distImportance = 0;
        float dist = 0;
        Float3 hit = default;

        if (aabb.CalcRayIntersection(r, ref dist, ref hit))
            distImportance += dist;

        // Same framing term as in BuildFocusOnObjectStrat: the Y radius scaled by 2.2 over tan of
        // half the FOV.
        distImportance += 2.2f * aabb.CalculateAxialRadius(Float3.YAxis) / Mathf.Tan(cam.Current.FovRadians * 0.5f);

        eye = focus + -toEye.ToVec3() * distImportance;

        if (Vector3.Distance(
            Singletons.DeviceInitManager().Device.Spectator
            .CurrentCamera.transform.position, eye) < 0.1f)
            eye = focus + -toEye.ToVec3() * distImportance * 2f;
        

        if (isOrtho)
        {
            var maxExtent = Mathf.Max(new float[] { bounds.extents.z, bounds.extents.x, bounds.extents.y });

            if (
                Mathf.Abs(
                    Singletons.DeviceInitManager().Device.Spectator.CameraManager.Current.OrthoHeight
                    - maxExtent) < 0.1f)
            {
                maxExtent *= 2f;
            }

            return new OrthoSmoothedFocusOnObjectCameraMovement()
            {
                TargetPosition = focus.ToFloat3(),
                TargetHeight = maxExtent,
                TotalTime = 1f,
            };
        }
        else
        {
            var strat = new SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement()
            {
                TargetFocus = focus.ToFloat3(),
                TargetEye = eye.ToFloat3(),
                TotalTime = 1f,
            };
            return strat;
        }
    }

    /// <summary>
    /// In orthographic mode only the position is retargeted, and TargetHeight is left unset. In
    /// perspective mode the eye sits 2 units short of the point along the current view line: with
    /// the camera at the origin and a hit at (0,0,10), the eye goes to (0,0,8).
    /// </summary>
    static ICameraMovementStrategy BuildFocusOnPointStrat(Vector3 hitPos, bool isOrtho, CameraDataManager cam)
    {
        if (isOrtho)
        {
            return new OrthoSmoothedFocusOnObjectCameraMovement()
            {
                TargetPosition = hitPos.ToFloat3(),
                TotalTime = 1f,
            };
        }

        return new SmoothedLookAtNewFocusPointAroundEyeLinearlyCameraMovement()
        {
            TargetFocus = hitPos.ToFloat3(),
            TargetEye = hitPos.ToFloat3() -
                Float3.FromTo(cam.Current.EyePosition,
                hitPos.ToFloat3()).Normalize() * 2f,

            TotalTime = 1f,
        };
    }

    /// <summary>
    /// The focus comes from an ObjectCenterPointHandler found through GetComponentInAllParents, and
    /// the eye lies along the object's forward axis. The distance is 0.86249995 × lossyScale.y /
    /// tan 35°: a Y scale of 1 gives about 1.23. Pair.A is the eye and Pair.B the focus.
    /// </summary>
    public static Pair<Vector3, Vector3> GetEyeAndFocusForBoard(GameObject obj, bool inAndOut)
    {
        Vector3 eye = Vector3.forward;
        Vector3 focus = Vector3.zero;
        focus = obj.GetComponentInAllParents<ObjectCenterPointHandler>().CenterPoint;

        var eyeDist = 0.86249995f * obj.transform.lossyScale.y / Mathf.Tan(Angle.DegreesToRadians(35f));
        eye = focus + obj.transform.forward * eyeDist;

        // With inAndOut set, a camera already within 0.1 of that eye is sent twice as far out.
        if (inAndOut && Vector3.Distance(
            Singletons.DeviceInitManager().Device.Spectator
            .CurrentCamera.transform.position, eye) < 0.1f)
            eye = focus + obj.transform.forward * eyeDist * 2f;

        return new Pair<Vector3, Vector3>(eye, focus);
    }

    public static bool IsWalkGrounded()
    {
        // Returns true only for the three ground-walk movement states.
        return UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.GroundWalkFPS ||
            UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.GroundWalkOverShoulder ||
            UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.GroundWalkHigh;
    }

    public static ACameraMovementStrategy GetPanCameraMovementBehavior(
        bool continuous, float forwardVel, float rightVel, float upVel, Velletra.Base.Settings.IReadonlySetting<bool> boost)
    {
        // Ground walking with a perspective camera yields a walk strategy; its velocity vector
        // maps right, up and forward to x, y and z.
        if (IsWalkGrounded() && !HelperFunctions.IsOrthoCamera(Singletons.GlobalDataContainer().Get<CameraBehaviorData>()))
        {
            CameraMovementWalkStrategy ret = new CameraMovementWalkStrategy(false, SpatialCameraForwardSource.HeadForward);
            ret.Continuous = continuous;
            ret.MovementVelocity = new UnityEngine.Vector3(rightVel, upVel, forwardVel);
            ret.Boost = boost;

            return ret;
        }
        else if (UserSettings.Instance.DesktopMovementState.Value == DesktopMoveState.Fly 
            && !HelperFunctions.IsOrthoCamera(Singletons.GlobalDataContainer().Get<CameraBehaviorData>())) //we need different floaty logic here
        {
            if (continuous)
            {
                var r = new PanByFlattenedViewContinuouslyCameraMovement();
                r.ForwardVelocity = forwardVel;
                r.RightVelocity = rightVel;
                r.UpVelocity = upVel;
                r.Boost = boost;
                
                return r;
            }
            else
            {
                var r = new PanByFlattenedViewCameraMovement();
                r.ForwardChange = forwardVel;
                r.RightChange = rightVel;
                r.UpChange = upVel;
                r.Boost = boost;

                return r;
            }
        }

        if (continuous)
        {
            var r = new PanByViewContinuouslyCameraMovement();
            r.ForwardVelocity = forwardVel;
            r.RightVelocity = rightVel;
            r.UpVelocity = upVel;
            r.Boost = boost;

            return r;
        }
        else
        {
            var r = new PanByViewCameraMovement();
            r.ForwardChange = forwardVel;
            r.RightChange = rightVel;
            r.UpChange = upVel;
            r.Boost = boost;

            return r;
        }

    }

    /// <summary>
    /// Retargets an existing continuous or walk strategy in place; the non-continuous pan
    /// strategies match no case and are left unchanged.
    /// </summary>
    public static void UpdatePanCameraMovementBehavior(
        ACameraMovementStrategy strat, float forwardVel, float rightVel, float upVel = 0f)
    {
        switch (strat)
        {
            case CameraMovementWalkStrategy g:
                g.MovementVelocity = new UnityEngine.Vector3(rightVel, upVel, forwardVel);
                break;
            case PanByFlattenedViewContinuouslyCameraMovement floatF:
                floatF.ForwardVelocity = forwardVel;
                floatF.RightVelocity = rightVel;
                floatF.UpVelocity = upVel;
                break;
            case PanByViewContinuouslyCameraMovement floatC:
                floatC.ForwardVelocity = forwardVel;
                floatC.RightVelocity = rightVel;
                floatC.UpVelocity = upVel;
                break;
        }
    }

    public static ICameraMovementStrategy GetOrthoCameraPanByViewStrategy(Vector2 change, CameraData current)
    {
        var cam = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera;
        // The screen-space delta is converted to viewport fractions and then scaled by the visible
        // world size: a height of 2 × OrthoHeight and a width of that times the aspect ratio. The
        // result is negated, so the camera moves opposite to the drag. For example, with a
        // full-screen camera, a 108-pixel upward drag on a 1080-pixel screen at OrthoHeight 5
        // gives an UpChange of -1.
        var change1 = (cam.ScreenToViewportPoint(new Vector3(change.x, change.y, 0)));

        return new PanByViewCameraMovementNoTimestep()
        {
            RightChange = -change1.x * (cam.aspect)
                    * (current.OrthoHeight * 2),
            UpChange = -change1.y * (current.OrthoHeight * 2),
        };
    }

    public static ICameraMovementStrategy GetOrthoCameraPanByViewStrategy(IButtonStateData axis, CameraData current)
    {
        UnityEngine.Vector2 change = UnityEngine.Vector2.zero;

        // Axis input is scaled by 10, a single touch uses its delta, and a two-touch gesture uses
        // only the first touch's delta; any other input leaves the change at zero.
        switch (axis)
        {
            case AxisStateData a:
                change = a.Change * 10f;
                break;
            case TouchStateData t:
                change = t.Delta;
                break;
            case TwoTouchStateData tw:
                change = tw.DeltaPosA;
                break;
        }

        return GetOrthoCameraPanByViewStrategy(change, current);
    }
}
