using System.Linq;
using Velletra.Comm.Comm.NotifyApi;

namespace Velletra.Comm.Comm.LiveTypes
{
    /// <summary>
    /// The hand-written half of the generated Role message: the level and display order, which
    /// travel as tags (see <see cref="RoleHelpers"/>).
    /// </summary>
    public sealed partial class Role
    {
        /// <summary>Whether the role carries a level tag.</summary>
        public bool HasLevel => Tags.Any(t => t.Key == RoleHelpers.LevelTag && int.TryParse(t.Value, out _));

        /// <summary>The role's level; 0 when it has none.</summary>
        public int Level => this.PermissionLevel();

        /// <summary>Where the role is listed; unordered roles last.</summary>
        public int UiOrder() => RoleHelpers.UiOrder(this);
    }
}
