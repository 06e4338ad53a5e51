/*
 * Publishes an InRoom flag that follows the session state and is true only while the session is in
 * a room.
 */
using Assets.Scripts;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    public class SpatialUILobbyManager: MenuBindingsAttachment
    {
        void Awake()
        {
            bools["InRoom"] = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Translating(state => state == SessionStateData.State.InRoom);
        }
    }
}
