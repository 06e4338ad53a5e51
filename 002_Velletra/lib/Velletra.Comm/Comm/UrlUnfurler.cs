using System.Text.RegularExpressions;

namespace Velletra.Comm
{
    /// <summary>Finds a web address at the start of a chunk of chat text.</summary>
    public static class UrlUnfurler
    {
        private static readonly Regex url = new Regex(
            @"^(?:https?://)?(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z]{2,}(?::\d+)?(?:[/?#][^\s]*?)?(?=[.,;:!?)\]]*$)",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        /// <summary>
        /// The address the chunk starts with ("example.com/a" of "example.com/a!"), without
        /// trailing punctuation; null when the chunk is not an address.
        /// </summary>
        public static string UnfurlUrl(string chunk)
        {
            if (string.IsNullOrWhiteSpace(chunk))
                return null;
            var m = url.Match(chunk);
            return m.Success ? m.Value : null;
        }
    }
}
