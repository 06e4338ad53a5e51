/*
 * Hosts the spatial menus and switches between the main layout and the transcription layout. Setup
 * must run before Start, because Start and the teleport handlers use the open setting, the fader
 * and the calibration that Setup and Start create. Menus are parented into the container of the
 * active layout and recorded in a list, and its count drives the "MenusOpen" binding. Context
 * menus, keyboards and dialogs with a dimming scrim go through the same list or containers.
 * Teleports hide the menus and show them again only while they are open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.TouchPadMenus;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content.MenuManagement
{
    public class SpatialMenuManager : MenuBindingsAttachment, IDisposable
    {
        [SerializeField] private SpatialLaunchMenuBindings spatialLaunchMenu;

        [Header("Main Menu Components")]
        [Space]
        [SerializeField] private Transform heroContainer;
        [SerializeField] private Transform beltContainer;
        [SerializeField] private Transform keyboardContainer;

        [Header("Transcription Components")]
        [Space]
        [SerializeField] private SpatialTranscriptionMenuBindings transcriptionMenu;
        [SerializeField] private Transform heroContainerTranscriptionMenu;

        /// <summary>
        /// Records each open menu with its close callback, and its CountSetting drives the
        /// "MenusOpen" binding.
        /// </summary>
        private readonly NotifyList<MenuContainer> openMenus = new NotifyList<MenuContainer>();
        /// <summary>
        /// True while a context menu opened in the main layout is shown, and set back to false by
        /// every context close path.
        /// </summary>
        private readonly Setting<bool> menuButtonVisible = new Setting<bool>(false);

        private Setting<bool> spatialMenusOpen;
        private MenuFader menusFader;
        private SpatialMenuCalibration menusCalibration;

        /// <summary>
        /// This setting and the transcription one are always set to opposite values by
        /// OpenTranscriptionMenu and CloseTranscriptionMenu.
        /// </summary>
        private Setting<bool> mainMenuContainerVisible = new Setting<bool>(true);

        [SerializeField]
        private GameObject transcriptionMenusContainer;
        private Setting<bool> transcriptionMenuContainerVisible = new Setting<bool>(false);

        private Action<GameObject> onClose;
        private GameObject currentKeyboard;
        private GameObject currentScrim;

        public Transform HeroContainer => heroContainer;

        public void Setup(Setting<bool> isOpenSetting)
        {
            spatialMenusOpen = isOpenSetting;

            // Example: a count of 0 maps to false, and 1 or 2 maps to true.
            bools["MenusOpen"] = openMenus.CountSetting.Translating(c => c >= 1);

            bools["MenuButtonVisible"] = menuButtonVisible;
            bools["MainMenuContainerVisible"] = mainMenuContainerVisible;
            bools["TranscriptionExists"] = transcriptionMenu.CanBeOpened;

            // The calibration moves this manager's own transform, so every container under it
            // follows the user's gaze.
            menusCalibration = new SpatialMenuCalibration(transform, spatialMenusOpen);

            transcriptionMenuContainerVisible
                .Bind(TranscriptionMenuOpenChanged)
                .DisposeOnDestroy(this);

            // These events are subscribed through the type, so they are unsubscribed on destroy;
            // otherwise the destroyed manager would still be called on teleports.
            GenericTouchPadMenu.OnTeleportEnd += TeleportEnd;
            GenericTouchPadMenu.OnTeleportBegin += TeleportBegin;
            spatialMenusOpen.ChangedEvent += SpatialMenusOpenChangedEvent;
            this.ExecOnDestroy(() =>
            {
                spatialMenusOpen.ChangedEvent -= SpatialMenusOpenChangedEvent;
                GenericTouchPadMenu.OnTeleportBegin -= TeleportBegin;
                GenericTouchPadMenu.OnTeleportEnd -= TeleportEnd;
            });
        }

        private void TranscriptionMenuOpenChanged(bool isOpen, bool oldValue)
        {
            transcriptionMenusContainer.SetActive(isOpen);
        }

        public void OpenTranscriptionMenu()
        {
            // Existing main-layout menus and the keyboard are closed after the switch, and their
            // close callbacks run.
            mainMenuContainerVisible.Value = false;
            transcriptionMenuContainerVisible.Value = true;

            CloseMenus();
        }

        public void CloseTranscriptionMenu()
        {
            // Menus opened while in transcription mode are not closed here.
            mainMenuContainerVisible.Value = true;
            transcriptionMenuContainerVisible.Value = false;
        }

        private void Start()
        {
            menusFader = new MenuFader(spatialMenusOpen, transform, 0.1f);
            // Places the menus in front of the user again at Start, using the eye pose at that
            // moment.
            menusCalibration.RealignToEyeDirectionAndHeight();
        }

        public void ContextMenuCloseButtonPressed()
        {
            menuButtonVisible.Value = false;
            // Only the button is hidden here, and the context menu subsystem is asked to close its
            // menu.
            SpatialUi_ContextMenus.ContextMenus.TryCloseContextMenu();
        }

        private void TeleportBegin()
        {
            if (!spatialMenusOpen.Value)
            {
                return;
            }

            // Both teleport handlers do nothing while closed, so a teleport cannot make hidden
            // menus visible.
            menusFader.TransientVisibility(false);
        }

        private void TeleportEnd()
        {
            if (!spatialMenusOpen.Value)
            {
                return;
            }

            menusFader.TransientVisibility(true);
        }

        private void SpatialMenusOpenChangedEvent(bool isOpen, bool oldValue)
        {
            if (isOpen)
            {
                // Each opening moves the menus to the current gaze.
                menusCalibration.RealignToEyeDirectionAndHeight();
            }
        }

        public void SetMenuState(bool isOpen)
        {
            spatialMenusOpen.Value = isOpen;
        }

        public void ToggleMenuState()
        {
            spatialMenusOpen.Value = !spatialMenusOpen.Value;
        }

        public void OpenContextMenu(IContextAccessor ctx, GameObject menu, Action<GameObject> onClose = null)
        {
            if (transcriptionMenuContainerVisible.Value)
            {
                // In transcription mode the menu is first placed relative to the controller: 0.7
                // units along its forward axis and scaled to 0.0017.
                var controller = ContextHelpers.ControllerDataContainer(ctx).gameObject;
                menu.transform.SetParent(controller.transform);

                menu.transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
                menu.transform.localPosition += Vector3.forward * 0.7f;
                menu.transform.localScale = Vector3.one * 0.0017f;
                // The menu must carry a Canvas, and the high sorting order makes it draw above
                // other canvases.
                menu.GetComponent<Canvas>().sortingOrder = 1000;
                // SetParent keeps the world pose by default, so the menu stays where the
                // controller put it but now moves with the camera rig, and LookAtSpatialEyes is
                // added.
                menu.transform.SetParent(Singletons.CameraRigTransform());
                menu.AddComponent<LookAtSpatialEyes>();
            }
            else
            {
                // Unlike OpenMenu, this does not set the menus open.
                menuButtonVisible.Value = true;
                menu.transform.SetParentAndDefaults(heroContainer);
            }

            CacheMenu(menu, onClose);
        }

        public void OpenMenu(GameObject menu, Action<GameObject> onClose = null)
        {
            // Opening any menu also opens the whole spatial menu set.
            spatialMenusOpen.Value = true;

            if (transcriptionMenuContainerVisible.Value)
            {
                menu.transform.SetParentAndDefaults(heroContainerTranscriptionMenu);
            }
            else
            {
                menu.transform.SetParentAndDefaults(heroContainer);
            }

            CacheMenu(menu, onClose);
        }

        private void CacheMenu(GameObject menu, Action<GameObject> onClose)
        {
            openMenus.Add(new MenuContainer()
            {
                Menu = menu,
                CloseCallback = onClose,
            });

            // The layer change waits one frame and is skipped if the menu was destroyed in the
            // meantime.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (!menu.NullOrDestroyed())
                {
                    menu.SetLayerRecursive(Layers.NotInSpectator);
                }
            }, "CacheMenu");
        }

        public void ResetMenuPosition()
        {
            transcriptionMenu.ResetMenu();
        }

        public void CloseContextMenu(GameObject menu)
        {
            menuButtonVisible.Value = false;
            CloseMenu(menu);
        }

        public void CloseMenu(GameObject menu)
        {
            MenuContainer matchedMenuContainerObj = null;
            GameObject matchedMenu = null;

            // Only the first entry holding this object is matched, and an object that is not in
            // the list is ignored.
            if (openMenus.Any(m =>
                {
                    if (m.Menu == menu)
                    {
                        matchedMenuContainerObj = m;
                        matchedMenu = m.Menu;
                        return true;
                    }

                    return false;
                }))
            {
                // Unity defers Destroy to the end of the frame, so the callback still gets a
                // usable object.
                Destroy(matchedMenu);
                openMenus.Remove(matchedMenuContainerObj);
                matchedMenuContainerObj.CloseCallback?.Invoke(matchedMenu);

                // Any dialog scrim is removed with whichever menu closes.
                if (currentScrim != null)
                {
                    Destroy(currentScrim.gameObject);
                    currentScrim = null;
                }
            }
        }

        private void CloseMenus()
        {
            openMenus.ForEach(m =>
            {
                // Here the callback runs before Destroy, and the list is cleared only after the
                // loop so it is not changed while being iterated.
                m.CloseCallback?.Invoke(m.Menu);
                Destroy(m.Menu);
            });
            openMenus.Clear();

            CloseKeyboard();
            menuButtonVisible.Value = false;
        }

        public void OpenKeyboard(GameObject keyboardPrefab)
        {
            spatialMenusOpen.Value = true;

            // The keyboard takes the belt's place until CloseKeyboard turns the belt on again.
            beltContainer.gameObject.SetActive(false);

            currentKeyboard = Instantiate(keyboardPrefab, keyboardContainer);
            currentKeyboard.SetLayerRecursive(Layers.NotInSpectator);
        }

        public void CloseKeyboard()
        {
            if (currentKeyboard != null)
            {
                Destroy(currentKeyboard);
                currentKeyboard = null;
            }

            // The belt is turned on even when no keyboard was open.
            beltContainer.gameObject.SetActive(true);
        }

        public void OpenToolsMenu(IContextAccessor ctx, GameObject menu)
        {
            spatialLaunchMenu.OpenToolsMenu(ctx, menu);
        }

        public void OpenDialog(GameObject dialog)
        {
            // A scrim is made only when a menu is open. It covers the most recently added menu
            // with black at 80% opacity.
            if (openMenus.Count > 0)
            {
                currentScrim = new GameObject("Spatial Scrim");
                var parent = openMenus.Last().Menu.transform;

                // Adding LayoutElement first gives the new object the RectTransform that the next
                // lines read, and ignoreLayout keeps it out of the parent's layout.
                var layout = currentScrim.AddComponent<LayoutElement>();
                layout.ignoreLayout = true;
                currentScrim.GetComponent<RectTransform>().StretchToParent(parent);
                var scrimImage = currentScrim.AddComponent<Image>();
                scrimImage.color = new Color(0f, 0f, 0f, 0.8f);
            }

            // The dialog also ignores layout, then opens like any menu and is added to the list.
            dialog.AddComponent<LayoutElement>().ignoreLayout = true;
            OpenMenu(dialog);
        }

        public void Dispose()
        {
            // The null checks allow Dispose to run before Setup or Start created these.
            menusFader?.Dispose();
            menusCalibration?.Dispose();
        }

        /// <summary>
        /// Pairs an open menu with the callback to run when it closes.
        /// </summary>
        private class MenuContainer
        {
            public GameObject Menu;
            public Action<GameObject> CloseCallback;
        }
    }
}
