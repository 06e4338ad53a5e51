/*
 * Submenu that starts closed, takes the nearest TrackedDropdownRoot above it as its parent, and
 * reapplies anchors and pivot whenever its AlignmentData changes.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI
{
	public class TrackedDropdownSubMenu : TrackedMenu
	{
		public readonly Setting<DropdownAlignmentData> AlignmentData = new();
		private TrackedDropdownSubMenu parentSubMenu;

		public TrackedMenu ParentMenu { get; private set; }

		protected override void Awake()
		{
			base.Awake();

			// Takes a root rather than the nearest TrackedMenu, so nested submenus still report
			// the root.
			ParentMenu = transform.GetComponentInParent<TrackedDropdownRoot>();

			SetOpenState(false);

			AlignmentData.ChangedEvent += AlignmentDataOnChangedEvent;
		}

		private void AlignmentDataOnChangedEvent(DropdownAlignmentData newValue, DropdownAlignmentData oldValue)
		{
			AlignmentData.Value.SetAnchorAndPivot(RectTransform);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			AlignmentData.ChangedEvent -= AlignmentDataOnChangedEvent;
		}
	}
}
