using System.Linq;
using System.Collections.Generic;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>
    /// The roles a user holds in a context: "client" for the customer, a space id for a space.
    /// </summary>
    public class ContextualRoles
    {
        private readonly NotifyCommunication notify;

        public ContextualRoles(NotifyCommunication notify)
        {
            this.notify = notify;
        }

        /// <summary>No roles for a null user or an unknown context.</summary>
        public RoleHash GetRolesForContext(string userId, string context)
        {
            if (userId == null || context == null)
                return new RoleHash();
            if (context == "client")
            {
                var c = notify.CustomerData;
                return new RoleHash(c != null && c.userRoles != null && c.userRoles.TryGetValue(userId, out var r) ? r : null, context, notify.RolesSystem);
            }
            var room = notify.RoomsSystem.GetIfExists(context);
            if (room != null && room.Members.TryGetValue(userId, out var m))
                return new RoleHash(m.Roles.Keys.ToArray(), context, notify.RolesSystem);
            return new RoleHash();
        }
    }
}
