/*
 * Context menu handlers for managing members of the current space and inviting guests to it. Awake
 * caches the current notify room setting from the global data container. Each handler reads that
 * setting's value. When the value is null, the handler only logs and returns; otherwise it opens
 * the matching popup and passes the context and room to the popup's Setup.
 */
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using Newtonsoft.Json;

namespace Velletra.UI.Content
{
    public class ContextMenuInvite : MenuBindingsAttachment
    {
        ISetting<INotifyDataRoom> roomData;
        
        void Awake()
        {
            roomData = Singletons.GlobalDataContainer().Get<CurrentNotifyRoomDataContainer>().CurrentNotifyRoom;
        }

        public void ManageMembers(VelletraPointerEvent cpe)
        {
            if (roomData.Value == null)
            {
                DebugOutput.Info("Cannot manage members if we are not invited to the current space.");
                return;
            }

            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Manage Space Access Menu"), false, true, go =>
            {
                // GetComponent looks only on the popup's root object, while InviteGuestCreators
                // uses GetComponentInChildren.
                go.GetComponent<ManageSpaceAccessMenu>().Setup(cpe.Context, roomData.Value);
            });
        }
        public void InviteGuestCreators(VelletraPointerEvent cpe)
        {
            if (roomData.Value == null)
            {
                DebugOutput.Info("Cannot invite guests if we are not invited to the current space.");
                return;
            }
            
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Invite Guests Menu"), false, true, go =>
            {
                go.GetComponentInChildren<InviteGuestsMenu>().Setup(cpe.Context, roomData.Value);
            });
        }
    }
}
