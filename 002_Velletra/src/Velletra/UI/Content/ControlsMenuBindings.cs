/*
 * Fills the named bool, changeable-bool and string tables that the controls menu binds to, using
 * touch and spatial capability, the VR flag from the context, the current platform and the
 * detected VR hardware. One private selection setting feeds four derived "Selected" flags, so the
 * public Select methods change which control page is shown just by writing that value. Most values
 * are computed once in Setup. Only the selection flags and the always-open user setting keep
 * changing afterwards.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class ControlsMenuBindings : MenuBindingsAttachment
    {
        private enum DeviceControls
        {
            Keyboard = 0, Mouse, VrController, Touch
        }
        /// <summary>
        /// Holds the selected control page. It starts on Keyboard, Setup may override it, and the
        /// Select methods change it later.
        /// </summary>
        private ISetting<DeviceControls> deviceCtrls = new Setting<DeviceControls>(DeviceControls.Keyboard);

        public void  Setup(IContextAccessor c)
        {
            var isPhone = DeviceInfo.Info.HasTouch;
            var isVr = c.IsVr();
            var canShowController = DeviceInfo.Info.HasSpatial;
            
            // Function is here up top because it affects binding order in below
            if (isPhone)
                deviceCtrls.Value = DeviceControls.Touch;

            // VR is checked after touch, so a device that reports both touch and VR ends up on the
            // VrController page.
            if (isVr) 
                deviceCtrls.Value = DeviceControls.VrController;

            // Switching between several pages is allowed only on a session that is neither phone
            // nor VR.
            bools["MoreThanOneMenuPossible"] = new Setting<bool>(!isPhone && !isVr);
            bools["CanShowController"] = new Setting<bool>(canShowController);

            // BUGFIX: tree list will stop visibility bindings if it's already false, so doing this neater binding approach
            bools["KeyboardSelected"] = deviceCtrls.Translating(dc => dc == DeviceControls.Keyboard);
            // Each flag is a live translation of deviceCtrls rather than a fixed value, so one of
            // the four is true at a time and all of them update when a Select method writes a new
            // value.
            bools["MouseSelected"] = deviceCtrls.Translating(dc => dc == DeviceControls.Mouse);
            bools["ControllerSelected"] = deviceCtrls.Translating(dc => dc == DeviceControls.VrController);
            bools["TouchSelected"] = deviceCtrls.Translating(dc => dc == DeviceControls.Touch);

            // Fixed false here; nothing in this class ever changes it.
            bools["InAr"] = new Setting<bool>(false);

            // The platform flags are read once during Setup and then wrapped as constant settings.
            var win = new Setting<bool>(Singletons.DeviceInitManager().CurrentDevice.IsWindows());
            var mac = new Setting<bool>(Singletons.DeviceInitManager().CurrentDevice.IsMacOS());
            var magicLeap = new Setting<bool>(Singletons.DeviceInitManager().CurrentDevice.IsMagicLeap());
            bools["IsWindows"] = win;
            bools["IsMac"] = mac;
            bools["IsMagicLeap"] = magicLeap;

            //Is using a particular controller
            bool viveTiltController = HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Vive
                || HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.ViveCosmos;
            // These controller families are decided once, from exact string matches on the init
            // manager's device name and from the detected Windows VR device.
            bool oculusController = Singletons.DeviceInitManager().CurrentDevice == "quest"
                || Singletons.DeviceInitManager().CurrentDevice == "pico"
                || HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Rift;
            bool mrController = HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.WindowsMr;
            bool mlController = Singletons.DeviceInitManager().CurrentDevice.IsMagicLeap();

            bools["UsingViveController"] = new Setting<bool>(viveTiltController);
            bools["UsingOculusController"] = new Setting<bool>(oculusController);
            bools["UsingMrController"] = new Setting<bool>(mrController);
            bools["UsingMlController"] = new Setting<bool>(mlController);

            // UsingAnyController is true if any of the four families matched. The button also
            // needs spatial support, so a matched controller on a device without HasSpatial keeps
            // ControllerButtonVisible false.
            var hasControllers = new Setting<bool>(viveTiltController || oculusController || mrController || mlController);
            bools["UsingAnyController"] = hasControllers;
            bools["ControllerButtonVisible"] = hasControllers.Translating(b => b && canShowController);
            
            // Unlike the other entries, this one is the persistent user setting itself, placed in
            // the changeable table.
            changeableBools["AlwaysOpenControlsMenu"] = UserSettings.Instance.AlwaysOpenControlsScreen;

            // Windows wins over macOS. On any other platform both labels become empty strings.
            var platformCommand = win.Value ? "Ctrl" : (mac.Value ? "Cmd" : "");
            var platformFunc = win.Value ? "F11" : (mac.Value ? "F9" : "");
        
            strings["CommandControlText"] = new Setting<string>(platformCommand);
            strings["HideUnhideUIText"] = new Setting<string>(platformFunc);
        }

        /// <summary>
        /// Each Select method only writes deviceCtrls, and the Selected flags built in Setup follow
        /// the change.
        /// </summary>
        public void SelectKeyboard() => deviceCtrls.Value = DeviceControls.Keyboard;
        public void SelectMouse() => deviceCtrls.Value = deviceCtrls.Value = DeviceControls.Mouse;
        public void SelectController() => deviceCtrls.Value = deviceCtrls.Value = DeviceControls.VrController;
        public void SelectTouch() => deviceCtrls.Value = deviceCtrls.Value = DeviceControls.Touch;
    }
}
