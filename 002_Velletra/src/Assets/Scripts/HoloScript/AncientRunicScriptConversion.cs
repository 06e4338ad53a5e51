using Esprima;

namespace Assets.Scripts.HoloScript
{
    /// <summary>
    /// Carries scripts saved by old HoloScript versions (no version, or a major version other than 0 or 1)
    /// over to the current form where that is possible: an empty script, or one that is already plain
    /// JavaScript, is taken over as it is; a script that does not parse cannot be converted.
    /// </summary>
    public static class AncientRunicScriptConversion
    {
        /// <summary>The converted script, or null when <paramref name="legacyScript"/> cannot be converted.</summary>
        public static ConvertedScript ConvertLegacyScriptIfPossible(string legacyScript)
        {
            if (string.IsNullOrWhiteSpace(legacyScript))
                return new ConvertedScript("");
            try
            {
                new JavaScriptParser().ParseScript(legacyScript);
            }
            catch (ParserException)
            {
                return null;
            }
            return new ConvertedScript(legacyScript);
        }

        /// <summary>A legacy script in the current form.</summary>
        public class ConvertedScript
        {
            public ConvertedScript(string body)
            {
                Body = body;
            }

            public string Body { get; }

            /// <summary>The script text; with <paramref name="markAsConverted"/> it starts with a comment saying it was converted.</summary>
            public string ComposeScript(bool markAsConverted)
            {
                return markAsConverted ? "// Converted from a script of an earlier HoloScript version.\n" + Body : Body;
            }
        }
    }
}
