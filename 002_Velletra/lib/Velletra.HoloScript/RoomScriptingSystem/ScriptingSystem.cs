using System;
using System.Collections.Generic;
using Jint;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.Impl;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    /// <summary>
    /// A room's scripting system: runs the room's script modules on one JavaScript engine, gives them the
    /// room (its properties, triggers, ray tests, dialogs, links, debug shapes) and reports their errors.
    /// Script code runs on the scheduler's thread; trigger callbacks are queued there. A script's property
    /// writes are posted as property operations, so they reach the room through the journal like any
    /// other edit.
    /// </summary>
    public class ScriptingSystem
    {
        private readonly List<ModuleScript> scripts = new List<ModuleScript>();
        private readonly Action<OpPropertyUpdateLive> postOperation;
        private readonly BuiltInTriggerFactory builtIn = new BuiltInTriggerFactory();
        private int loadCounter;

        /// <param name="postOperation">Posts a script's property edit to the room journal.</param>
        /// <param name="triggerFactory">The engine's triggers; kinds it returns null for use the built-in ones.</param>
        public ScriptingSystem(
            IScheduler scheduler,
            PropertySetManager propertiesRoot,
            Action<OpPropertyUpdateLive> postOperation,
            ITriggerFactory triggerFactory = null,
            IRayTesting rayTest = null,
            IUiConnector uiConnector = null,
            ILinkFollower linkFollower = null,
            ILoadingStatus loadingStatus = null,
            IDebugVisualizer debugVisualizer = null)
        {
            Scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
            PropertiesRoot = propertiesRoot ?? throw new ArgumentNullException(nameof(propertiesRoot));
            this.postOperation = postOperation ?? throw new ArgumentNullException(nameof(postOperation));
            TriggerFactory = triggerFactory;
            RayTest = rayTest;
            UiConnector = uiConnector;
            LinkFollower = linkFollower;
            LoadingStatus = loadingStatus;
            DebugVisualizer = debugVisualizer;
            RuntimeImpl = new ScriptRuntime();
            ScriptApi.Install(this);
        }

        public IScheduler Scheduler { get; }
        public PropertySetManager PropertiesRoot { get; }
        public ITriggerFactory TriggerFactory { get; }
        public IRayTesting RayTest { get; }
        public IUiConnector UiConnector { get; }
        public ILinkFollower LinkFollower { get; }
        public ILoadingStatus LoadingStatus { get; }
        public IDebugVisualizer DebugVisualizer { get; }

        public ScriptRuntime RuntimeImpl { get; }
        public Engine Engine => RuntimeImpl.Engine;

        /// <summary>Script logs and errors.</summary>
        public ScriptMessages DebugMessages { get; } = new ScriptMessages();

        /// <summary>Raised for every script error: a module that fails to load or run, or a callback that throws.</summary>
        public event Action<ScriptError> ErrorReported;

        /// <summary>
        /// Loads <paramref name="text"/> as a module and runs it. Returns the running script, or null when the
        /// module has a syntax error or throws while it runs (the error goes to <see cref="ErrorReported"/>
        /// and <see cref="DebugMessages"/>; nothing it registered stays). Call on the scheduler's thread.
        /// </summary>
        public ILiveScript LoadAndExecuteModule(string text, string moduleName, string moduleVersion, IScriptInitiatorContext initiator = null)
        {
            var script = new ModuleScript(this, moduleName ?? "script", moduleVersion ?? "", initiator ?? new RootInitiator(PropertiesRoot));
            lock (scripts)
                scripts.Add(script);
            var specifier = $"{script.ModuleName}@{script.ModuleVersion}#{++loadCounter}";
            return script.Execute(text, specifier) ? script : null;
        }

        /// <summary>Stops every running script (when the room closes).</summary>
        public void Shutdown()
        {
            ModuleScript[] all;
            lock (scripts)
                all = scripts.ToArray();
            foreach (var s in all)
                s.Shutdown();
        }

        /// <summary>The trigger from the engine's factory, or the built-in one when the factory has none.</summary>
        internal ITrigger CreateTrigger(Func<ITriggerFactory, ITrigger> make)
        {
            return (TriggerFactory == null ? null : make(TriggerFactory)) ?? make(builtIn);
        }

        internal void PostPropertyOperation(OpPropertyUpdateLive op)
        {
            postOperation(op);
        }

        /// <summary>Queues <paramref name="action"/> on the scheduler, so callbacks never run inside other script code.</summary>
        internal void Dispatch(Action action)
        {
            Scheduler.InsertTaskImmediate(action, "script callback");
        }

        internal void ReportError(ScriptError error)
        {
            DebugMessages.Write("error", error.ModuleName, error.Message);
            ErrorReported?.Invoke(error);
        }

        internal void Forget(ModuleScript script)
        {
            lock (scripts)
                scripts.Remove(script);
        }

        /// <summary>The initiator of a script started without one: the room itself.</summary>
        private sealed class RootInitiator : IScriptInitiatorContext
        {
            private static int counter;

            public RootInitiator(PropertySetManager root)
            {
                OriginatingPropertyContainer = root;
                UniqueScriptId = "room-script-" + System.Threading.Interlocked.Increment(ref counter);
            }

            public PropertySetManager OriginatingPropertyContainer { get; }
            public string UniqueScriptId { get; }
        }
    }
}
