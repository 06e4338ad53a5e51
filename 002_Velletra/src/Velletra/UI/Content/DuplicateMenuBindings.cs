using System;
using System.Threading.Tasks;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using UnityEngine;
using static Velletra.Base.Collections.Parse;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Drives the duplicate-space popup. Setup fills in the suggested name and binds the progress
    /// flag, the button label, the include-chat toggle and the hours value. It also makes pressing
    /// Enter start a copy. Both Enter and the Duplicate button call ExecuteDuplicate, which copies
    /// the room over REST. After the copy it either opens a completion popup during a session or
    /// closes all popups otherwise.
    /// </summary>
    public class DuplicateMenuBindings : MenuBindingsAttachment
    {
        readonly ISetting<bool> duplicateInProgress = new Setting<bool>(false);

        readonly ISetting<bool> unfiltered = new Setting<bool>(false);
        
        /// <summary>
        /// Parsed from the HoursAgo text field and passed as the last argument of the room-copy
        /// request.
        /// </summary>
        readonly ISetting<float> hoursAgo = new Setting<float>(0);
        
        [SerializeField]
        private VelletraInputField duplicateInputField;
        
        private string currentRoomName;
        private string roomId;
        
        public void Setup(IContextAccessor context, string roomName, string roomId, string header)
        {
            this.currentRoomName = roomName;
            this.roomId = roomId;

            duplicateInputField.text = roomName + " (Copy)";
            
            // The room name and id are the ones given at Setup; hoursAgo is read at the moment
            // Enter is pressed.
            duplicateInputField.onSubmit.AddListener(s => ExecuteDuplicate(context, roomName, roomId, s, hoursAgo.Value));

            strings["Header"] = new Setting<string>(header);
            
            bools["DuplicateInProgress"] = duplicateInProgress;
            
            strings["DuplicatingStatus"] = duplicateInProgress.Translating(b => b ? "Duplicating..." : "Duplicate");
            
            changeableBools["IncludeChat"] = unfiltered;
            
            // Text that ParseSingleFinite returns null for becomes 0; for example, "2.5" gives 2.5
            // and "abc" gives 0.
            changeableStrings["HoursAgo"] = hoursAgo.Translating(n => n.ToString(), s => ParseSingleFinite(s) ?? 0);
            
            textures["Loading"] = AssetsAccessor.GetLoadingSpinner();
        }
        
        public void Duplicate(VelletraPointerEvent cpe)
        {
            ExecuteDuplicate(cpe.Context, currentRoomName, roomId, duplicateInputField.text, hoursAgo.Value);
        }
        
        bool alreadyDuplicated;
        
        private async Task ExecuteDuplicate(IContextAccessor context, string oldRoomName, string id, string newName, float hoursAgo)
        {
            // Once set, any later call returns here, so this popup makes at most one copy request.
            if (alreadyDuplicated)
                return;

            // A blank name is rejected before the flag is set, so the user can fix the name and
            // try again.
            if (string.IsNullOrWhiteSpace(newName))
                return;

            alreadyDuplicated = true;

            try
            {
                duplicateInProgress.Value = true;

                // The filter flag is the inverse of IncludeChat, so turning IncludeChat on sends
                // false.
                var newId = await RestCommunicationHelpers.PostRoomCopy(id, newName, null, !unfiltered.Value, hoursAgo);
                
                duplicateInProgress.Value = false;
                
                //Create during session, not home
                if (Singletons.SessionController().SessionId.Value != null)
                {
                    context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Duplicate Space Menu Complete"), false, false, (go) => {
                        go.GetComponentInChildren<DuplicateMenuBindingsComplete>().Setup(oldRoomName, newName, newId._id);
                    });    
                }
                else
                {
                    context.Get<IPopupPlacer>().CloseAllPopups();
                }
            }
            catch (Exception e)
            {
                DebugOutput.Error("Room Copy failed: " + e);
            }
        }
    }

}
