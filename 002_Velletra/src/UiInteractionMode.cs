/*
 * Routes pointing and button input to IUiInputReceiver components on UI objects under the pointer.
 * ReceivePointing chooses the current receiver from the hit object and its parents, sends
 * pointing-end and pointing-begin when it changes, and updates the cursor. While an execute or
 * right-mouse press is held, ReceivePointing does not switch receivers, so a drag stays with the
 * object it began on. Presses are recorded per button, so each end event reaches the receiver that
 * got the begin. A ContextTouchPadMenuHandler in the context, when present, gets its part of each
 * interaction, and the screen-UI form also handles Escape and context-menu hooks.
 */
using static Velletra.UI.Content.ScreenUi_ContextMenus;
using Velletra.UI.Content;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Velletra.EngineConnector;
using System.Linq;
using Velletra.Base.Collections;
using TiltFive;
using TMPro;
using Velletra.Base.Settings;
using Velletra.Base.Core;
using HTC.UnityPlugin.Vive;

public class UiInteractionMode : AMode
{
    /// <summary>
    /// Receiver that currently gets pointing events; null when the pointer is over no eligible
    /// receiver.
    /// </summary>
    IUiInputReceiver currPointerObj;

    /// <summary>
    /// Maps each held button to the receiver that accepted its press. It is filled in
    /// ReceiveInteractionBegin and emptied per button in ReceiveInteractionEnd.
    /// </summary>
    Dictionary<ButtonIdentifier, IUiInputReceiver> currentPresses = new Dictionary<ButtonIdentifier, IUiInputReceiver>();
    /// <summary>
    /// The first execute or right-mouse button still held, or null. Whenever it is set,
    /// currentPresses holds an entry for it, because both are added and removed together.
    /// </summary>
    ButtonIdentifier executeDown = null;
    /// <summary>
    /// Cursor shown over the current receiver: its overriding cursor, an empty CursorData, or null
    /// when no receiver is active.
    /// </summary>
    Setting<CursorData> currentCursor = new Setting<CursorData>();
    
    /// <summary>
    /// True for the screen UI form, which blocks pointing, handles Escape and drives context menus.
    /// </summary>
    bool isScreenUi;

    public UiInteractionMode(bool isScreenUi)
    {
        this.isScreenUi = isScreenUi;
    }

    /// <summary>The screen UI form; MouseKeyboardCtrlSetup builds it for the screen context.</summary>
    public UiInteractionMode() : this(true) { }

    /// <summary>
    /// Sends the current receiver a final pointing-end, using the ModeInteractor's last pointing
    /// state.
    /// </summary>
    public override void ShutdownMode(IContextAccessor c)
    {
        if (!HelperFunctions.NullOrDestroyed(currPointerObj))
        {
            currPointerObj.ReceivePointingEnd(Context, Context.Get<ModeInteractor>().LastPointingState);
        }
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        // The receiver is chosen again only while no execute press is held.
        if (executeDown == null)
        {
            if (state.ObjectRaycastedTo != null)
            {
                // The current receiver is replaced when it is gone, has no GameObject, or differs
                // from the one the hierarchy search now yields.
                if(HelperFunctions.NullOrDestroyed(currPointerObj) || currPointerObj.GetGameObject() == null || GetPtrObjFromParent(state.ObjectRaycastedTo, state ) != currPointerObj)
                {
                    ChangeCurrPointerObjObject(GetPtrObjFromParent(state.ObjectRaycastedTo, state), state);
                }
            }
            else
            {
                // Pointing at nothing ends pointing on the old receiver and leaves none current.
                ChangeCurrPointerObjObject(null, state);
            }
        }

        if(!HelperFunctions.NullOrDestroyed(currPointerObj))
        {
            currPointerObj?.ReceivePointing(Context, state);
        }
    }

    void ChangeCurrPointerObjObject(IUiInputReceiver newLookObject, PointingState state)
    {
        // While a press is held, the switch goes ahead only if the current receiver is the one
        // holding that press; otherwise the call does nothing.
        if (executeDown != null && currPointerObj != currentPresses[executeDown])
        {
            return;
        }

        // Ending on the old receiver before beginning on the new one means each receiver sees an
        // end for every begin.
        TryLookEnd(state);
        currPointerObj = newLookObject;
        TryLookBegin(state);
    }

    void TryLookBegin(PointingState state)
    {
        if (HelperFunctions.NullOrDestroyed(currPointerObj))
        {
            return;
        }

        if (currPointerObj.OverridingCursor != null)
        {
            currentCursor.Value = currPointerObj.OverridingCursor;
        }
        else
        {
            currentCursor.Value = new CursorData(null);
        }

        currPointerObj.ReceivePointingBegin(Context, state);
    }

