using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop
{
    /// <summary>
    /// What the program knows about a property besides its value: its display name, category, editor
    /// hints and how its value is shared. Each value type has its own subclass that adds an Edit part.
    /// </summary>
    public abstract class PropertyMetadata
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public PropertyCategory Category { get; set; } = WellKnownPropertyCategories.General;

        /// <summary>Listed only when the user shows advanced options.</summary>
        public bool Advanced { get; set; }

        /// <summary>Shown but not editable; never copied with a duplicated object.</summary>
        public bool Readonly { get; set; }

        /// <summary>A child part's property that is also listed in the menu of the object's root.</summary>
        public bool ShowOnRoot { get; set; }

        /// <summary>Sort order inside the category (lower first; unset counts as 200).</summary>
        public float? Order { get; set; }

        /// <summary>When set, the property's editor row is only visible while this generator yields true.</summary>
        public IGenerator<bool> UiVisibility { get; set; }

        public Types.PropertySync SyncMethod { get; set; } = Types.PropertySync.Shared;

        /// <summary>The metadata handed to the editors of this property's generators.</summary>
        public abstract GeneratorMetadata ToGeneratorMetadata();

        protected T FillGeneratorMetadata<T>(T meta) where T : GeneratorMetadata
        {
            meta.Name = Name;
            meta.Description = Description;
            return meta;
        }

        public static class Types
        {
            /// <summary>How a property's value reaches other clients.</summary>
            public enum PropertySync
            {
                /// <summary>Assignments go through the room journal.</summary>
                Shared = 0,
                /// <summary>Never leaves this client.</summary>
                LocalOnly = 1,
                /// <summary>Comes from the content file (static or animated) that every client loads.</summary>
                SharedViaFileStaticOrAnimated = 2,
            }
        }
    }
}
