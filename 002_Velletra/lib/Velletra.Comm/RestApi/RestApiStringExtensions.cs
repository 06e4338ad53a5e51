namespace Velletra.Comm.Comm.RestApi
{
    public static class RestApiStringExtensions
    {
        /// <summary>"RoomDeleted" to "roomDeleted": how the REST API spells enum values.</summary>
        public static string ToCamelCase(this string s) =>
            string.IsNullOrEmpty(s) ? s : char.ToLowerInvariant(s[0]) + s.Substring(1);
    }
}
