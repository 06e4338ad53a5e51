using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Velletra.Base.Settings;
using Velletra.UI.Content;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velletra.EngineConnector;

//System to track, filter, and translate key inputs on the keyboard and send those out to terran as 
//button presses
public class KeyboardInputHandler : ControllerAttachment
{
    private ModeInteractor modeInteractor;
    
    private ISetting<bool> leftShiftDown = new Setting<bool>(false);
    private ISetting<bool> rightShiftDown = new Setting<bool>(false);

    /// <summary>
    /// Keys currently held, keyed by KeyCode; a second Pressed for a key already here is sent on as
    /// Changed, and Update releases any entry whose key is no longer held.
    /// </summary>
    Dictionary<KeyCode, ButtonState> DownKeyCodes = new Dictionary<KeyCode, ButtonState>();
    /// <summary>
    /// Characters seen as Pressed; a repeat of the same char is sent as Changed. Nothing in OnGUI
    /// ever sends a char release, so entries are cleared when HandleKey sees a key released.
    /// </summary>
    Dictionary<char, ButtonState> DownChars = new Dictionary<char, ButtonState>();
    
    
    private void Start()
    {
        modeInteractor = Context.Get<ModeInteractor>();
        
        //attach shift event
        leftShiftDown.ChangedEvent += LeftShiftDownOnChangedEvent;
        rightShiftDown.ChangedEvent += RightShiftDownOnChangedEvent;
    }

    /// <summary>
    /// Polling shift here is needed because OnGUI does not give a reliable key event for a modifier
    /// alone; the Setting only raises ChangedEvent when the value flips, so one press gives one
    /// Pressed and one Released.
    /// </summary>
    private void Update()
    {
        leftShiftDown.Value = Input.GetKey(KeyCode.LeftShift);
        rightShiftDown.Value = Input.GetKey(KeyCode.RightShift);
        
        // Runs after the shift poll so a key whose KeyUp never reached OnGUI, for example because
        // focus moved, still gets a Released sent out.
        ClearUnpressedDownKeys();
    }

    //cleanup any down keys that didnt have their up called by OnGUI
    private void ClearUnpressedDownKeys(bool clearAll = false)
    {
        //go through all down codes and check that theye're still down, clear it out if not
        KeyCode[] keys = new KeyCode[DownKeyCodes.Count];
        // Copied to an array first because HandleKey removes released keys from DownKeyCodes, and
        // removing while enumerating the dictionary would throw.
        DownKeyCodes.Keys.CopyTo(keys, 0);

        foreach (var key in keys)
        {
            // clearAll forces every tracked key to Released whether or not it is still physically
            // held.
            if (!Input.GetKey(key) || clearAll)
            {
                DownKeyCodes[key].State = ButtonState.CurrButtonState.Released;
                HandleKey(key, DownKeyCodes[key]);
            }
        }
    }

    private void OnGUI()
    {
        Event e = Event.current;
        if (e.type == EventType.KeyDown || e.type == EventType.KeyUp)
        {
            //composition is to do with the ime, for example when writing an asian character on the keyboard. if the ime is on and users starts typing
            //committing the first string for IME will be 0
            if (Input.imeCompositionMode == IMECompositionMode.On && Input.compositionString != "")
            {
                // While the IME holds an uncommitted composition string the keystrokes belong to
                // that composition, so none of them become button events.
                return;
            }
            
            // Read before the Tab step, so the Enter and input field checks below use the object
            // that was selected when the event arrived.
            GameObject currOb = EventSystem.current.currentSelectedGameObject;

            //tab from item to item if theyre both selectables
            if (e.type == EventType.KeyDown && e.keyCode == KeyCode.Tab && !ScreenUi_AutocompleteDropdown.Instance.AnyDropdownOpen)
            {
                // Tab is skipped while an autocomplete dropdown is open so it does not move focus
                // away from the list. Shift+Tab moves backwards.
                var tabbables = Singletons.GlobalDataContainer().Get<TabbablesDataContainer>();
                tabbables.TabToNextObject(e.shift, false);
            }

            if (!HelperFunctions.NullOrDestroyed(currOb) && currOb.GetComponent<Selectable>())
            {
                //reactive enter if the thing has an enter behavior
                if (e.type == EventType.KeyDown && e.keyCode == KeyCode.Return && IsValidSelectable(currOb))
                {
                    // Enter on a focused Button, Toggle or TMP_Dropdown is turned into a synthetic
                    // click in the Execute category, so keyboard users can activate it like a
                    // mouse click.
                    VelletraPointerEvent pointerEvent = new VelletraPointerEvent(Singletons.DesktopUIPointerContext(), null,
                        new ButtonState(new KeyCodeIdentifier(KeyCode.Return, ButtonIdentifier.ButtonCategory.Execute),
                            ButtonState.CurrButtonState.Pressed, null));
                    currOb.GetComponent<Button>()?.OnPointerClick(pointerEvent);
                    currOb.GetComponent<Toggle>()?.OnPointerClick(pointerEvent);
                    currOb.GetComponent<TMP_Dropdown>()?.OnPointerClick(pointerEvent);
                }
                // A focused TMP_InputField swallows every key, so typing never leaks out as scene
                // shortcuts; only Escape does something here, dropping the focus.
                var inputField = currOb.GetComponent<TMP_InputField>();
                if (inputField != null)
                {
                    //deselect on escape
                    if (e.keyCode == KeyCode.Escape)
                    {
                        EventSystem.current.SetSelectedGameObject(null);
                    }

                    return;
                }
            }

            // On macOS the Command key plays the role of control, so shortcuts match the platform
            // convention.
            KeyboardStateData stateData = new KeyboardStateData(e.shift,
                Singletons.DeviceInitManager().CurrentDevice.IsMacOS() ? e.command : e.control,
                e.alt);

            //key is not nothing
            if (e.keyCode != KeyCode.None)
            {
                // A KeyUp is only forwarded for a key this handler saw go down, so a stray release
                // without a press produces no event.
                if (e.type == EventType.KeyDown || DownKeyCodes.ContainsKey(e.keyCode))
                {
                    var keyState = new ButtonState(new KeyCodeIdentifier(e.keyCode, ButtonIdentifier.ButtonCategory.Other), (e.type == EventType.KeyDown) ? ButtonState.CurrButtonState.Pressed : ButtonState.CurrButtonState.Released, stateData);
                    HandleKey(e.keyCode, keyState);
                    // A key event that was handled does not also send its character, so one
                    // keystroke never fires twice.
                    return; // dont handle the next one
                }
            }
            
            if(e.character != '\0'){
                var keyState = new ButtonState(new CharPressIdentifier(e.character), ButtonState.CurrButtonState.Pressed, stateData);
                // Characters carry no category, so they never trigger Execute or SecondaryExecute
                // behaviour.
                keyState.Button.Category = ButtonIdentifier.ButtonCategory.None;
                HandleChar(e.character, keyState);
            }
                
        }
    }

