/*
 * Shows or hides a menu divider depending on whether the menu items around it are visible. Start
 * collects the UiVisibilityHandler of each listed item, binds VisChanged to their visibility
 * settings and runs it once, so the divider's VisSetting and active state follow those items from
 * then on. BlockAssignment and ReallowAssignment let a caller pause the SetActive calls while
 * VisSetting keeps updating.
 */
using Velletra.Base.Settings;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI
{
    /// <summary>
    /// Disable/enable divider UI object based on items around it having visibility
    /// </summary>
    public class DividerUIVisibilityHandler : MenuBindingsAttachment, IVisHandler
    {
        private ISetting<bool> visSetting = new Setting<bool>();

        public IReadonlySetting<bool> VisSetting => visSetting;
        public Setting<IVisHandler> IsBound { get; }

        /// <summary>
        /// Items after this divider; any entry without a UiVisibilityHandler is skipped and has no
        /// effect on the result.
        /// </summary>
        [SerializeField]
        private List<GameObject> nextItemsInMenu;

        [Header("ONLY IF FIRST DIVIDER IN MENU:")]
        [SerializeField]
        private List<GameObject> firstItemsInMenu;

        private readonly List<UiVisibilityHandler> nextItemsInMenuVisHandlers = new List<UiVisibilityHandler>();
        private readonly List<UiVisibilityHandler> firstItemsInMenuVisHandlers = new List<UiVisibilityHandler>();

        private bool visSetUp;
        private bool blockAssignment;

        private void Start()
        {
            foreach (var item in nextItemsInMenu)
            {
                var visHandler = item.GetComponent<UiVisibilityHandler>();
                if (item.GetComponent<UiVisibilityHandler>() != null) nextItemsInMenuVisHandlers.Add(visHandler);
            }

            foreach (var itemVisHandler in nextItemsInMenuVisHandlers)
            {
                itemVisHandler.VisSetting.Bind(VisChanged).DisposeOnDestroy(this);
            }

            foreach (var item in firstItemsInMenu)
            {
                var visHandler = item.GetComponent<UiVisibilityHandler>();
                if (item.GetComponent<UiVisibilityHandler>() != null) firstItemsInMenuVisHandlers.Add(visHandler);
            }

            foreach (var itemVisHandler in firstItemsInMenuVisHandlers)
            {
                itemVisHandler.VisSetting.Bind(VisChanged).DisposeOnDestroy(this);
            }

            VisChanged();
            visSetUp = true;
        }

        private void VisChanged()
        {
            // For example, two next items, one hidden and one visible, give true; if no next item
            // has a handler, the divider counts as visible.
            var vis = nextItemsInMenuVisHandlers.Count <= 0 || nextItemsInMenuVisHandlers.Any(handler => handler.VisSetting.Value);

            // The first-items check runs only when at least one first item has a handler; if all
            // of those are hidden, the divider hides even though later items show.
            if (vis && firstItemsInMenu.Count > 0 && firstItemsInMenuVisHandlers.Count > 0)
            {
                if (!firstItemsInMenuVisHandlers.Any(v => v.VisSetting.Value))
                {
                    vis = false;
                }
            }

            // VisSetting is updated even while assignment is blocked, so ReallowAssignment can
            // apply the latest value.
            visSetting.Value = vis;

            if (!blockAssignment)
                gameObject.SetActive(vis);
        }

        public void BlockAssignment()
        {
            blockAssignment = true;
        }

        public void ReallowAssignment()
        {
            blockAssignment = false;
            if (gameObject.NullOrDestroyed()) return;

            // Before Start has evaluated anything, the object is simply turned on.
            if (!visSetUp) gameObject.SetActive(true);
            else gameObject.SetActive(VisSetting.Value);
        }
    }
}
