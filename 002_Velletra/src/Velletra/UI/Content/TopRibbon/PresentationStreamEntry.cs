/*
 * Binds one presentation stream entry to a stream display. Setup records the display's object id,
 * an ownership flag and the board name, and ToggleStreamingToBoard uses the id and flag to switch
 * ownership. Setup must run before the toggle, since both fields are assigned only there.
 */
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Base.Settings;

namespace Velletra.UI.Content.TopRibbon
{
    public class PresentationStreamEntry : MenuBindingsAttachment
    {
        // ================= PROPERTIES  ================= »

        private PropertyId id;
        private IReadonlySetting<bool> ownedByLocalUser;

        // ================= LIFETIME    ================= »

        public void Setup(StreamDisplayComponent streamDisplay)
        {
            // The null-conditional access makes a display with no broadcasting user read as not
            // owned.
            ownedByLocalUser = streamDisplay.BroadcastingUser.Translating(bu => bu?.User is ISessionCommunicationLocalUser);
            bools["OwnedByLocalUser"] = ownedByLocalUser;

            id = Singletons.SessionObjectTracker().FindIdWithGameObject(streamDisplay.gameObject);

            // With no HoloRootIdentifier above the display it counts as a screen share, and its
            // name is looked up from the root id instead of its own id.
            var isScreenShare = streamDisplay.gameObject.GetComponentInAllParents<HoloRootIdentifier>() == null;
            strings["StreamBoardName"] = HelperFunctions.GetDynamicObjectName(isScreenShare ? id.ToRootId() : id);
        }
        
        // ================= INTERACTIONS   ================= »

        public void ToggleStreamingToBoard()
        {
            // If the local user already owns the board, this passes an empty owner string;
            // otherwise it passes the local user's ConnectionId so that user becomes the owner.
            ObjectActions.SetStreamBoardOwner(id,
                ownedByLocalUser.Value ? "" : Singletons.SessionController().UsersController.LocalUser.Value.User.ConnectionId);
        }
    }
}
