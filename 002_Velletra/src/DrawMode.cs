/*
 * Draws 2D ink by ray casting onto boards and session objects, using the Draw2D marker width and
 * color. ReceiveInteractionAllowed gates each press on locks, the annotate permission and the hit
 * surface. It also records the kind of surface hit, which drives the cursor built in the
 * constructor. Begin opens a new batch and arms drawing, each pointing update feeds the current
 * hit to DrawingHelper, and End disarms and finishes any open line. The drawing flag on the
 * controller data container is refreshed on every pointing update.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using static Velletra.EngineConnector.HelperFunctions;
using System;
using Velletra.Base.Math;
using Velletra.EngineConnector;
using UnityEngine;
using KeyCode = UnityEngine.KeyCode;
using Debug = UnityEngine.Debug;

public class DrawMode : AMode
{
    bool inDrawMode;
    private DrawingHelper drawHelper;
    
    /// <summary>
    /// Last surface kind seen by ReceiveInteractionAllowed; it feeds the cursor setting and starts
    /// as None.
    /// </summary>
    ISetting<SurfaceType> lastIntersectionType = new Setting<SurfaceType>(SurfaceType.None);
    IReadonlySetting<CursorData> currCursor;
    
    public IContextAccessor context;
    
    string batch;
    
    public DrawMode(IContextAccessor c)
    {
        context = c;
        
        var draw2dMode = c.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw2D;

        // The cursor is recomputed from the last surface kind and the Draw2D pen mode. A board
        // always takes the pen mode's cursor, and an object takes it only if that mode can be used
        // on 3D objects, otherwise the draw crosshair. None yields null.
        currCursor = new CachedValueMultiTranslatingSetting<SurfaceType, PenStateData.PenModeTypes_Draw2D, CursorData>(lastIntersectionType, draw2dMode,
            (inters, drawT) =>
            {
                CursorData cursor = null;

                if (inters == SurfaceType.Board || (inters == SurfaceType.Object && drawT.CanBeUsedOn3dObjects()))
                    cursor = drawT.Cursor();
                else if (inters == SurfaceType.Object)
                    cursor = WellKnownCursors.Instance.CrosshairDraw;

                return cursor;
            });
    }
    
    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        
        drawHelper = new DrawingHelper(c.Get<DisplaySpaceDataContainer>().Get<PenStateData>());
        
        // Makes selection target root objects.
        ContextHelpers.ControllerDataContainer(c).Get<SelectionModeState>().SelectingRootObjects.Value = true;
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        drawHelper.Cancel();
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        if (inDrawMode)
        {
            PenStateData pd = c.Get<DisplaySpaceDataContainer>().Get<PenStateData>();
            var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

            // A locked object under a holo root stops the update before drawing, so the open line
            // is neither extended nor finished and the drawing flag keeps its previous value.
            bool locked = PropertyShortcuts.ObjectLocked(state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()).Value;
            bool isHolo = state.ObjectRaycastedTo?.GetComponentInAllParents<HoloRootIdentifier>() != null;
            if (locked && isHolo)
                return;

            // In VR, DrawingHelper scales the width by the inverse scale of the hit root.
            drawHelper.DrawFromRaycast(intersection, state.InputCamera, pd.Draw2D.MarkerWidth.Value, pd.Draw2D.MarkerColor.Value, c.IsVr(), batch);
        }
        
        ContextHelpers.ControllerDataContainer(c).Get<DrawingStateHolder>().IsDrawing.Value = drawHelper.DrawingInProgress();
    }
    
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        bool locked = PropertyShortcuts.ObjectLocked(state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()).Value;
        bool isHolo = state.ObjectRaycastedTo?.GetComponentInAllParents<HoloRootIdentifier>() != null;
        // Holding Alt, or pointing at a locked object under a holo root, refuses the press before
        // the surface kind is updated.
        if (state.AltDown || (locked && isHolo))
            return false;

        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);
        
        // Any non-null hit that is not a drawing surface counts as Object for the cursor.
        if (intersection == null)
            lastIntersectionType.Value = SurfaceType.None;
        else if (intersection is SessionRayIntersectionDrawingSurface)
            lastIntersectionType.Value = SurfaceType.Board;
        else
            lastIntersectionType.Value = SurfaceType.Object;
            
        bool validIntersection = intersection is SessionRayIntersectionDrawingSurface || intersection is SessionRayIntersectionSessionObject;

        // PenTap is accepted here even if it falls outside the Execute category.
        bool validInput = button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.PenTap);

        var rootRaycasted = intersection?.raycastResult?.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject;

        // A hit with a root object also needs the space:annotate content policy for that object's
        // id; a hit without a root skips this check.
        if (rootRaycasted != null)
            if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:annotate", Singletons.SessionObjectTracker().FindIdWithGameObject(rootRaycasted)))
                return false;
        
        return validInput && validIntersection;
    }
    
    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        batch = System.Guid.NewGuid().ToString();
        
        inDrawMode = true;
    }
    
    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        batch = null;
        
        inDrawMode = false;
        
        // Finishes only lines that are still active, so a release without a stroke does nothing.
        drawHelper.TryEndDraw();
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Only the left mouse button on a drawing surface or session object allows the change.
        bool eraseChange = button.Button.IsKey(KeyCode.Mouse0);

        if (!eraseChange)
            return false;
        
        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        if (intersection is SessionRayIntersectionDrawingSurface || intersection is SessionRayIntersectionSessionObject)
        {
            return true;
        }

        return false;
    }
    
    public override IReadonlySetting<CursorData> CurrentCursor => currCursor;

    private enum SurfaceType
    {
        None,
        Board,
        Object
    }
}
