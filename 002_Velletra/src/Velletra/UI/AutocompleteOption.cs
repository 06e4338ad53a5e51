namespace Velletra.UI
{
    /// <summary>
    /// One suggestion for a text field: the text shown in the list and the value put into the
    /// field when it is picked.
    /// </summary>
    public class AutocompleteOption
    {
        public string DisplayText;
        public string Value;

        /// <summary>
        /// Position in the dropdown list, set when the list is shown.
        /// </summary>
        public int Index;

        public AutocompleteOption()
        {
        }

        public AutocompleteOption(string displayText, string value)
        {
            DisplayText = displayText;
            Value = value;
        }
    }
}
