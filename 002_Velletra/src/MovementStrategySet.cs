/*
 * Builds and runs the chain of movement strategies for a grabbed object.
 * MovementStrategyPicker.SetStrategies assembles a MovementStrategySet from the grab type, VR or
 * desktop input, snap-to-controller markers, grid snapping and root-object rules.
 * MovementStrategySet runs its strategies in list order on each pointing update; each strategy
 * sees the edit and focus points already advanced by the earlier ones. All of their manipulations
 * are merged into one result for the movers. SetupInitialData must be called before the first
 * update, and Shutdown releases the visualizers.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;

public static class MovementStrategyPicker
{
    // UP_PLANE_SELECTION_BIAS
    // A number higher than 1 shifts the angle where the planar movement shifts from XZ to ZY towards up 
    public const float UP_PLANE_SELECTION_BIAS = 2;
    
    /// <summary>
    /// The order of additions is the execution order: base movement first, then scroll, then any
    /// snap-to-controller replacement, then grid snapping, and finally object snapping or snapback.
    /// </summary>
    public static MovementStrategySet SetStrategies(GrabbableData.MovementTypeEnum moveType, GameObject objToMove,
        PointingState ps, bool inVr, IContextAccessor context)
    {
        var foundId = Singletons.SessionObjectTracker().FindIdWithGameObject(objToMove);
        // True only when the object has a tracked id and that id is a root id.
        var isDesktopRootObject = !(foundId is null) && HelperFunctions.IsRootId(foundId);

        var strats = new MovementStrategySet();
        
        // Whether an accessor or tagged components exist decides the third drag-along flag and
        // SnapAngles below.
        var accessor = objToMove.GetComponentInChildren<HoloComponentAccessor>() ??
                       objToMove.GetComponentInAllParents<HoloComponentAccessor>();

        var components = accessor?.TaggedComponents;

        // Desktop moves use the spectator camera; VR moves use the input camera.
        var camera = inVr ? ps.InputCamera.transform : Singletons.DeviceInitManager().Device.Spectator.CurrentCamera.transform;

        if (moveType == GrabbableData.MovementTypeEnum.BodyFollow)
        {
            var dragAlongStrat = new MoveDragAlongObjects(objToMove, true, accessor == null);
            strats.MovementStrategies.Add(dragAlongStrat);

            if (inVr)
            {
                var dragVisual = new ArcDragMovementVisuals(context, objToMove.transform);
                dragVisual.SetMovementStrat(dragAlongStrat);
                strats.StratVisualizers.Add(dragVisual);
            }

            if (!inVr)
            {
                strats.MovementStrategies.Add(new ScrollPushForwardBack());
            }
        }
        if (moveType == GrabbableData.MovementTypeEnum.ControllerPull)
        {
            if (inVr)
            {
                // In VR, objects that are not roots, and roots hit closer than 3 units, follow the
                // controller; a root hit at 5 units is dragged along other objects with an arc
                // visual instead.
                if (!isDesktopRootObject || ps.HitDistance < 3)
                {
                    strats.MovementStrategies.Add(new MoveWithController { SnapAngles = components == null });
                }
                else
                {
                    var dragAlongStrat = new MoveDragAlongObjects(objToMove, true, accessor == null);
                    strats.MovementStrategies.Add(dragAlongStrat);

                    var dragVisual = new ArcDragMovementVisuals(context, objToMove.transform);
                    dragVisual.SetMovementStrat(dragAlongStrat);
                    strats.StratVisualizers.Add(dragVisual);
                }
            }
            else
            {
                strats.MovementStrategies.Add(GetParallelMovementStrat(ps, objToMove.transform, camera));
            }

            if (!inVr)
            {
                strats.MovementStrategies.Add(new ScrollPushForwardBack());
            }
        }

        // Snap-to-controller objects lose every ray-based strategy and all visuals, and the root
        // is forced to move; on desktop the movement plane comes from the root object's transform.
        if (components?.GetFirstByKey("SnapMovementToVrController") != null ||
            objToMove.GetComponentInAllParents<SnapToControllerBehavior>() != null ||
            objToMove.GetComponentInChildren<SnapToControllerBehavior>(true) != null)
        {
            strats.MovementStrategies.RemoveAll(s => s is IRayMovementStrategy);

            if (inVr)
            {
                strats.MovementStrategies.Add(new MoveSnappedToController());
            }
            else
            {
                strats.MovementStrategies.Add(GetParallelMovementStrat(ps, objToMove.GetComponentInAllParents<RootObjectIdentifier>().transform, camera));
            }

            strats.ForceMoveRoot = true;
            strats.StratVisualizers.Clear();
        }

        // One setting drives both the plane and the line grid snap.
        var upPlaneSnapping = UserSettings.Instance.DefaultSnapToGrid;

        if (strats.MovementStrategies.Any(s => s is MoveOnPlane))
        {
            // The grid snap uses the plane of the first MoveOnPlane and runs after it because it
            // is added later.
            var gridSnap = new SnapPosToGrid((strats.MovementStrategies.First(s => s is MoveOnPlane) as MoveOnPlane).MovePlane,
                objToMove.GetComponent<ObjectCenterPointHandler>(),
                upPlaneSnapping);

            strats.MovementStrategies.Add(gridSnap);

            var planeVis = new PlaneSnappedMovementVisuals(Singletons.WellKnownAssets().SnapPlane);
            planeVis.SetMovementStrat(gridSnap);

            strats.StratVisualizers.Add(planeVis);
        }

        if (strats.MovementStrategies.Any(s => s is MoveOnVector))
        {
            // The line grid snap follows the ray of the first MoveOnVector.
            var gridSnap = new SnapToLineGrid((strats.MovementStrategies.First(s => s is MoveOnVector) as MoveOnVector).WorldMoveRay,
                upPlaneSnapping);

            strats.MovementStrategies.Add(gridSnap);

            var planeVis = new PlaneSnappedMovementVisuals(Singletons.WellKnownAssets().SnapLine);
            planeVis.SetMovementStrat(gridSnap);

            strats.StratVisualizers.Add(planeVis);
        }

        var objectId = Singletons.SessionObjectTracker().FindIdWithGameObject(objToMove);
        var newProp = objectId is null ? null : HelperFunctions.ToRootId(objectId);
        
        // Root objects without the snapping-disabled metadata flag snap to other objects; every
        // other object gets snapback, which only takes effect when a PartDataContainer is present.
        if(isDesktopRootObject && !HoloMetadataHelperFunctions.MetadataFlagExists(newProp, HoloMetadataHelperFunctions.SnappingDisabled))
        {
            var snapping = new SnapToOtherObjects(Singletons.SessionObjectTracker().FindIdWithGameObject(objToMove));
            strats.MovementStrategies.Add(snapping);
            
            var snapVisual = new RootSnapBehaviorVisuals();
            snapVisual.SetMovementStrat(snapping);

            strats.StratVisualizers.Add(snapVisual);
        }
        else
        {
            strats.AddSnapback(objToMove);
        }
        
        return strats;
    }

    /// <summary>
    /// Chooses the plane whose normal best matches the controller-to-hit direction, with the
    /// object's up score doubled. Example: dot products of 0.6 with forward, 0.4 with up (0.8 after
    /// the bias) and 0.2 with right fail both strict checks and reach the else branch; against a
    /// world-up score of 0.5, the object-up plane wins. Ties also fall through to that branch. The
    /// plane passes through the hit position.
    /// </summary>
    public static MoveOnPlane GetParallelMovementStrat(PointingState ps, Transform objectToMove, Transform camera)
    {
        var objectPosition = ps.HitPos;

        var worldUp = new Vector3(0, 1, 0);
        var objUp = objectToMove.up;
        var objForward = objectToMove.forward;
        var objRight = objectToMove.right;

        var controllerDirection = ps.ControllerPosition.FromTo(objectPosition).normalized;

        var worldUpSimilarity = Mathf.Abs(Vector3.Dot(controllerDirection, worldUp));
        var objFwdSimilarity = Mathf.Abs(Vector3.Dot(controllerDirection, objForward));
        var objUpSimilarity = Mathf.Abs(Vector3.Dot(controllerDirection, objUp)) * UP_PLANE_SELECTION_BIAS;
        var objRightSimilarity = Mathf.Abs(Vector3.Dot(controllerDirection, objRight));

        var selectedPlane = new Plane(objectToMove.up, objectPosition); //set dynamically

        //kind of arbitrary, but try to bump up the obj axes against the world up,
        //so the world up doesn't get chosen as often
        if (objFwdSimilarity > objUpSimilarity && objFwdSimilarity > objRightSimilarity)
        {
            selectedPlane = new Plane(objectToMove.forward, objectPosition);
        }
        else if (objRightSimilarity > objFwdSimilarity && objRightSimilarity > objUpSimilarity)
        {
            selectedPlane = new Plane(objectToMove.right, objectPosition);
        }
        else
        {
            if (objUpSimilarity > worldUpSimilarity)
            {
                selectedPlane = new Plane(objectToMove.up, objectPosition);
            }
            else
            {
                selectedPlane = new Plane(worldUp, objectPosition);
            }
        }

        return new MoveOnPlane(selectedPlane);
    }
    
    /// <summary>
    /// The stored snapback position and rotation are local, so they are given together with the
    /// object's current parent.
    /// </summary>
    private static void AddSnapback(this MovementStrategySet strats, GameObject objToMove)
    {
        if (objToMove.GetComponent<PartDataContainer>() == null)
        {
            return;
        }

        var pdc = objToMove.GetComponent<PartDataContainer>();
        var localPosition = pdc.Get<OriginalPositionData>().LocalSnapbackPos;
        var localRotation = pdc.Get<OriginalPositionData>().LocalSnapbackRot;

        strats.MovementStrategies.Add(new SnapbackToStart(localPosition, localRotation, objToMove.transform.parent));
    }
}

public class MovementStrategyInputState
{
    public bool CtrlDown;
    public bool ShiftDown;
    public bool TouchpadDown;
}

public class MovementStrategySet
{
    /// <summary>
    /// List order is execution order in CalculateManipulationsFromInput.
    /// </summary>
    public List<IMovementStrategy> MovementStrategies = new List<IMovementStrategy>();
    public List<IMovementStrategyVisuals> StratVisualizers = new List<IMovementStrategyVisuals>();
    /// <summary>
    /// Set only in the snap-to-controller branch of SetStrategies.
    /// </summary>
    public bool ForceMoveRoot;

    /// <summary>
    /// These three fields carry state from one update to the next; SetupInitialData seeds them.
    /// </summary>
    private TransformData lastManipulationEditData;
    private TransformData lastFocusPoint;
    private PointingState previousPointingState;

    //hackish... always called by user explicitly...
    public void SetupInitialData(TransformData manipulatedPoint, TransformData focusPoint, PointingState ps)
    {
        lastManipulationEditData = manipulatedPoint;
        lastFocusPoint = focusPoint;
        previousPointingState = ps;

        foreach (var vis in StratVisualizers) { vis.Setup(manipulatedPoint); }
    }

    //returns manipulation data to send out onto the network
    public TransformManipulation CalculateManipulationsFromInput(PointingState pointing, AxisStateData axisData, MovementStrategyInputState inputState)
    {
        // The first call after setup with a null state only records the pointing and returns no
        // manipulation.
        if (previousPointingState == null)
        {
            previousPointingState = pointing;
            return null;
        }

        if (MovementStrategies != null)
        {
            TransformManipulation manipOutput = new TransformManipulation();

            foreach (var strat in MovementStrategies)
            {
                TransformManipulation manipData = new TransformManipulation();
                strat?.HandleMovement(manipData, lastManipulationEditData, lastFocusPoint, previousPointingState, pointing, axisData, inputState);
                
                //compute local data
                manipData.ApplyTo(lastManipulationEditData.Clone(), out var newEditData, out var _);
                lastManipulationEditData = newEditData;
                manipData.ApplyTo(lastFocusPoint.Clone(), out var newFocusData, out var _);
                lastFocusPoint = newFocusData;
                
                //combine results for network
                manipOutput.manips.AddRange(manipData.manips);
                manipOutput.afterManips.AddRange(manipData.afterManips);
            }

            previousPointingState = pointing;

            return manipOutput;
        }

        previousPointingState = pointing;
        return null;
    }
    
    public void Shutdown()
    {
        foreach (var vis in StratVisualizers)
        {
            vis.Shutdown();
        }
    }
}
