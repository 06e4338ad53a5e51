using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>A member of a space, kept current.</summary>
    public interface INotifyDataRoomMember
    {
        string UserId { get; }
        IReadonlySetting<INotifyDataUser> User { get; }
        /// <summary>The member's roles in this space, keyed by role id.</summary>
        IReadonlyNotifyDictionary<string, string> Roles { get; }
        IReadonlySetting<DateTime?> InviteDate { get; }
        /// <summary>When the member last entered the space; null until the first visit.</summary>
        IReadonlySetting<DateTime?> LastAccess { get; }
        /// <summary>Whether the member archived the space for themselves.</summary>
        IReadonlySetting<bool> Hidden { get; }
        bool QuickAccess { get; }
        int UserSort { get; }
    }

    /// <summary>A space as the notify socket keeps it current.</summary>
    public interface INotifyDataRoom
    {
        string Id { get; }
        string OwnerId { get; }
        DateTime CreatedAt { get; }
        bool IsTemplate { get; }
        /// <summary>"space", or "instance" for a space made for one session.</summary>
        string RoomType { get; }
        /// <summary>Where the space (or template) is listed.</summary>
        IReadonlySetting<int> RoomUserSort { get; }
        string TemplateScope { get; }
        IReadonlySetting<string> Name { get; }
        IReadonlySetting<string> Description { get; }
        IReadonlySetting<Uri> ThumbnailUrl { get; }
        IReadonlySetting<string> CustomerId { get; }
        /// <summary>Whether the customer's watermark is shown in this space.</summary>
        IReadonlySetting<bool> WatermarkEnabled { get; }
        IReadonlySetting<DateTime?> ModifiedAt { get; }
        IReadonlySetting<RoomMetadata.Types.RoomAccess> Access { get; }
        IReadonlySetting<INotifyDataUser> Owner { get; }
        /// <summary>The local user's membership; null when the user is not a member.</summary>
        IReadonlySetting<INotifyDataRoomMember> ConnectedMember { get; }
        IReadonlyNotifyDictionary<string, INotifyDataRoomMember> Members { get; }
        IReadonlyNotifyList<string> ActiveConnections { get; }
    }
}
