/*
 * Runs an interactive placement mode for one splatted object. On setup it builds a batch of live
 * journal operations that create the object and set its name, importance and transform, plus a
 * frame-visibility op when the frame is hidden, then reposts them as transient updates while the
 * pointer moves and while the splat reports changes. Pointer input passes through a set of
 * movement strategies, and the resulting pose, lifted by the height offset and sized by the scale
 * from CalculateConstraints, is written into the transform op. ExecuteModeAsync runs the splat
 * work alongside the mode. The object is committed either by ReceiveInteractionEnd, if the splat
 * has finished, or by ExecuteModeAsync once the splat finishes after the mode has been left; a
 * null liveCreateOp marks the object as committed or abandoned, and every handler then stops.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using static Velletra.UI.Content.AssetsAccessor;
using UnityEngine;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;
using VectorProp = Velletra.Comm.Prop.VectorProp;

public class SplatObjectMode : AMode
{
	/// <summary>
	/// Reused on every placement; only its Ctrl and Shift flags are refreshed from each pointing
	/// state.
	/// </summary>
	private MovementStrategyInputState inputState = new MovementStrategyInputState();

	private MovementStrategySet strategySet;

	private OpCreateObjectLive createOp;

	private OpPropertyUpdateLive nameOp;

	private OpPropertyUpdateLive importanceOp;

	private OpPropertyUpdateLive transformOp;

	private OpPropertyUpdateLive frameVisOp;

	private LiveOpHandler<OpCreateObjectLive> liveCreateOp;

	private LiveOpHandler<OpPropertyUpdateLive> liveNameOp;

	private LiveOpHandler<OpPropertyUpdateLive> liveImportanceOp;

	private LiveOpHandler<OpPropertyUpdateLive> liveTransformOp;

	private LiveOpHandler<OpPropertyUpdateLive> liveFrameVisOp;

	private ISplatterVisualizer visualizer;

	/// <summary>
	/// Latest pointer state, kept so a change to bounds, scale-to-fit or place-on-floor can
	/// re-place the object without new input.
	/// </summary>
	private PointingState lastMousePlacementState;

	/// <summary>
	/// Pose the strategies edit from. Each placement feeds it back in as the next starting point,
	/// while lastAssignPlacementPos is what gets written to the transform op.
	/// </summary>
	private TransformData lastEditPlacementPos;

	private TransformData lastAssignPlacementPos;

	private SnapToOtherObjects pointSnapper;

	private ISplattableObject splattable;

	/// <summary>
	/// True from the end of SetupMode until ExecuteModeAsync leaves its try block. While it is
	/// true, ReceiveInteractionEnd leaves committing to the async task.
	/// </summary>
	private bool liveTask;

	private readonly bool vr;

	/// <summary>
	/// Queue of remaining splats. EndModeOrNextSplat removes from this same list and hands it on to
	/// the next mode.
	/// </summary>
	private List<ISplattable> subsequentSplats;

	private int totalSplatCount;

	private bool flipRotationAwayFromUser;

	private bool constrainToCardinalAngles;

	private float splatScale = 1f;

	/// <summary>
	/// Extra upward offset in the transform op, applied only while no snap target is found.
	/// CalculateConstraints overwrites it before first use.
	/// </summary>
	private float heightOffset = 1f;

	public SplatObjectMode(ISplattableObject splattable, PointingState state, bool vr, List<ISplattable> subsequentSplats, int totalSplatCount, bool flipRotationAwayFromUser, bool constrainToCardinalAngles)
	{
		this.splattable = splattable;
		this.vr = vr;
		lastMousePlacementState = state;
		this.subsequentSplats = subsequentSplats;
		this.totalSplatCount = totalSplatCount;
		this.flipRotationAwayFromUser = flipRotationAwayFromUser;
		this.constrainToCardinalAngles = constrainToCardinalAngles;
	}

	public override void SetupMode(IContextAccessor c)
	{
		base.SetupMode(c);
		c.Get<ControllerAudioManager>().TryPlaySingleClip(Sounds.Instance.StringToAudioClip("pop"));
		visualizer = c.Get<ISplatterVisualizer>();
		visualizer.Display(c, splattable.ProcessData, splattable.ObjectProcessData);
		// Every placement gets a fresh object id. All property ops below address children of this
		// objects-container entry.
		string objectId = Singletons.SessionController().conn.CreateNewUniqueObjectId();
		PropertyId propObjectsContainerEntry = JournalInterop.PropertyDefs.ObjectsContainer.Push(objectId);
		// Object type starts as an indefinite progress placeholder. ExecuteModeAsync replaces it
		// with the type returned by DoSplatAsync.
		createOp = new OpCreateObjectLive(null, propObjectsContainerEntry, Singletons.NotifyController().Notify.LocalUserId.Value, new ContentTypeProgress(new ProgressObject
		{
			Mode = ProgressObject.ProgressMode.Indefinite,
			Progress = 0f
		}));
		nameOp = JournalInterop.PropertyOperationHelpers.BuildStringPropertyOp(propObjectsContainerEntry.Push("name"), new StringPropertyValue
		{
			Constant = (splattable.ProcessData.Name.Value ?? "")
		}, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);
		importanceOp = JournalInterop.PropertyOperationHelpers.BuildScalarPropertyOp(propObjectsContainerEntry.Push("importance"), new ScalarPropertyValue
		{
			Constant = 0f
		}, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);
		// Only scale is filled in here; PlaceOnPointingState replaces the whole SRT before
		// anything is posted from the handlers.
		transformOp = JournalInterop.PropertyOperationHelpers.BuildTransformPropertyOp(propObjectsContainerEntry.Push("transform"), new TransformSet
		{
			Srt = new TransformSetSRT
			{
				Scale = VectorProp.VectorGeneratorBuilder.VectorOrUniformValue(Velletra.Base.Math.Float4.Ones)
			}
		}, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);
		List<OpLive> ops = new List<OpLive> { createOp, nameOp, importanceOp, transformOp };
		// The frame op exists only if HideFrame was set at setup. Every later use of frameVisOp or
		// liveFrameVisOp is null-guarded for that reason.
		if (splattable.ObjectProcessData.HideFrame.Value)
		{
			PropertyId propertyId = propObjectsContainerEntry.Push("frame");
			frameVisOp = JournalInterop.PropertyOperationHelpers.BuildBoolPropertyOp(propertyId.Push("vis"), new BooleanPropertyValue
			{
				Constant = false
			});
			ops.Add(frameVisOp);
		}
		OpLive.BatchOps(ops.ToArray());
		liveCreateOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(createOp);
		liveNameOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(nameOp);
		liveImportanceOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(importanceOp);
		liveTransformOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(transformOp);
		if (frameVisOp != null)
		{
			liveFrameVisOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(frameVisOp);
		}
		// Lets the mode notice when the create op completes or fails on its own.
		liveCreateOp.State.ChangedEvent += new SettingChangeEvent<LiveOpHandler.OperationState>(CreateStateChanged);
		MoveDragAlongObjects dragStrategy = new MoveDragAlongObjects(Singletons.SessionObjectTracker().FindGameObjectWithId(propObjectsContainerEntry), keepAtFixedHeight: false, constrainToCardinalAngles);
		SnapPosToGrid gridSnapper = new SnapPosToGrid(c, null, UserSettings.Instance.DefaultSnapToGrid);
		pointSnapper = new SnapToOtherObjects(propObjectsContainerEntry);
		FlipAzimuthMovementStrategy flipStrategy = new FlipAzimuthMovementStrategy();
		bool flipRotationAwayFromUser = this.flipRotationAwayFromUser;
		RootSnapBehaviorVisuals rootSnapBehaviorVisuals = new RootSnapBehaviorVisuals();
		rootSnapBehaviorVisuals.SetMovementStrat(pointSnapper);
		// When flipping is off, a null entry stands in for the flip strategy.
		strategySet = new MovementStrategySet
		{
			MovementStrategies = 
			{
				dragStrategy, pointSnapper, gridSnapper, flipRotationAwayFromUser ? flipStrategy : null
			},
			StratVisualizers = new List<IMovementStrategyVisuals> { rootSnapBehaviorVisuals }
		};
		if (c.IsVr())
		{
			ArcDragMovementVisuals arcDragMovementVisuals = new ArcDragMovementVisuals(c);
			arcDragMovementVisuals.SetMovementStrat(dragStrategy);
			strategySet.StratVisualizers.Add(arcDragMovementVisuals);
		}
		// Constraints must be known before the initial pose so the first scale and height offset
		// are correct.
		CalculateConstraints();
		Vector3 rot = SessionActions.ConstrainRot(lastMousePlacementState.InputCamera.transform.eulerAngles);
		lastEditPlacementPos = new TransformData(lastMousePlacementState.HitPos, rot, new Vector3(splatScale, splatScale, splatScale));
		strategySet.SetupInitialData(lastEditPlacementPos, lastEditPlacementPos, lastMousePlacementState);
		PlaceOnPointingState(lastMousePlacementState);
		Singletons.GlobalDataContainer().Get<GridBehaviorData>().CurrentlySplatting.Value = true;
		liveTask = true;
		// Not awaited, so SetupMode returns while the splat work continues in the background.
		ExecuteModeAsync(c);
	}

	private void CreateStateChanged(LiveOpHandler.OperationState newvalue, LiveOpHandler.OperationState oldvalue)
	{
		// Completed and Failed are final states. Dropping liveCreateOp here stops all later
		// posting and committing.
		if (newvalue == LiveOpHandler.OperationState.Completed || newvalue == LiveOpHandler.OperationState.Failed)
		{
			liveCreateOp.State.ChangedEvent -= new SettingChangeEvent<LiveOpHandler.OperationState>(CreateStateChanged);
			liveCreateOp = null;
			// This cancels the splattable only on completion or failure.
			splattable.Cancel();
		}
	}

	private void Cancel()
	{
		// liveCreateOp may already be null after completion, failure or commit, so only it and the
		// frame op are null-checked.
		liveCreateOp?.Cancel();
		liveImportanceOp.Cancel();
		liveNameOp.Cancel();
		liveTransformOp.Cancel();
		liveFrameVisOp?.Cancel();
	}

	private void PostAsTransient()
	{
		// Dereferences liveCreateOp directly; every caller first checks that it is non-null.
		liveCreateOp.PostAsTransient();
		liveImportanceOp.PostAsTransient();
		liveNameOp.PostAsTransient();
		liveTransformOp.PostAsTransient();
		liveFrameVisOp?.PostAsTransient();
	}

	private void PostAndComplete()
	{
		liveCreateOp.PostAndComplete();
		liveImportanceOp.PostAndComplete();
		liveNameOp.PostAndComplete();
		liveTransformOp.PostAndComplete();
		liveFrameVisOp?.PostAndComplete();
		// Nulling the handler marks the object as committed, so pointing and change handlers stop
		// reposting.
		liveCreateOp = null;
	}

	private async Task ExecuteModeAsync(IContextAccessor c)
	{
		try
		{
			// Subscribed only while the splat runs; the finally block removes all six handlers
			// whatever the outcome.
			splattable.ProcessData.Name.ChangedEvent += new SettingChangeEvent<string>(NameOnChangedEvent);
			splattable.ProcessData.Progress.ChangedEvent += new SettingChangeEvent<ProgressObject>(ProgressOnChangedEvent);
			splattable.ObjectProcessData.EstimatedBounds.ChangedEvent += new SettingChangeEvent<AxisAlignedBoundingBox>(EstimatedBoundsOnChangedEvent);
			splattable.ObjectProcessData.EnablePlaceOnFloor.ChangedEvent += new SettingChangeEvent<bool>(EnableHeightOffsetOnChangedEvent);
			splattable.ObjectProcessData.EnableScaleToFit.ChangedEvent += new SettingChangeEvent<bool>(EnableScaleToFitOnChangedEvent);
			splattable.ObjectProcessData.HideFrame.ChangedEvent += new SettingChangeEvent<bool>(HideFrameOnChangedEvent);
			ContentTypeLive objectType = await splattable.DoSplatAsync();
			// A null here means the object was already committed, completed or failed during the
			// splat, so the result is dropped.
			if (liveCreateOp != null)
			{
				liveCreateOp.OpData.ObjectType = objectType;
				// The mode was left before the splat finished: ReceiveInteractionEnd skipped the
				// commit because liveTask was true, so the commit happens here.
				if (c.Get<ModeController>().CurrentMode != this)
				{
					PostAndComplete();
					strategySet?.Shutdown();
					strategySet = null;
				}
				else
				{
					// Still placing: post the real object type and wait for the interaction to end
					// before committing.
					PostAsTransient();
				}
			}
		}
		catch (Exception ex)
		{
			Cancel();
			// Cancellation is expected and is not logged; any other failure is reported. Either
			// way the live ops are cancelled.
			if (!(ex is OperationCanceledException))
			{
				DebugOutput.Error($"Failure while initializing new object:\n{ex}");
			}
			strategySet?.Shutdown();
			strategySet = null;
			// Only ends the mode if it is still active; otherwise another mode has already taken
			// over.
			if (c.Get<ModeController>().CurrentMode == this)
			{
				EndModeOrNextSplat(c, shiftDown: false);
			}
		}
		finally
		{
			splattable.ProcessData.Name.ChangedEvent -= new SettingChangeEvent<string>(NameOnChangedEvent);
			splattable.ProcessData.Progress.ChangedEvent -= new SettingChangeEvent<ProgressObject>(ProgressOnChangedEvent);
			splattable.ObjectProcessData.EstimatedBounds.ChangedEvent -= new SettingChangeEvent<AxisAlignedBoundingBox>(EstimatedBoundsOnChangedEvent);
			splattable.ObjectProcessData.EnablePlaceOnFloor.ChangedEvent -= new SettingChangeEvent<bool>(EnableHeightOffsetOnChangedEvent);
			splattable.ObjectProcessData.EnableScaleToFit.ChangedEvent -= new SettingChangeEvent<bool>(EnableScaleToFitOnChangedEvent);
			splattable.ObjectProcessData.HideFrame.ChangedEvent -= new SettingChangeEvent<bool>(HideFrameOnChangedEvent);
		}
		liveTask = false;
	}

	private void ProgressOnChangedEvent(ProgressObject newvalue, ProgressObject oldvalue)
	{
		// Progress is written only while the object type is still a progress placeholder.
		if (liveCreateOp != null && liveCreateOp.OpData.ObjectType is ContentTypeProgress contentTypeProgress)
		{
			contentTypeProgress.Progress = newvalue;
			PostAsTransient();
		}
	}

	private void NameOnChangedEvent(string newvalue, string oldvalue)
	{
		if (liveCreateOp != null)
		{
			((StringPropertyAssignmentLive)nameOp.Assignment).GeneratorPb.Constant = (newvalue ?? "");
			PostAsTransient();
		}
	}

	private void EstimatedBoundsOnChangedEvent(AxisAlignedBoundingBox newvalue, AxisAlignedBoundingBox oldvalue)
	{
		if (liveCreateOp != null)
		{
			// Bounds change scale and floor offset, so the object is re-placed at the last pointer
			// position at once.
			CalculateConstraints();
			PlaceOnPointingState(lastMousePlacementState);
			PostAsTransient();
		}
	}

	private void EnableScaleToFitOnChangedEvent(bool newvalue, bool oldvalue)
	{
		if (liveCreateOp != null)
		{
			CalculateConstraints();
			PlaceOnPointingState(lastMousePlacementState);
			PostAsTransient();
		}
	}

	private void EnableHeightOffsetOnChangedEvent(bool newvalue, bool oldvalue)
	{
		if (liveCreateOp != null)
		{
			CalculateConstraints();
			PlaceOnPointingState(lastMousePlacementState);
			PostAsTransient();
		}
	}

	private void HideFrameOnChangedEvent(bool newvalue, bool oldvalue)
	{
		// Acts only if the frame op was built in SetupMode. It keeps the frame hidden by rewriting
		// false and reposting.
		if (liveFrameVisOp != null)
		{
			((BooleanPropertyAssignmentLive)frameVisOp.Assignment).GeneratorPb.Constant = false;
			PostAsTransient();
		}
	}

	private void CalculateConstraints()
	{
		try
		{
			// The user-set HeightOffset is added on top of the computed floor offset.
			CalculateConstraints(splattable.ObjectProcessData.EstimatedBounds.Value, splattable.ObjectProcessData.EnableScaleToFit.Value, splattable.ObjectProcessData.EnablePlaceOnFloor.Value, out splatScale, out heightOffset);
			heightOffset += splattable.ObjectProcessData.HeightOffset.Value;
		}
		catch
		{
			// Any failure reading the process data falls back to unit scale and no offset.
			splatScale = 1f;
			heightOffset = 0f;
		}
	}

	public static void CalculateConstraints(INotifyDataObject ndo, out float splatScale, out float heightOffset)
	{
		splatScale = 1f;
		heightOffset = 0f;
		// Holo categories break out to read their metadata. Mesh, avatar and point cloud return
		// scale 1 and offset 1, and web pages and unknown categories return 1 and 0.
		switch (ndo.Category.Value)
		{
		case ObjectCategoryEnum.OBJECT_CATEGORY_HOLO:
		case ObjectCategoryEnum.OBJECT_CATEGORY_HOLO_IMPORTED_PHYSICAL_FILE:
			break;
		case ObjectCategoryEnum.OBJECT_CATEGORY_MESH:
		case ObjectCategoryEnum.OBJECT_CATEGORY_AVATAR:
		case ObjectCategoryEnum.OBJECT_CATEGORY_POINT_CLOUD:
			heightOffset = 1f;
			return;
		case ObjectCategoryEnum.OBJECT_CATEGORY_WEBPAGE:
			return;
		default:
			return;
		}
		// A holo with no metadata keeps the defaults of scale 1 and offset 0.
		if (ndo.HoloMetadata.Value != null)
		{
			CalculateConstraints(ndo.HoloMetadata.Value, out splatScale, out heightOffset);
		}
	}

	public static void CalculateConstraints(NotifyHoloMetadata hm, out float splatScale, out float heightOffset)
	{
		if (hm == null)
		{
			splatScale = 1f;
			heightOffset = 0f;
			return;
		}
		// Scaling is on unless the ScaleDisabled flag is present, and floor placement is on unless
		// ImportOffsetDisabled is present.
		CalculateConstraints(hm.Bounds, !HoloMetadataHelperFunctions.MetadataFlagExists(hm.Metadata, HoloMetadataHelperFunctions.ScaleDisabled), !HoloMetadataHelperFunctions.MetadataFlagExists(hm.Metadata, HoloMetadataHelperFunctions.ImportOffsetDisabled), out splatScale, out heightOffset);
		if (hm.Metadata.ContainsKey(HoloMetadataHelperFunctions.ImportHeightOffsetValue))
		{
			// An extra imported offset is added when it parses; an unparseable value adds 0.
			heightOffset += Parse.ParseSingle(hm.Metadata[HoloMetadataHelperFunctions.ImportHeightOffsetValue]) ?? 0f;
		}
	}

	public static void CalculateConstraints(AxisAlignedBoundingBox bounds, bool scaleToFit, bool placeOnFloor, out float splatScale, out float heightOffset)
	{
		// Null or inverted bounds give no usable size, so the result is scale 1 and offset 0.
		if (bounds == null || bounds.IsInverted())
		{
			splatScale = 1f;
			heightOffset = 0f;
			return;
		}
		if (scaleToFit)
		{
			float centerToCornerDistance = bounds.GetCenterToCornerDistance();
			// Size is twice the value GetCenterToCornerDistance returns. For example, a distance
			// of 15 gives size 30, which falls in the over-20 band and gives scale 0.01.
			float size = centerToCornerDistance * 2f;
			// Bands: under 0.007 gives 100, under 0.07 gives 10, over 200 gives 0.001, over 20
			// gives 0.01, and anything else gives 1. Sizes of exactly 20 get 1 and exactly 200 get
			// 0.01.
			if (size < 0.007f)
			{
				splatScale = 100f;
			}
			else if (size < 0.07f)
			{
				splatScale = 10f;
			}
			else if (size > 200f)
			{
				splatScale = 0.001f;
			}
			else if (size > 20f)
			{
				splatScale = 0.01f;
			}
			else
			{
				splatScale = 1f;
			}
		}
		else
		{
			splatScale = 1f;
		}
		// Lifts the object by its scaled distance below its origin. With min.Y = -5 and scale
		// 0.01, the offset is 0.05.
		heightOffset = (placeOnFloor ? ((0f - bounds.min.Y) * splatScale) : 0f);
	}

	public override void ReceivePointing(IContextAccessor c, PointingState state)
	{
		// Once the object is committed or abandoned, pointer input no longer moves it.
		if (liveCreateOp == null)
		{
			return;
		}
		lastMousePlacementState = state;
		PlaceOnPointingState(state);
		TransformSetSRT srt = ((TransformPropertyAssignmentLive)transformOp.Assignment).SetGeneratorPb.Srt;
		// Reads back the SRT just built, so the preview matches what is posted; scale is read from
		// Uniform because that is the only scale field PlaceOnPointingState sets.
		visualizer?.UpdatePosition(PbToVec3(srt.TransformPos.Constant), PbToVec3(srt.RotationEuler.Constant), PbToVec3(srt.Scale.Uniform.Constant));
		PostAsTransient();
	}

	private Vector3 PbToVec3(Velletra.Comm.Comm.LiveTypes.Float4Pb f4)
	{
		return new Vector3(f4.X, f4.Y, f4.Z);
	}

	private Vector3 PbToVec3(float v)
	{
		return new Vector3(v, v, v);
	}

	private void PlaceOnPointingState(PointingState state)
	{
		if (liveCreateOp != null)
		{
			inputState.CtrlDown = state.CtrlDown;
			inputState.ShiftDown = state.ShiftDown;
			// Strategies see only pointer data; the axis input is zero. ApplyTo works on a clone
			// and returns the next edit pose and the pose to assign.
			strategySet.CalculateManipulationsFromInput(state, new AxisStateData(Vector2.zero, Vector2.zero), inputState).ApplyTo(lastEditPlacementPos.Clone(), out lastEditPlacementPos, out lastAssignPlacementPos);
			Float3 offset = Float3.Origin;
			// The height offset applies only without a snap target, so a snapped position is used
			// as returned.
			if (pointSnapper.CurrentSnapObject == null)
			{
				offset.Y = heightOffset;
			}
			((TransformPropertyAssignmentLive)transformOp.Assignment).SetGeneratorPb.Srt = new TransformSetSRT
			{
				TransformPos = new VectorPropertyValue
				{
					Constant = (TypeConverters.ToFloat3(lastAssignPlacementPos.Pos) + offset).ToFloat4(0f).ToPb()
				},
				RotationEuler = new VectorPropertyValue
				{
					Constant = TypeConverters.ToFloat3(lastAssignPlacementPos.Rot).ToFloat4(0f).ToPb()
				},
				Scale = new VectorPropertyValue
				{
					Uniform = new ScalarPropertyValue
					{
						Constant = splatScale
					}
				}
			};
		}
	}

	public override void ShutdownMode(IContextAccessor c)
	{
		// Clears the splatting flag set in SetupMode. The live ops are left alone, so an
		// unfinished splat can still be committed by ExecuteModeAsync.
		Singletons.GlobalDataContainer().Get<GridBehaviorData>().CurrentlySplatting.Value = false;
		visualizer?.Shutdown();
		visualizer = null;
	}

	/// <summary>
	/// True only when the ray hit an object carrying SolidSurface; a null anywhere in the chain
	/// gives false.
	/// </summary>
	public static bool SplatAllowed(SessionRayIntersection intersection) => intersection?.raycastResult?.ObjectRaycastedTo?.HasComponent<SolidSurface>() == true;

	public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state) => button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);

	public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
	{
		// Commits here only if the splat has finished and nothing has committed or abandoned the
		// object yet.
		if (!liveTask && liveCreateOp != null)
		{
			PostAndComplete();
			liveCreateOp = null;
			strategySet?.Shutdown();
			strategySet = null;
		}
		// Shift is read only from click state data; any other state data counts as no Shift.
		EndModeOrNextSplat(c, (button.StateData as ClickStateData)?.ShiftDown ?? false);
	}

	private void EndModeOrNextSplat(IContextAccessor c, bool shiftDown)
	{
		// With Shift held, the same splattable is offered again with the queue unchanged, so
		// another copy can be placed.
		if (shiftDown)
		{
			ISplattableObject splattable = this.splattable;
			c.Get<ModeController>().SetTransientMode(new SplatterMode(splattable, subsequentSplats, totalSplatCount));
		}
		else if (subsequentSplats.Count == 0)
		{
			c.Get<ModeController>().ReturnToExplicitMode();
		}
		else
		{
			// Takes the first queued splat and passes the shortened list on; totalSplatCount is
			// passed through unchanged.
			ISplattable nextSplat = subsequentSplats[0];
			subsequentSplats.RemoveAt(0);
			c.Get<ModeController>().SetTransientMode(new SplatterMode(nextSplat, subsequentSplats, totalSplatCount));
		}
	}
}
