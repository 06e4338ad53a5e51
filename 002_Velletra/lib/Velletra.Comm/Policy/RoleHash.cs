using System.Collections.Generic;
using System.Linq;

namespace Velletra.Comm
{
    /// <summary>The role ids a user holds in one context, each with the context it was granted in.</summary>
    public class RoleHash
    {
        public RoleHash(IEnumerable<string> roles = null, string context = null, Comm.NotifyApi.NotifyRolesSystem source = null)
        {
            RolesHash = (roles ?? Enumerable.Empty<string>()).Distinct().ToDictionary(r => r, r => context);
            Source = source;
        }

        public Dictionary<string, string> RolesHash { get; }

        /// <summary>Where the roles' definitions are kept; null when unknown.</summary>
        public Comm.NotifyApi.NotifyRolesSystem Source { get; }

        public bool Contains(string roleId) => RolesHash.ContainsKey(roleId);
    }

    /// <summary>The name of something a user may or may not do ("space.edit", "content.delete"...).</summary>
    public class ActionName
    {
        public ActionName(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString() => Name;
    }
}
