namespace Velletra.UI.Content
{
	/// <summary>
	/// StackActions are used to help scene interactions communicate with the UI for inspectors, popups, context menus, and dialogs.
	/// Replace - hides the top object of the resource and shows the interacted with object
	/// Append  - shows the interacted with object on the stack without hiding the top object
	/// Ignore  - do nothing
	/// </summary>
	public enum StackAction
	{
		/// <summary>
		/// Values are implicit from zero, so Replace is the default for an unset field.
		/// </summary>
		Replace,
		Append,
		Ignore
	}
}
