namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Fires when a user interacts with the selected objects: "interact" (a click or controller press and
    /// release) or "point" (the pointer entering the object). An unset flag enables that kind of input.
    /// </summary>
    public class InteractionTrigger
    {
        public string interactionType = "interact";
        public bool? enableXrInteractions;
        public bool? enable2dInteractions;
    }
}
