namespace Velletra.Comm.Prop.JournalInterop
{
    /// <summary>Values of texture asset properties.</summary>
    public static class TexturePropertyDefs
    {
        /// <summary>How a texture repeats outside 0..1 (the "wrapu"/"wrapv" properties hold the name).</summary>
        public enum Textures_Wrap_Enum
        {
            Repeat = 0,
            Clamp,
            Mirror,
            MirrorOnce,
        }
    }
}
