namespace Velletra.Comm.Prop
{
    /// <summary>
    /// The group a property is listed under in the property editor; properties of one category are
    /// shown together, with a separator between categories.
    /// </summary>
    public class PropertyCategory
    {
        public PropertyCategory(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; }
        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
