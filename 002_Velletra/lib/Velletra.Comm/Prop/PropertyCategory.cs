namespace Velletra.Comm.Prop
{
    /// <summary>
    /// The group a property is listed under in the property editor; properties of one category are
    /// shown together, with a separator between categories.
    /// </summary>
    public class PropertyCategory
    {
        public PropertyCategory(string id, string name, float order = 0)
        {
            Id = id;
            Name = name;
            Order = order;
        }

        public string Id { get; }
        public string Name { get; }

        /// <summary>Where the category's group is listed in the property editor (lower first).</summary>
        public float Order { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
