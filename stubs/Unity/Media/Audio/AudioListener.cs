// Stand-in for UnityEngine.AudioListener: the ears of the scene and the master volume, as data.
namespace UnityEngine
{
    /// <summary>Receives the scene's audio; volume is the global master volume.</summary>
    public sealed class AudioListener : Behaviour
    {
        /// <summary>Master volume, 0..1.</summary>
        public static float volume { get; set; } = 1f;
    }
}
