using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using static Velletra.Comm.Comm.LiveTypes.Operation.Types;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.PropertyImplementations;
using UnityEngine;

/// <summary>
/// Paints the chosen material onto hovered objects: a local-only preview on hover, then transient
/// ops during a press that are committed when the press ends.
/// </summary>
public class PaintMode : AMode
{
    public ISetting<CursorData> currentCursor = new Setting<CursorData>();

    private PaintStateData paintState;

    //preview
    private LiveOpHandler<OpPropertyUpdateLive> transientPreview = null;
    private GeometryObjectProperties previewPart = null;

    //painting
    private Task<PropertyId> liveImportMaterialTask = null;
    private bool painting = false;
    /// <summary>
    /// Shared ExecBatch for every op in one press, so one stroke groups as a single batch; a new
    /// one is made on each press.
    /// </summary>
    private string batch = null;
    /// <summary>
    /// One op per painted object per stroke; a second pass over the same object is ignored.
    /// </summary>
    private Dictionary<GeometryObjectProperties, LiveOpHandler<OpPropertyUpdateLive>> liveOps = new Dictionary<GeometryObjectProperties, LiveOpHandler<OpPropertyUpdateLive>>();

    public PaintMode(IContextAccessor c)
    {
        paintState = c.Get<DisplaySpaceDataContainer>().Get<PaintStateData>();
    }

    private bool IsMaterialAssetValid(PaintStateData.MaterialSource msrc)
    {
        if (msrc == null) return false;
        if (msrc.FromAsset == null || msrc.FromAsset == PropertyId.Empty) return false;
        return true;
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        transientPreview?.Cancel();
        transientPreview = null;
        if (painting)
        {
            if (liveImportMaterialTask != null)
            {
                // The material import is still in flight, so the pending ops are committed only
                // after it finishes.
                ConcludeAfterTask();
            }
            else
            {
                foreach (var op in liveOps)
                {
                    op.Value.PostAndComplete();
                }

                // The dictionary is replaced rather than cleared because ConcludeAfterTask may
                // still be iterating the old instance.
                liveOps = new Dictionary<GeometryObjectProperties, LiveOpHandler<OpPropertyUpdateLive>>();
            }
            

            painting = false;
        }
    }

    private bool CanPreviewMaterials => paintState.MaterialToPaintWith.Value?.FromAsset != null;

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        //if the paint mode is turned off (i.e.: the user didn't select a material) or somehow this was set without engine permissions
        if (paintState.MaterialToPaintWith.Value == null)
        {
            currentCursor.Value = null;
            return;
        }

        //figure out what was hovered over
        var geo = state.ObjectRaycastedTo?.GetComponentInAllParents<GeometryObjectProperties>();
        //Determines if object is locked, Can't edit locked objects
        var locked = state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.IsLocked?.Value ?? true;

