/*
 * Drives the state where a chosen splattable waits for the user to click a place for it. On entry
 * it closes desktop popups, shows the visualizer and the splat dialog, and starts preparation
 * without awaiting it. Pointer moves update the preview only where a click would be accepted. An
 * execute click hands the target and the remaining queue to the target's own BeginSplatting. The
 * app-menu button leaves the mode.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using JetBrains.Annotations;
using UnityEngine;

public class SplatterMode : AMode
{
    public ISplattable SplatTarget { get; }
    /// <summary>
    /// This queue of later splats is passed on unchanged to BeginSplatting, and its count is shown
    /// in the dialog. A null argument becomes an empty list.
    /// </summary>
    private List<global::ISplattable> subsequentSplats;
    private int totalSplatCount;
    public ISetting<CursorData> currentCursor = new Setting<CursorData>();


    private DialogSplat splatDialog;

    public SplatterMode([NotNull] global::ISplattable splattedObject, List<global::ISplattable> subsequentSplats, int totalSplatCount)
    {
        if (splattedObject == null)
        {
            throw new ArgumentNullException(nameof(splattedObject), "Do not enter Splatter Mode with a null splattable.");
        }

        SplatTarget = splattedObject;
        this.subsequentSplats = subsequentSplats ?? new List<global::ISplattable>();
        this.totalSplatCount = totalSplatCount;

        currentCursor.Value = WellKnownCursors.Instance.CrosshairFile;
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);

        //Useful since opening a bunch of popups while entering splatter mode can carry their mouse events over to the main scene
        //  and click on other things and cause chaos and confusion.
        if (c.IsDesktop())
        {
            c.Get<IPopupPlacer>().CloseAllPopups();
        }

        Context.Get<ISplatterVisualizer>().Display(Context, SplatTarget.ProcessData, (SplatTarget as ISplattableObject)?.ObjectProcessData);

        // Only remote and uploading content can set tag mode. Any other target keeps false.
        var tagMode = false;

        if (SplatTarget is RemoteContentSplattable splattableRemoteContent)
        {
            tagMode = splattableRemoteContent.TagMode;
        }
        else if (SplatTarget is UploadingContentSplattable splattableUploadingContent)
        {
            tagMode = splattableUploadingContent.TagMode;
        }

        // The dialog id "splat" must match the one ShutdownMode removes.
        DialogHelper.Create.Splat(c, "splat", subsequentSplats.Count, totalSplatCount, tagMode);

        DoPreparation(c);
    }

    /// <summary>
    /// This method is async void, so its result is never awaited. A preparation error leaves the
    /// mode. Other exceptions are not caught here.
    /// </summary>
    private async void DoPreparation(IContextAccessor c)
    {
        try
        {
            await SplatTarget.PrepareForSplatting();
        }
        catch (ErrorInfo e)
        {
            DebugOutput.Error("Cannot Place Object: " + e.Message);
            c.Get<ModeController>().ReturnToExplicitMode();
        }
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        c.Get<IDialogPlacer>().RemoveDialogById("splat");
        c.Get<ISplatterVisualizer>().Shutdown();
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        // A synthetic pressed execute trigger is passed through ReceiveInteractionAllowed. The
        // preview therefore moves only where a real click would be allowed and only after
        // preparation.
        if (SplatTarget.IsPrepared && ReceiveInteractionAllowed(c,
                new ButtonState(
                    new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.Trigger,
                        ButtonIdentifier.ButtonCategory.Execute), ButtonState.CurrButtonState.Pressed, null),
                state))
        {
            Context.Get<ISplatterVisualizer>().UpdatePosition(state.HitPos, Vector3.zero, Vector3.one);
        }
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // The app-menu button is always accepted, even before preparation, so the user can leave
        // at any time.
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.AppMenu)) return true;
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            if (!SplatTarget.IsPrepared) return false;
            var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state
                .ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

            // The target itself decides whether it may be placed at this intersection.
            return SplatTarget.SplatAllowedAt(c, intersection);
        }

        return false;
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            BeginSplat(c, state);
        }

        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.AppMenu))
        {
            Context.Get<ModeController>().ReturnToExplicitMode();
        }
    }

    private void BeginSplat(IContextAccessor c, PointingState state)
    {
        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo,
            state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        // The target receives the queue and total so that its placement can continue with the next
        // splat.
        SplatTarget.BeginSplatting(c, intersection, state, subsequentSplats, totalSplatCount);
    }

    public override IReadonlySetting<CursorData> CurrentCursor => currentCursor;
}
