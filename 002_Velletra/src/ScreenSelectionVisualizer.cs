/*
 * Mirrors the desktop pointer context's selection on screen: on each change it removes the part
 * highlight from the previous selection, highlights the non-root parts of the new one and opens or
 * closes the "selection" dialog. Start subscribes only when that context exists, and OnDestroy
 * disposes the subscription. The dialog opens only if at least one selected object has an object
 * type other than line3d, objectTag or text3d.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.UI.Content;
using static Velletra.UI.Content.CanvasContainers;
using static Velletra.UI.Content.ScreenUi_Dialogs;
using System;
using System.Linq;
using UnityEngine;
using Velletra.EngineConnector;

public class ScreenSelectionVisualizer : MonoBehaviour
{
    /// <summary>
    /// Stays null when no pointer context existed at Start.
    /// </summary>
    IDisposable selectionHook;

    void Start()
    {
        if (Singletons.DesktopScenePointerContext() == null)
            return;

        selectionHook = ContextHelpers.ControllerDataContainer(Singletons.DesktopScenePointerContext())
            .Get<SelectionData>()
            .SelectedObject
            .Hook(SelectedObjectOnChangedEvent);
    }

    void OnDestroy()
    {
        if (Singletons.DesktopScenePointerContext() == null)
            return;

        if (!Singletons.DesktopScenePointerContext().NullOrDestroyed())
        {
            // Disposal happens only while the context and its selection data still exist.
            if (ContextHelpers.ControllerDataContainer(Singletons.DesktopScenePointerContext())?.Get<SelectionData>() != null)
            {
                selectionHook?.Dispose();
                selectionHook = null;
            }
        }
    }

    void SelectedObjectOnChangedEvent(ISelection newSel, ISelection oldValue)
    {
        // clear highlighting for selection visualizer
        if (oldValue != null)
        {
            foreach (var sel in oldValue.GetSelectedGameObjects())
            {
                // The key must match the one given to AddHighlight below, or the earlier highlight
                // stays.
                sel?.Item2?.GetComponent<HierarchyHighlightController>()?.RemoveHighlight("Part Selection");
            }
        }

        // no object selected
        if (newSel == null)
        {
            Dialogs.CloseDialogById("selection");
            return;
        }

        // This filter decides only whether the dialog opens; the highlighting below still covers
        // every selected object.
        var selectedObjs = newSel.GetSelectedGameObjects().Where(tup =>
        {
            var type = tup?.Item2?.GetComponent<ObjectTypeIdentifier>()?.ObjectType?.Value;
            return IsValidSelectionShowingType(type);
        }).ToList();

        if (selectedObjs.Count() == 0)
        {
            Dialogs.CloseDialogById("selection");
            return;
        }

        foreach (var sel in newSel.GetSelectedGameObjects())
        {
            // Entries whose first item is a root id get no highlight.
            if (!sel.Item1.IsRootId())
            {
                sel.Item2?.GetComponent<HierarchyHighlightController>()?.AddHighlight("Part Selection", new Velletra.Comm.Comm.LocalTypes.PartHighlightDataLive()
                {
                    RiseTime = 0.1f,
                    HoldTime = 0.8f,
                    FallTime = 0.4f
                });
            }
        }

        DialogHelper.CreateFor.Screen.ObjectSelectionView("selection", newSel, ContainerEnum.TopLeft);
    }

    private bool IsValidSelectionShowingType(ObjectTypeIdentifier.MenuType? objectTypeValue)
    {
        // A null type, such as an object without an ObjectTypeIdentifier, counts as not showable.
        return objectTypeValue.HasValue && objectTypeValue != ObjectTypeIdentifier.MenuType.line3d && objectTypeValue != ObjectTypeIdentifier.MenuType.objectTag && objectTypeValue != ObjectTypeIdentifier.MenuType.text3d;
    }
}
