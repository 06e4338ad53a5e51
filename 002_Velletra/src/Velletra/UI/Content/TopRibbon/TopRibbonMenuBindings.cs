/*
 * Binds the top ribbon to the desktop's persistent menu state, session state, AR mode and room
 * policies, and provides the commands its buttons call. Start looks up DesktopPersistentMenusData
 * from the desktop pointer context and publishes bools. Most of these are composed from live
 * settings with And, Or and Inverse, so they update as their sources change. The toggle methods
 * keep the chat, users and properties side menus apart, helped by a PropertiesMenuOpen handler
 * subscribed in Start and removed on destroy. The mode methods set a new explicit mode on the
 * ModeController.
 */
using System;
using Assets.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content.TopRibbon
{
    public class TopRibbonMenuBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Assigned in Start; every command below dereferences it, so none of them may run before
        /// Start.
        /// </summary>
        private DesktopPersistentMenusData menusData;
        private void Start()
        {
            var context = Singletons.DesktopScenePointerContext();
            menusData = context.Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();
            menusData.PropertiesMenuOpen.ChangedEvent += PropertiesMenuOpenOnChangedEvent;
            // Removing the handler on destroy keeps the shared PropertiesMenuOpen setting from
            // calling into this component after it is gone.
            this.ExecOnDestroy(() => menusData.PropertiesMenuOpen.ChangedEvent -= PropertiesMenuOpenOnChangedEvent);
            // A ratio above 1.7 counts as wide: 16:9 (about 1.78) is wide, while 16:10 (1.6) and
            // 4:3 (about 1.33) are not.
            var wideScreen = MenuBindingHelpers.CurrScreenAspectRatio().Translating(ratio => ratio > 1.7f);
            bools["WideScreen"] = wideScreen;
            bools["InRoom"] = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState
                .Translating(state => state == SessionStateData.State.InRoom);
            
            // Built once from device info at Start rather than tracked live.
            var hasArMode = new Setting<bool>(DeviceInfo.Info.HasScreenAr);
            var inArMode = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode;
            
            bools["HasArMode"] = hasArMode;
            bools["InArMode"] = inArMode;
            // Outside AR mode exactly one of the regular and tablet menus is visible, chosen by
            // WideScreen; in AR mode neither is visible.
            bools["RegularViewMenuVisible"] = inArMode.Inverse().AndSetting(wideScreen);
            bools["TabletViewMenuVisible"] = inArMode.Inverse().AndSetting(wideScreen.Inverse());
            bools["ChatHasNew"] = Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>().ChatHasNew;
            bools["ChatActive"] = menusData.ChatOpen;
            bools["UsersActive"] = menusData.UsersOpen;
            bools["ToolsActive"] = menusData.ToolsMenuOpen;
            
            bools["JoystickOpen"] = menusData.JoystickOpen;
            bools["PropertiesActive"] = menusData.PropertiesMenuOpen;
            
            bools["StreamMenuOpen"] = menusData.StreamMenuOpen;
            
            bools["ObjectViewerActive"] = menusData.ObjectExplorerOpen;
            bools["TranscriptionHudActive"] = menusData.TranscriptionHudOpen;
            
            // Because inArMode is either true or false, canSwitch reduces to hasArMode. With
            // screen AR, an open stream menu shows the mini presentation UI; without it, the full
            // one.
            var canGoToTabletMode = hasArMode.AndSetting(inArMode);
            var canGoToArMode = hasArMode.AndSetting(inArMode.Inverse());
            
            bools["CanSwitchToTabletMode"] = canGoToTabletMode;
            bools["CanSwitchToArMode"] = hasArMode.AndSetting(inArMode.Inverse());
            
            var canSwitch = canGoToTabletMode.OrSetting(canGoToArMode);
            bools["ShowPresentationUI"] = menusData.StreamMenuOpen;
            bools["ShowMiniPresentationUI"] = menusData.StreamMenuOpen.AndSetting(canSwitch);
            bools["ShowFullPresentationUI"] = menusData.StreamMenuOpen.AndSetting(canSwitch.Inverse());
            
            //Invite
            var canInviteMembers =RoleAndPermissionHelpers.EvaluateRoomPolicy("space:inviteMembers");
            DisposableDestructionHelpers.DisposeOnDestroy(canInviteMembers, this); // Automatically disposed of after this gets destroyed 
            var canInviteGuests =RoleAndPermissionHelpers.EvaluateRoomPolicy("space:inviteGuests");
            DisposableDestructionHelpers.DisposeOnDestroy(canInviteGuests, this); // Automatically disposed of after this gets destroyed 
            
            
            // Invites are offered if either invite policy allows them and the user is not a guest.
            bools["CanInviteAnyone"] = canInviteMembers.LiveValue.OrSetting(canInviteGuests.LiveValue).AndSetting(MenuBindingHelpers.BindIsNotGuestUser());
            
            // The icon is picked once here from the device type; see GetCameraIcon.
            textures["TabletModeIcon"] = new Setting<Texture>(GetCameraIcon());
            
            bools["TranscriptionExists"] = TranscriptionHelper.ExistsSetting();
        }

        /// <summary>
        /// Because this handler is subscribed in Start, opening Properties by any path that sets
        /// the shared setting closes chat and users, not only a call to ToggleProperties.
        /// </summary>
        private void PropertiesMenuOpenOnChangedEvent(bool isOpen, bool oldValue)
        {
            // If we're opening Properties, make sure the other side menus are closed
            if (isOpen)
            {
                menusData.ChatOpen.Value = false;
                menusData.UsersOpen.Value = false;
            }
        }

        public void SwitchToTabletMode()
        {
            // Only the global AR flag changes here; the AR-dependent bindings built in Start
            // follow it.
            Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value = false;
        }

        public void SwitchToArMode()
        {
            Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value = true;
        }

        /// <summary>
        /// The tool and joystick methods write the shared menus data directly. The Active and Open
        /// bindings read the same settings, so the ribbon reflects each change.
        /// </summary>
        public void ToggleTools()
        {
            menusData.ToolsMenuOpen.Toggle();
        }

        public void ShowTools()
        {
            menusData.ToolsMenuOpen.Value = true;
        }

        public void HideTools()
        {
            menusData.ToolsMenuOpen.Value = false;
        }

        public void ToggleJoystick()
        {
            menusData.JoystickOpen.Toggle();
        }

        public void ShowJoystick()
        {
            menusData.JoystickOpen.Value = true;
        }

        public void HideJoystick()
        {
            menusData.JoystickOpen.Value = false;
        }
        
        /// <summary>
        /// The Explore, Interact and Move modes also close the social side menus; the Social and
        /// Empty modes leave them as they are.
        /// </summary>
        public void ExploreMode()
        {
            var controller = Singletons.DesktopScenePointerContext().Get<ModeController>();
            controller.SetNewExplicitMode(new ExplorerMode());
            
            ClearSocial();
        }

        public void InteractMode()
        {
            var controller = Singletons.DesktopScenePointerContext().Get<ModeController>();
            controller.SetNewExplicitMode(new SceneInteractionMode());
            
            ClearSocial();
        }
        
        public void SocialMode()
        {
            var controller = Singletons.DesktopScenePointerContext().Get<ModeController>();
            controller.SetNewExplicitMode(new SocialMode());
        }
        
        public void EmptyMode()
        {
            var controller = Singletons.DesktopScenePointerContext().Get<ModeController>();
            controller.SetNewExplicitMode(new EmptyMode());
        }

        public void MoveMode()
        {
            var controller = Singletons.DesktopScenePointerContext().Get<ModeController>();
            controller.SetNewExplicitMode(new GizmoMode());
            
            ClearSocial();
        }

        public void ToggleObjectViewer()
        {
            menusData.ObjectExplorerOpen.Toggle();
        }

        public void ToggleStreamMenu()
        {
            menusData.StreamMenuOpen.Toggle();
        }

        public void ToggleTranscriptionMenu()
        {
            menusData.TranscriptionHudOpen.Toggle();
        }

        /// <summary>
        /// After ToggleChat, ToggleUsers or ToggleProperties, at most one of chat, users and
        /// properties is open, since each method toggles its own menu and forces the other two
        /// closed.
        /// </summary>
        public void ToggleChat()
        {
            menusData.ChatOpen.Toggle();
            menusData.UsersOpen.Value = false;
            menusData.PropertiesMenuOpen.Value = false;
        }

        public void ClearSocial()
        {
            menusData.ChatOpen.Value = false;
            menusData.UsersOpen.Value = false;
            menusData.PropertiesMenuOpen.Value = false;
        }

        public void ToggleUsers()
        {
            menusData.UsersOpen.Toggle();
            menusData.ChatOpen.Value = false;
            menusData.PropertiesMenuOpen.Value = false;
        }

        public void ToggleProperties(VelletraPointerEvent pe)
        {
            var context = pe.Context;
            menusData.PropertiesMenuOpen.Toggle();
            menusData.ChatOpen.Value = false;
            menusData.UsersOpen.Value = false;
            
            if (menusData.PropertiesMenuOpen.Value)
            {
                //Close the chat menu and users menu
                menusData.ChatOpen.Value = false;
                menusData.UsersOpen.Value = false;
            }

            // A missing link anywhere in the chain, or an empty selection, leaves selection null.
            var selection = Singletons.DesktopScenePointerContext()?.ControllerDataContainer()?.Get<SelectionData>()?
                .SelectedObject?.Value;
                
                
            // The policy is resolved once here, unlike the evaluations bound in Start.
            var check = RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("space:spaceProperties");
            
            
            // Only open the properties if we have something selected in the scene, or if we have a permission to open them
            if (selection != null || check)
            {
                // The desktop controller receives the toggled open state, while the spatial
                // controller is always told to show. With nothing selected but the policy granted,
                // both fall back to the room globals node and show room-wide properties.
                if (context.IsDesktop())
                {
                    RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(menusData.PropertiesMenuOpen.Value,selection ?? new NodeSelection(PropertyDefs.RoomGlobals), StackAction.Replace);
                }
                else
                {
                    RoomMenuInitializer.SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(context, true, selection ?? new NodeSelection(PropertyDefs.RoomGlobals), StackAction.Replace);
                }
            }
        }

        /// <summary>
        /// Phones get a mobile icon and every other device a tablet icon, with macOS and iOS
        /// counted as Apple: an iPhone gives icn_device_mobile_apple, and a Mac gives
        /// icn_device_tablet_apple.
        /// </summary>
        private static Texture GetCameraIcon()
        {
            var isApple = DeviceInfo.Info.IsMacOS() || DeviceInfo.Info.IsiOS();
            
            if (DeviceInfo.Info.IsPhone)
            {
                return AssetsAccessor.Images.Instance.StringToTexture(isApple ? "icn_device_mobile_apple" : "icn_device_mobile_android");
            }
            
            return AssetsAccessor.Images.Instance.StringToTexture(isApple ? "icn_device_tablet_apple" : "icn_device_tablet_android");
        }


        /// <summary>
        /// Setup runs in the callback that CreatePopup passes the created object to. It configures
        /// the library for all objects and sends each insertion through
        /// HelperFunctions.InsertFromLibrary.
        /// </summary>
        public void OpenLibraryMenu(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;
            var havePopupPlacer = context.Get<IPopupPlacer>();
            havePopupPlacer.CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), false, true,
            go =>
            {
                var bindings = go.GetComponentInChildren<LibraryMenuBindings>();
                bindings.Setup(LibraryMenuBindings.LibraryType.AllObjects,context, "Library", "Insert", true,false,  (a,entries, orig)=>
                {
                    HelperFunctions.InsertFromLibrary(a, entries, orig, false, false);
                });
            });
        }
    }
}
