using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>A user as the notify socket keeps it current.</summary>
    public interface INotifyDataUser
    {
        string Id { get; }
        string Email { get; }
        bool IsGuest { get; }
        IReadonlySetting<string> FirstName { get; }
        IReadonlySetting<string> LastName { get; }
        IReadonlySetting<string> ScreenName { get; }
        /// <summary>Where the user says they are.</summary>
        IReadonlySetting<string> Location { get; }
        IReadonlySetting<string> PictureUrl { get; }
        IReadonlySetting<AvatarDataLive> AvatarData { get; }
        IReadonlyNotifyDictionary<string, string> UserMetadata { get; }
        string[] DefaultRoomTemplates { get; }

        /// <summary>Screen name, else full name, else email.</summary>
        string ResolveDisplayName();

        /// <summary>What identifies the user to others: the email, or for guests the display name.</summary>
        string ResolvePublicIdentifier();

        IReadonlySetting<string> ResolvedDisplayName();
    }
}
