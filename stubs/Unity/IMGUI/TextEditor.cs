// Stand-in for Unity's UnityEngine.TextEditor (IMGUIModule): a text with a selection that can be
// copied to the clipboard (GUIUtility.systemCopyBuffer).
namespace UnityEngine
{
    public class TextEditor
    {
        private string m_Text = string.Empty;

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? string.Empty;
                cursorIndex = Mathf.Min(cursorIndex, m_Text.Length);
                selectIndex = Mathf.Min(selectIndex, m_Text.Length);
            }
        }

        public int cursorIndex { get; set; }

        public int selectIndex { get; set; }

        public bool hasSelection
        {
            get { return cursorIndex != selectIndex; }
        }

        public string SelectedText
        {
            get
            {
                int start = Mathf.Min(cursorIndex, selectIndex);
                return m_Text.Substring(start, Mathf.Abs(cursorIndex - selectIndex));
            }
        }

        public void SelectAll()
        {
            selectIndex = 0;
            cursorIndex = m_Text.Length;
        }

        /// <summary>Copies the selection to the clipboard (nothing when there is no selection).</summary>
        public void Copy()
        {
            if (hasSelection)
                GUIUtility.systemCopyBuffer = SelectedText;
        }
    }
}
