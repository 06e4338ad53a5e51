using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.StringProp;
using Velletra.EngineConnector.Content.DefaultHoloComponents.DefaultComponentImplementations;
using Velletra.EngineConnector.Objects;
using Velletra.HoloScript.RoomScriptingSystem;
using Assets.ObjectControllers;
using Assets.Scripts.HoloScript;
using System;

namespace Velletra.PropertyImplementations
{
    /// <summary>
    /// Publishes an object's script as a property and runs it in a LiveScriptController whenever
    /// the property changes.
    /// </summary>
    public class HoloScriptableObjectProperties : APropertyBoundComponent, IContentPostLoadSetup
    {
        private PropertySetManager ourPropertyContainer;

        public override void Setup(PropertySetManager container)
        {
            ourPropertyContainer = container;

            var board = GetComponent<HoloScriptBehaviour>();

            var script = "";

            if (board != null)
            {
                // A missing or unparsable script version, or a major version outside 0 to 1, marks
                // the script as legacy and triggers conversion.
                if (String.IsNullOrWhiteSpace(board.scriptVersion) ||
                    !Parse.TryParseVersion(board.scriptVersion, out var ln) ||
                    ln.Major < 0 || ln.Major > 1)
                {
                    var upgraded = AncientRunicScriptConversion.ConvertLegacyScriptIfPossible(board.holoScript);

                    // A script that cannot be converted is kept under "script_dead", so it is not
                    // lost, and "script" stays empty.
                    if (upgraded == null)
                    {
                        //This selects the script if we cannot yet convert it...
                        Reg(container.DefineStringProperty("script_dead", board.holoScript, PropertyDefs.Objects_ScriptDead_Meta));
                    }
                    else
                    {
                        script = upgraded.ComposeScript(false);
                    }
                }
                else
                {
                    script = board.holoScript;
                }
            }
            
            // Always defined, even without a HoloScriptBehaviour, because later code looks the
            // property up by name.
            Reg(container.DefineStringProperty("script", script, PropertyDefs.Objects_Script_Meta));
        }

        public void ContentPostLoadSetup()
        {
            //We need to start running bound scripts after our components have initially been set up.
            //Can no longer guarantee that our component will be setup once a script is actually loaded.
            Reg(ourPropertyContainer.GetStringProperty("script").BindMaybe(SetScriptText));
        }

        public override void Shutdown()
        {
            base.Shutdown();

            var cmp = gameObject.GetComponent<LiveScriptController>();
            if (cmp != null) cmp.Shutdown();
        }

        /// <summary>
        /// A property error, blank text or a failed compile all lead to any running controller
        /// being shut down and removed.
        /// </summary>
        private void SetScriptText(Maybe<string> obj)
        {
            //Clear this if our Script property is no longer available... or fails to compile.
            string compiledScriptToRun = null;
            
            if (obj.Error == null && !String.IsNullOrWhiteSpace(obj.Value))
            {
                if (ModuleScript.TestCompileScript(obj.Value, out var errors))
                {
                    compiledScriptToRun = obj.Value;
                }
                else
                {
                    DebugOutput.Info($"Errors in object-assigned-script compilation:\n{errors}");
                    //Erase these, if available - we do not run the script when exceptions are generated. For now.
                }
            }

            // An existing controller is shut down and reused rather than replaced, so exactly one
            // controller stays on the object.
            if (compiledScriptToRun != null)
            {
                var c = gameObject.GetComponent<LiveScriptController>();
                if (c == null)
                    c = gameObject.AddComponent<LiveScriptController>();
                else
                    c.Shutdown();


                var prop = ourPropertyContainer.GetStringProperty("script");

                //Grab Live-Op-Id for this property...
                var liveid = "unknownopid";

                //When no OpId available as a property op - check our props' container op...
                var findPropOp =
                    Singletons.SessionController().RoomSystem.LiveJournal.PropertiesBinding.FindVisibleEntryFor(
                        ((IPropertyValue)prop).AbsoluteId, (prop as IStringPropertyDiagnostics).LiveGeneratorAssignment?.Value?.identifier);
                if (findPropOp != null)
                    liveid = findPropOp.Id;
                else
                {
                    var objectCreationOp =
                        Singletons.SessionController().CreateObjectController.GetCreateOpInfoOfId(ourPropertyContainer.AbsoluteId);
                    if (objectCreationOp != null)
                        liveid = objectCreationOp.Id;
                    else
                    {
                        //If we still don't have a liveid, try our parent id
                        objectCreationOp = Singletons.SessionController().CreateObjectController.GetCreateOpInfoOfId(ourPropertyContainer.AbsoluteId.Pop());
                        if (objectCreationOp != null)
                        {
                            //We only need something unique because we use parents creation opid...
                            liveid = objectCreationOp.Id + "-" + ourPropertyContainer.Id;
                        }
                    }
                }
                
                c.Setup(liveid, Singletons.SessionController().RoomSystem, ourPropertyContainer, new NotifyScriptMetadata()
                {
                    ModuleName = gameObject.name,
                    ModuleVersion = "1.0.0"
                }, compiledScriptToRun);
            }
            else
            {
                var holoScript = gameObject.GetComponent<LiveScriptController>();
                if (holoScript != null)
                {
                    holoScript.Shutdown();
                    Destroy(holoScript);
                }
            }
        }
    }
}
