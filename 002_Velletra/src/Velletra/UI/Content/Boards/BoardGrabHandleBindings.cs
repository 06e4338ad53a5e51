/*
 * Gives the board's grab handle a read-only hover flag, bound under "HandleHovered" for the menu's
 * bindings.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content.Boards
{
    public class BoardGrabHandleBindings : MenuBindingsAttachment
    {
        public void Setup(IReadonlySetting<bool> handleHovered)
        {
            bools["HandleHovered"] = handleHovered;
        }
    }
}
