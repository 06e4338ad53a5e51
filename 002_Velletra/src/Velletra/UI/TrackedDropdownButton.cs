/*
 * Menu button that reports hover and click to the TrackedMenu above it and mirrors its submenu's
 * open state into the binding bool SubmenuOpen.
 */
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI
{
	public class TrackedDropdownButton : MenuBindingsAttachment, IPointerEnterHandler, IPointerClickHandler
	{
		public TrackedDropdownSubMenu SubMenu;

		public bool HasSubMenu => SubMenu != null;

		public bool CanCloseOnHover = true;

		public event System.Action<TrackedDropdownButton> OnHovered;
		public event System.Action<TrackedDropdownButton> OnClicked;

		private readonly ISetting<bool> selected = new Setting<bool>();

		private void Awake()
		{
			// HasSubMenu is fixed at Awake; assigning SubMenu later does not update this binding.
			bools["HasSubMenu"] = new Setting<bool>(SubMenu != null);
			bools["SubmenuOpen"] = selected;

			if (HasSubMenu)
			{
				SubMenu.IsOpen.Bind(IsOpenOnChangedEvent).DisposeOnDestroy(this);
				// Starts selected as false before any change arrives.
				IsOpenOnChangedEvent(false, false);
			}
		}

		private void Start()
		{
			// Start runs after Awake, so the parent menu exists when it subscribes to this
			// button's events.
			this.gameObject.GetComponentInParent<TrackedMenu>().RegisterButton(this);
		}

		private void IsOpenOnChangedEvent(bool newValue, bool oldValue)
		{
			selected.Value = newValue;
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			//manually tracked menu buttons are managed purely with keyboard when in touch mode
			if (DeviceInfo.Info.HasTouch)
				return;

			if (CanCloseOnHover == false)
				return;

			OnHovered?.Invoke(this);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			OnClicked?.Invoke(this);
		}
	}
}
