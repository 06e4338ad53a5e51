namespace Velletra.Holo
{
    /// <summary>
    /// Options applied to a model while it is turned into a .holo.
    /// </summary>
    public static class HoloPreprocessOptions
    {
        /// <summary>The behaviour given to every imported root object.</summary>
        public enum HoloBehaviours
        {
            None,
            Grabbable,
            Teleportable
        }
    }
}
