using System;
using System.IO;
using System.Threading.Tasks;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// Spaces (rooms): create, copy, templatize, defaults, invitations, members and roles, join
    /// codes, hiding and thumbnails.
    /// </summary>
    public class RestRoomCommunication : RestCommunicationBase
    {
        public class CreateRoomRequest
        {
            public string name;
            public string description;
            public string environment;
        }

        public class CopyRoomRequest
        {
            public string name;
            public string description;
            /// <summary>"copy", or the access of the new room in camel case ("public", "locked"...).</summary>
            public string roomAccess;
            public bool unfilteredCopy;
            /// <summary>Only journal entries up to this time are copied; unset copies all.</summary>
            public DateTime? upUntilTime;
        }

        public class InviteUserRequest
        {
            public class Invitee
            {
                public string email;
                public string[] roles;
            }

            public Invitee[] invitees;
            public string message;
        }

        public class RemoveUserFromRoomRequest
        {
            public string[] userIds;
        }

        public class UpdateMemberRolesRequest
        {
            public string userId;
            public string[] roles;
        }

        public class UpdateRoomMemberMetadataRequest
        {
            public DateTime? lastAccess;
        }

        public class JoinCodeRequest
        {
            public string roomId;
            public string[] roles;
        }

        /// <summary>A join code: <see cref="id"/> is the code itself.</summary>
        public class JoinCodeData
        {
            public string id;
            public string roomId;
            public string[] roles;
            public DateTime expiresAt;
        }

        public class InviteGuestsToJoinCodeRequest
        {
            public string[] emails;
        }

        public class RoomRef
        {
            public string id;
            public string name;
            public string description;
        }

        /// <summary>What a join code leads to.</summary>
        public class JoinCodeResponseData
        {
            public RoomRef room;
            public DateTime expiresAt;
        }

        /// <summary>How a space may be joined by link.</summary>
        public class JoinConfigResponseData
        {
            public string id;
            public string name;
            public bool guestAccess;
        }

        public class ValidateResult
        {
            public bool valid;
        }

        public RestRoomCommunication(RestApiEndpoint endpoint, INetworkRequestImplementation network) : base(endpoint, network)
        {
        }

        private static string R(string roomId) => $"api/rooms/{E(roomId)}";

        public Task<CommIdResult> PostCreateRoomAsync(CreateRoomRequest req) => PostJson<CommIdResult>("api/rooms", req);

        public Task<CommIdResult> PostRoomCopyAsync(string roomId, CopyRoomRequest req) => PostJson<CommIdResult>($"{R(roomId)}/copy", req);

        /// <summary>Makes a template (a new room) from the room's current state.</summary>
        public Task<CommIdResult> PostRoomTemplatizeAsync(string roomId, CreateRoomRequest req) => PostJson<CommIdResult>($"{R(roomId)}/templatize", req);

        public Task<CommIdResult> UpdateRoomMetadataAsync(string roomId, CreateRoomRequest req) => PatchJson<CommIdResult>(R(roomId), req);

        /// <summary>Makes the template one of the user's defaults.</summary>
        public Task<CommIdResult> PutRoomAsDefaultAsync(string roomId) => PutJson<CommIdResult>($"{R(roomId)}/default", null);

        public Task<CommIdResult> DeleteRoomAsDefaultAsync(string roomId) => DeleteJson<CommIdResult>($"{R(roomId)}/default");

        /// <summary>Makes the template one of the customer's defaults.</summary>
        public Task<CommIdResult> PutRoomAsCustomerDefaultAsync(string roomId) => PutJson<CommIdResult>($"{R(roomId)}/customerdefault", null);

        public Task<CommIdResult> DeleteRoomAsCustomerDefaultAsync(string roomId) => DeleteJson<CommIdResult>($"{R(roomId)}/customerdefault");

        public Task<CommIdResult> PostInviteAsync(string roomId, InviteUserRequest req) => PostJson<CommIdResult>($"{R(roomId)}/invite", req);

        public Task<CommIdResult> RemoveUserFromRoomAsync(string roomId, RemoveUserFromRoomRequest req) => PostJson<CommIdResult>($"{R(roomId)}/members/remove", req);

        public Task<CommIdResult> UpdateMemberRolesAsync(string roomId, UpdateMemberRolesRequest req) => PutJson<CommIdResult>($"{R(roomId)}/members/roles", req);

        public Task<CommIdResult> PatchUpdateRoomSelfMemberMetadata(string roomId, UpdateRoomMemberMetadataRequest req) => PatchJson<CommIdResult>($"{R(roomId)}/members/self", req);

        public Task<JoinCodeData> MakeRoomJoinCode(JoinCodeRequest req) => PostJson<JoinCodeData>("api/joincodes", req);

        /// <summary>True when the code exists and has not expired.</summary>
        public async Task<bool> ValidateRoomJoinCode(string joinCode)
        {
            var r = await GetJson<ValidateResult>($"api/joincodes/{E(joinCode)}/valid");
            return r?.valid ?? false;
        }

        public Task<JoinCodeResponseData> GetRoomJoinCodeData(string joinCode) => GetJson<JoinCodeResponseData>($"api/joincodes/{E(joinCode)}");

        public Task<JoinConfigResponseData> GetRoomJoinConfig(string roomId) => GetJson<JoinConfigResponseData>($"{R(roomId)}/joinconfig");

        public Task<CommIdResult> SendJoinCodeGuestInvites(string joinCode, InviteGuestsToJoinCodeRequest req) => PostJson<CommIdResult>($"api/joincodes/{E(joinCode)}/invite", req);

        public Task<CommIdResult> PostHideRoomAsync(string roomId) => PostJson<CommIdResult>($"{R(roomId)}/hide", null);

        public Task<CommIdResult> PostUnhideRoomAsync(string roomId) => PostJson<CommIdResult>($"{R(roomId)}/unhide", null);

        /// <summary>Uploads an image (the camera capture's JPEG) as the room's thumbnail; <paramref name="replace"/> false keeps an existing one.</summary>
        public Task<CommIdResult> PostUploadRoomThumbnail(string roomId, Stream image, bool replace = true, Velletra.Base.ProcessSys.IProcessFeedback pf = null) =>
            PostBinary<CommIdResult>($"{R(roomId)}/thumbnail?replace={(replace ? "true" : "false")}", image, pf);
    }
}
