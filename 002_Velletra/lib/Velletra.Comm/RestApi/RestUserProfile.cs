/*
 * Holds a user as the REST API sends it and converts it to the profile message types. Its
 * null-or-set fields map onto the message's Has checks, which UpdateUserProfileAsync reads for its
 * partial update.
 */
using System;
using System.Collections.Generic;
using Google.Protobuf;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// A user as the REST API returns it. The avatar travels as the base64 of its protobuf
    /// message, so it round-trips exactly.
    /// </summary>
    public class RestUserProfile
    {
        public string _id;
        public string email;
        public string firstName;
        public string lastName;
        public string screenName;
        public string userLocation;
        /// <summary>"member", "guest" or "extension".</summary>
        public string type;
        public string pictureUrl;
        public string avatarData;
        public string customerId;
        public Dictionary<string, string> userMetadata;
        public string[] defaultRoomTemplates;

        /// <summary>
        /// Null avatar gives null text. Otherwise the avatar's protobuf bytes are written as
        /// base64.
        /// </summary>
        public static string AvatarToText(UserAvatarData avatar) => avatar == null ? null : Convert.ToBase64String(avatar.ToByteArray());

        /// <summary>
        /// Null or empty text gives no avatar. Text that is not base64 throws a FormatException.
        /// </summary>
        public static UserAvatarData AvatarFromText(string text) => string.IsNullOrEmpty(text) ? null : UserAvatarData.Parser.ParseFrom(Convert.FromBase64String(text));

        public UserProfileInfo ToPb()
        {
            var pb = new UserProfileInfo { AvatarData = AvatarFromText(avatarData) };
            // Only non-null strings are assigned, so a missing name leaves its Has check false
            // rather than set to empty.
            if (screenName != null)
                pb.ScreenName = screenName;
            if (firstName != null)
                pb.FirstName = firstName;
            if (lastName != null)
                pb.LastName = lastName;
            if (userLocation != null)
                pb.UserLocation = userLocation;
            return pb;
        }

        public UserProfileInfoLive ToUserProfileInfo() => UserProfileInfoLive.FromPb(ToPb());
    }
}
