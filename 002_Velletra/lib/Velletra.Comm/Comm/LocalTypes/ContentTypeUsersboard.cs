using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// A board showing the users in the room.
    /// </summary>
    public class ContentTypeUsersboard : ContentTypeBoard
    {
        public override ContentTypePb ToPb() => new ContentTypePb { Usersboard = new ContentTypePb.Types.Usersboard() };
    }
}
