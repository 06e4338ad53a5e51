/*
 * Keeps a fixed list of the languages speech can be transcribed from or translated to, each with a
 * code, an English name and the name in its own language. The list's order is the offer order, and
 * its first entry is the default.
 */
using System.Collections.Generic;

namespace Velletra.Comm.Languages
{
    /// <summary>A language speech can be transcribed from or translated to.</summary>
    public class LanguageEntry
    {
        /// <summary>
        /// Stores the three strings as given, with no checks, so null or empty values pass through.
        /// </summary>
        public LanguageEntry(string code, string name, string nativename)
        {
            this.code = code;
            this.name = name;
            this.nativename = nativename;
        }

        public readonly string code;
        public readonly string name;
        /// <summary>
        /// The language's name in that language, such as "Deutsch" for "de-DE".
        /// </summary>
        public readonly string nativename;
    }

    /// <summary>The transcription languages the client knows, in the order they are offered.</summary>
    public static class LocalOrderedTranscriptionLanguages
    {
        /// <summary>
        /// Order matters: FirstOrDefault returns All[0], so "en-US" is the default, and moving an
        /// entry to the front changes it.
        /// </summary>
        public static readonly IReadOnlyList<LanguageEntry> All = new List<LanguageEntry>
        {
            new LanguageEntry("en-US", "English (US)", "English (US)"),
            new LanguageEntry("en-GB", "English (UK)", "English (UK)"),
            new LanguageEntry("de-DE", "German", "Deutsch"),
            new LanguageEntry("fr-FR", "French", "Français"),
            new LanguageEntry("es-ES", "Spanish", "Español"),
            new LanguageEntry("it-IT", "Italian", "Italiano"),
            new LanguageEntry("nl-NL", "Dutch", "Nederlands"),
            new LanguageEntry("pt-BR", "Portuguese (Brazil)", "Português (Brasil)"),
            new LanguageEntry("ja-JP", "Japanese", "日本語"),
            new LanguageEntry("zh-CN", "Chinese (Simplified)", "中文(简体)"),
        };

        /// <summary>The first (default) language; null if none.</summary>
        public static LanguageEntry FirstOrDefault() => All.Count > 0 ? All[0] : null;
    }
}
