/*
 * A mode that moves the current selection while it is active. The constructor creates the active
 * movers for the selection with one shared batch id, a random 8-character string when none is
 * given. It seeds the strategy set with the hit point as the manipulation start and the first
 * mover's position as the focus point. Each pointing update feeds the strategy set with the latest
 * scroll data and applies the merged manipulation to every mover. Releasing an Execute button ends
 * the mode, and shutting the mode down commits every mover.
 */
using Assets.Scripts;
using Assets.Scripts.Misc;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using System;
using System.Linq;
using UnityEngine;

#nullable enable

public class MovementMode : AMode
{
    private MovementStrategySet strategySet;
    
    private IActiveMover[]? activeMovers;

    private MovementStrategyInputState inputState = new MovementStrategyInputState();
    /// <summary>
    /// When set, the first Execute release is swallowed once and only a later release ends the
    /// mode.
    /// </summary>
    private bool _willReceiveExistingInput;

    /// <summary>
    /// Set by ReceiveChange and cleared by the next ReceivePointing, so each scroll step is applied
    /// only once.
    /// </summary>
    private AxisStateData lastAxisData;

    private PropertyId id;

    public MovementMode(Assets.Scripts.Misc.ISelection sel, Vector3 hitPoint, Vector3 controllerOrientation, MovementStrategySet strats, 
        bool receiveExistingInput = false, string? batch = null)
    {
        var manipStart = new TransformData(hitPoint, Vector3.zero);
        
        _willReceiveExistingInput = receiveExistingInput;

        // One batch id is shared by all movers.
        batch = batch ?? Rand.RandomString(8);
        
        activeMovers = ActiveMoverFactory.ConstructMoversFor(sel, manipStart, batch);
        
        // With no movers, the hit point itself becomes the focus point.
        var editStart = activeMovers.Any() ? activeMovers[0].GetCurrentPosition() : manipStart;
        
        strategySet = strats;
        // The null pointing state makes the first CalculateManipulationsFromInput call only record
        // input and return null.
        strategySet.SetupInitialData(manipStart, editStart, null);
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        c.Get<ControllerAudioManager>().TryPlaySingleClip(Velletra.UI.Content.AssetsAccessor.Sounds.Instance.StringToAudioClip("setDownWood"));
    }

    /// <summary>
    /// Shutdown commits the movers rather than cancelling them, so leaving the mode keeps the last
    /// posted position.
    /// </summary>
    public override void ShutdownMode(IContextAccessor c)
    {
        activeMovers?.ForEach(am =>
        {
            am?.Commit();
        });
        activeMovers = null;

        strategySet?.Shutdown();
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        // Movers are null after shutdown, so a stray pointing update just returns to the explicit
        // mode.
        if (activeMovers == null)
        {
            c.Get<ModeController>().ReturnToExplicitMode();
            return;
        }

        inputState.CtrlDown = state.CtrlDown;
        inputState.ShiftDown = state.ShiftDown;
        
        try
        {
            var objectManips = strategySet.CalculateManipulationsFromInput(state, lastAxisData, inputState);
            // Cleared even when no manipulation was produced, so stale scroll input is never
            // replayed.
            lastAxisData = null;
            
            if (objectManips != null)
            {
                // Apply new World transform with parent conversion
                if (!activeMovers.All(am => am?.UpdateBy(objectManips) ?? true))
                {
                    // A mover failed; leave the mode
                    c.Get<ModeController>().ReturnToExplicitMode();
                    return;
                }
            }
        }
        catch (Exception)
        {
        }
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        //when lookin' for buttons...
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            if (_willReceiveExistingInput)
            {
                _willReceiveExistingInput = false;
            }
            else
            {
                c.Get<ModeController>().ReturnToExplicitMode();
            }
        }
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Only mouse scroll changes that carry axis data are accepted, and ReceiveChange stores
        // exactly these.
        return button.StateData is AxisStateData axis && button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll);
    }

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        lastAxisData = button.StateData as AxisStateData;
    }

    public override bool BlocksPointing => true;
    public override bool DisablesUiInteractions => true;
}

#nullable restore
