using System.Collections.Generic;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    /// <summary>
    /// A running script module.
    /// </summary>
    public interface ILiveScript
    {
        string ModuleName { get; }
        string ModuleVersion { get; }
        IScriptInitiatorContext ScriptInitiatorContext { get; }

        /// <summary>The errors the script has raised while running its callbacks.</summary>
        IReadOnlyList<ScriptError> Errors { get; }

        bool IsRunning { get; }

        /// <summary>Stops the script: its triggers are removed and no callback runs any more.</summary>
        void Shutdown();
    }
}
