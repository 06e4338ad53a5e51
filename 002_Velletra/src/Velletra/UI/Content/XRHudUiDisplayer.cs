using System;
using UnityEngine;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Shows one menu at a time attached to the user's face (the head camera) in XR. Opening a menu
    /// closes the one shown before; closing runs the close callback the menu was opened with.
    /// </summary>
    public class XRHudUiDisplayer : MonoBehaviour
    {
        private static XRHudUiDisplayer instance;

        /// <summary>The displayer of the scene; made on first use when the scene has none.</summary>
        public static XRHudUiDisplayer Instance
        {
            get
            {
                if (instance == null)
                    instance = new GameObject("XR Hud Ui Displayer").AddComponent<XRHudUiDisplayer>();
                return instance;
            }
        }

        /// <summary>Where HUD menus are attached; the main camera when unset.</summary>
        [SerializeField] private Transform hudAnchor;

        private GameObject currentMenu;
        private Action currentOnClose;

        private void Awake()
        {
            if (instance == null)
                instance = this;
        }

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        public void OpenMenu(GameObject menuPrefab, Action<GameObject> onCreate, Action onClose)
        {
            CloseMenu();

            var anchor = hudAnchor != null ? hudAnchor : Camera.main != null ? Camera.main.transform : transform;
            currentMenu = Instantiate(menuPrefab, anchor, false);
            currentOnClose = onClose;
            onCreate?.Invoke(currentMenu);
        }

        public void CloseMenu()
        {
            if (currentMenu == null)
                return;

            Destroy(currentMenu);
            currentMenu = null;

            var onClose = currentOnClose;
            currentOnClose = null;
            onClose?.Invoke();
        }
    }
}
