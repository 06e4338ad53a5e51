/*
 * Draws freehand 3D strokes in space from a visualizer transform rather than from ray hits, and
 * draws nothing while the pen is in eraser mode. On a non-desktop controller, a press with no
 * visualizer armed captures it and opens a stroke, and pointing updates extend that stroke. A
 * further press or the release closes it. Every press makes a new batch id that tags the points
 * sent through the shared DrawingHelper, and the drawing flag follows whether that helper holds an
 * open line.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using static Velletra.EngineConnector.HelperFunctions;
using UnityEngine;

public class Draw3DMode : AMode
{
    /// <summary>
    /// Created in SetupMode, so the pointing and interaction calls assume SetupMode has already
    /// run.
    /// </summary>
    DrawingHelper drawHelper;
    public bool inDrawMode;
    /// <summary>
    /// First child of the Local3DDrawModeVisualizer, whose world position is where points are
    /// placed. Null means no stroke is armed, and it stays null on desktop controllers.
    /// </summary>
    private Transform currentVisualizer;
    
    string batch;
    
    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        
        drawHelper = new DrawingHelper(c.Get<DisplaySpaceDataContainer>().Get<PenStateData>());
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        drawHelper.Cancel();
    }
    
    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        if (inDrawMode && currentVisualizer != null)
        {
            // Eraser pen mode skips drawing but still refreshes the drawing flag below.
            if(c.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw3D.Value!=PenStateData.PenModeTypes_Draw3D.Eraser)
            {
                PenStateData pd = c.Get<DisplaySpaceDataContainer>().Get<PenStateData>();
                drawHelper.DrawFromPosition(currentVisualizer.position, ContextHelpers.ControllerDataContainer(c).gameObject.transform.up, pd.Draw3D.MarkerWidth.Value, pd.Draw3D.MarkerColor.Value, batch);
            }
        }

        // Recomputed on every pointing update, so it tracks the helper even between presses; in
        // eraser pen mode the flag is always false.
        c.Get<DisplaySpaceDataContainer>().Get<DrawingStateHolder>().IsDrawing.Value = drawHelper.DrawingInProgress() && c.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw3D.Value!=PenStateData.PenModeTypes_Draw3D.Eraser;
    }
    
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Accepts Execute-category buttons except PenTap and OneFingerTouch, which
        // ReceiveChangeAllowed accepts instead.
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.PenTap) && !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch);
    }
    
    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        batch = System.Guid.NewGuid().ToString();
        PenStateData pd = c.Get<DisplaySpaceDataContainer>().Get<PenStateData>();
        // With no visualizer armed the press starts a stroke; with one already armed it ends the
        // stroke, so successive presses toggle drawing.
        if(currentVisualizer == null)
        {
            // Desktop controllers never arm a visualizer, so nothing is drawn for them.
            if(c.ControllerType!=ContextIdentifier.ControllerType.Desktop)
            {
                currentVisualizer = c.Get<Local3DDrawModeVisualizer>().transform.GetChild(0).transform;
                if(pd.PenMode_Draw3D.Value != PenStateData.PenModeTypes_Draw3D.Eraser)
                    drawHelper.DrawFromPosition(currentVisualizer.position, ContextHelpers.ControllerDataContainer(c).gameObject.transform.up, pd.Draw3D.MarkerWidth.Value, pd.Draw3D.MarkerColor.Value, batch);
                inDrawMode = true;
            }
        }
        else
        {
            // The end flag makes DrawFromPosition finish the open line instead of adding a point;
            // the position passed is not used in that case.
            if (pd.PenMode_Draw3D.Value != PenStateData.PenModeTypes_Draw3D.Eraser)
                drawHelper.DrawFromPosition(currentVisualizer.position, ContextHelpers.ControllerDataContainer(c).gameObject.transform.up, pd.Draw3D.MarkerWidth.Value, pd.Draw3D.MarkerColor.Value, batch, true);
            inDrawMode = false;
        }
    }
    
    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        PenStateData pd = c.Get<DisplaySpaceDataContainer>().Get<PenStateData>();
        // A release closes any armed stroke; without a visualizer only the batch is cleared.
        if(currentVisualizer != null)
        {
            if(pd.PenMode_Draw3D.Value!=PenStateData.PenModeTypes_Draw3D.Eraser)
                drawHelper.DrawFromPosition(currentVisualizer.position, ContextHelpers.ControllerDataContainer(c).gameObject.transform.up, pd.Draw3D.MarkerWidth.Value, pd.Draw3D.MarkerColor.Value, batch, true);
            // Clearing it disarms the mode, so the next press starts a fresh stroke.
            currentVisualizer = null;

            ContextHelpers.ControllerDataContainer(c).Get<DrawingStateHolder>().IsDrawing.Value = false;
            inDrawMode = false;
        }
        batch = null;
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        // Only PenTap or OneFingerTouch on a drawing surface or session object allows the change;
        // every other case falls through to false.
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.OneFingerTouch) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.PenTap))
        {
            if (intersection is SessionRayIntersectionDrawingSurface || intersection is SessionRayIntersectionSessionObject)
            {
                return true;
            }
        }

        return false;
    }
}
