/*
 * Top-ribbon menu where hover switches submenus only once a ribbon menu is open, and clicking a
 * button with a submenu toggles that submenu.
 */
using static Velletra.UI.Content.ScreenUi_ContextMenus;

namespace Velletra.UI
{
	public class TopRibbonDropdownRoot : TrackedMenu
	{
		protected override void HandleButtonHover(TrackedDropdownButton hoveredButton)
        {
            // Hovering a button without a submenu closes the open submenus; while the ribbon is
            // closed, hover does nothing.
            if (IsOpen.Value && !hoveredButton.HasSubMenu)
            {
                CloseSubMenus();
            }
            else if (IsOpen.Value)
            {
                base.HandleButtonHover(hoveredButton);
            }
        }

        protected override void HandleButtonClick(TrackedDropdownButton clickedButton)
		{
			// Buttons without a submenu do nothing here.
			if (clickedButton.HasSubMenu && clickedButton.SubMenu.IsOpen)
			{
				//close menu
				ContextMenus.CloseContextMenus();
			}
			else if (clickedButton.HasSubMenu)
			{
				//Close all menus
				ContextMenus.CloseContextMenus();

				// All context menus close first, and only then are this root and the clicked
				// submenu opened and the root handed to ContextMenus.
				IsOpen.Value = true;
				clickedButton.SubMenu.SetOpenState(true, clickedButton);

				ContextMenus.OpenTopRibbonDropdownRoot(this);
			}
		}

        public void CloseSubMenus()
        {
	        IsOpen.Value = false;
            var submenus = GetComponentsInChildren<TrackedMenu>();
            foreach (TrackedMenu trackedMenu in submenus)
            {
                // GetComponentsInChildren includes this object, so it is skipped.
                if (trackedMenu == this)
                    continue;
                if (trackedMenu.IsOpen)
                    trackedMenu.SetOpenState(false);
            }
        }
	}
}
