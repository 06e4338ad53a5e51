using Velletra.HoloScript.RoomScriptingSystem;

namespace Velletra.HoloScript.Runtime
{
    /// <summary>
    /// One level of the runtime's context stack: the script whose code is running.
    /// </summary>
    public class RuntimeContextStackEntry
    {
        public RuntimeContextStackEntry(ModuleScript contextScript)
        {
            ContextScript = contextScript;
        }

        public ModuleScript ContextScript { get; }
    }
}
