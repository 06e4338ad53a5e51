namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Fires after <see cref="seconds"/>, once or (with <see cref="repeat"/>) every <see cref="seconds"/>.
    /// </summary>
    public class TimerTrigger
    {
        public double seconds;
        public bool repeat;
    }
}
