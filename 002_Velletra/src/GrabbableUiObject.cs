/*
 * Handles pointer input so that a UI object can be picked up and moved. Initialize resolves the
 * target object and builds a live permission flag from the "space:grab" and
 * "space:properties:transform" policies. The Receive…Allowed gates check that flag, the pickup
 * locks and the mode or button, and ReceiveInteractionBegin builds a movement strategy set and
 * hands it to the ModeController as a transient MovementMode. The strategy set comes from
 * MovementStrategyPicker, but the VR menu flag and a BoardUiBuilder child can change or replace
 * it.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;
using Velletra.SystemProxy;
using HelperFunctions = Velletra.EngineConnector.HelperFunctions;

public class GrabbableUiObject: MonoBehaviour, IUiInputReceiver, ILiveJournalInitializable
{
	public bool DependentOnInteractionPermissions => true;

	public int PriorityLevel => 1;

	public CursorData OverridingCursor => WellKnownCursors.Instance.CursorParallelMovePlaneForward;
	public GameObject ObjToMove = null;
	public GrabbableData.MovementTypeEnum MoveType = GrabbableData.MovementTypeEnum.Plane;

	public bool OnlyInteractInMoveModes = false;
	public bool OverrideForVrMenuMovement = false;
	public bool ForceMoveRoot = false;

	private IReadonlySetting<bool> canManipulate = null;
	private PropertyId idToMove;
	/// <summary>
	/// Builds a plane-locked movement set. The plane passes through the root object's position, and
	/// the root's forward vector is its normal. Scroll moves the object forward and back, and it
	/// snaps to other objects and to a grid on the same plane. Each snapping strategy is paired
	/// with a visualizer.
	/// </summary>
	public MovementStrategySet DetermineMoveStratSet(bool isVR)
	{
		MovementStrategySet toReturn = new MovementStrategySet();

		Transform t = HelperFunctions.GetComponentInAllParents<RootObjectIdentifier>(gameObject).transform;

		Plane plane = new Plane(t.forward, t.position);

		toReturn.MovementStrategies.Add(new MoveOnPlane(plane));
		toReturn.MovementStrategies.Add(new ScrollPushForwardBack());

		SnapToOtherObjects snapTo = new SnapToOtherObjects(idToMove);
		SnapPosToGrid posGrid = new SnapPosToGrid(plane, t.GetComponent<ObjectCenterPointHandler>(), UserSettings.Instance.DefaultSnapToGrid);

		toReturn.MovementStrategies.Add(snapTo);
		toReturn.MovementStrategies.Add(posGrid);

		var snapVis = new RootSnapBehaviorVisuals();
		snapVis.SetMovementStrat(snapTo);

		var gridVis = new PlaneSnappedMovementVisuals(Singletons.WellKnownAssets().SnapPlane);
		gridVis.SetMovementStrat(posGrid);

		toReturn.StratVisualizers.Add(snapVis);
		toReturn.StratVisualizers.Add(gridVis);

		return toReturn;
	}

	public void Initialize(PropertyId id)
	{
		if (ObjToMove == null)
		{
			ObjToMove = Singletons.SessionObjectTracker().FindGameObjectWithId(id);
		}
		// Both policies are evaluated against the property container found for this id.
		var set = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);
		var objPol = RoleAndPermissionHelpers.EvaluateObjectPolicy("space:grab", set);
		var transformPol = RoleAndPermissionHelpers.EvaluateObjectPolicy("space:properties:transform", set);

		// canManipulate is true only while both policies allow the action. It stays null until
		// Initialize runs, and the permission checks below skip a null flag.
		canManipulate = HelperFunctions.AndSetting(objPol.LiveValue, transformPol.LiveValue);
		idToMove = id;
	}

	public bool ReceivePointingAllowed(IContextAccessor context, PointingState state)
	{
		var currentMode = context.Get<ModeController>().CurrentMode;

		// When OnlyInteractInMoveModes is set, pointing is refused outside GizmoMode and
		// SceneInteractionMode.
		if (OnlyInteractInMoveModes && !(currentMode is GizmoMode || currentMode is SceneInteractionMode))
		{
			return false;
		}

		if (canManipulate != null && !canManipulate.Value)
			return false;

		// Pointing is refused while either the target object or its id is locked as picked up.
		return !ObjectPickupLocker.PickedUp(ObjToMove) && !ObjectPickupLocker.PickedUp(idToMove);
	}

	// Currently, we have to hack hovering support into here (patchworking code)
	void UpdateHoverState(bool selected)
	{
		var boardPiece = GetComponentInChildren<BoardUiBuilder>()?.GetComponent<BoardPiece>();
		if (boardPiece?.IsHovered != null)
		{
			boardPiece.IsHovered.Value = selected;
		}
	}

	public void ReceivePointingBegin(IContextAccessor context, PointingState state)
	{
		UpdateHoverState(true);
	}

	public void ReceivePointingEnd(IContextAccessor context, PointingState state)
	{
		UpdateHoverState(false);
	}

	public bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
	{
		if (ObjectPickupLocker.PickedUp(ObjToMove) || ObjectPickupLocker.PickedUp(idToMove))
			return false;

		if (canManipulate != null && !canManipulate.Value)
			return false;

		// Only buttons in the Execute category start an interaction.
		return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
	}

	public void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
	{
		if(MoveType == GrabbableData.MovementTypeEnum.None)
			return;

		var strat = MovementStrategyPicker.SetStrategies(MoveType, ObjToMove, state, c.IsVr(), c);
		// The root object replaces ObjToMove, and that replacement stays in the field for later
		// interactions. If there is no RootObjectIdentifier parent, or ObjToMove is null, the
		// field keeps its value.
		if (ForceMoveRoot || strat.ForceMoveRoot)
			ObjToMove = (ObjToMove is null ? null : HelperFunctions.GetComponentInAllParents<RootObjectIdentifier>(ObjToMove)?.gameObject) ?? ObjToMove;

		if (OverrideForVrMenuMovement)
		{
			// Ray-driven strategies are replaced by controller-following movement with snapped
			// angles and reversed UI. The visualizers are removed as well.
			strat.MovementStrategies.RemoveAll(s => s is IRayMovementStrategy);
			strat.MovementStrategies.Add(new MoveWithController
			{
				SnapAngles = true,
				ReversedUi = true
			});
			strat.StratVisualizers.Clear();
		}

		// This override runs last, so a board object always gets the plane-locked set, and any VR
		// menu changes are discarded.
		if (GetComponentInChildren<BoardUiBuilder>())
		{
			strat = DetermineMoveStratSet(c.IsVr());
		}

		MovementMode md = new MovementMode(new GameObjectSelection(ObjToMove), state.HitPos, state.ControllerOrientation, strat, c.IsVr());

		c.Get<ModeController>().SetTransientMode(md);
	}

	public void ReceivePointing(IContextAccessor c, PointingState state)
	{
	}

	public void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
	{
	}

	public bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
	{
		return false;
	}

	public void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
	{
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public string GetContextName() => "Pick Up";
}
