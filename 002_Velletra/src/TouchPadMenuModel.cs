/*
 * Holds touchpad menu buttons in the order passed. The constructor replaces the initial list, so
 * calling it with no buttons leaves an empty list.
 */
using System.Collections.Generic;
using System.Linq;

public class TouchPadMenuModel
{
	public List<TouchPadMenuButtonModel> Buttons = new List<TouchPadMenuButtonModel>();
	
	public TouchPadMenuModel(params TouchPadMenuButtonModel[] buttons)
	{
		Buttons = buttons.ToList();
	}
}
