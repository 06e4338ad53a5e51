/*
 * Opens system URLs, and asks the user in one dialog per display space whether to jump to another
 * space. ChangeOpenedSpace runs on the main-thread scheduler and tries three lookups of the space
 * ID in order: REST join code data, then the notify room system, then the REST join config. The
 * first lookup that does not throw shows the Jump/Stay dialog. If the last lookup also fails, an
 * invalid-ID message is shown instead.
 */
using ZalmeRio.Scripts.Misc;
using Assets.Scripts;
using Velletra.Comm.Comm.LiveApi;
using static Velletra.Comm.Comm.LiveTypes.RoomMetadata;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using static Velletra.Comm.Comm.RestApi.RestRoomCommunication;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.HoloScript.Environment;
using Velletra.LiveRoomSystem;
using Velletra.UI.Content;
using UnityEngine;
using RoomMetadata = Velletra.Comm.Comm.LiveTypes.RoomMetadata;

namespace Assets.Scripts.HoloScript
{
  public class LinkFollower : ILinkFollower
  {
    public void OpenSystemUrl(string url)
    {
      Application.OpenURL(url);
    }

    public void ChangeOpenedSpace(string spaceId, string promptMsg)
    {
      var contexts = Singletons.GetOneContextForEachDisplaySpace();

      Singletons.Scheduler().ExecInMainThreadTask(async () =>
      {
        try
        {
          JoinCodeResponseData joinConfig = await RestCommunicationHelpers.RoomComm.GetRoomJoinCodeData(spaceId);

          // The prompt's {name} placeholder becomes the room name, or "Space" when no name is
          // known. The header has no such fallback, so a missing name gives "Jump to  Space?".
          var msg = promptMsg.Replace("{name}", joinConfig?.room?.name ?? "Space");
          var header = "Jump to " + joinConfig?.room?.name + " Space?";

          contexts.ForEach(c => DialogHelper.Create.YesOrNo(c, "yesno", header, msg ?? "", "Jump", "Stay", () => Singletons.SessionSelectionController().JoinRoom(spaceId)));

          return;
        }
        catch { /* nope... */ }

        // This is reached only when the join-code lookup threw. Any exception, not just a missing
        // room, moves on to the next lookup.
        try
        {
          INotifyDataRoom roomAccess = await Singletons.NotifyController().Notify.RoomsSystem.StartListeningSpecificAsync(spaceId);

          // A locked room, or one with no connected member, ends here with an access-denied
          // message and does not fall through to the join-config lookup.
          if (roomAccess.Access.Value == RoomMetadata.Types.RoomAccess.Locked || roomAccess.ConnectedMember.Value == null)
          {
            contexts.ForEach(c => DialogHelper.Create.OkMessage(c, "export", "Space Link Failure", "Cannot follow Space Link! Space access denied!"));
            return;
          }

          var msg = promptMsg.Replace("{name}", roomAccess.Name?.Value ?? "Space");
          var header = "Jump to " + roomAccess.Name?.Value + " Space?";

          // Joins by the room's own Id rather than by the spaceId that was passed in.
          contexts.ForEach(c => DialogHelper.Create.YesOrNo(c, "yesno", header, msg ?? "", "Jump", "Stay", () => Singletons.SessionSelectionController().JoinRoom(roomAccess.Id)));

          return;
        }
        catch { /* nope... */ }

        try
        {
          //try joining a room by restconfig
          JoinConfigResponseData joinConfig = await RestCommunicationHelpers.RoomComm.GetRoomJoinConfig(spaceId);

          var msg = promptMsg.Replace("{name}", joinConfig?.name ?? "Space");
          var header = "Jump to " + joinConfig?.name + " Space?";

          contexts.ForEach(c => DialogHelper.Create.YesOrNo(c, "yesno", header, msg ?? "", "Jump", "Stay", () => Singletons.SessionSelectionController().JoinRoom(spaceId)));
          return;
        }
        catch
        {
          contexts.ForEach(c => DialogHelper.Create.OkMessage(c, "export", "Space Link Failure", "Cannot follow Space Link! ID is invalid."));
          return;
        }

      });
    }
  }
}
