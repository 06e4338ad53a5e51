namespace Velletra.UI {
	/// <summary>
	/// Unity stores enum fields by number, so never renumber an existing member. Give a new one an
	/// unused value, since a repeated value makes two names the same role.
	/// </summary>
	public enum ElementColorType {
		/// <summary>
		/// Zero is also the default for an unassigned field, so unset elements read as NoColor.
		/// </summary>
		NoColor = 0, //Set as noColor to identify elements that SHOULD NOT have a color

		//These are all elements common to multiple different types of areas of UI and need to only change in one spot


		//Alerts
		ErrorAlert = 50,

		WhiteLabelBacking = 70,
		WhiteLabelContent = 71,

		CallToActionBacking = 100,
		CallToActionContent = 101,
		CallToActionText = 103,

		//Buttons
		PrimaryButtonBacking = 1,
		PrimaryButtonContent = 2,

		SecondaryButtonBacking = 23,
		SecondaryButtonContent = 24,

		BorderedButtonBacking = 27,

		ToggleButton = 32,
		ToggleButtonActive = 33,
		ToggleButtonText = 34,
		ToggleText = 35,

		//Primary Backings and content
		PrimaryBacking = 3,
		PrimaryContent = 4,

		SecondaryBacking = 37,
		SecondaryContent = 38,
		

		//Scene overlayed elements
		SceneOverlayBacking = 5,
		SceneOverlayButton = 15,
		SceneOverlayContent = 6,

		//If it is a scene overlayed one when overlays are hidden the content and backings can be changed but still be used for other UI elements
		HiddenSceneOverlayBacking = 7,
		HiddenSceneOverlayContent = 8,

		//Popups backing and content
		PopupBacking = 9,
		PopupContent = 10,

		//Button colors when doing specific things
		PressedButtonBacking = 11,
		PressedButtonContent = 12,

		//Dropdown menu colors
		DropdownItemBacking = 13,
		DropdownItemContent = 14,

		//Dropdown header item colors
		DropdownHeaderBacking = 20,
		DropdownHeaderContent = 21,
		DropdownHeaderArrow = 25,

		//Dropdown item selection indicator
		DropdownItemSelection = 26,
		
		//Various selectable element backings...multiple use types
		SelectableBacking = 40,

		//Placeholder text color
		PlaceHolderText = 41,

		//old definitions, starting to use more defined color types
		LowContrast = 42,
		HighContrast = 43,

		ContentDivider = 31,

		Links = 51,

		//connected and disconnected
		Connected = 60,
		Disconnected = 61,

		//Scrollbar colors
		ScrollbarBackingPrimary = 80,
		ScrollbarHandlePrimary = 81,
		ScrollbarHandleSecondary = 84,
		/// <summary>
		/// Numbers here are not in declaration order, so match roles by name, not position.
		/// </summary>
		ScrollbarHandleInverted = 82,
		ScrollbarBackingSecondary = 83,

		//ListView
		ListViewContent = 150,
		ListViewBackingPrimary = 151,
		ListViewBackingSecondary = 152,
		ListViewDivider = 153,

		//Selected item colors
		SelectedItemBorder = 200,
		SelectedItemText = 201,

		ChatItemSelf = 202,
		ChatItemOthere = 203
	}
}