        //preview logic
        if (!painting && CanPreviewMaterials)
        {
            //if its' the same thing, no-opdate
            if (geo == previewPart)
            {
                currentCursor.Value = WellKnownCursors.Instance.CursorPaint;
                return;
            }

            //cancel any existing transient preview
            transientPreview?.Cancel();
            transientPreview = null;
            previewPart = null;

            //Bail if nothing was hit
            if (geo == null || locked)
            {
                currentCursor.Value = null;
                return;
            }

            var holoProp = Singletons.SessionObjectTracker().FindIdWithGameObject(geo.gameObject);
            var propContainer = holoProp.Push(PropertyDefs.Objects_Material(0));
            
            // Returns without resetting the cursor or preview when annotation is not allowed on
            // this object.
            if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:annotate",HelperFunctions.ToRootId(holoProp))) return;

            OpPropertyUpdateLive op = new OpPropertyUpdateLive()
            {
                Property = propContainer,
                ExecBatch = batch,
                ExecMode = OperationExecutionModeEnum.FullCorrection,
                Assignment = new LinkPropertyAssignmentLive()
                {
                    GeneratorPb = new LinkPropertyValue()
                    {
                        Constant = paintState.MaterialToPaintWith.Value.FromAsset.ToPb()
                    },
                    AssignmentId = "-",
                    Priority = 0
                }
            };

            //Create a new op
            transientPreview = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
            previewPart = geo;
            // The preview is shown only on this client; it is never posted, and it is cancelled
            // when the hover changes or a press begins.
            transientPreview.RenderLocallyButDoNotPost();

            currentCursor.Value = WellKnownCursors.Instance.CursorPaint;
        }
        //painting logic
        else
        {
            currentCursor.Value = WellKnownCursors.Instance.CursorPaint;

            if (geo == null || locked)
            {
                return;
            }

            if (painting)
            {
                PaintObject(geo);
            }
        }
    }

    async void PaintObject(GeometryObjectProperties objToPaint)
    {
        bool wasALibraryLoad = !string.IsNullOrWhiteSpace(paintState.MaterialToPaintWith.Value?.FromLibrary);

        //Resolve the material asset, importing it from the library if needed
        PropertyId effectiveAssetId = paintState.MaterialToPaintWith.Value?.FromLibrary != null ? await LiveImportMaterial() : paintState.MaterialToPaintWith.Value.FromAsset;

        async Task<PropertyId> LiveImportMaterial()
        {
            //use existing task if the user is quick-clicking
            if (liveImportMaterialTask != null)
            { return await liveImportMaterialTask; }

            liveImportMaterialTask = PaintStateData.ResolveContentToPrimaryMaterialAsset(paintState.MaterialToPaintWith.Value, paintState.ApplyAsCopy.Value);
            return await liveImportMaterialTask;
        }

        //Set the effective ID as the main target
        paintState.MaterialToPaintWith.Value = new PaintStateData.MaterialSource()
        {
            FromAsset = effectiveAssetId
        };

        //bail if we didn't get a valid material
        if (!IsMaterialAssetValid(paintState.MaterialToPaintWith.Value))
        {
            return;
        }

        //if a pass has already begun on this object
        if (liveOps.ContainsKey(objToPaint))
        {
            return;
        }

        //get the object id
        var objId = Singletons.SessionObjectTracker().FindIdWithGameObject(objToPaint.gameObject);
        var holoRoot = HelperFunctions.ToRootId(objId);

        //Check content policy
        if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:annotate",holoRoot)) return;

        //ensure that we have a proper material
        var matToUse = effectiveAssetId;

        //if in "Apply As Copy"* mode, generate a fresh material Asset (*As long as we didn't just create an asset)
        if (paintState.ApplyAsCopy.Value && !wasALibraryLoad)
        {
            var materialPropSet = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(matToUse);
            var copyMatId = CloneMaterialExecutor.CloneMaterial(materialPropSet, batch);
            matToUse = copyMatId;
        }

        var propContainer = objId.Push(PropertyDefs.Objects_Material(0));

        OpPropertyUpdateLive op = new OpPropertyUpdateLive()
        {
            Property = propContainer,
            ExecBatch = batch,
            ExecMode = OperationExecutionModeEnum.FullCorrection,
            Assignment = new LinkPropertyAssignmentLive()
            {
                GeneratorPb = new LinkPropertyValue()
                {
                    Constant = matToUse.ToPb()
                },
                AssignmentId = "-",
                Priority = 0
            }
        };

        var liveOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
        //if the user is in "reference" mode where picked materials from the catalogue are used as non-actionable references,
        //submit it as a one-off change rather than start a whole painting sequence.
        if (wasALibraryLoad && !painting)
        {
            liveOp.PostAndComplete();
            return;
        }

        //otherwise, continue and buildup the painting sequence.
        liveOp.PostAsTransient();
        liveOps[objToPaint] = liveOp;
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        //if currently painting, then any ray hit is OK since it's the same object being pressed twice.
        if (painting)
            return true;

        var hitSomething = state.ObjectRaycastedTo?.GetComponentInAllParents<GeometryObjectProperties>() != null;
        var locked = state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.IsLocked?.Value ?? true;
        // Permission is checked against the root object, which carries the content policy.
        var root = state?.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject;

        if (root != null && !RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:annotate", Singletons.SessionObjectTracker().FindIdWithGameObject(root)))
        {
            return false;
        }

        return hitSomething && !locked && button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && paintState.MaterialToPaintWith.Value != null;
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Each press starts a fresh stroke: its own op set and batch id, with the hover preview
        // dropped so it does not conflict with the real op.
        liveOps.Clear();
        painting = true;
        batch = System.Guid.NewGuid().ToString();

        transientPreview?.Cancel();
        transientPreview = null;

        PaintObject(state.ObjectRaycastedTo?.GetComponentInAllParents<GeometryObjectProperties>());
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (painting)
        {
            if (liveImportMaterialTask != null)
            {
                ConcludeAfterTask();
            }
            else
            {
                foreach (var op in liveOps)
                {
                    op.Value.PostAndComplete();
                }

                liveOps = new Dictionary<GeometryObjectProperties, LiveOpHandler<OpPropertyUpdateLive>>();
            }
            

            painting = false;
        }
    }

    //This has to be done since we can equip paint mode with a library object, but then the material the object(s) are using hasn't completed downloading (a common case) so the
    //paint system doesn't work. waiting on the task works.
    async Task ConcludeAfterTask()
    {
        // Captures the stroke's ops and import task and resets the fields, so a new press can
        // begin while this one waits to commit.
        var _liveOps = liveOps;
        var _liveImportMaterialTask = liveImportMaterialTask;
        liveImportMaterialTask = null;
        liveOps = new Dictionary<GeometryObjectProperties, LiveOpHandler<OpPropertyUpdateLive>>();

        await _liveImportMaterialTask;
        
        foreach (var op in _liveOps)
        {
            op.Value.PostAndComplete();
        }
    }

    public override IReadonlySetting<CursorData> CurrentCursor { get => currentCursor; }
}
