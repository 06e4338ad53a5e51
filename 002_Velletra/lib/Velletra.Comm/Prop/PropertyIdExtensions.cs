namespace Velletra.Comm.Prop
{
    public static class PropertyIdExtensions
    {
        /// <summary>The text as a single property path segment (see <see cref="PropertyId.SanitizePropertyPathName"/>).</summary>
        public static string SanitizePropertyPathName(this string name)
        {
            return PropertyId.SanitizePropertyPathName(name);
        }

        /// <summary>True when the id is null or <see cref="PropertyId.Empty"/>.</summary>
        public static bool IsEmptyId(this PropertyId id)
        {
            return id is null || id.IsEmpty;
        }
    }
}
