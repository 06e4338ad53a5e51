using System;

namespace Velletra.HoloScript.Environment
{
    /// <summary>
    /// The dialogs a script can show to the local user.
    /// </summary>
    public interface IUiConnector
    {
        void PresentOkDialog(string msg, string title, Action onConfirm);

        void PresentYesNoDialog(string msg, string title, string confirm, string deny, Action onConfirm, Action onDeny);
    }
}
