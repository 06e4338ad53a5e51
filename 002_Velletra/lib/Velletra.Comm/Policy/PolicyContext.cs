/*
 * Holds what a policy decision needs: the user's customer and space roles, plus optional facts
 * about the space, content or object being acted on. The evaluator reads only the two role sets
 * and OwnedByLocalUser.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;

namespace Velletra.Comm
{
    public class PolicyEvalSpaceContext
    {
        public bool OwnedByLocalUser { get; set; }
    }

    public class PolicyEvalContentContext
    {
        public bool OwnedByLocalUser { get; set; }
        public IReadOnlyDictionary<string, string> ObjectMetadataTags { get; set; }
    }

    public class PolicyEvalObjectContext
    {
        public bool OwnedByLocalUser { get; set; }
        /// <summary>The property node of the container the object sits in, if any.</summary>
        public PropertySetManager ObjectContainer { get; set; }
    }

    /// <summary>Who asks (customer and space roles) and about what (space, content, object).</summary>
    public class PolicyContext
    {
        public PolicyContext(RoleHash clientRoles, RoleHash spaceRoles)
        {
            // Null role sets become empty ones, so the evaluator can call Contains without checks.
            ClientRoles = clientRoles ?? new RoleHash();
            SpaceRoles = spaceRoles ?? new RoleHash();
        }

        public RoleHash ClientRoles { get; }
        public RoleHash SpaceRoles { get; }
        public PolicyEvalSpaceContext SpaceContext { get; set; }
        public PolicyEvalContentContext ContentContext { get; set; }
        public PolicyEvalObjectContext ObjectContext { get; set; }

        /// <summary>
        /// Ownership of any one of the three targets counts; a target that is not set counts as not
        /// owned.
        /// </summary>
        public bool OwnedByLocalUser => (SpaceContext?.OwnedByLocalUser ?? false) || (ContentContext?.OwnedByLocalUser ?? false) || (ObjectContext?.OwnedByLocalUser ?? false);
    }
}
