/*
 * Turns the current room into a template through REST calls started from a popup. Setup must be
 * called first to supply the room name, the id of the room to copy and the customer flag. Both
 * entry points close all popups and then run one chain: read the current room, templatize it,
 * capture a thumbnail if the room has none, and mark the template as the customer or main default.
 * After that an optional callback runs, which in CreateTemplateAndRoom copies a room and joins it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Holo;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class TemplateCreationMenuBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Set only by Setup. If it was never called they stay null or false when the entry points
        /// run.
        /// </summary>
        private string roomName;
        private string newRoomId;
        private bool isCustomerTemplate;
        
        public void Setup(string roomName, string newRoomId, bool isCustomerTemplate)
        {
            this.roomName = roomName;
            this.newRoomId = newRoomId;
            this.isCustomerTemplate = isCustomerTemplate;
        }
        
        public void CreateTemplate(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
            
            // A null callback means only the template is created.
            CreateTemplate(isCustomerTemplate, null);
        }

        public void CreateTemplateAndRoom(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CloseAllPopups();
            
            CreateTemplate(isCustomerTemplate, async () =>
            {
                // Copies the room whose id came from Setup, not the new template, names it
                // "<roomName> From Template" with public access, and then joins the created room.
                var create = await RestCommunicationHelpers.PostRoomCopy(newRoomId, $"{roomName} From Template", RoomMetadata.Types.RoomAccess.Public, true, 0);

                Singletons.SessionSelectionController().JoinRoom(create._id);
            });
        }

        /// <summary>
        /// Because the method is async void, nothing can await it. A failure at any step is logged,
        /// and the later steps, including onComplete, are skipped.
        /// </summary>
        private async void CreateTemplate(bool isCustomerDefault, Func<Task> onComplete)
        {
            try
            {
                // Basically, create a room from the existing room
                var currentRoomId = Singletons.SessionController().conn.SessionId;

                // Get the current info
                INotifyDataRoom currentRoom =
                    await Singletons.NotifyController().Notify.RoomsSystem.StartListeningSpecificAsync(currentRoomId);

                // The template takes its name and description from the current room.
                var templatizedId = await RestCommunicationHelpers.RoomComm.PostRoomTemplatizeAsync(currentRoomId,
                    new()
                    {
                        description = currentRoom.Description.Value, 
                        name = currentRoom.Name.Value
                    });
                
                // A thumbnail is captured from the active camera and uploaded to the template only
                // when the current room has none.
                if (currentRoom.ThumbnailUrl.Value == null)
                {
                    // do simple thumbnail capture
                    var image = await Singletons.ThumbnailCapturer()
                        .CaptureAsync(Singletons.ActiveCameraTracker().ActiveCamera.Value.transform);

                    await RestCommunicationHelpers.RoomComm.PostUploadRoomThumbnail(templatizedId._id, new MemoryStream(image));
                }

                if (isCustomerDefault)
                {
                    await RestCommunicationHelpers.RoomComm.PutRoomAsCustomerDefaultAsync(templatizedId._id);
                }
                else
                {
                    // Mark as Main Room
                    await RestCommunicationHelpers.RoomComm.PutRoomAsDefaultAsync(templatizedId._id);
                }

                // Runs only after the default marking has succeeded.
                if (onComplete != null)
                    await onComplete();
            }
            catch (Exception e)
            {
                DebugOutput.Error("Error while creating room template: " + e);
            }
        }
    }
}
