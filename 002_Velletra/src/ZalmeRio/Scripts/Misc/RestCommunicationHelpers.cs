/*
 * Wraps the REST API in static helpers that build request objects and send them through the user,
 * content, meta and room communication classes. Each of those clients is created anew on every
 * property read, from the current UserSettings endpoint and the device's network implementation,
 * so an endpoint change applies to the next call without any reset. Most methods await a single
 * request; PostJoinCodeInvites first creates a join code and then sends invites against its id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.LiveRoomSystem;
using Velletra.RtcCommon;
using LitJson;
using UnityEngine;

namespace ZalmeRio.Scripts.Misc
{
    public static class RestCommunicationHelpers
    {
        /// <summary>
        /// Runs once, before the first use of any member of this class, so Fix is applied ahead of
        /// every request made through these helpers.
        /// </summary>
        static RestCommunicationHelpers()
        {
            Velletra.Comm.Comm.SslFixery.Fix();
        }
        
        /// <summary>
        /// Expression-bodied with new, so each read creates a fresh client; the three properties
        /// below behave the same way.
        /// </summary>
        public static RestUserCommunication UserCommunication =>
            new(UserSettings.Instance.ApiEndpoint,
                Singletons.DeviceInitManager().Device.NetworkImplementation);
        
        public static RestContentCommunication ContentComm =>
            new(UserSettings.Instance.ApiEndpoint,
                Singletons.DeviceInitManager().Device.NetworkImplementation);
        
        public static RestMetaCommunication MetaComm =>
            new(UserSettings.Instance.ApiEndpoint,
                Singletons.DeviceInitManager().Device.NetworkImplementation);
        
        public static RestRoomCommunication RoomComm =>
            new(UserSettings.Instance.ApiEndpoint,
                Singletons.DeviceInitManager().Device.NetworkImplementation);
        
        /// <summary>
        /// Targets the given host instead of UserSettings.Instance.ApiEndpoint, with the other
        /// RestApiEndpoint arguments passed as they stand.
        /// </summary>
        public static RestMetaCommunication MetaFor(string serverhostname) =>
            new(new RestApiEndpoint(serverhostname, "", "", true, false),
                Singletons.DeviceInitManager().Device.NetworkImplementation);

        /// <summary>
        /// Returns null when the endpoint yields no Uri, because of the null-conditional before
        /// ToString.
        /// </summary>
        public static string GetUriForRemoteContent(string contentUrl) => UserSettings.Instance.ApiEndpoint.GetUriForRemoteContent(contentUrl)?.ToString();

        public static async Task<RestMetaCommunication.CustomerSettings> GetCustomerSettings()
        {
            return await MetaComm.GetCustomerSettings();
        }

        /// <summary>
        /// Treats the server as valid only if GetLoginMethodsAsync returns a non-null result; a
        /// thrown exception is logged and reported as false rather than propagated.
        /// </summary>
        public static async Task<bool> GetServerIsValid(RestApiEndpoint apiEndpoint)
        {
            var restComm = new RestMetaCommunication(apiEndpoint, Singletons.DeviceInitManager().Device.NetworkImplementation);
            
            try
            {
                var checkLogin = await restComm.GetLoginMethodsAsync();
                if (checkLogin != null)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                DebugOutput.Log($"Error checking server validity: {e}");
            }

            return false;
        }
        
        /// <summary>
        /// Two round trips: the join code is created with the given roles, then every email is
        /// invited against its id. If MakeRoomJoinCode throws, no invites are sent; a null emails
        /// list throws at ToArray.
        /// </summary>
        public static async Task PostJoinCodeInvites(string roomId, List<string> emails, string[] roles = null)
        {
            var joinCode = await MakeRoomJoinCode(roomId, roles);

            var invite = new RestRoomCommunication.InviteGuestsToJoinCodeRequest
            {
                emails = emails.ToArray()
            };
            
            await RoomComm.SendJoinCodeGuestInvites(joinCode.id, invite);
        }
        
        /// <summary>
        /// Every invitee gets the same roles: an empty array when role is null, empty or
        /// whitespace, otherwise a one-element array. The message is set only when non-empty, so an
        /// empty message leaves that field at its default.
        /// </summary>
        public static async Task PostInvite(string roomId, List<string> emails, string role, string message = "")
        {
            var invitees = new List<RestRoomCommunication.InviteUserRequest.Invitee>();

            foreach (var email in emails)
            {
                if (string.IsNullOrWhiteSpace(role))
                {
                    invitees.Add(new RestRoomCommunication.InviteUserRequest.Invitee
                    {
                        email = email,
                        roles = Array.Empty<string>()
                    });
                }
                else
                {
                    invitees.Add(new RestRoomCommunication.InviteUserRequest.Invitee
                    {
                        email = email,
                        roles = new[] { role }
                    });
                }
            }
            
            var invite = new RestRoomCommunication.InviteUserRequest
            {
                invitees = invitees.ToArray()
            };

            if (!string.IsNullOrEmpty(message))
            {
                invite.message = message;
            }
            
            await RoomComm.PostInviteAsync(roomId, invite);
        }

        public static async Task RemoveUsersFromRoom(string roomId, List<string> userIds)
        {
            var remUser = new RestRoomCommunication.RemoveUserFromRoomRequest
            {
                userIds = userIds.ToArray()
            };

            await RoomComm.RemoveUserFromRoomAsync(roomId, remUser);
        }

        public static async Task UpdateUserInfo(Velletra.Comm.Comm.LocalTypes.UserProfileInfoLive profile)
        {
            var commType = profile.ToUserProfileInfo();
            
            await UserCommunication.UpdateUserProfileAsync(commType);
        }
        
        /// <summary>
        /// A null, empty or whitespace role sends an empty roles array, clearing the member's
        /// roles; otherwise the member gets exactly that one role, so "viewer" becomes ["viewer"].
        /// </summary>
        public static async Task UpdateUserRole(string roomId, string userId, string role)
        {
            if (!string.IsNullOrWhiteSpace(role))
            {
                var roomRequest = new RestRoomCommunication.UpdateMemberRolesRequest()
                {
                    userId = userId,
                    roles = new[] { role }
                };

                await RoomComm.UpdateMemberRolesAsync(roomId, roomRequest);
            }
            else
            {
                var roomRequest = new RestRoomCommunication.UpdateMemberRolesRequest()
                {
                    userId = userId,
                    roles = new string[]{ }
                };

                await RoomComm.UpdateMemberRolesAsync(roomId, roomRequest);
            }
        }

        /// <summary>
        /// Fetches every profile and drops those whose type is exactly "guest", a case-sensitive
        /// match, converting the rest; an empty response gives an empty list.
        /// </summary>
        public static async Task<List<Velletra.Comm.Comm.LocalTypes.UserProfileInfoLive>> GetAllUserProfiles()
        {
            var userComms = new RestUserCommunication(UserSettings.Instance.ApiEndpoint,
                Singletons.DeviceInitManager().Device.NetworkImplementation);

            var profiles = await UserCommunication.GetAllUserProfilesAsync();

            var filteredProfiles = new List<Velletra.Comm.Comm.LocalTypes.UserProfileInfoLive>();

            foreach (var profile in profiles)
            {
                if (profile.type != "guest")
                {
                    filteredProfiles.Add(profile.ToUserProfileInfo());
                }
            }

            return filteredProfiles;
        }

        /// <summary>
        /// Every created room is sent with an empty description.
        /// </summary>
        public static async Task<CommIdResult> PostCreateRoom(string name, string environment)
        {
            var createRoom = new RestRoomCommunication.CreateRoomRequest
            {
                name = name,
                description = "",
                environment = environment
            };
            
            return await RoomComm.PostCreateRoomAsync(createRoom);
        }

        public static async Task UpdateRoomMetadata(string roomId, RestRoomCommunication.CreateRoomRequest req)
        {
            var roomComm = new RestRoomCommunication(UserSettings.Instance.ApiEndpoint,
                Singletons.DeviceInitManager().Device.NetworkImplementation);

            await RoomComm.UpdateRoomMetadataAsync(roomId, req);
        }

        /// <summary>
        /// roles defaults to null and is passed through unchanged, so the request carries no roles
        /// unless the caller gives some.
        /// </summary>
        public static async Task<RestRoomCommunication.JoinCodeData> MakeRoomJoinCode(string roomId, string[] roles = null)
        {
            var join = new RestRoomCommunication.JoinCodeRequest()
            {
                roomId = roomId,
                roles = roles
            };

            return await RoomComm.MakeRoomJoinCode(join);
        }
        
        public static async Task<bool> ValidateRoomJoinCode(string joinCode)
        {
            return await RoomComm.ValidateRoomJoinCode(joinCode);
        }

        /// <summary>
        /// A null roomAccess sends "copy"; otherwise the enum name goes through ToCamelCase.
        /// unfilteredCopy is the inverse of filtered. With hoursAgo 2 the copy is cut off at local
        /// time now minus two hours; zero or negative leaves upUntilTime unset.
        /// </summary>
        public static async Task<CommIdResult> PostRoomCopy(string roomId, string roomName, RoomMetadata.Types.RoomAccess? roomAccess, bool filtered, float hoursAgo)
        {
            var copy = new RestRoomCommunication.CopyRoomRequest()
            {
                name = roomName,
                description = "",
                roomAccess = roomAccess?.ToString().ToCamelCase() ?? "copy",
                unfilteredCopy = !filtered
            };

            if (hoursAgo > 0)
            {
                copy.upUntilTime = DateTime.Now - TimeSpan.FromHours(hoursAgo);
            }

            return await RoomComm.PostRoomCopyAsync(roomId, copy);
        }

        public static async Task HideRoom(string roomId)
        {
            await RoomComm.PostHideRoomAsync(roomId);
        }

        public static async Task UnhideRoom(string roomId)
        {
            await RoomComm.PostUnhideRoomAsync(roomId);
        }

        public static async Task PostDevException(RestMetaCommunication.ExceptionData exceptionData)
        {
            await MetaComm.PostDevException(exceptionData);
        }

        public static async Task UpdateRoomMemberMetadata(string roomRoomId, RestRoomCommunication.UpdateRoomMemberMetadataRequest req)
        {
            await RoomComm.PatchUpdateRoomSelfMemberMetadata(roomRoomId, req);
        }

        /// <summary>
        /// A null, empty or whitespace value deletes the key instead of storing it, so ("theme", "
        /// ") issues a delete for "theme"; any other value is sent as a single-entry metadata map.
        /// </summary>
        public static async Task UpdateUserMetaData(string key, string value)
        {
            Debug.Log($"Updating user metadata key[{key}] and value[{value}]");

            if (string.IsNullOrWhiteSpace(value))
            {
                var req = new RestUserCommunication.DeleteUserMetadataRequest();
                req.keys = new[] { key };

                await UserCommunication.DeleteSelfUserMetadataAsync(req);
            }
            else
            {
                var req = new RestUserCommunication.UpdateUserMetadataRequest();
                req.userMetadata = new Dictionary<string, string>()
                {
                    { key, string.IsNullOrWhiteSpace(value) ? " " : value}
                };

                await UserCommunication.SetSelfUserMetadataAsync(req);
            }
        }

    }
}
