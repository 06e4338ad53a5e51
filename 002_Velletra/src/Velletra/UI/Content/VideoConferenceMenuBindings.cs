/*
 * Root bindings of a video conference window. Setup creates one shared selected-user setting and
 * passes it to the streamer and the users list. It also wires the hover area and exposes window
 * and panel states as bools. Maximizing swaps the rect's offsets, shows an Esc hint for two
 * seconds and hides the desktop top ribbon. The users and chat panels each keep separate open
 * flags for the maximized and normal window, so a toggle only affects the current mode. Setup must
 * run before the toggles, because it captures the rect and the restore offsets.
 */
using System;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class VideoConferenceMenuBindings : MenuBindingsAttachment
    {
        [SerializeField] private VideoConferenceStreaming streamer;
        [SerializeField] private VideoConferenceUsersList usersList;
        [SerializeField] private VideoConferenceHoverArea hoverArea;
        
        /// <summary>
        /// Static, so one value is shared by every instance.
        /// </summary>
        public static readonly ISetting<bool> GlobalStreamModeMaximized = new Setting<bool>(false);
        
        private ISetting<bool> maximizedWindow = new Setting<bool>(false);
        /// <summary>
        /// The Popup flags decide whether a panel is open in the normal window, and the Full flags
        /// decide it in the maximized window.
        /// </summary>
        private ISetting<bool> usersMaximizedPopup = new Setting<bool>(true);
        private ISetting<bool> usersMaximizedFull = new Setting<bool>(false);
        private ISetting<bool> chatMaximizedPopup = new Setting<bool>(true);
        private ISetting<bool> chatMaximizedFull = new Setting<bool>(false);
        
        private ISetting<bool> showEscMsg = new Setting<bool>(false);

        private IContextAccessor context;
        private RectTransform rect;
        private RectTransform parentRect;
        
        /// <summary>
        /// These values are applied as offsetMin and offsetMax in SetWindowSize, not as anchors.
        /// </summary>
        private struct WindowAnchorPoints
        {
            public float Left;
            public float Right;
            public float Top;
            public float Bottom;
        }
        
        private WindowAnchorPoints minimizedAnchorPoints;
        private WindowAnchorPoints maximizedAnchorPoints;
        
        /// <summary>
        /// Works as a token for the latest Esc message; the delayed hide only checks it for
        /// equality.
        /// </summary>
        private float lastEscapeMsgOpenTime = -1000;
        
        private DesktopPersistentMenusData menusData;
        
        private Canvas parentCanvas;

        public void Setup(IContextAccessor currentContext, SessionUserWrapper selectedUser, bool affectsDesktop, bool pinUserByDefault = true)
        {
            context = currentContext;

            // menusData stays null on devices without a screen, and MaximizedWindowChanged guards
            // its use with the same check.
            if (DeviceInfo.Info.HasScreen)
            {
                menusData = Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();
            }
            
            // The streamer and the users list get this same instance, so a selection made in the
            // list is visible to both.
            var user = new Setting<SessionUserWrapper>(selectedUser);
            
            hoverArea.Setup(context);
            streamer.Setup(user);
            
            usersList.Setup(user, streamer, pinUserByDefault);
            
            hoverArea.DoubleClick += HoverAreaDoubleClicked;
            maximizedWindow.ChangedEvent += MaximizedWindowChanged;
            
            // affectsDesktop is fixed at setup, so when it is false the Esc hint binding is never
            // true.
            bools["ShowingEscToMinimize"] = showEscMsg.AndSetting(new Setting<bool>(affectsDesktop));
            
            // This equals usersMaximizedFull when maximized and usersMaximizedPopup otherwise.
            // With the defaults, the panel is open in the normal window and closed after
            // maximizing.
            var usersOpen = usersMaximizedFull.AndSetting(maximizedWindow).OrSetting(usersMaximizedPopup.AndSetting(maximizedWindow.Inverse()));
            var chatOpen = chatMaximizedFull.AndSetting(maximizedWindow).OrSetting(chatMaximizedPopup.AndSetting(maximizedWindow.Inverse()));
            
            bools["UsersOpen"] = usersOpen;
            bools["ChatOpen"] = chatOpen;

            bools["IsVr"] = new Setting<bool>(context.IsVr());

            // Every step of the chain is null-checked, so a missing container or data falls back
            // to a constant false.
            bools["ChatHasNew"] = Singletons.DesktopScenePointerContext()?.Get<DisplaySpaceDataContainer>()?.GetIfExists<DesktopPersistentMenusData>()?.ChatHasNew ?? new Setting<bool>(false);

            bools["MaximizedWindow"] = maximizedWindow;
            maximizedWindow.ChangedEvent += MaximizedWindowChanged;

            parentCanvas = GetComponentInParent<Canvas>();
            rect = (RectTransform)transform;

            // The rect's offsets at Setup time become the layout that restoring the window returns
            // to.
            minimizedAnchorPoints = new WindowAnchorPoints
            {
                Left = rect.offsetMin.x,
                Right = rect.offsetMax.x,
                Top = rect.offsetMax.y,
                Bottom = rect.offsetMin.y,
            };

            // Applied through SetWindowSize as offsetMin (0,0) and offsetMax (1,1).
            maximizedAnchorPoints = new WindowAnchorPoints
            {
                Left = 0,
                Right = 1,
                Top = 1,
                Bottom = 0,
            };
            
            // maximizedWindow is set false before the handler is removed, so the handler is still
            // attached if that change raises an event.
            DisposableDestructionHelpers.ExecOnDestroy(this, () =>
            {
                maximizedWindow.Value = false;
                hoverArea.DoubleClick -= HoverAreaDoubleClicked;
                maximizedWindow.ChangedEvent -= MaximizedWindowChanged;
            });
        }

        private void HoverAreaDoubleClicked()
        {
            // Reset window when clicking hover area.
            maximizedWindow.Value = false;
        }

        /// <summary>
        /// The first argument is the new value and the second the old one.
        /// </summary>
        private void MaximizedWindowChanged(bool maximized, bool oldValue)
        {
            if (maximized)
            {
                showEscMsg.Value = true;
                // Suppose the window is maximized at 5.0, restored, and maximized again at 6.0.
                // The callback from 5.0 runs at 7.0, sees the stored 6.0, and leaves the hint
                // shown. The callback from 6.0 hides it at 8.0.
                float thisTime = Time.time;
                
                lastEscapeMsgOpenTime = thisTime;
                
                Singletons.Scheduler().ExecInMainThreadAfterDelay(2.0f, () =>
                {
                    if (lastEscapeMsgOpenTime.Equals(thisTime))
                        showEscMsg.Value = false;
                });
            }
            else
            {
                showEscMsg.Value = false;
            }
            
            if (DeviceInfo.Info.HasScreen)
            {
                // The top ribbon is hidden while maximized and shown again on restore.
                menusData.TopRibbonOpen.Value = !maximizedWindow.Value;
            }

            if (maximizedWindow.Value)
            {
                // Phones use safe-area margins scaled by the canvas instead of the fixed maximized
                // offsets.
                if(DeviceInfo.Info.IsPhone)
                {
                    HelperFunctions.SetMarginWithinSafeArea(rect, 0, 0, 0, 0, parentCanvas.scaleFactor);
                }
                else
                {
                    SetWindowSize(maximizedAnchorPoints);
                }
            }
            else
            {
                SetWindowSize(minimizedAnchorPoints);
            }
        }

        public void ToggleMaximizeWindow()
        {
            maximizedWindow.Toggle();
        }

        /// <summary>
        /// Only the flag for the current window mode changes, so the other mode keeps its own open
        /// state.
        /// </summary>
        public void ToggleChatMenu()
        {
            if (maximizedWindow.Value)
            {
                chatMaximizedFull.Toggle();
            }
            else
            {
                chatMaximizedPopup.Toggle();
            }
        }

        public void ToggleUsersMenu()
        {
            if (maximizedWindow.Value)
            {
                usersMaximizedFull.Toggle();
            }
            else
            {
                usersMaximizedPopup.Toggle();
            }
        }

        private void SetWindowSize(WindowAnchorPoints anchorPoints)
        {
            // rect is assigned in Setup, so calls made before Setup change nothing.
            if (rect != null)
            {
                rect.offsetMin = new Vector2(anchorPoints.Left, anchorPoints.Bottom);
                rect.offsetMax = new Vector2(anchorPoints.Right, anchorPoints.Top);
            }
        }
    }
}
