/*
 * Handles logins, the signed-in user's profile and metadata, and the user list. Login calls post a
 * JSON request and return a TokenResult. The password login also turns two MFA refusals into their
 * own exceptions, so callers can ask for a code or a setup. Profile changes are sent as a partial
 * PATCH, because JsonSettings drops null fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>Logins, the user's own profile, picture and metadata, and the list of users.</summary>
    public class RestUserCommunication : RestCommunicationBase
    {
        public class LoginRequest
        {
            public string email;
            public string password;
            /// <summary>
            /// Left null on the first try; JsonSettings then omits it from the body.
            /// </summary>
            public string mfaToken;
        }

        public class GuestLoginRequest
        {
            public string email;
            public string screenName;
            public string ssoToken;
        }

        public class SsoLoginRequest
        {
            public string email;
            public string token;
            public string method;
        }

        public class SsoTokenRequest
        {
            public string token;
        }

        public class UpdateUserMetadataRequest
        {
            public Dictionary<string, string> userMetadata;
        }

        public class DeleteUserMetadataRequest
        {
            public string[] keys;
        }

        public class UpdateUserProfileRequest
        {
            public string screenName;
            public string firstName;
            public string lastName;
            public string userLocation;
            /// <summary>
            /// Base64 of the avatar's protobuf bytes, made by RestUserProfile.AvatarToText.
            /// </summary>
            public string avatarData;
        }

        public class SsoUrlResult
        {
            public string url;
        }

        /// <summary>The password was right; a second factor (by <see cref="MfaMethod"/>) must follow.</summary>
        public class VelletraAuthMfaTokenRequiredException : Exception
        {
            public VelletraAuthMfaTokenRequiredException(string mfaMethod) : base("MFA token required.")
            {
                MfaMethod = mfaMethod;
            }

            public string MfaMethod { get; }
        }

        /// <summary>The account must set up a second factor before it may log in.</summary>
        public class VelletraAuthMfaSetupRequiredException : Exception
        {
            public VelletraAuthMfaSetupRequiredException(string extraInfo) : base("MFA setup required.")
            {
                ExtraInfo = extraInfo;
            }

            public string ExtraInfo { get; }
        }

        public RestUserCommunication(RestApiEndpoint endpoint, INetworkRequestImplementation network) : base(endpoint, network)
        {
        }

        /// <summary>
        /// Email and password login. Without an MFA token, a server asking for one raises
        /// <see cref="VelletraAuthMfaTokenRequiredException"/>; any other refusal is an <see cref="ErrorInfo"/>.
        /// </summary>
        public async Task<TokenResult> PostLocalAccountLoginAsync(LoginRequest req)
        {
            try
            {
                // The await keeps the refusal inside this try. Returning the task unawaited would
                // let ErrorInfo pass the catch clauses below.
                return await PostJson<TokenResult>("api/auth/login", req);
            }
            catch (ErrorInfo e) when (e.status == 401 && e.code == "TokenRequired" && string.IsNullOrEmpty(req.mfaToken))
            {
                // Example: 401 with code "TokenRequired" and no token sent rethrows with
                // additionalData as the method. A 401 after a token was sent stays an ErrorInfo.
                throw new VelletraAuthMfaTokenRequiredException(e.additionalData);
            }
            catch (ErrorInfo e) when (e.status == 403 && e.code == "MfaSetupRequired")
            {
                // Raised whether or not a token was sent; additionalData becomes ExtraInfo.
                throw new VelletraAuthMfaSetupRequiredException(e.additionalData);
            }
        }

        /// <summary>A guest login with a room's join code; the answer names the room.</summary>
        public Task<TokenResult> PostGuestAccountLoginAsync(string joinCode, GuestLoginRequest req) => PostJson<TokenResult>($"api/auth/guest/{E(joinCode)}", req);

        /// <summary>
        /// The code is escaped into the path; the body uses the guest request's fields.
        /// </summary>
        public Task<TokenResult> PostInstantLinkLoginAsync(string instantLinkCode, GuestLoginRequest req) => PostJson<TokenResult>($"api/auth/instantlink/{E(instantLinkCode)}", req);

        public Task<TokenResult> PostSsoAccountLoginAsync(SsoLoginRequest req) => PostJson<TokenResult>("api/auth/sso", req);

        /// <summary>
        /// Wraps the bare token in a JSON object.
        /// </summary>
        public Task<TokenResult> PostSsoTokenAccountLoginAsync(string token) => PostJson<TokenResult>("api/auth/sso/token", new SsoTokenRequest { token = token });

        /// <summary>The address of the customer's single-sign-on page.</summary>
        public async Task<string> GetSsoUrlAsync(string customerDomain, string roomId)
        {
            // Null arguments become empty query values. An empty reply yields null, not an
            // exception.
            var r = await GetJson<SsoUrlResult>($"api/auth/sso/url?domain={E(customerDomain)}&room={E(roomId)}");
            return r?.url;
        }

        public Task<RestUserProfile> GetUserProfileAsync() => GetJson<RestUserProfile>("api/users/self");

        /// <summary>
        /// An empty reply gives null, not an empty array.
        /// </summary>
        public Task<RestUserProfile[]> GetAllUserProfilesAsync() => GetJson<RestUserProfile[]>("api/users");

        /// <summary>Changes the fields the profile has set; unset fields stay as they are.</summary>
        public Task<RestUserProfile> UpdateUserProfileAsync(UserProfileInfo profile)
        {
            // Unset fields become null and are dropped by JsonSettings, so the PATCH carries only
            // what was set. A null avatar is dropped the same way.
            return PatchJson<RestUserProfile>("api/users/self", new UpdateUserProfileRequest
            {
                screenName = profile.HasScreenName ? profile.ScreenName : null,
                firstName = profile.HasFirstName ? profile.FirstName : null,
                lastName = profile.HasLastName ? profile.LastName : null,
                userLocation = profile.HasUserLocation ? profile.UserLocation : null,
                avatarData = RestUserProfile.AvatarToText(profile.AvatarData),
            });
        }

        /// <summary>
        /// Only the last part of the path, the file name, is sent. The stream is the body.
        /// </summary>
        public Task<RestUserProfile> PostProfilePic(string path, Stream data) => PostBinary<RestUserProfile>($"api/users/self/picture?filename={E(Path.GetFileName(path))}", data);

        public Task<RestUserProfile> SetSelfUserMetadataAsync(UpdateUserMetadataRequest req) => PutJson<RestUserProfile>("api/users/self/metadata", req);

        /// <summary>
        /// The keys travel in the DELETE request's body.
        /// </summary>
        public Task<RestUserProfile> DeleteSelfUserMetadataAsync(DeleteUserMetadataRequest req) => DeleteJson<RestUserProfile>("api/users/self/metadata", req);
    }
}
