/*
 * Holds the copied room's id and a message naming both rooms after a room is duplicated, then lets
 * the user close all popups and join that room.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DuplicateMenuBindingsComplete : MenuBindingsAttachment
    {
        string newRoomId;

        public void Setup(string oldRoomName, string newRoomName, string newRoomId)
        {
            this.newRoomId = newRoomId;

            strings["DuplicateMessage"] = new Setting<string>(newRoomName + " has been created! You can join it now or stay in " + oldRoomName + ".");
        }

        public void JoinNewRoom(VelletraPointerEvent cpe)
        {
            // Popups close first, then the room is joined with the id stored by Setup, so Setup
            // must run before this handler.
            cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
            Singletons.SessionSelectionController().JoinRoom(newRoomId);
        }
    }
}
