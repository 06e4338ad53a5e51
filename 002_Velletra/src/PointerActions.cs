/*
 * Static helpers that write pen settings into the PenStateData of a context's
 * DisplaySpaceDataContainer and switch that context's mode through its ModeController.
 */
using Velletra.EngineConnector;
using Velletra.PropertyImplementations;
using UnityEngine;

using Object = UnityEngine.Object;

public static class PointerActions
{
    public static void ChangeMarkerColor(IContextAccessor context, Color color)
    {
        // Marker and text share one color; this method leaves the mode unchanged.
        context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.MarkerColor.Value = color;
        context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().TextColor.Value = color;
    }

    public static void ChangeMarkerSize(IContextAccessor context, float size)
    {
        // The size and mode setters first switch to a new DrawMode so that the change can be used
        // at once.
        context.Get<ModeController>().SetNewExplicitMode(new DrawMode(context));
        context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.MarkerWidth.Value = size;
    }

    public static void ChangeEraserSize(IContextAccessor context, float size)
    {
        context.Get<ModeController>().SetNewExplicitMode(new DrawMode(context));
        context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().Draw2D.EraserWidth.Value = size;
    }

    public static void ChangeMarkerMode(IContextAccessor context, PenStateData.PenModeTypes_Draw2D mode)
    {
        context.Get<ModeController>().SetNewExplicitMode(new DrawMode(context));
        context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw2D.Value = mode;
    }

    public static void ExitToDefaultMode(IContextAccessor context)
    {
        // The desktop scene pointer context returns to ExplorerMode; every other context returns
        // to SceneInteractionMode.
        context.Get<ModeController>().SetNewExplicitMode(!context.Equals(Singletons.DesktopScenePointerContext()) ? (IMode)new SceneInteractionMode() : new ExplorerMode());
    }
}
