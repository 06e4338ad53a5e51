/*
 * Shows screen-space dialogs on one overlay canvas, keyed by string id, and also spawns timed
 * alert canvases. A dialog is instantiated on the canvas, moved into a named anchor container,
 * given a close callback that removes it by id, and stored in a notifying dictionary. A scrim on
 * the canvas follows UseScrim, and its click handler closes every dialog. The canvas is hidden or
 * shown whenever the passed menus-visible setting changes.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ScreenUi_Dialogs
    {
        /// <summary>
        /// Set by the constructor, so the last instance built is the one other code reaches.
        /// </summary>
        public static ScreenUi_Dialogs Dialogs;

        private readonly Canvas canvas;
        private readonly CanvasContainers containerHelper;

        private readonly NotifyDictionary<string, GameObject> dict = new();

        private GameObject dialog;
        public readonly Setting<bool> UseScrim = new();

        public ScreenUi_Dialogs(IReadonlySetting<bool> screenspaceMenusVisible)
        {
            Dialogs = this;

            canvas = VelletraCanvasHelper.CreateScreenSpaceOverlayCanvas("Dialogs Menu Canvas",
                VelletraCanvasHelper.MenuLevel.Dialog);
            canvas.gameObject.AddComponent<UIScrim>().Setup(UseScrim, ScrimClicked);

            var uiPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Canvas Anchors");
            containerHelper = UnityEngine.Object.Instantiate(uiPrefab).GetComponent<CanvasContainers>();
            HelperFunctions.StretchToParent(containerHelper.gameObject.GetComponent<RectTransform>(),
                canvas.transform);

            // On phones the anchor container gets a safe-area resizer with all four margins at
            // zero.
            if (DeviceInfo.Info.IsPhone)
                containerHelper.gameObject.AddComponent<MobileCanvasSafeAreaResizer>()
                    .SetMargins(ClientDeviceTypeEnum.Phone, 0, 0, 0, 0);

            screenspaceMenusVisible.ChangedEvent += MenusHiddenEvent;
        }

        private void ScrimClicked()
        {
            UseScrim.Value = false;
            CloseAllDialogs();
        }

        public bool DialogsOpen => dict.Count > 0;

        public void AddDialog(GameObject prefab, string id, Action<GameObject> onCreate,
            CanvasContainers.ContainerEnum location = CanvasContainers.ContainerEnum.MiddleCenter, bool useScrim = false)
        {
            // Closing any dialog with the same id first keeps dict.Add from throwing on a
            // duplicate key, and it must come before setting UseScrim because closing clears the
            // scrim.
            CloseDialogById(id);

            UseScrim.Value = useScrim;

            dialog = UnityEngine.Object.Instantiate(prefab, canvas.transform);
            dialog.GetComponent<IDialog>()?.DialogSetup(() =>
            {
                CloseDialogById(id);
            });

            containerHelper.TryAddToContainer(dialog, id, location);
            
            dict.Add(id, dialog);
            onCreate?.Invoke(dialog);
        }

        public void CloseDialogById(string id)
        {
            if (!dict.ContainsKey(id)) return;
            UseScrim.Value = false;
            HelperFunctions.DestroyAndImmediateMenuShutdown(dict[id]);
            dict.Remove(id);
        }

        public void CloseAllDialogs()
        {
            // Walks a copy of the values so the loop is not broken if the dictionary changes
            // during shutdown.
            foreach (var d in new List<GameObject>(dict.Values))
                HelperFunctions.DestroyAndImmediateMenuShutdown(d);
            dict.Clear();
            UseScrim.Value = false;
        }

        public void AddAlert(string alertText, float timeout)
        {
            var alert = UnityEngine.Object.Instantiate(
                Singletons.UiPrefabLookup().GetUiPrefabByName("Screen Alert Canvas"));
            alert.GetComponentInChildren<UiAlertTimeout>().Timeout = timeout;
            // The true argument lets the search find a text component on an inactive child.
            alert.GetComponentInChildren<TMPro.TMP_Text>(true).text =
                HelperFunctions.CleanupStupidTMPTextInfiniteLoopText(alertText);
        }

        private void MenusHiddenEvent(bool newValue, bool oldValue)
        {
            canvas.gameObject.SetActive(newValue);
        }
    }
}
