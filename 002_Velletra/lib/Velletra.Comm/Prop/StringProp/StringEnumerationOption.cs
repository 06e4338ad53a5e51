namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>One choice of an enumerated text property: the stored value and the text shown for it.</summary>
    public class StringEnumerationOption
    {
        public StringEnumerationOption()
        {
        }

        public StringEnumerationOption(string enumValue, string displayText)
        {
            EnumValue = enumValue;
            DisplayText = displayText;
        }

        public string EnumValue { get; set; }
        public string DisplayText { get; set; }
    }
}
