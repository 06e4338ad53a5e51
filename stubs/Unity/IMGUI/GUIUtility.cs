// Stand-in for Unity's UnityEngine.GUIUtility (IMGUIModule).
namespace UnityEngine
{
    public class GUIUtility
    {
        /// <summary>The clipboard text. The player has no OS clipboard here, so it is held in the process.</summary>
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }
}
