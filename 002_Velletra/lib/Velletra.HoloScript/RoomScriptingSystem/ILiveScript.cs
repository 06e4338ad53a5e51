namespace Velletra.HoloScript.RoomScriptingSystem
{
    /// <summary>
    /// A running script module.
    /// </summary>
    public interface ILiveScript
    {
        /// <summary>Stops the script: its triggers are removed and no callback runs any more.</summary>
        void Shutdown();
    }
}
