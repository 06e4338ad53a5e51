/*
 * Exercises the room scripting system against a fake room that runs scripts on its own scheduler
 * thread and applies every operation a script posts straight back into its property tree. One case
 * loads a module whose property trigger writes double /room/level into /room/double, then drives
 * it with an edit applied from outside the script, as a remote change would be. The other case
 * checks that a syntax error and an unknown trigger type are reported through ErrorReported
 * instead of being thrown. Modules are loaded through Run, so loading happens on the scheduler
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.HoloScript;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;
using Xunit;

namespace Velletra.Tests.HoloScript
{
    public class ScriptingSystemTests
    {
        /// <summary>
        /// A room whose journal hands every posted property operation straight back (as the server does),
        /// with an engine that makes no triggers of its own (a property trigger falls back to the built-in one).
        /// </summary>
        private sealed class Room : IScriptInitiatorContext, ITriggerFactory, IDisposable
        {
            public readonly ThreadScheduler Scheduler = new ThreadScheduler("scripts");
            public readonly PropertySetManager Root = new PropertySetManager();
            public readonly List<OpPropertyUpdateLive> Posted = new List<OpPropertyUpdateLive>();
            public readonly ScriptingSystem Sys;
            /// <summary>
            /// This is replaced after every completed wait, so each WaitForPost waits for a post
            /// that comes after the previous one. Continuations run asynchronously, so an awaiting
            /// test does not resume inside the post callback.
            /// </summary>
            private TaskCompletionSource<bool> posted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);

            public Room()
            {
                Sys = new ScriptingSystem(Scheduler, Root, op =>
                {
                    Posted.Add(op);
                    // Applying the op locally plays the part of the server's echo, so the script's
                    // write becomes visible in Root.
                    PropertyOperationHelpers.ApplyPropertyUpdate(Root, op);
                    posted.TrySetResult(true);
                }, this);
                OriginatingPropertyContainer = Root.GetContainer("objects").GetContainer("lamp");
            }

            public PropertySetManager OriginatingPropertyContainer { get; }
            public string UniqueScriptId => "lamp-script";

            public Task<T> Run<T>(Func<T> action)
            {
                // The action is queued on the scheduler thread, and the returned task is completed
                // there with its result.
                var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
                Scheduler.InsertTaskImmediate(() => done.SetResult(action()));
                return done.Task;
            }

            public async Task WaitForPost()
            {
                await posted.Task.WaitAsync(TimeSpan.FromSeconds(5));
                posted = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }

            public ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus) => null;
            public ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger) => null;
            public ITrigger Intersection(ScriptingSystem sys, IntersectionTrigger trigger, ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB) => null;
            public ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false) => null;
            public ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector) => null;

            public void Dispose() => Scheduler.Dispose();
        }

        [Fact]
        public async Task PropertyTriggerFallsBackToTheBuiltInOneAndFollowsRemoteEdits()
        {
            using var room = new Room();
            var level = room.Root.GetContainer("room");
            level.DefineScalarProperty("level", 1, ScalarPropertyMetadata.New("Level", WellKnownPropertyCategories.Transform));
            const string text = "holo.on({ type: 'property', property: '/room/level' }, v => holo.set('/room/double', v * 2));";

            // A non-null result means the module loaded and ran. The failing modules below return
            // null.
            Assert.NotNull(await room.Run(() => room.Sys.LoadAndExecuteModule(text, "doubler", "1.0.0", room)));
            // The update goes directly to Root, not through the script, so only the trigger can
            // produce the posted write: 3 doubled gives 6.
            PropertyOperationHelpers.ApplyPropertyUpdate(room.Root,
                PropertyOperationHelpers.BuildScalarPropertyOp(new PropertyId("/room/level"), new ScalarGeneratorConst(3).ToPb()));
            await room.WaitForPost();

            Assert.Equal(6.0, level.GetScalarProperty("double").ValueOrThrow());
        }

        [Fact]
        public async Task BrokenModulesAreReportedNotThrown()
        {
            using var room = new Room();
            var errors = new List<ScriptError>();
            room.Sys.ErrorReported += errors.Add;

            // The missing comma between type and seconds makes this fail to compile.
            const string syntaxError = "holo.on({ type: 'timer' seconds: 1 }, () => {});";
            Assert.False(ModuleScript.TestCompileScript(syntaxError, out var why));
            Assert.NotEmpty(why);
            Assert.True(ModuleScript.TestCompileScript("export const ok = 1;", out _));

            Assert.Null(await room.Run(() => room.Sys.LoadAndExecuteModule(syntaxError, "broken", "1.0.0", room)));
            // This one compiles, but 'teleport' is not a known trigger type, so it fails when run
            // and its error is not a syntax error.
            Assert.Null(await room.Run(() => room.Sys.LoadAndExecuteModule("holo.on({ type: 'teleport' }, () => {});", "unknown", "1.0.0", room)));

            Assert.Equal(2, errors.Count);
            Assert.True(errors[0].IsSyntaxError);
            Assert.Equal("broken", errors[0].ModuleName);
            Assert.False(errors[1].IsSyntaxError);
            Assert.Contains("teleport", errors[1].Message);
        }
    }
}
