using System.Collections.Generic;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// The customer (organisation) a user belongs to, as the user's profile reports it: the
    /// features its licence allows ("powertools", "translation", ...).
    /// </summary>
    public class UserCustomerInfoLive
    {

        public List<string> AllowedFeatures { get; set; } = new List<string>();
    }
}
