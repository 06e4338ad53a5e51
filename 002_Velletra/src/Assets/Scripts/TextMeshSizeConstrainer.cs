/*
 * Rescales a TextMesh in the editor and at runtime so that its widest line stays between
 * MinimumSize and MaximumSize. Character size is capped at MaximumTextSize.
 */
using UnityEngine;

namespace Assets.Scripts
{
    [ExecuteInEditMode]
    public class TextMeshSizeConstrainer : MonoBehaviour
    {
        public float MaximumSize = 1;
        public float MinimumSize = 0.2f;
        public float MaximumTextSize = 0.2f;

        private float lastMaxSize;
        private string lastText = "";
        private TextMesh textMesh;

        private void Start()
        {
            textMesh = GetComponent<TextMesh>();
        }

        void Update()
        {
            if (textMesh == null)
                return;
            // Work is redone only when the text or MaximumSize changes. Edits to MinimumSize or
            // MaximumTextSize alone wait for one of those. Empty text is recorded too, so it is
            // not tested again.
            if (textMesh.text == lastText && lastMaxSize == MaximumSize)
                return;
            lastText = textMesh.text;
            lastMaxSize = MaximumSize;
            if (string.IsNullOrEmpty(lastText))
                return;
            float width = GetWidth(textMesh);
            if (width <= 0)
                return;
            // Width is proportional to characterSize, so one step fits. For example, width 2,
            // MaximumSize 1 and characterSize 0.1 give 0.05; width 0.1 with MinimumSize 0.2 gives
            // 0.2, which the cap keeps at 0.2.
            if (width > MaximumSize)
                textMesh.characterSize = Mathf.Min(MaximumTextSize, textMesh.characterSize * MaximumSize / width);
            else if (width < MinimumSize)
                textMesh.characterSize = Mathf.Min(MaximumTextSize, textMesh.characterSize * MinimumSize / width);
        }

        public static float GetWidth(TextMesh mesh)
        {
            float width = 0;
            float lineWidth = 0;

            string text = mesh.text;

            // Each line's width is the sum of its character advances. Carriage return and newline
            // start a new line, and characters the font lacks add nothing.
            for (int i = 0; i < text.Length; ++i)
            {
                char c = text[i];

                switch (c)
                {
                    case '\r':
                    case '\n':
                        lineWidth = 0;
                        break;
                    default:
                        CharacterInfo info;
                        if (!mesh.font.GetCharacterInfo(c, out info, mesh.fontSize, mesh.fontStyle))
                            continue;

                        lineWidth += info.advance;
                        if (lineWidth > width) width = lineWidth;
                        break;
                }
            }

            return width * mesh.characterSize * 0.1f; //fixed scaling constant
        }
    }
}