    void TryLookEnd(PointingState state)
    {
        // The cursor is cleared first, so it stays null when the new receiver is absent.
        currentCursor.Value = null;

        if (!HelperFunctions.NullOrDestroyed(currPointerObj))
        {
            currPointerObj.ReceivePointingEnd(Context, state);
        }
    }

    /// <summary>
    /// For each transform returned for the hit object and its parents, the receivers on it are
    /// tried in descending PriorityLevel. The first one whose permissions allow it and that accepts
    /// pointing wins; with priorities 5 and 1 on one transform and both accepting, the priority-5
    /// receiver is returned. Receivers marked DependentOnInteractionPermissions are skipped while
    /// InteractionsEnabled is false.
    /// </summary>
    IUiInputReceiver GetPtrObjFromParent(GameObject objToSearchAbove, PointingState state)
    {
        foreach (Transform t in objToSearchAbove.GetComponentsInAllParents<Transform>().ToList())
        {
            foreach (IUiInputReceiver rec in t.GetComponents<IUiInputReceiver>().OrderByDescending(inp => inp.PriorityLevel).ToList())
            {
                if((!rec.DependentOnInteractionPermissions || UserSettings.Instance.InteractionsEnabled.Value) && rec.ReceivePointingAllowed(Context, state))
                {
                    return rec;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only the screen form blocks pointing, and only while a live receiver is current.
    /// </summary>
    public override bool BlocksPointing
    {
        get
        {
            return isScreenUi && !HelperFunctions.NullOrDestroyed(currPointerObj);
        }
    }

    /// <summary>
    /// The touch pad menu handler answers first, then the current receiver. Failing both, receivers
    /// on the current receiver's object and its parents are searched in priority order for one that
    /// allows both pointing and this interaction, and with changePtrObj it becomes current.
    /// </summary>
    public bool CheckInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state, bool changePtrObj)
    {
        if(Context.Get<ContextTouchPadMenuHandler>() != null && Context.Get<ContextTouchPadMenuHandler>().ReceiveInteractionAllowed(c, button, state))
        {
            return true;
        }

        if (HelperFunctions.NullOrDestroyed(currPointerObj))
        {
            return false;
        }

        if (currPointerObj.ReceiveInteractionAllowed(Context, button, state))
        {
            return true;
        }

        // A receiver without a GameObject gives an empty search instead of a null reference.
        foreach (Transform t in currPointerObj.GetGameObject()?.GetComponentsInAllParents<Transform>()?.ToList() ?? new List<Transform>())
        {
            foreach (IUiInputReceiver rec in t.GetComponents<IUiInputReceiver>().OrderByDescending(inp => inp.PriorityLevel).ToList())
            {
                if ((!rec.DependentOnInteractionPermissions || UserSettings.Instance.InteractionsEnabled.Value) && rec.ReceivePointingAllowed(Context, state))
                {
                    if (rec.ReceiveInteractionAllowed(Context, button, state))
                    {
                        if (changePtrObj)
                        {
                            ChangeCurrPointerObjObject(rec, state);
                        }
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // In the screen form these execute side effects run even when the press is later refused:
        // clicking empty space clears the event system selection, and context menus are told an
        // interaction began.
        if (isScreenUi && button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
        {
            if (state.ObjectRaycastedTo == null)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }

            ContextMenus.HandleUiInteractionBegin(state.ObjectRaycastedTo);
        }

        // Escape is always accepted in the screen form, so ReceiveInteractionBegin can handle it.
        if (isScreenUi && button.Button.IsKey(KeyCode.Escape))
        {
            return true;
        }

        return CheckInteractionAllowed(c, button, state, true);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Escape works in steps: first it leaves maximized stream mode, then it closes menus,
        // dialogs and popups and clears the selection, and only when none is open does it switch
        // the desktop pointer context to ExplorerMode.
        if (isScreenUi && button.Button.IsKey(KeyCode.Escape))
        {
            if(VideoConferenceMenuBindings.GlobalStreamModeMaximized.Value)
            {
                VideoConferenceMenuBindings.GlobalStreamModeMaximized.Value = false;
            }
            else if(c.Get<IContextMenuPlacer>().ContextMenuOpen || c.Get<IDialogPlacer>().DialogsOpen || c.Get<IPopupPlacer>().PopupsOpen)
            {
                c.Get<IContextMenuPlacer>().CloseContextMenu();
                c.Get<IDialogPlacer>().CloseAllDialogs();
                c.Get<IPopupPlacer>().CloseAllPopups();
                ContextHelpers.ControllerDataContainer(c).Get<SelectionData>().SelectObject(null);
            }
            else
            {
                Singletons.DesktopScenePointerContext().Get<ModeController>().SetNewExplicitMode(new ExplorerMode());
            }
        }

        if (!HelperFunctions.NullOrDestroyed(currPointerObj) && currPointerObj.ReceiveInteractionAllowed(Context, button, state))
        {
            // Storing the receiver per button lets the end event reach it even after the pointer
            // moves elsewhere.
            currentPresses[button.Button] = currPointerObj;

            // Only the first execute or right-mouse press sets executeDown; later presses leave it
            // unchanged until that button is released.
            if (executeDown == null && (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse)))
            {
                executeDown = button.Button;
            }

            currPointerObj.ReceiveInteractionBegin(Context, button, state);
        }

        if (Context.Get<ContextTouchPadMenuHandler>() != null && Context.Get<ContextTouchPadMenuHandler>().ReceiveInteractionAllowed(c, button, state))
        {
            Context.Get<ContextTouchPadMenuHandler>().ReceiveInteractionBegin(c, button, state);
        }
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (currentPresses.ContainsKey(button.Button))
        {
            if (!HelperFunctions.NullOrDestroyed(currentPresses[button.Button]))
            {
                // Releasing outside the pressed receiver's object hierarchy, or over nothing,
                // marks the button as canceled before the receiver gets the end event.
                if (state.ObjectRaycastedTo == null || !state.ObjectRaycastedTo.IsDeepChildOf(currentPresses[button.Button].GetGameObject()))
                {
                    button.State = ButtonState.CurrButtonState.Canceled;
                }

                currentPresses[button.Button].ReceiveInteractionEnd(Context, button, state);
            }

            // The entry is removed even when the receiver has been destroyed, so no stale press
            // stays behind.
            currentPresses.Remove(button.Button);

            if (executeDown != null && executeDown.Equals(button.Button))
            {
                executeDown = null;
            }

        }

        if (Context.Get<ContextTouchPadMenuHandler>() != null && Context.Get<ContextTouchPadMenuHandler>().ReceiveInteractionAllowed(c, button, state))
        {
            Context.Get<ContextTouchPadMenuHandler>().ReceiveInteractionEnd(c, button, state);
        }

        // In the screen form, context menus are told the interaction ended on every execute or
        // right-mouse release, whether or not a receiver took the press.
        if (isScreenUi && (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse)))
        {
            ContextMenus.HandleUiInteractionEnd(state.ObjectRaycastedTo);
        }
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (!HelperFunctions.NullOrDestroyed(currPointerObj))
        {
            if (currPointerObj.ReceiveChangeAllowed(Context, button, state))
            {
                return true;
            }

            // Unlike the interaction search, this walks receivers in the order
            // GetComponentsInAllParents returns them, without sorting by priority, and always
            // makes the accepting one current.
            foreach (IUiInputReceiver rec in currPointerObj.GetGameObject().GetComponentsInAllParents<IUiInputReceiver>())
            {
                if ((!rec.DependentOnInteractionPermissions || UserSettings.Instance.InteractionsEnabled.Value) && rec.ReceivePointingAllowed(Context, state))
                {
                    if (rec.ReceiveChangeAllowed(Context, button, state))
                    {
                        ChangeCurrPointerObjObject(rec, state);
                        return true;
                    }
                }
            }
        }

        if ((Context.Get<ContextTouchPadMenuHandler>() != null && Context.Get<ContextTouchPadMenuHandler>().ReceiveChangeAllowed(c, button, state)))
        {
            return  true;
        }

        return false;
    }

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        // A change goes to the current receiver when it accepts it; otherwise it goes to the touch
        // pad menu handler, if the context has one.
        if (!HelperFunctions.NullOrDestroyed(currPointerObj) && currPointerObj.ReceiveChangeAllowed(Context, button, state))
        {
            currPointerObj.ReceiveChange(Context, button, state);
        }
        else
        {
            Context.Get<ContextTouchPadMenuHandler>()?.ReceiveChange(c, button, state);
        }
    }

    /// <summary>
    /// Returns the current receiver with its GameObject when it is of type T. If the receiver is
    /// live but not a T, the first item is default and only the GameObject is filled. Without a
    /// live receiver the result is null.
    /// </summary>
    public override Pair<T, GameObject> GetOverridingInteractedObject<T>()
    {
        if (currPointerObj is T)
        {
            return new Pair<T, GameObject>(currPointerObj as T, currPointerObj.GetGameObject());
        }

        if (!HelperFunctions.NullOrDestroyed(currPointerObj))
        {
            return new Pair<T, GameObject>(default, currPointerObj.GetGameObject());
        }

        return null;
    }

    public override IReadonlySetting<CursorData> CurrentCursor => currentCursor;
}
