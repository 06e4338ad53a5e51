/*
 * Maps desktop keyboard shortcuts to application actions. ReceiveInteractionAllowed lists the keys
 * and Ctrl combinations this mode claims, and ReceiveInteractionBegin carries out the action for
 * each. Some keys are claimed only when easter eggs are allowed, and others act only for certain
 * builds, devices or room states.
 */
using Velletra.Base.Core;
using Velletra.EngineConnector;
using Velletra.Base.Settings;
using Velletra.UI.Content;
using UnityEngine;

public class DefaultMouseUiMode : AMode
{

    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Ctrl counts only when the state data is keyboard data; any other kind gives false.
        bool ctrl = button.StateData is KeyboardStateData && ((KeyboardStateData) button.StateData).CtrlDown;
        if ((button.Button.IsKey(KeyCode.Z) || button.Button.IsKey(KeyCode.Y) || button.Button.IsKey(KeyCode.Alpha0)) && ctrl)
        {
            return true;
        }
        if (button.Button.IsKey(KeyCode.F6))
            return true;
        // Test shortcuts are claimed only when easter eggs are allowed.
        if (AppInfo.EasterEggsAllowed)
        {
            if (button.Button.IsKey(KeyCode.N) || button.Button.IsKey(KeyCode.B) ||
                button.Button.IsKey(KeyCode.M) || button.Button.IsKey(KeyCode.K) ||
                (button.Button.IsKey(KeyCode.E) && ctrl) ||
                (button.Button.IsKey(KeyCode.W) && ctrl) ||
                (button.Button.IsKey(KeyCode.T) && ctrl))
                return true;
        }

        if (button.Button.IsKey(KeyCode.N) && ctrl)
            return true;
        
        if (button.Button.IsKey(KeyCode.R) && ctrl)
            return true;
        // Function keys, Tab and Home are claimed with or without Ctrl.
        return button.Button.IsKey(KeyCode.F5) || button.Button.IsKey(KeyCode.F8) || button.Button.IsKey(KeyCode.F9) ||
               button.Button.IsKey(KeyCode.F10) || button.Button.IsKey(KeyCode.F11) || button.Button.IsKey(KeyCode.Tab) || button.Button.IsKey(KeyCode.Home);
    }

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        bool ctrl = ((KeyboardStateData)button.StateData)?.CtrlDown ?? false;
        
        // Home or Ctrl+0 returns both the desktop and the VR views to their start.
        if (button.Button.IsKey(KeyCode.Home) || (button.Button.IsKey(KeyCode.Alpha0) && ctrl))
        {
            SessionActions.ReturnDesktopToStart();
            SessionActions.ReturnVrToStart();
        }

        if (button.Button.IsKey(KeyCode.F6))
        {
            SessionActions.DisplayLoDInfo();
        }
        
        if (button.Button.IsKey(KeyCode.F8))
        {
            // F8 only switches the transient server toggle on, never off, and only in dev or stage
            // builds or when server changes are permitted.
            if (AppInfo.DevOrStageBuild || UserSettings.Instance.CanChangeServer)
            {
                UserSettings.Instance.CanChangeServerTransientToggle.Value = true;
            }
        }
        if (button.Button.IsKey(KeyCode.F10))
        {
            Singletons.ScreenshotCameraHandler().TakeScreenshot(1);
        }
        
        // F11 toggles screen-space menus on any device and F9 does so only on macOS; either works
        // only while in a room.
        if ((DeviceEnumExtension.IsMacOS(Singletons.DeviceInitManager().CurrentDevice) && button.Button.IsKey(KeyCode.F9)) 
            || button.Button.IsKey(KeyCode.F11))
        {
            if (Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
            {
                UserSettings.Instance.ScreenspaceMenusVisible.Toggle();
            }
        }
        
        if (button.Button.IsKey(KeyCode.F5))
        {
            DebugOutput.Log("User triggering manual RTC restart (F5).");
            // Does nothing when there is no RTC context.
            Singletons.SessionController().RtcContext?.ForceRestartSystem();
        }
        // Each key below raises a fixed test dialog, alert, log warning or exception.
        if (AppInfo.EasterEggsAllowed)
        {
            if (button.Button.IsKey(KeyCode.M))
            {
                string message = "(I am a test message)\n" +
                                 "Hear ye, hear ye, heed my warning:\n" +
                                 "Five moons hence a darkness shall fall across the land.\n" +
                                 "In this hour of need, four heroes of code (and one of QA) shall rise and battle evil.\n" +
                                 "Some will fall, but in the end they shall save the land and bring peace to the universe.\n" +
                                 "Look for their coming at ~10:20am on the fifth day.\n" +
                                 "At dawn, look to the Scrum.\n\n\n\n\n\nCut to Minas Tirith.  The movie ends here right?" +
                                 "\n\n\n\n\nCut to the Shire.  Is this the end of the movie?\n\n\n\n\n\n\n\n" +
                                 "Nope!  Cut to the Grey Havens.\n" +
                                 "Do you need to pee yet?  Too bad!\n\n\n\n\n\n\n\n" +
                                 "Cut to Sam saying \"Well I'm back\".\n" +
                                 "We know!  You've been back for awhile!\n" +
                                 "You've got multiple kids now!\n" +
                                 "*Sigh*";
                // M and B both reuse the dialog id okmsg.
                DialogHelper.Create.OkMessage(c, "okmsg", "Test Message", $"{message}.");
            }

            if (button.Button.IsKey(KeyCode.B))
            {
                string message = "Test";
                DialogHelper.Create.OkMessage(c, "okmsg", "Test Message", $"{message}.");
            }

            if (button.Button.IsKey(KeyCode.K))
            {
                ScreenUi_Dialogs.Dialogs.AddAlert("Test Alert", 3f);
            }

            if (button.Button.IsKey(KeyCode.E) && ctrl)
            {
                // Ctrl+E and Ctrl+T throw out of the input handler instead of showing a dialog.
                throw new System.Exception("(I am a test ERROR message)\n" +
                                           "We're gonna need a bigger QA team... " +
                                           "\n\n\n\n\n\nAnd blackjack\n\n\n\n\n\n\n\nAnd maybe other stuff...");
            }
                
            if (button.Button.IsKey(KeyCode.W) && ctrl)
            {
                DebugOutput.Warning("(I am a test WARNING message)\n" +
                                    "We're gonna need a bigger QA team... " +
                                    "\n\n\n\n\n\nAnd blackjack\n\n\n\n\n\n\n\nAnd maybe other stuff...");
            }
                
            if (button.Button.IsKey(KeyCode.T) && ctrl)
            {
                throw new System.Exception("(I am a test ERROR message)\n" +
                                           "A second test error, for stacking testing.");
            }
        }

        if (button.Button.IsKey(KeyCode.N) && ctrl)
        {
            DesktopPropertiesMenuController.ShowPropsNavEditor();
        }
            
        if (button.Button.IsKey(KeyCode.R) && ctrl)
        {
            UserSettings.Instance.ShowReadonlyPropertyValues.Value = !UserSettings.Instance.ShowReadonlyPropertyValues.Value;
        }
            
        if (button.Button.IsKey(KeyCode.Z) && ctrl)
        {
            SessionActions.UndoModel();
        }
        else if (button.Button.IsKey(KeyCode.Y) && ctrl)
        {
            SessionActions.RedoModel();
        }
    }

}
