namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Fires when an object of set A starts ("enter") or stops ("exit") touching an object of set B.
    /// </summary>
    public class IntersectionTrigger
    {
        /// <summary>"enter", "exit" or "both".</summary>
        public string intersectionType = "enter";
    }
}
