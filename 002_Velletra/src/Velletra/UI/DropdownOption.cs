/*
 * An immutable id and name pair for a dropdown entry, compared by value.
 */
namespace Velletra.UI
{
    /// <summary>
    /// Single selectable entry of a dropdown list
    /// </summary>
    public class DropdownOption
    {
        public readonly string Id;
        public readonly string Name;

        public DropdownOption()
        {
        }

        public DropdownOption(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DropdownOption);
        }

        public bool Equals(DropdownOption obj)
        {
            // Both Id and Name must match, so the same Id with a different Name is unequal, and
            // two parameterless instances (both fields null) are equal.
            return obj != null && obj.Id == Id && obj.Name == Name;
        }
    }
}
