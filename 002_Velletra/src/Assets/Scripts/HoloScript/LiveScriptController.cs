using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.LiveRoomSystem;
using UnityEngine;

namespace Assets.Scripts.HoloScript
{
  /// <summary>
  /// To be attached to a game object in the scene
  /// </summary>
  public class LiveScriptController : MonoBehaviour, IScriptInitiatorContext
  {
    //inputs
    private RoomSystem rs;
    private ILiveScript script; //current executing script.. Null currently if script is bad

    private PropertySetManager propertyContainer;
    private NotifyScriptMetadata meta;
    private string scriptText;
    private bool active;

    private string uniqueScriptId;

    public PropertySetManager OriginatingPropertyContainer => propertyContainer;
    public string UniqueScriptId => uniqueScriptId;

    /// <summary>
    /// Stores the inputs and defers the start to the main thread, so script stays null until
    /// DoStartScript runs.
    /// </summary>
    public void Setup(string uniqueScriptInstanceId, RoomSystem rs, PropertySetManager propertyContainer, NotifyScriptMetadata meta, string scriptText)
    {
      uniqueScriptId = uniqueScriptInstanceId;
      this.rs = rs;
      this.propertyContainer = propertyContainer;
      this.meta = meta;
      this.scriptText = scriptText;
      active = true;

      Singletons.Scheduler().ExecInMainThread(DoStartScript);
    }

    private void DoStartScript()
    {
      // A Shutdown, or a start that already ran after a repeated Setup, leaves nothing to launch.
      if (!active || script != null)
        return;
      // Must execute in the main thread, because the script engine requires this in order to understand which thread we're using when starting
      script = rs.ScriptSys.LoadAndExecuteModule(scriptText, meta.ModuleName, meta.ModuleVersion, this);
    }

    public void Shutdown()
    {
      active = false;
      // A Shutdown before the deferred start makes that start return without launching.
      script?.Shutdown();
      script = null;
    }
  }
}
