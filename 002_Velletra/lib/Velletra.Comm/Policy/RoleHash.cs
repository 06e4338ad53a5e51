using System.Collections.Generic;
using System.Linq;

namespace Velletra.Comm
{
    /// <summary>The set of role ids a user holds in one context.</summary>
    public class RoleHash
    {
        private readonly HashSet<string> roles;

        public RoleHash(IEnumerable<string> roles = null)
        {
            this.roles = new HashSet<string>(roles ?? Enumerable.Empty<string>());
        }

        public IReadOnlyCollection<string> Roles => roles;

        public bool Contains(string roleId) => roles.Contains(roleId);

        public bool Any() => roles.Count > 0;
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
