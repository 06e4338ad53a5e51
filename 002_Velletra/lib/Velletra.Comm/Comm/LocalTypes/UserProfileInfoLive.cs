using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A user's profile and avatar. In an update, fields left null are not changed.
    /// </summary>
    public class UserProfileInfoLive
    {
        public string ScreenName { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string UserLocation { get; set; }

        public AvatarDataLive AvatarSelection { get; set; }

        /// <summary>The user's customer; only the profile read from the server has it.</summary>
        public UserCustomerInfoLive Customer { get; set; }

        /// <summary>What kind of account this is; the server sets it, a profile update does not send it.</summary>
        public NotifyApi.UserTypes UserType { get; set; }

        /// <summary>The screen name, else the full name; null when the profile has neither.</summary>
        public string GetVisibleName()
        {
            if (!string.IsNullOrWhiteSpace(ScreenName))
                return ScreenName;
            var full = $"{FirstName} {LastName}".Trim();
            return full.Length > 0 ? full : null;
        }

        public UserProfileInfo ToPb()
        {
            var pb = new UserProfileInfo { AvatarData = AvatarSelection?.ToPb() };
            if (ScreenName != null)
                pb.ScreenName = ScreenName;
            if (FirstName != null)
                pb.FirstName = FirstName;
            if (LastName != null)
                pb.LastName = LastName;
            if (UserLocation != null)
                pb.UserLocation = UserLocation;
            return pb;
        }

        /// <summary>The profile as sent to the server in a profile update.</summary>
        public UserProfileInfo ToUserProfileInfo() => ToPb();

        public static UserProfileInfoLive FromPb(UserProfileInfo pb)
        {
            if (pb == null)
                return null;
            return new UserProfileInfoLive
            {
                ScreenName = pb.HasScreenName ? pb.ScreenName : null,
                FirstName = pb.HasFirstName ? pb.FirstName : null,
                LastName = pb.HasLastName ? pb.LastName : null,
                UserLocation = pb.HasUserLocation ? pb.UserLocation : null,
                AvatarSelection = AvatarDataLive.FromPb(pb.AvatarData),
                UserType = pb.HasUserType ? (NotifyApi.UserTypes)pb.UserType : NotifyApi.UserTypes.User_Member,
            };
        }
    }
}
