/*
 * Base for dropdown menus. Each menu gets its own Canvas so an opened child menu can sort one
 * above its parent, and buttons register themselves so their hover and click reach the menu.
 * Opening a menu activates it, and hover or click first closes every open descendant menu, then
 * opens the button's submenu. IsOpen mirrors the active state set through SetOpenState.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using static Velletra.UI.Content.ScreenUi_ContextMenus;
using UnityEngine;

namespace Velletra.UI
{
	public abstract class TrackedMenu : MonoBehaviour
	{
		public readonly Setting<bool> IsOpen = new(false);
		
		public RectTransform RectTransform { get; private set; }

		protected readonly List<TrackedDropdownButton> MenuButtons = new();

		private Canvas menuCanvas;
		private TrackedMenu parentMenu;

		protected virtual void Awake()
		{
			menuCanvas = gameObject.AddComponent<Canvas>();
			gameObject.AddComponent<VelletraCanvasRegistration>();

			if (transform.parent != null)
			{
				// Searching from the parent transform skips this object, since
				// GetComponentInParent also checks the object it starts from.
				parentMenu = transform.parent.GetComponentInParent<TrackedMenu>();
			}

			RectTransform = transform as RectTransform;
		}

		public void RegisterButton(TrackedDropdownButton button)
		{
			// Registering the same button twice subscribes the handlers twice.
			MenuButtons.Add(button);
			button.OnHovered += HandleButtonHover;
			button.OnClicked += HandleButtonClick;
		}

		public void SetOpenState(bool isOpen, TrackedDropdownButton openedBy = null)
		{
			IsOpen.Value = isOpen;
			gameObject.SetActive(isOpen);

			if (isOpen)
			{
				if (DeviceInfo.Info.HasScreen)
				{
					Singletons.GlobalDataContainer()?.Get<TabbablesDataContainer>()?.TrackTabContainer(gameObject);
				}

				if (parentMenu != null)
				{
					menuCanvas.overrideSorting = true;
					// For example, a parent at order 3 puts this menu at 4; the order is set only
					// when opening.
					menuCanvas.sortingOrder = parentMenu.menuCanvas.sortingOrder + 1;
				}
			}
		}

		//if we're following a menu tree, we can close all other open submenus
		private void TryCloseSubMenus()
		{
			// Closed menus are inactive and GetComponentsInChildren skips inactive objects by
			// default, so only active descendants are visited.
			var submenus = GetComponentsInChildren<TrackedMenu>();
			foreach (TrackedMenu trackedMenu in submenus)
			{
				if (trackedMenu == this)
					continue;
				if (trackedMenu.IsOpen)
					trackedMenu.SetOpenState(false);
			}
		}

		protected virtual void HandleButtonHover(TrackedDropdownButton hoveredButton)
		{
			TryCloseSubMenus();

			if (hoveredButton.HasSubMenu)
			{
				hoveredButton.SubMenu.SetOpenState(true, hoveredButton);
			}
		}

		protected virtual void HandleButtonClick(TrackedDropdownButton clickedButton)
        {
            TryCloseSubMenus();
            if (clickedButton.HasSubMenu)
            {
	            clickedButton.SubMenu.SetOpenState(true);
            }
        }

        public bool SelectedObjectBelongsToMenu(GameObject selectedObject)
        {
            if (selectedObject == null)
                return false;
            
            // IsChildOf is also true for the menu's own object.
            return selectedObject.transform.IsChildOf(this.gameObject.transform);
        }

        public bool SelectedObjectIsTrackedButton(GameObject selectedObject)
        {
            return selectedObject?.GetComponentInParent<TrackedDropdownButton>(true) != null;
        }

        public bool CanCloseTrackedButton(GameObject selectedObject)
        {
            var component = selectedObject?.GetComponentInParent<TrackedDropdownButton>(true);
            
            if (component == null)
                return false;
            
            // True only for a button without a submenu; when no button is found the result is
            // false.
            return !component.HasSubMenu;
        }

        protected virtual void OnDestroy()
		{
			foreach (TrackedDropdownButton menuButton in MenuButtons)
			{
				menuButton.OnHovered -= HandleButtonHover;
				menuButton.OnClicked -= HandleButtonClick;
			}
		}
	}
}
