using System.Collections.Generic;
using Assets.Scripts.HoloScript;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.ScriptComponents;
using Xunit;

namespace Velletra.Tests.HoloScriptJobs
{
    [Collection("UnityEngine")]
    public class ObjectInteractionScriptTests
    {
        private sealed class LampScript : IScriptInitiatorContext
        {
            public PropertySetManager OriginatingPropertyContainer { get; set; }
            public string UniqueScriptId => "lamp-script";
        }

        /// <summary>
        /// Issue 13 as SessionController wires it: the room's ScriptingSystem on the app's main-thread scheduler
        /// with UnityTriggerFactory. The script's interaction trigger puts an observer on the lamp's tracked
        /// object; a desktop click on it (press and release, as UiInteractionMode hands it on) runs the callback,
        /// whose property edit is posted and applied.
        /// </summary>
        [Fact]
        public void ClickOnTheScriptedObjectRunsTheTriggerAndSetsTheProperty()
        {
            Player.Reset();
            var root = new PropertySetManager();
            var posted = new List<OpPropertyUpdateLive>();
            var sys = new ScriptingSystem(Singletons.Scheduler().BaseScheduler, root, op =>
            {
                posted.Add(op);
                PropertyOperationHelpers.ApplyPropertyUpdate(root, op);
            }, new UnityTriggerFactory());
            var lampProps = root.GetContainer("objects").GetContainer("lamp");
            lampProps.DefineBooleanProperty("on", false, BooleanPropertyMetadata.New("On", WellKnownPropertyCategories.Transform));

            var tracker = new GameObject("SessionObjectTracker").AddComponent<SessionObjectTracker>();
            var lamp = new GameObject("lamp");
            tracker.SetSessionObject(new SessionObject(lampProps.AbsoluteId, null, lamp, true));
            var mouse = new GameObject("mouse");
            mouse.AddComponent<ContextIdentifier>().Type = ContextIdentifier.ControllerType.Desktop;
            var context = new ControllerContextAccessor(null, mouse);

            var script = sys.LoadAndExecuteModule(@"
                holo.on({ type: 'interaction', target: '.', interactionType: 'interact', enable2dInteractions: true }, e => {
                    if (e.interactorType === 'desktop') holo.set('on', e.modifiers.shiftDown);
                });", "lamp", "1.0.0", new LampScript { OriginatingPropertyContainer = lampProps });
            Assert.NotNull(script);

            var receiver = lamp.GetComponent<IUiInputReceiver>();
            Assert.IsType<ObjectInteractionTriggerObserver>(receiver);
            var click = new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.LeftMouse, ButtonIdentifier.ButtonCategory.Execute);
            var down = new PointingState(new InputState(null, new Ray(Vector3.zero, Vector3.forward), new Ray(), 0) { ShiftDown = true },
                lamp, 2, new Vector3(0, 0, 2), Vector3.back, true);
            var press = new ButtonState(click, ButtonState.CurrButtonState.Pressed);
            Assert.True(receiver.ReceiveInteractionAllowed(context, press, down));
            receiver.ReceiveInteractionBegin(context, press, down);
            receiver.ReceiveInteractionEnd(context, new ButtonState(click, ButtonState.CurrButtonState.Released), down);

            Assert.True(Player.RunUntil(() => posted.Count > 0, 60));
            Assert.Equal("/objects/lamp/on", posted[0].Property.ToString());
            Assert.True(lampProps.GetBoolean("on"));

            script.Shutdown();
            Player.Frame();
            Assert.Null(lamp.GetComponent<ObjectInteractionTriggerObserver>());
        }
    }
}
