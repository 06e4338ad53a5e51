/*
 * Shows the touchpad menu that matches the current VR movement state on this controller and routes
 * DPad press and touch input to it. A movement-state change rebuilds a list of menu models, and
 * any list change makes the list's first entry the current menu. A current-menu change closes the
 * old GenericTouchPadMenu before building a new one, with held DPad presses kept in dpadPresses
 * across the swap. Setup must run before any of this happens, and OnDestroy removes the same four
 * handlers.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.TouchPadMenus;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using UnityEngine;

public class ContextTouchPadMenuHandler : ControllerAttachment, IInputReceiver
{
    
    
    private NotifyList<TouchPadMenuModel> currentTouchpadMenus = new NotifyList<TouchPadMenuModel>();
    private ISetting<TouchPadMenuModel> currentMenu = new Setting<TouchPadMenuModel>();
    private GenericTouchPadMenu currentTouchpadObject;
    private Dictionary<ButtonIdentifier, GenericTouchPadMenu> dpadPresses = new Dictionary<ButtonIdentifier, GenericTouchPadMenu>();

    public void Setup()
    {
        currentTouchpadMenus.ItemAddedEvent += CurrentTouchpadMenusOnItemAddedEvent;
        currentTouchpadMenus.ItemRemovedEvent += CurrentTouchpadMenusOnItemRemovedEvent;
        currentMenu.ChangedEvent += CurrentMenuOnChangedEvent;
        UserSettings.Instance.VrMovementState.ChangedEvent += CurrMoveStateOnChangedEvent;
        // Runs the handler once with the present state so a menu exists without waiting for a
        // change.
        CurrMoveStateOnChangedEvent(UserSettings.Instance.VrMovementState.Value, default(VrMoveState));
    }

    private void OnDestroy()
    {
        currentTouchpadMenus.ItemAddedEvent -= CurrentTouchpadMenusOnItemAddedEvent;
        currentTouchpadMenus.ItemRemovedEvent -= CurrentTouchpadMenusOnItemRemovedEvent;
        currentMenu.ChangedEvent -= CurrentMenuOnChangedEvent;
        UserSettings.Instance.VrMovementState.ChangedEvent -= CurrMoveStateOnChangedEvent;
    }

    private void CurrMoveStateOnChangedEvent(VrMoveState newvalue, VrMoveState oldvalue)
    {
        // States not named below add no menu.
        currentTouchpadMenus.Clear();
        if (newvalue == VrMoveState.TeleportAroundGround)
        {
            currentTouchpadMenus.Add(TouchpadMenus.CreateTeleportTouchpadMenu());
        }

        if (newvalue == VrMoveState.WalkAroundGround || newvalue == VrMoveState.WalkAroundNoGround)
        {
            currentTouchpadMenus.Add(TouchpadMenus.CreateWalkTouchpadMenu());
        }
        
        if (newvalue == VrMoveState.FlyContinuous || newvalue == VrMoveState.TeleportToHit)
        {
            currentTouchpadMenus.Add(TouchpadMenus.CreateFlyTouchpadMenu());
        }
    }

    private void CurrentMenuOnChangedEvent(TouchPadMenuModel newValue, TouchPadMenuModel oldValue)
    {
        // Closing first ends held presses on the old object before they are replayed on the new
        // one.
        if(oldValue != null)
            CloseTouchpadMenu();
        if(newValue != null)
            OpenTouchpadMenu(newValue);
    }

    private void CurrentTouchpadMenusOnItemRemovedEvent(IReadonlyNotifyList<TouchPadMenuModel> list, TouchPadMenuModel item)
    {
        DetermineNewTopMenu();
    }

    private void CurrentTouchpadMenusOnItemAddedEvent(IReadonlyNotifyList<TouchPadMenuModel> list, TouchPadMenuModel item, int index)
    {
        DetermineNewTopMenu();
    }

    private void DetermineNewTopMenu()
    {
        TouchPadMenuModel newMenu = null;
        // Takes the first item in the list, or null when the list is empty.
        foreach (TouchPadMenuModel disp in currentTouchpadMenus)
        {
            if (newMenu == null)
                newMenu = disp;
        }
        currentMenu.Value = newMenu;
    }
    
    private void OpenTouchpadMenu(TouchPadMenuModel menu)
    {
        currentTouchpadObject = new GenericTouchPadMenu();
        currentTouchpadObject.SetupMenu(menu.Buttons);
        // Replays presses still held from before the swap, so a DPad button held while the menu
        // changes acts as pressed on the new menu; a copy is iterated so a change to dpadPresses
        // during PressBegin cannot break the loop.
        foreach (KeyValuePair<ButtonIdentifier,GenericTouchPadMenu> downDpad in new Dictionary<ButtonIdentifier, GenericTouchPadMenu>(dpadPresses))
        {
            currentTouchpadObject.PressBegin(Context, downDpad.Key);
        }
    }

    private void CloseTouchpadMenu()
    {
        // Presses are ended on the closing object but stay in dpadPresses, which is what lets
        // OpenTouchpadMenu replay them.
        foreach (KeyValuePair<ButtonIdentifier,GenericTouchPadMenu> downDpad in dpadPresses.ToList())
        {
            currentTouchpadObject?.PressEnd(Context, downDpad.Key);
        }
        currentTouchpadObject?.DisplayEnd(Context);
        currentTouchpadObject = null;
    }
    
    public void ReceivePointing(IContextAccessor c, PointingState state)
    {
    }

    public bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Input is claimed only while a menu object exists, and only for DPad press or touch.
        if(currentTouchpadObject == null) return false;
        return button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadPress) ||
               button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch);
    }

    public void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadPress))
        {
            // Keyed by button, so a repeated begin for the same button overwrites rather than
            // duplicates; every call here passes this attachment's Context, not c.
            dpadPresses[button.Button] = currentTouchpadObject;
            currentTouchpadObject?.PressBegin(Context, button.Button);
        }
    }

    public void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (dpadPresses.ContainsKey(button.Button))
        {
            dpadPresses.Remove(button.Button);
            currentTouchpadObject?.PressEnd(Context, button.Button);
        }
        if (button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch))
        {
            // The end of a touch is sent to the menu as a zero axis value.
            button.StateData = new AxisStateData(Vector2.zero, Vector2.zero);
            currentTouchpadObject?.TouchPadMoving(Context, button);
        }
    }

    public bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        if(currentTouchpadObject == null) return false;
        return button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch);
    }

    public void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        currentTouchpadObject?.TouchPadMoving(Context, button);
    }
}
