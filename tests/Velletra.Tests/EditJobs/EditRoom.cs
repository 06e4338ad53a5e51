using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Example;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.EditJobs
{
    /// <summary>
    /// The demo space as a user edits it: boards placed with the room's Whiteboard button, the mouse
    /// over them, and what reached the server stand-in's journal.
    /// </summary>
    public static class EditRoom
    {
        public static RunningProgram Join() => Presence.Join();

        /// <summary>The journal's operations, read under the server's lock (its connections add to it meanwhile).</summary>
        public static List<Operation> Journal(RunningProgram program)
        {
            string[] entries;
            lock (program.State.Lock)
                entries = program.Data.Room("r-demo").journal.ToArray();
            return entries.Select(e => JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op).ToList();
        }

        /// <summary>Waits until an operation the test looks for reaches the journal.</summary>
        public static Operation Posted(RunningProgram program, Func<Operation, bool> op)
        {
            Assert.True(program.RunUntil(() => Journal(program).Any(op), 10), program.Screen);
            return Journal(program).Last(op);
        }

        /// <summary>The last transform the journal holds for the object.</summary>
        public static Vector3 JournalPosition(RunningProgram program, PropertyId id)
        {
            var pos = Posted(program, op => op.PropertyUpdate?.Property == id.Push("transform").ToString()).PropertyUpdate.Assignment.Transform.Generator.Srt.TransformPos.Constant;
            return new Vector3(pos.X, pos.Y, pos.Z);
        }

        /// <summary>Clicks Whiteboard, then the floor at the screen point; returns the new board's root.</summary>
        public static GameObject PlaceBoard(RunningProgram program, Vector2 floor)
        {
            var before = Boards();
            Assert.True(ScreenReader.Click("Whiteboard"), program.Screen);
            Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
            Click(0, floor);
            Assert.True(program.RunUntil(() => Boards().Except(before).Any(b => b.GetComponentInChildren<DrawingSurfaceParameters>() != null), 10), program.Screen);
            var board = Boards().Except(before).Single();
            // The surface's collider comes back a frame after the board is sized.
            Assert.True(program.RunUntil(() => Hits(OnSurface(board), board.GetComponentInChildren<DrawingSurfaceParameters>().gameObject), 10), program.Screen);
            return board;
        }

        /// <summary>Whether the mouse at the screen point points at the object (its own collider is the first hit).</summary>
        public static bool Hits(Vector2 at, GameObject target) =>
            Physics.Raycast(Camera.main.ScreenPointToRay(at), out var hit, 1000) && hit.collider.gameObject == target;

        public static GameObject[] Boards() =>
            UnityEngine.Object.FindObjectsOfType<RootObjectIdentifier>().Select(r => r.gameObject).ToArray();

        public static PropertyId Id(GameObject root) => Singletons.SessionObjectTracker().FindIdWithGameObject(root);

        /// <summary>Where the board's drawing surface is on screen, moved by the offset in pixels.</summary>
        public static Vector2 OnSurface(GameObject board, Vector2 offset = default) =>
            (Vector2)Camera.main.WorldToScreenPoint(board.GetComponentInChildren<DrawingSurfaceParameters>().GetComponent<Collider>().bounds.center) + offset;

        public static void Click(int button, Vector2 at)
        {
            HostInput.SetMousePosition(at);
            Player.Frame();
            HostInput.SetMouseButton(button, true);
            Player.Frame();
            HostInput.SetMouseButton(button, false);
            Player.Frame();
        }

        /// <summary>Right-clicks at the point and waits until the context menu shows the entry and is placed on the screen.</summary>
        public static void ContextMenu(RunningProgram program, Vector2 at, string entry)
        {
            Click(1, at);
            MenuShown(program, entry);
        }

        /// <summary>Waits until the open context menu shows the entry and is placed on the screen.</summary>
        public static void MenuShown(RunningProgram program, string entry)
        {
            var corners = new Vector3[4];
            Assert.True(program.RunUntil(() =>
            {
                var menu = Velletra.UI.Content.ScreenUi_ContextMenus.ContextMenus?.CurrentOpenRoot;
                if (menu == null || !program.Screen.Contains($"[button {entry}]"))
                    return false;
                ((RectTransform)menu.transform).GetWorldCorners(corners);
                return new Rect(0, 0, Screen.width, Screen.height).Contains(corners[0]) && new Rect(0, 0, Screen.width, Screen.height).Contains(corners[2]);
            }, 5), program.Screen.Substring(program.Screen.IndexOf("== Dialogs")));
        }

        /// <summary>Clicks the control once it is shown on the screen.</summary>
        public static void ClickShown(RunningProgram program, string label) =>
            Assert.True(program.RunUntil(() => ScreenReader.Click(label), 5), program.Screen);

        /// <summary>Presses the left button at the point, moves it in ten steps and releases it.</summary>
        public static void Drag(Vector2 from, Vector2 step, Action whileHeld = null)
        {
            HostInput.SetMousePosition(from);
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            Player.Frame();
            for (var i = 1; i <= 10; i++)
            {
                HostInput.SetMousePosition(from + step * i);
                Player.Frame();
            }
            whileHeld?.Invoke();
            HostInput.SetMouseButton(0, false);
            Player.Frame();
        }

        /// <summary>Opens the tool's options panel: the tool's button picks it, a second press expands it.</summary>
        public static void OpenTool(RunningProgram program, string tool, string option)
        {
            var modes = Singletons.DesktopScenePointerContext().Get<ModeController>();
            var before = modes.ExplicitMode.Value;
            Assert.True(ScreenReader.Click(tool), program.Screen);
            // The press picks the tool (its mode becomes the explicit one) or expands the picked tool's panel.
            Assert.True(program.RunUntil(() => program.Screen.Contains(option) || modes.ExplicitMode.Value != before, 5), program.Screen);
            if (!program.Screen.Contains(option))
                Assert.True(ScreenReader.Click(tool), program.Screen);
            Assert.True(program.RunUntilShown(option, 5), program.Screen);
        }
    }
}
