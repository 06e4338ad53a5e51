using System;
using System.Collections.Generic;
using Jint;
using Jint.Native;
using Velletra.HoloScript.Refactor.ScriptContainer;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    /// <summary>
    /// One script module loaded into a room's scripting system. Its code runs as a JavaScript module (its
    /// top-level names are its own); what it registers (triggers, waits) lives until <see cref="Shutdown"/>.
    /// </summary>
    public class ModuleScript : ILiveScript
    {
        private readonly ScriptingSystem sys;
        private readonly List<ScriptError> errors = new List<ScriptError>();

        internal ModuleScript(ScriptingSystem sys, string moduleName, string moduleVersion, IScriptInitiatorContext initiator)
        {
            this.sys = sys;
            ModuleName = moduleName;
            ModuleVersion = moduleVersion;
            ScriptInitiatorContext = initiator;
        }

        public string ModuleName { get; }
        public string ModuleVersion { get; }
        public IScriptInitiatorContext ScriptInitiatorContext { get; }
        public bool IsRunning { get; private set; }

        /// <summary>The script's triggers and subscriptions.</summary>
        public ScriptResourceSet Resources { get; } = new ScriptResourceSet();

        /// <summary>
        /// Checks that <paramref name="text"/> parses as a script module; <paramref name="errors"/> says why not
        /// (empty when it does). Nothing runs.
        /// </summary>
        public static bool TestCompileScript(string text, out string errors)
        {
            try
            {
                Engine.PrepareModule(text ?? "", "script");
                errors = "";
                return true;
            }
            catch (Exception ex)
            {
                errors = ex.Message;
                return false;
            }
        }

        /// <summary>Runs the module's top level; false (with the error reported) when it fails to parse or throws.</summary>
        internal bool Execute(string text, string specifier)
        {
            IsRunning = true;
            try
            {
                sys.RuntimeImpl.RunAs(this, () =>
                {
                    sys.Engine.Modules.Add(specifier, text ?? "");
                    return sys.Engine.Modules.Import(specifier);
                });
                return true;
            }
            catch (Exception ex)
            {
                var parse = TestCompileScript(text, out var parseError);
                Report(new ScriptError(ModuleName, parse ? Describe(ex) : parseError, !parse));
                Shutdown();
                return false;
            }
        }

        /// <summary>Calls a script function as this script; an exception it throws is reported, not passed on.</summary>
        internal void Invoke(JsValue function, params JsValue[] args)
        {
            if (!IsRunning)
                return;
            try
            {
                sys.RuntimeImpl.RunAs(this, () => sys.Engine.Call(function, JsValue.Undefined, args));
            }
            catch (Exception ex)
            {
                Report(new ScriptError(ModuleName, Describe(ex), false));
            }
        }

        /// <summary>Registers a trigger whose firings call <paramref name="callback"/> on the scheduler; returns its handle.</summary>
        internal int AddTrigger(ITrigger trigger, JsValue callback)
        {
            return Resources.AddTrigger(trigger, (sender, value) => sys.Dispatch(() => Invoke(callback, value ?? JsValue.Undefined)));
        }

        private void Report(ScriptError error)
        {
            errors.Add(error);
            sys.ReportError(error);
        }

        private static string Describe(Exception ex)
        {
            if (ex is Jint.Runtime.JavaScriptException js && js.Location.Start.Line > 0)
                return $"{js.Message} (line {js.Location.Start.Line}, column {js.Location.Start.Column})";
            return ex.Message;
        }

        public void Shutdown()
        {
            if (!IsRunning)
                return;
            IsRunning = false;
            Resources.ReleaseAll();
            sys.Forget(this);
        }

        public override string ToString()
        {
            return $"{ModuleName} {ModuleVersion}";
        }
    }
}
