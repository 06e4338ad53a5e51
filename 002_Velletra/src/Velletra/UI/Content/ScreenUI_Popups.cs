/*
 * Manages a stack of screen-space popups on one overlay canvas, with the top popup at the end of
 * PopupsList. Creating a popup either clears the stack or hides the current top, and closing the
 * top destroys it, reactivates the one beneath and then runs its close callback. Per-popup scrim
 * behaviour and close callbacks live in dictionaries keyed by the popup object. The scrim shows
 * while any popup is open, and clicking it closes the top popup unless that popup opted out or
 * refuses to close.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ScreenUi_Popups
    {
        public static ScreenUi_Popups Popups;
        
        private readonly Canvas canvas;

        private readonly Dictionary<GameObject, bool> scrimBehaviors = new();
        private readonly Dictionary<GameObject, Action<GameObject>> closeCallbacks = new();
        private readonly Transform uiContainer;

        public NotifyList<GameObject> PopupsList { get; }

        public IReadonlySetting<bool> StackedPopupsOpen =>
            PopupsList.CountSetting.Translating(c => c > 1);

        public bool PopupOpen() => PopupsList.Count > 0;

        public IReadonlySetting<bool> ScrimIsShowing => PopupsList.CountSetting.Translating(c => c > 0);

        public ScreenUi_Popups(IReadonlySetting<bool> screenspaceMenusVisible)
        {
            Popups = this;

            PopupsList = new NotifyList<GameObject>();

            canvas = VelletraCanvasHelper.CreateScreenSpaceOverlayCanvas("Popups Menu Canvas",
                VelletraCanvasHelper.MenuLevel.Popup);
            canvas.gameObject.AddComponent<UIScrim>().Setup(ScrimIsShowing, ScrimClicked);

            var safeArea = canvas.gameObject.AddComponent<MobileCanvasSafeAreaResizer>();
            uiContainer = DeviceInfo.Info.IsPhone ? safeArea.TargetSafeAreaParent : canvas.transform;

            screenspaceMenusVisible.ChangedEvent += (value, oldValue) => { canvas.gameObject.SetActive(value); };
        }

        private void ScrimClicked()
        {
            // A top popup created with scrimClosesPopup false ignores scrim clicks; popups without
            // an entry fall through to a normal close attempt.
            if (PopupsList.Count > 0 && scrimBehaviors.TryGetValue(PopupsList.Last(), out var closes) && !closes) return;
            TryClosingTopPopup();
        }

        private void InvokeOnClose(GameObject p)
        {
            if (!closeCallbacks.TryGetValue(p, out var cb)) return;
            // The callback is removed before it runs, so it fires at most once even if closing is
            // reached again from inside it.
            closeCallbacks.Remove(p);
            cb(p);
        }

        public void CreatePopup(GameObject popup, bool stacking = false, bool scrimClosesPopup = true,
            Action<GameObject> onCreate = null, Action<GameObject> onClose = null)
        {
            if (!stacking)
                CloseAllPopups();
            
            // Only reachable with popups left when stacking; the old top is hidden rather than
            // destroyed so CloseTopPopup can show it again.
            if (PopupsList.Count > 0)
                PopupsList.Last().SetActive(false);
            

            var p = UnityEngine.Object.Instantiate(popup, uiContainer);

            if (DeviceInfo.Info.IsPhone && p.GetComponent<MobileCanvasSafeAreaResizer>() == null)
                p.AddComponent<MobileCanvasSafeAreaResizer>();

            scrimBehaviors[p] = scrimClosesPopup;
            if (onClose != null)
                closeCallbacks[p] = onClose;

            PopupsList.Add(p);
            
            Singletons.GlobalDataContainer().Get<TabbablesDataContainer>().TrackTabContainer(p); //Track tabbables tab order in popup for navigating
            
            onCreate?.Invoke(p);
        }
        
        public void CloseTopPopup()
        {
            if (PopupsList.Count == 0) return;
            var p = PopupsList.Last();
            UnityEngine.Object.Destroy(p);
            PopupsList.Remove(p);
            if (PopupsList.Count > 0)
                PopupsList.Last().SetActive(true);
            // Unity destroys the object at the end of the frame, so the callback still receives a
            // live reference.
            InvokeOnClose(p);
        }

        public void CloseAllPopups()
        {
            // Walks from the top down so removing an entry never shifts one not yet visited;
            // callbacks run newest first.
            for (var i = PopupsList.Count - 1; i >= 0; i--)
            {
                var p = PopupsList[i];
                UnityEngine.Object.Destroy(p);
                PopupsList.Remove(p);
                InvokeOnClose(p);
            }
        }

        public void TryClosingTopPopup()
        {
            if (PopupsList.Count == 0) return;
            if (!PopupsList.Last().GetComponent<MenuBindingsAttachment>().CanCloseFunc(Singletons.DesktopScenePointerContext())) return;

            CloseTopPopup();
        }
    }
}
