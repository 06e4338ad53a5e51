namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Fires when an object joins ("added") or leaves ("removed") the set a selector matches.
    /// </summary>
    public class SelectorSetTrigger
    {
        /// <summary>"added", "removed" or "both".</summary>
        public string setChange = "both";
    }
}