    //all selectables with button behavior
    private bool IsValidSelectable(GameObject currOb)
    {
        return currOb.GetComponent<TMP_Dropdown>() != null
               || currOb.GetComponent<Button>() != null 
               || currOb.GetComponent<Toggle>() != null;
    }

    private void LeftShiftDownOnChangedEvent(bool shiftIsDown, bool oldvalue)
    {
        HandleKey(KeyCode.LeftShift, new ButtonState(new KeyCodeIdentifier(KeyCode.LeftShift, ButtonIdentifier.ButtonCategory.Other), (!shiftIsDown) ? ButtonState.CurrButtonState.Released : ButtonState.CurrButtonState.Pressed, new KeyboardStateData(shiftIsDown, false, false)));
    }
    
    private void RightShiftDownOnChangedEvent(bool shiftIsDown, bool oldvalue)
    {
        HandleKey(KeyCode.RightShift, new ButtonState(new KeyCodeIdentifier(KeyCode.RightShift, ButtonIdentifier.ButtonCategory.Other), (!shiftIsDown) ? ButtonState.CurrButtonState.Released : ButtonState.CurrButtonState.Pressed, new KeyboardStateData(shiftIsDown, false, false)));
    }

    private void HandleChar(char c, ButtonState keyState)
    {
        // A repeated press of a char already down is sent as Changed, matching the key repeat rule
        // in HandleKey.
        if (keyState.State == ButtonState.CurrButtonState.Pressed && DownChars.ContainsKey(c))
        {
            keyState.State = ButtonState.CurrButtonState.Changed;
        }
        else if (keyState.State == ButtonState.CurrButtonState.Pressed)
        {
            DownChars[c] = keyState;
        }
        else
        {
            DownChars.Remove(c);
        }
        
        // ModeInteractor gets first refusal; only if it does not accept the event does the screen
        // UI handler see it.
        if (!modeInteractor.ReceiveButtonEvent(keyState))
        {
            Singletons.DesktopUIPointerContext().Get<MouseUIInputHandler>()?.ReceiveButtonEvent(keyState);
        }
    }

    private void HandleKey(KeyCode key, ButtonState keyState)
    {
        // Auto-repeat KeyDowns arrive as further Pressed events; they become Changed and the
        // stored state is kept.
        if (keyState.State == ButtonState.CurrButtonState.Pressed && DownKeyCodes.ContainsKey(key))
        {
            keyState.State = ButtonState.CurrButtonState.Changed;
        }
        else
        {
            //change to a Category of execute
            if (keyState.Button.IsKey(KeyCode.Return) || keyState.Button.IsKey(KeyCode.KeypadEnter))
            {
                // Return and keypad Enter both map to Execute, so either confirms the same way.
                keyState.Button.Category = ButtonIdentifier.ButtonCategory.Execute;
            }
            
            if (keyState.State == ButtonState.CurrButtonState.Pressed)
            {
                DownKeyCodes[key] =  keyState;
            }
            else
            {
                DownKeyCodes.Remove(key);
                DownChars.Clear();
            }
        }
        
        if (!modeInteractor.ReceiveButtonEvent(keyState))
        {
            // The category is cleared before the UI handler gets it, so a key ModeInteractor
            // refused cannot act as Execute on screen UI.
            keyState.Button.Category = ButtonIdentifier.ButtonCategory.None;
            Singletons.DesktopUIPointerContext().Get<MouseUIInputHandler>()?.ReceiveButtonEvent(keyState);
        }
    }

    private bool IsEnglishChar(string inputstring)
    {
        //this piece is needed to check for return
        if (inputstring == "\n")
        {
            return true;
        }

        // True only when every character matches the set, since each match covers one char; an
        // empty string gives 0 == 0 and returns true.
        if (new Regex(
                @"[A-Za-z0-9 .,-=+(){}\[\]\\!@#$%^&*_|\<>'?¥`~\p{P}\p{Z}]")
            .Matches(inputstring).Count.Equals(inputstring.Length))
            return true;

        return false;
    }
}
