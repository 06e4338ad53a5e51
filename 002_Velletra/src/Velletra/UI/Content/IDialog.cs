/*
 * Dialog contract whose setup method receives a caller-supplied Action named closeDialog.
 */
using System;

namespace Velletra.UI.Content
{
	public interface IDialog
	{
		void DialogSetup(Action closeDialog);
	}
}
