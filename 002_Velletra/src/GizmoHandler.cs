/*
 * Builds and drives an interactive transform gizmo of axis movers, plane movers, scalers and
 * rotators around whatever the user has selected. Start translates the selection into a focused
 * Transform and a non-uniform-scale permission, then creates each handle as a child of this
 * object. Each handle's visibility comes from combining boolean settings: gizmo open, visibility
 * mode, permission, camera angle and a being-used flag that the handle's strategy visualizer
 * receives. Update refreshes the root rotation and camera vector that those orientation checks
 * read. The focused Transform is what TransformCopierScript follows for position and, in local
 * space, rotation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Logging;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.Base.Settings;
using Assets.Scripts;
using Assets.Scripts.Misc;
using UnityEngine;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

public class GizmoHandler : MonoBehaviour
{
    public GameObject BlankAxisPrefab;
    public GameObject PlaneMoverPrefab;
    public GameObject AxisMoverPrefab;
    public GameObject AxisGlobalMoverPrefab;
    public GameObject AxisScalerPrefab;
    public GameObject FullRotatorPrefab;
    public GameObject HalfRotatorPrefab;
    public GameObject SphereEdgePrefab;
    public GameObject RotationIndicatorPrefab;

    private GameObject MultiSelectTransformFocus;

    private IReadonlySetting<Transform> FocusedTransform;
    private IReadonlySetting<ISelection> Selection;
    
    private IReadonlySetting<bool> canNonUniformScale;
    /// <summary>
    /// Refreshed every frame in Update so settings built on it re-evaluate as the gizmo root turns.
    /// </summary>
    private ISetting<Vector3> gizmoRootEulerAngles = new Setting<Vector3>();
    /// <summary>
    /// Camera-to-gizmo vector, refreshed every frame, that ValidOrientation compares against each
    /// handle's axis.
    /// </summary>
    private ISetting<Vector3> cameraToGizmo = new Setting<Vector3>();

    private GizmoStateData gizmoState;

    private IReadonlySetting<bool> shouldShowLocalSpace;

    private void Start()
    {
        gizmoState = Singletons.GlobalDataContainer().Get<GizmoStateData>();
        MultiSelectTransformFocus = new GameObject("MultiSelectTransformFocus");
        var activeCtx = Singletons.DesktopScenePointerContext();

        if (activeCtx == null)
        {
            FocusedTransform = new Setting<Transform>(MultiSelectTransformFocus.transform);
            canNonUniformScale = new Setting<bool>(false);

            Selection = new Setting<ISelection>(null);
        }
        else
        {
            Selection = activeCtx.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject
                .Translating(sel =>
                    {
                        if (sel is MultiSelection msel)
                        {
                            return new MultiSelection(
                                new GameObjectSelection(MultiSelectTransformFocus).And(msel.Multi.Select(c =>
                                    {
                                        if (c is NodeSelection ns && CheckMustBeOnRoot(Singletons.SessionObjectTracker()
                                                .FindGameObjectWithId(ns.PropertyNodeId)))
                                        {
                                            return new NodeSelection(ns.PropertyNodeId.ToRootId());
                                        }

                                        return c;
                                    })
                                ));
                        }
                    
                        // A single node selection gets the same swap to its root id when
                        // CheckMustBeOnRoot says so.
                        if (sel is NodeSelection ns1 && CheckMustBeOnRoot(Singletons.SessionObjectTracker()
                                .FindGameObjectWithId(ns1.PropertyNodeId)))
                        {
                            return new NodeSelection(ns1.PropertyNodeId.ToRootId());
                        }
                        
                        return sel;
                    }
                );

            //Track the focused transform, by the state of the selection
            var focusedTransformSetting = new CachedValueTranslatingSetting<ISelection, Transform>();
            focusedTransformSetting.Initialize(Selection, (sel) =>
            {
                if (sel is MultiSelection msel)
                {
                    // A multi-selection with no resolvable position yields no focused transform,
                    // which hides the whole gizmo through hasFocusedTransform.
                    var pos = SelectionHelpers.GetSelectionPosition(msel);

                    if (!pos.HasValue)
                    {
                        return null;
                    }
                
                    MultiSelectTransformFocus.transform.position = pos.Value;
                    MultiSelectTransformFocus.transform.rotation = Quaternion.identity;
                    MultiSelectTransformFocus.transform.localScale = Vector3.one;
                    return MultiSelectTransformFocus.transform;
                }
                else if (sel is ISpaceSelection nodeIdSel)
                {
                    //If this is a tag node, we'll make sure users have the tag object and tag transform policy-permissions to move this
                    var objId = nodeIdSel.PropertyNodeId;
                    // Either the tag pick-up check or the transform content-policy check failing
                    // returns null, so the gizmo does not appear for that object.
                    if (!TagTracker.CanPickUp(objId))
                    {
                        return null;
                    }

                    //If the user doesn't have permissions on the object transform policy node for this object, gizmo shouldn't appear
                    if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:properties:transform", objId))
                    {
                        return null;
                    }

                    // Null when the tracker has no object for the id.
                    return Singletons.SessionObjectTracker().FindGameObjectWithId(objId)?.transform;
                }
                else if (sel is GameObjectSelection goSel)
                {
                    return goSel.Object.transform;
                }

                return null;
            });
            FocusedTransform = focusedTransformSetting;

            // This reads the raw selection, not the translated Selection above: any
            // multi-selection allows non-uniform scale, and a single space selection needs the
            // "object:nonUniformScale" policy.
            canNonUniformScale = activeCtx.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Translating(sel =>
            {
                if (sel is MultiSelection)
                {
                    return true;
                }
                
                //Check object:
                return sel is ISpaceSelection nodeIdSel && RoleAndPermissionHelpers.QuickEvaluateContentPolicy("object:nonUniformScale", nodeIdSel.PropertyNodeId);
            });
        }

        gizmoRootEulerAngles.Value = transform.eulerAngles;
        // The gizmo is usable only while it is open and a focused transform exists; every handle
        // ANDs this in.
        var hasFocusedTransform = new MultiTranslatingSetting<Transform, bool, bool>(FocusedTransform, gizmoState.GizmoOpen, (t, open) => open && t != null);

        var moveGizmoVis = new TranslatingSetting<GizmoStateData.GizmoVisMode, bool>(gizmoState.VisibleOptions,
            vis => vis == GizmoStateData.GizmoVisMode.Position);
        
        var rotGizmoVis = new TranslatingSetting<GizmoStateData.GizmoVisMode, bool>(gizmoState.VisibleOptions,
            vis => vis == GizmoStateData.GizmoVisMode.Rotation);

        var scaleGizmoVis = new TranslatingSetting<GizmoStateData.GizmoVisMode, bool>(gizmoState.VisibleOptions,
            vis => vis == GizmoStateData.GizmoVisMode.Scale);

        //Move blank arrow indicators
        SetupBlankAxisComponent(Vector3.up, Color.green, hasFocusedTransform,
            rotGizmoVis.OrSetting(scaleGizmoVis.AndSetting(canNonUniformScale.Inverse())));
        SetupBlankAxisComponent(Vector3.right, Color.red, hasFocusedTransform,
            rotGizmoVis.OrSetting(scaleGizmoVis.AndSetting(canNonUniformScale.Inverse())));
        SetupBlankAxisComponent(Vector3.forward, Color.blue, hasFocusedTransform,
            rotGizmoVis.OrSetting(scaleGizmoVis.AndSetting(canNonUniformScale.Inverse())));

        //Linear mover components

        SetupAxisMoverComponent(Vector3.up, Color.green, hasFocusedTransform, moveGizmoVis);
        SetupAxisMoverComponent(Vector3.right, Color.red, hasFocusedTransform, moveGizmoVis);
        SetupAxisMoverComponent(Vector3.forward, Color.blue, hasFocusedTransform, moveGizmoVis);

        // The white handle uses scale direction Vector3.one, which swaps in the global mover
        // prefab; it shows in move or scale mode, while the three per-axis scalers below need
        // non-uniform permission.
        SetupAxisScalerComponent(Vector3.right, Vector3.one, Color.white, hasFocusedTransform, moveGizmoVis.OrSetting(scaleGizmoVis));
        SetupAxisScalerComponent(Vector3.up, Vector3.up, Color.green, hasFocusedTransform, scaleGizmoVis.AndSetting(canNonUniformScale));
        SetupAxisScalerComponent(Vector3.right, Vector3.right, Color.red, hasFocusedTransform, scaleGizmoVis.AndSetting(canNonUniformScale));
        SetupAxisScalerComponent(Vector3.forward, Vector3.forward, Color.blue, hasFocusedTransform, scaleGizmoVis.AndSetting(canNonUniformScale));

        //Plane movement components
        SetupPlaneComponent(Vector3.up, Color.green, hasFocusedTransform, moveGizmoVis);
        SetupPlaneComponent(Vector3.right, Color.red, hasFocusedTransform, moveGizmoVis);
        SetupPlaneComponent(Vector3.forward, Color.blue, hasFocusedTransform, moveGizmoVis);

        //Rotation movement components
        ISetting<bool> rotBeingUsedY = new Setting<bool>();
        ISetting<bool> rotBeingUsedX = new Setting<bool>();
        ISetting<bool> rotBeingUsedZ = new Setting<bool>();
        // Full rotator rings appear in move mode, and only for the ring whose axis is near world
        // vertical.
        SetupFlatRotatorComponent(Vector3.up, Color.green, hasFocusedTransform, moveGizmoVis, rotBeingUsedY);
        SetupFlatRotatorComponent(Vector3.right, Color.red, hasFocusedTransform, moveGizmoVis, rotBeingUsedX);
        SetupFlatRotatorComponent(Vector3.forward, Color.blue, hasFocusedTransform, moveGizmoVis, rotBeingUsedZ);

        // Half rotators are the rotation-mode handles.
        SetupHalfRotatorComponent(Vector3.up, Color.green, hasFocusedTransform, rotGizmoVis, rotBeingUsedY);
        SetupHalfRotatorComponent(Vector3.right, Color.red, hasFocusedTransform, rotGizmoVis, rotBeingUsedX);
        SetupHalfRotatorComponent(Vector3.forward, Color.blue, hasFocusedTransform, rotGizmoVis, rotBeingUsedZ);


        {
            // Grey camera-facing circle with no strategy generator, so it gets no grabber and only
            // shows in rotation mode.
            var cameraFacingIgnoreCircle = Instantiate(SphereEdgePrefab);
            cameraFacingIgnoreCircle.AddComponent<GizmoCircleEdgeCameraTracker>();
            SetupGizmoComponent(cameraFacingIgnoreCircle, Vector3.forward,new Color(0.7f, 0.7f, 0.7f),null); //Not actually interactible, for now
            SetupGizmoComponentVis(cameraFacingIgnoreCircle,hasFocusedTransform.AndSetting(rotGizmoVis));
        }

        SetupRotatorVisualizerComponent(Vector3.up, Color.green, rotBeingUsedY);
        SetupRotatorVisualizerComponent(Vector3.right, Color.red, rotBeingUsedX);
        SetupRotatorVisualizerComponent(Vector3.forward, Color.blue, rotBeingUsedZ);

        // Local-space display is on when the user chose it or whenever scale mode is active.
        shouldShowLocalSpace = gizmoState.LocalSpace.OrSetting(scaleGizmoVis);
        shouldShowLocalSpace.ChangedEvent += LocalSpaceOnChangedEvent;
        // Applies the current LocalSpace value once so the copier's rotation setting is set before
        // any change event arrives.
        LocalSpaceOnChangedEvent(gizmoState.LocalSpace.Value, false);
        FocusedTransform.Bind(FocusedTransformChanged);
        
        GetComponent<TransformCopierScript>().copyPosition = true; //Position copier always on
    }

    /// <summary>
    /// Non-interactive axis line; it hides when its axis points almost straight at the camera.
    /// </summary>
    private void SetupBlankAxisComponent(Vector3 direction, Color color, IReadonlySetting<bool> gizmoVis, IReadonlySetting<bool> moversVisible)
    {
        var axisMover = Instantiate(BlankAxisPrefab);
        SetupGizmoComponent(axisMover, direction, color, null);
        var vis = gizmoVis.AndSetting(moversVisible).AndSetting(ValidOrientation(direction, true));
        SetupGizmoComponentVis(axisMover, vis);
    }

    /// <summary>
    /// The strategy generator builds a ScaleOnVector along a ray from the grab point on t.forward,
    /// flagged for multi-selections, plus a visualizer that gets this handle's being-used flag.
    /// </summary>
    private void SetupAxisScalerComponent(Vector3 direction, Vector3 scaleDirection, Color color, IReadonlySetting<bool> gizmoVis, IReadonlySetting<bool> moversVisible)
    {
        var beingUsedByMovement = new Setting<bool>();
        
        Func<ISelection, Transform, Vector3, MovementStrategySet> stratGen = (sel, t, pos) =>
        {
            var strategy = new ScaleOnVector(new Ray(pos, t.forward), scaleDirection, sel is MultiSelection);

            var visualizer = new GizmoStratVisuals(beingUsedByMovement);
            
            return new MovementStrategySet
            {
                MovementStrategies = new List<IMovementStrategy>
                {
                    strategy,
                },
                StratVisualizers = new List<IMovementStrategyVisuals>
                {
                    visualizer
                }
            };
        };
        
        var prefab = AxisScalerPrefab;
        if (scaleDirection == Vector3.one)
        {
            prefab = AxisGlobalMoverPrefab;
        }
        
        var axisMover = Instantiate(prefab);
        SetupGizmoComponent(axisMover, direction, color, stratGen);
        // Being used keeps the handle visible even if mode or permission changes mid-drag, but the
        // camera-angle check is ANDed last and can still hide it.
        var vis = gizmoVis.AndSetting(moversVisible).OrSetting(beingUsedByMovement).AndSetting(ValidOrientation(direction, true));
        SetupGizmoComponentVis(axisMover, vis);
    }
    
    /// <summary>
    /// Axis mover: free motion along a ray from the grab point on t.forward, plus line-grid
    /// snapping with the user's default snap setting, each with a visualizer.
    /// </summary>
    private void SetupAxisMoverComponent(Vector3 direction, Color color, IReadonlySetting<bool> gizmoVis, IReadonlySetting<bool> moversVisible)
    {
        var beingUsedByMovement = new Setting<bool>();;
        
        Func<ISelection, Transform, Vector3, MovementStrategySet> stratGen = (sel, t, pos) =>
        {
            var strategy = new MoveOnVector(new Ray(pos, t.forward));
            var strategy2 = new SnapToLineGrid(new Ray(pos, t.forward), UserSettings.Instance.DefaultSnapToGrid);

            var visualizer = new GizmoStratVisuals(beingUsedByMovement);
            var visualizer2 = new PlaneSnappedMovementVisuals(Singletons.WellKnownAssets().SnapLine);
            
            // Ties the snap-line visuals to the snapping strategy rather than the free move.
            visualizer2.SetMovementStrat(strategy2);
            
            return new MovementStrategySet
            {
                MovementStrategies = new List<IMovementStrategy>
                {
                    strategy,
                    strategy2
                },
                StratVisualizers = new List<IMovementStrategyVisuals>
                {
                    visualizer,
                    visualizer2,
                }
            };
        };
        
        var axisMover = Instantiate(AxisMoverPrefab);
        SetupGizmoComponent(axisMover, direction, color, stratGen);
        var vis = gizmoVis.AndSetting(moversVisible).OrSetting(beingUsedByMovement).AndSetting(ValidOrientation(direction, true));
        SetupGizmoComponentVis(axisMover, vis);
    }

    /// <summary>
    /// Full ring used in move mode; besides the mode it needs its axis near world vertical and not
    /// edge-on to the camera.
    /// </summary>
    private void SetupFlatRotatorComponent(Vector3 direction, Color color, IReadonlySetting<bool> gizmoVis,
        IReadonlySetting<bool> moversVisible, ISetting<bool> beingUsedByMovement)
    {
        var rotatorMover = Instantiate(FullRotatorPrefab);

        SetupGizmoComponent(rotatorMover, direction, color, (sel, t, v) => RotatorStratGen(sel, t, v, beingUsedByMovement));
        
        var vis = gizmoVis.AndSetting(moversVisible).AndSetting(GetTransformCorrespondsToWoldUp(rotatorMover.transform)).AndSetting(ValidOrientation(direction, false));
        SetupGizmoComponentVis(rotatorMover, vis);
    }
    
    /// <summary>
    /// Half ring used in rotation mode; no world-up check, so all three axes can show.
    /// </summary>
    private void SetupHalfRotatorComponent(Vector3 direction, Color color, IReadonlySetting<bool> gizmoVis,
        IReadonlySetting<bool> moversVisible, ISetting<bool> beingUsedByMovement)
    {
        var rotatorMover = Instantiate(HalfRotatorPrefab);

        SetupGizmoComponent(rotatorMover, direction, color, (sel, t, v) => RotatorStratGen(sel, t, v, beingUsedByMovement));
        
        var vis = gizmoVis.AndSetting(moversVisible).AndSetting(ValidOrientation(direction, false));
        SetupGizmoComponentVis(rotatorMover, vis);
    }

    /// <summary>
    /// Rotation drags around a ray from t.position along t.forward, starting from grab point pos,
    /// using the default snap setting.
    /// </summary>
    private MovementStrategySet RotatorStratGen(ISelection sel, Transform t, Vector3 pos, ISetting<bool> beingUsedByMovement)
    {
        var strategy = new DragRotateAroundAxis(new Ray(t.position, t.forward), pos, UserSettings.Instance.DefaultSnapToGrid);
        
        var groundSnapStrat = new SnapRotationToWorldAxes(new Ray(t.position, t.forward), t, UserSettings.Instance.DefaultSnapToGrid);
        
        var visualizer = new GizmoStratVisuals(beingUsedByMovement);
        var visualizer2 = new GizmoRotatorStratVisuals(RotationIndicatorPrefab, pos, this.gameObject);
        
        visualizer2.SetMovementStrat(strategy);
        
        var retVal = new MovementStrategySet
        {
            MovementStrategies = new List<IMovementStrategy> { strategy },
            StratVisualizers = new List<IMovementStrategyVisuals>
            {
                visualizer,
                visualizer2
            }
        };

        //only add this for additional strats if it's a root node...
        if (sel is NodeSelection ns && ns.PropertyNodeId.IsRootId())
        {
            retVal.MovementStrategies.Add(groundSnapStrat);
        }

        return retVal;
    }

    /// <summary>
    /// Display-only ring with no generator; it is visible exactly while its shared being-used flag
    /// is true.
    /// </summary>
    private void SetupRotatorVisualizerComponent(Vector3 direction, Color color, IReadonlySetting<bool> beingUsedByMovement)
    {
        var rotatorGizmo = Instantiate(FullRotatorPrefab);

        SetupGizmoComponent(rotatorGizmo, direction, color, null);
        SetupGizmoComponentVis(rotatorGizmo, beingUsedByMovement);
    }

    /// <summary>
    /// Plane mover: MoveOnPlane with normal t.forward through the grab point, and SnapPosToGrid on
    /// that same plane.
    /// </summary>
    private void SetupPlaneComponent(Vector3 direction, Color color, IReadonlySetting<bool> gizmoVis, IReadonlySetting<bool> axisMoversVisible)
    {
        var beingUsedByMovement = new Setting<bool>();;

        var planeMover = Instantiate(PlaneMoverPrefab);
        
        Func<ISelection, Transform, Vector3, MovementStrategySet> stratgen = (sel, t, pos) =>
        {
            var strategy = new MoveOnPlane(new Plane(t.forward, pos));
            var strategy2 = new SnapPosToGrid(strategy.MovePlane, null, UserSettings.Instance.DefaultSnapToGrid);

            var visualizer = new GizmoStratVisuals(beingUsedByMovement);
            var visualizer2 = new PlaneSnappedMovementVisuals(Singletons.WellKnownAssets().SnapPlane);

            visualizer2.SetMovementStrat(strategy2);
            
            return new MovementStrategySet
            {
                MovementStrategies = new List<IMovementStrategy>
                {
                    strategy,
                    strategy2
                },
                StratVisualizers = new List<IMovementStrategyVisuals>
                {
                    visualizer,
                    visualizer2
                }
            };
        };

        SetupGizmoComponent(planeMover, direction, color,
            stratgen);

        // Shown in move mode only when its normal is near world vertical, or while being used; the
        // edge-on check still applies last.
        var vis = gizmoVis.AndSetting(axisMoversVisible.AndSetting(GetTransformCorrespondsToWoldUp(planeMover.transform))).OrSetting(beingUsedByMovement).AndSetting(ValidOrientation(direction, false));
        SetupGizmoComponentVis(planeMover, vis);
    }

    /// <summary>
    /// Turns the handle's local axis into world space and compares it to the camera-to-gizmo
    /// direction by absolute dot product.
    /// </summary>
    private IReadonlySetting<bool> ValidOrientation(Vector3 localDirection, bool hideIfFacingUser)
    {
        return new TranslatingSetting<Vector3, bool>(cameraToGizmo,
            camToGizmo =>
            {
                var worldDir = transform.TransformDirection(localDirection);
                var dot = Vector3.Dot(worldDir.normalized, camToGizmo.normalized);
                if (hideIfFacingUser)
                {
                    // Axis handles hide when almost parallel to the view line: |dot| above 0.99
                    // means within about 8 degrees of pointing at or away from the camera.
                    return Mathf.Abs(dot) <= 0.99f;
                }

                // Plane and ring handles use their normal here, so they hide when |dot| is below
                // 0.05, meaning the plane is seen almost edge-on (normal within about 3 degrees of
                // perpendicular to the view).
                return Mathf.Abs(dot) >= 0.05f;
            });
    }

    /// <summary>
    /// Rotation copying follows local-space mode; when it turns off, the root is reset to zero
    /// euler angles so the handles line up with world axes.
    /// </summary>
    private void LocalSpaceOnChangedEvent(bool newValue, bool oldValue)
    {
        GetComponent<TransformCopierScript>().copyRotation = newValue;

        if (!newValue)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// On clearing the focus the copier loses both sources; otherwise position comes from an
    /// ObjectCenterPointTracker anywhere below the object, including inactive ones, falling back to
    /// the object's own transform, while rotation always comes from the object itself.
    /// </summary>
    private void FocusedTransformChanged(Transform newValue, Transform oldValue)
    {
        if (newValue == null)
        {
            GetComponent<TransformCopierScript>().posSrc = null;
            GetComponent<TransformCopierScript>().rotSrc = null;
        }
        else
        {
            GetComponent<TransformCopierScript>().posSrc = newValue.gameObject.GetComponentInChildren<ObjectCenterPointTracker>(true)?.transform ?? newValue;
            GetComponent<TransformCopierScript>().rotSrc = newValue;
        }
    }

    /// <summary>
    /// Re-evaluated whenever the root euler angles change, but the check reads t.forward directly:
    /// |dot| with world up above 0.93 keeps the handle within about 22 degrees of vertical. With an
    /// unrotated root, only the Vector3.up components pass.
    /// </summary>
    private IReadonlySetting<bool> GetTransformCorrespondsToWoldUp(Transform t)
    {
        //If the transform isn't lined up with world up, the gizmo will hide
        var setting = new CachedValueTranslatingSetting<Vector3, bool>();

        //Listen to eulers
        setting.Initialize(gizmoRootEulerAngles,
            rootRot => Mathf.Abs(Vector3.Dot(Vector3.up, t.forward)) > 0.93f);

        return setting;
    }

    //This function configures the gizmo's transform to be able to be grabbed, and it's visuals setting to be able to be seen.
    private void SetupGizmoComponent(GameObject ob, Vector3 orientation, Color c,
        Func<ISelection, Transform, Vector3, MovementStrategySet> stratGen)
    {
        // Sets forward in world space before parenting; SetParent keeps the world orientation by
        // default.
        ob.transform.forward = orientation;
        ob.transform.SetParent(transform);

        // Handles without a strategy generator are display-only and get no grabber.
        if (stratGen != null)
        {
            ob.AddComponent<GizmoComponentGrabber>();

            // The grabber gets the translated Selection and the FocusedTransform setting along
            // with the generator.
            ob.GetComponent<GizmoComponentGrabber>().Setup(stratGen, Selection, FocusedTransform);
        }

        ob.AddComponent<GizmoComponentHandler>();
        
        // Every handle gets a component handler for its colour; visibility is attached separately
        // in SetupGizmoComponentVis, which needs this component to exist first.
        ob.GetComponent<GizmoComponentHandler>().Setup(c);
    }

    private void SetupGizmoComponentVis(GameObject ob, IReadonlySetting<bool> vis)
    {
        ob.GetComponent<GizmoComponentHandler>().SetupVis(vis);
    }

    private void Update()
    {
        gizmoRootEulerAngles.Value = transform.eulerAngles;
        // Assumes an active camera is present every frame.
        cameraToGizmo.Value = Singletons.ActiveCameraTracker().ActiveCamera.Value.transform.position.FromTo(transform.position);
    }

    private void OnDestroy()
    {
        // Unsubscribes the handler added in Start.
        shouldShowLocalSpace.ChangedEvent -= LocalSpaceOnChangedEvent;
    }

    /// <summary>
    /// When a selected object has some components that belong to it (like tags and the focus components), the object needs to be moved by the root. Currently, this is only scene roots.
    /// </summary>
    public static bool CheckMustBeOnRoot(GameObject objToMove)
    {
        // A missing object never forces root movement.
        if (objToMove == null)
        {
            return false;
        }
        
        // Looks for the accessor first among the object and its children, then among its parents.
        var accessor =
            objToMove.GetComponentInChildren<HoloComponentAccessor>() ??
            objToMove.GetComponentInAllParents<HoloComponentAccessor>();

        var prefabFocusTag = accessor?.TaggedComponents?.GetFirstByKey("SnapMovementToVrController");
        
        // Root movement is required if the accessor carries the "SnapMovementToVrController" tag,
        // or a SnapToControllerBehavior sits on a parent or on any child, inactive children
        // included.
        if (prefabFocusTag != null ||
            objToMove.GetComponentInAllParents<SnapToControllerBehavior>() != null ||
            objToMove.GetComponentInChildren<SnapToControllerBehavior>(true) != null)
        {
            return true;
        }

        return false;
    }
}
