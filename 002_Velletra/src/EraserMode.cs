/*
 * Erases annotations in two ways while a press is held. Pointing at a 3D line deletes the whole
 * line object, and pointing at a drawing surface runs an erasing 2D stroke through DrawingHelper.
 * The two concrete modes differ only in which eraser width setting they pass in, one for drawing
 * and one for typed text. ReceiveInteractionAllowed gates presses on the hit and the annotate
 * permission. Begin and End toggle erasing and the batch id shared by deletions and erase strokes,
 * and every pointing update refreshes the controller's drawing flag.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using static Velletra.EngineConnector.HelperFunctions;
using System;
using System.Collections.Generic;
using UnityEngine;
using Velletra.EngineConnector;

public class DrawingEraserMode : EraserMode
{
    public DrawingEraserMode(IContextAccessor context) : base(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.EraserWidth)
    {
    }
}

public class TypingEraserMode : EraserMode
{
    public TypingEraserMode(IContextAccessor context) : base(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextEraserWidth)
    {
    }
}

public abstract class EraserMode : AMode
{
    bool inEraseMode;
    private DrawingHelper drawHelper;
    /// <summary>
    /// Ids already sent for deletion; ids stay in the list for the life of the mode instance, so
    /// each 3D line is deleted at most once per instance.
    /// </summary>
    List<PropertyId> removals = new();
    ISetting<CursorData> currentCursor = new Setting<CursorData>(WellKnownCursors.Instance.CrosshairEraser);
    /// <summary>
    /// Read again on every erase call, so width changes apply mid-stroke.
    /// </summary>
    IReadonlySetting<float> eraserWidth;
    
    string batch;

    public EraserMode(IReadonlySetting<float> eraserWidth)
    {
        this.eraserWidth = eraserWidth;
    }
    
    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        
        drawHelper = new DrawingHelper(c.Get<DisplaySpaceDataContainer>().Get<PenStateData>());
        
        ContextHelpers.ControllerDataContainer(c).Get<SelectionModeState>().SelectingRootObjects.Value = true;
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        drawHelper.Cancel();
    }
    
    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        if(inEraseMode)
        {
            var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);
            var typeIdentifier = state?.ObjectRaycastedTo?.GetComponentInAllParents<ObjectTypeIdentifier>();

            // A 3D line takes priority over any surface behind it. Session objects that are
            // neither 3D lines nor drawing surfaces are left untouched.
            if(typeIdentifier!=null && typeIdentifier.ObjectType.Value== ObjectTypeIdentifier.MenuType.line3d)
            {
                var propId = Singletons.SessionObjectTracker().FindIdWithGameObject(typeIdentifier.gameObject);
                if(!removals.Contains(propId))
                {
                    ObjectActions.ConfirmDelete(propId, batch);
                    removals.Add(propId);
                }
            }
            else if (intersection is SessionRayIntersectionDrawingSurface)
                drawHelper.EraseFromRaycast(intersection, state.InputCamera, eraserWidth.Value, c.IsVr(), batch);
        }
        
        ContextHelpers.ControllerDataContainer(c).Get<DrawingStateHolder>().IsDrawing.Value = drawHelper.DrawingInProgress();
    }
    
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // An Execute press directly on a 3D line collider is allowed at once, skipping the surface
        // and permission checks below.
        if (state?.ObjectRaycastedTo != null && state.ObjectRaycastedTo.GetComponent<Line3dIdentifier>()!=null && button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
            return true;
        
        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        if(!(intersection is SessionRayIntersectionDrawingSurface) && !(intersection is SessionRayIntersectionSessionObject))
            return false;

        var rootRaycasted = intersection?.raycastResult?.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject;
        // A hit with a root object needs the space:annotate content policy for its id.
        if (rootRaycasted != null)
            if (!RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:annotate", Singletons.SessionObjectTracker().FindIdWithGameObject(rootRaycasted)))
                return false;

        // OneFingerDoubleTap is allowed here but does not start erasing in
        // ReceiveInteractionBegin.
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerDoubleTap) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.PenTap);
    }
    
    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Only Execute buttons and PenTap arm erasing and open a new batch.
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.PenTap))
        {
            inEraseMode = true;
            batch = System.Guid.NewGuid().ToString();
        }
    }
    
    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.PenTap))
        {
            // The inEraseMode check keeps the release of an unarmed press from ending lines or
            // clearing the batch.
            if (inEraseMode)
            {
                inEraseMode = false;
                drawHelper.TryEndDraw();
                batch = null;
            }
        }
    }
    
    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);
        
        // Touch, pen tap or Execute on a drawing surface or session object allows the change.
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.PenTap) || button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            if (intersection is SessionRayIntersectionDrawingSurface || intersection is SessionRayIntersectionSessionObject)
            {
                return true;
            }
        }

        return false;
    }

    public override IReadonlySetting<CursorData> CurrentCursor => currentCursor;
}
