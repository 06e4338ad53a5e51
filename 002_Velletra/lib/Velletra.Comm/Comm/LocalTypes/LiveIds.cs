using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Property ids travel as their text form; an unset id (or text) travels as the empty string.
    /// </summary>
    internal static class LiveIds
    {
        public static string ToPb(PropertyId id) => id?.ToString() ?? "";

        public static PropertyId FromPb(string id) => string.IsNullOrEmpty(id) ? null : new PropertyId(id);

        public static string FromPbText(string s) => string.IsNullOrEmpty(s) ? null : s;
    }
}
