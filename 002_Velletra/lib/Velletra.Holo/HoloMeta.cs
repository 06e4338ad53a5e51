namespace Velletra.Holo
{
    /// <summary>
    /// Well-known keys of a .holo's root metadata.
    /// </summary>
    public static class HoloMeta
    {
        /// <summary>"true" when the file holds a material (.holomat).</summary>
        public const string IsMaterial = "IsMaterial";

        /// <summary>The shader name of a material file.</summary>
        public const string MaterialShader = "MaterialShader";

        /// <summary>The name of the program that wrote the file.</summary>
        public const string Generator = "Generator";
    }
}
