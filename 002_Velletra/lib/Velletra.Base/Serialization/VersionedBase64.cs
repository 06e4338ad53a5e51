using System;
using System.Text;
using Newtonsoft.Json;

namespace Velletra.Base.Serialization
{
    /// <summary>
    /// Stores an object as text: "v{version}:" followed by its JSON in base 64. Reading checks the
    /// version, so data written by an incompatible format reads as nothing rather than garbage.
    /// </summary>
    public static class VersionedBase64
    {
        public const int CurrentVersion = 1;

        public static string WriteToBase64StringVersioned<T>(this T value)
        {
            var json = JsonConvert.SerializeObject(value);
            return "v" + CurrentVersion + ":" + Convert.ToBase64String(Encoding.UTF8.GetBytes(json));
        }

        /// <summary>The object in the text, or default when the text is empty, of another version or unreadable.</summary>
        public static T ReadFromBase64StringVersioned<T>(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return default;
            var prefix = "v" + CurrentVersion + ":";
            if (!text.StartsWith(prefix, StringComparison.Ordinal))
                return default;
            try
            {
                var json = Encoding.UTF8.GetString(Convert.FromBase64String(text.Substring(prefix.Length)));
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception e) when (e is FormatException || e is JsonException)
            {
                return default;
            }
        }
    }
}
