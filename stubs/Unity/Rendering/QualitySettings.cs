// Stand-in for UnityEngine.QualitySettings: the quality levels and the anti-aliasing sample count, as data.
namespace UnityEngine
{
    /// <summary>Quality levels of the player. The names are Unity's default levels.</summary>
    public static class QualitySettings
    {
        private static readonly string[] levelNames = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        /// <summary>Multi-sample anti-aliasing samples: 0 (off), 2, 4 or 8.</summary>
        public static int antiAliasing { get; set; }

        public static string[] names
        {
            get { return (string[])levelNames.Clone(); }
        }
    }
}
