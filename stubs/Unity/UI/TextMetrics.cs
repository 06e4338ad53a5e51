// Part of the Unity stand-in: plain text metrics used where Unity would shape glyphs (UI.Text,
// TextMeshPro, Font.GetCharacterInfo). Nothing is drawn, so sizes come from per-character
// advance estimates of a proportional sans-serif font.
namespace UnityEngine.UI
{
    internal static class TextMetrics
    {
        /// <summary>Advance of one character in font units of 1 (multiply by the font size).</summary>
        internal static float Advance(char c, bool bold)
        {
            float advance;
            if (c == ' ')
                advance = 0.28f;
            else if (c == '\t')
                advance = 1.12f;
            else if ("il.,:;'|!`".IndexOf(c) >= 0)
                advance = 0.25f;
            else if ("fjrtI()[]{}\"".IndexOf(c) >= 0)
                advance = 0.35f;
            else if ("mwMW@".IndexOf(c) >= 0)
                advance = 0.85f;
            else if (char.IsUpper(c) || char.IsDigit(c))
                advance = 0.62f;
            else if (c > 0x2E80)
                advance = 1f;
            else
                advance = 0.52f;
            return bold ? advance * 1.07f : advance;
        }

        internal static float LineHeight(float fontSize, float lineSpacing)
        {
            return fontSize * 1.2f * lineSpacing;
        }

        /// <summary>Width of the widest line, with rich-text tags left out when richText is on.</summary>
        internal static float Width(string text, float fontSize, bool bold, bool richText)
        {
            if (string.IsNullOrEmpty(text))
                return 0f;
            float widest = 0f;
            float line = 0f;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (richText && c == '<')
                {
                    int close = text.IndexOf('>', i);
                    if (close > i)
                    {
                        i = close;
                        continue;
                    }
                }
                if (c == '\n')
                {
                    widest = Mathf.Max(widest, line);
                    line = 0f;
                    continue;
                }
                if (c == '\r')
                    continue;
                line += Advance(c, bold) * fontSize;
            }
            return Mathf.Max(widest, line);
        }

        /// <summary>The lines the text breaks into: at newlines, and at spaces past maxWidth when wrapping.</summary>
        internal static int LineCount(string text, float fontSize, bool bold, bool richText, bool wrap, float maxWidth)
        {
            if (string.IsNullOrEmpty(text))
                return 0;
            int lines = 0;
            foreach (var paragraph in text.Split('\n'))
            {
                lines++;
                if (!wrap || maxWidth <= 0f)
                    continue;
                float line = 0f;
                foreach (var word in paragraph.Split(' '))
                {
                    float wordWidth = Width(word, fontSize, bold, richText);
                    float space = line > 0f ? Advance(' ', bold) * fontSize : 0f;
                    if (line > 0f && line + space + wordWidth > maxWidth)
                    {
                        lines++;
                        line = wordWidth;
                    }
                    else
                    {
                        line += space + wordWidth;
                    }
                }
            }
            return lines;
        }
    }
}
