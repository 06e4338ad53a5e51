/*
 * Defines the fixed set of property categories, eleven in all, as static readonly fields. Each
 * category is therefore built once when the class is first initialised, and every user shares that
 * same instance. Each one pairs a lower-case text with a capitalised text.
 */
namespace Velletra.Comm.Prop
{
    /// <summary>The categories the client's own property definitions use.</summary>
    public static class WellKnownPropertyCategories
    {
        public static readonly PropertyCategory General = new PropertyCategory("general", "General");
        public static readonly PropertyCategory Transform = new PropertyCategory("transform", "Transform");
        public static readonly PropertyCategory Material = new PropertyCategory("material", "Material");
        public static readonly PropertyCategory Audio = new PropertyCategory("audio", "Audio");
        public static readonly PropertyCategory Video = new PropertyCategory("video", "Video");
        public static readonly PropertyCategory Particles = new PropertyCategory("particles", "Particles");
        public static readonly PropertyCategory Environment = new PropertyCategory("environment", "Environment");
        /// <summary>
        /// Here the two texts differ by more than letter case, because the lower-case one has no
        /// space.
        /// </summary>
        public static readonly PropertyCategory PostProcessing = new PropertyCategory("postprocessing", "Post Processing");
        public static readonly PropertyCategory Interaction = new PropertyCategory("interaction", "Interaction");
        public static readonly PropertyCategory Script = new PropertyCategory("script", "Script");

        /// <summary>Properties that exist for the program's own use and are never listed in the editor.</summary>
        public static readonly PropertyCategory Hidden = new PropertyCategory("hidden", "Hidden");
    }
}
