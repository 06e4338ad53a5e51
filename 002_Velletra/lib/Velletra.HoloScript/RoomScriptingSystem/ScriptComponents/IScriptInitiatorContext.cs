using Velletra.Comm.Prop;

namespace Velletra.HoloScript.RoomScriptingSystem.ScriptComponents
{
    /// <summary>
    /// Who started a script: the object it belongs to (its property container) and an id unique to this run.
    /// </summary>
    public interface IScriptInitiatorContext
    {
        PropertySetManager OriginatingPropertyContainer { get; }
    }
}
