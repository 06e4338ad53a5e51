namespace Velletra.Comm.Prop
{
    public static class PropertyIdExtensions
    {
        /// <summary>The text as a single property path segment (see <see cref="PropertyId.SanitizePropertyPathName"/>).</summary>
        public static string SanitizePropertyPathName(this string name)
        {
            return PropertyId.SanitizePropertyPathName(name);
        }
    }
}
