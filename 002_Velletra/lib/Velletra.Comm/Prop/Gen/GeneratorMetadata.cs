namespace Velletra.Comm.Prop.Gen
{
    /// <summary>What a generator editor shows about the value it edits; typed subclasses add the Edit hints.</summary>
    public class GeneratorMetadata
    {
        public string Name { get; set; }
        public string Description { get; set; }

        /// <summary>Generators whose metadata is hidden are left out of the editor's child list.</summary>
        public bool Hidden { get; set; }
    }
}
