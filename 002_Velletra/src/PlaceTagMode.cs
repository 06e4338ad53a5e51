using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using UnityEngine;

/// <summary>
/// A mode that allows users to tag a version of an object after the tag mode is activated
/// </summary>
public class PlaceTagMode : AMode
{
    /// <summary>
    /// Content id of the item placed as a tag; while null, interaction is refused.
    /// </summary>
    public ISetting<string> ContentIdToSplat = new Setting<string>(null);
    public ISetting<string> ContentNameToSplat = new Setting<string>(null);

    private ISetting<CursorData> currentCursor = new Setting<CursorData>(WellKnownCursors.Instance.CrosshairType);

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        // Pointing resolves to whole root objects rather than their sub-parts while this mode is
        // active.
        ContextHelpers.ControllerDataContainer(c).Get<SelectionModeState>().SelectingRootObjects.Value = true;
    }

    public override void ShutdownMode(IContextAccessor c)
    {

    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (ContentIdToSplat.Value == null) return false;

        //if alt key is held or if both are true (locked object && holotarget)
        var locked = PropertyShortcuts.ObjectLocked(state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()).Value;
        var isHoloTargetObj = state.ObjectRaycastedTo?.GetComponentInAllParents<HoloRootIdentifier>() != null;
        // Holding Alt always blocks placement, as does a locked object that is also a holo target;
        // a locked object of any other kind can still be tagged.
        if (state.AltDown || (locked && isHoloTargetObj))
            return false;

        //don't tag if something is preventing it
        if (!TextCommandHandlers.GetTagCommandAllowed(state))
            return false;

        //otherwise, only look at object targets
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            //Place the tag immediately
            SplatTheThing(c, state);
        }
    }

    /// <summary>
    /// async void: exceptions here are not observed by callers, and a second click may start
    /// another placement before this one completes.
    /// </summary>
    async void SplatTheThing(IContextAccessor c, PointingState state)
    {
        //load the object with that content version
        var loadedObj = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(ContentIdToSplat.Value);
        var remoteSplat = new RemoteContentSplattable(loadedObj, ContentNameToSplat.Value, false, true);

        //build the splat
        var intersection = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        //splat on!
        await remoteSplat.PrepareForSplatting();
        remoteSplat.BeginSplatting(c, intersection, state, new List<ISplattable>(), 1);
    }

    public override IReadonlySetting<CursorData> CurrentCursor { get => currentCursor; }
}
