using System;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PropertyJobs
{
    /// <summary>What the editing job tests do as a user: place a whiteboard from the ribbon, click and right-click in the scene, press shortcuts; and what reached the journal.</summary>
    public static class Editing
    {
        /// <summary>Places a whiteboard through the ribbon's Whiteboard button and a click on the floor; its board object.</summary>
        public static GameObject PlaceWhiteboard(RunningProgram program)
        {
            var before = UnityEngine.Object.FindObjectsOfType<Velletra.UI.Content.Boards.BoardTopBarBindings>(true).Length;
            Assert.True(ScreenReader.Click("Whiteboard"), program.Screen);
            Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
            Click(new Vector2(Screen.width * 0.6f, Screen.height * 0.3f));
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<Velletra.UI.Content.Boards.BoardTopBarBindings>(true).Length > before), program.Screen);
            var board = UnityEngine.Object.FindObjectsOfType<AnnotationSurfaceController>(true).Last().gameObject;
            Assert.True(program.RunUntil(() => board.GetComponentInChildren<Collider>() != null), program.Screen);
            return board;
        }

        /// <summary>A point on the screen where the pointer reaches the object: the upper middle of its largest collider, or else the first point of a grid over it that reaches it.</summary>
        public static Vector2 OnScreen(GameObject go)
        {
            var b = go.GetComponentsInChildren<Collider>().Select(c => c.bounds).OrderByDescending(c => c.size.sqrMagnitude).First();
            Vector2 first = Camera.main.WorldToScreenPoint(b.center + Vector3.up * b.extents.y * 0.6f);
            for (var i = 0; i <= 16; i++)
            {
                var p = i == 0 ? first : (Vector2)Camera.main.WorldToScreenPoint(b.center + Vector3.Scale(b.extents, new Vector3((i % 4) / 1.5f - 1, 0.8f - (i / 4) / 2.5f, 0)) * 0.9f);
                if (Physics.Raycast(Camera.main.ScreenPointToRay(p), out var hit) && hit.collider.transform.IsChildOf(go.transform))
                    return p;
            }
            return first;
        }

        /// <summary>Right-clicks the object and waits until its context menu is laid out with its top on the screen.</summary>
        public static void ContextMenu(RunningProgram program, GameObject go)
        {
            Click(OnScreen(go), 1);
            var corners = new Vector3[4];
            Assert.True(program.RunUntil(() =>
            {
                var menu = UnityEngine.Object.FindObjectOfType<Velletra.UI.TrackedDropdownRoot>();
                if (menu == null)
                    return false;
                ((RectTransform)menu.transform).GetWorldCorners(corners);
                return corners[2].y - corners[0].y > 100 && new Rect(0, 0, Screen.width, Screen.height).Contains(corners[1]);
            }), program.Screen);
        }

        /// <summary>Opens the dropdown that shows the label and picks the option once its list is placed on the screen.</summary>
        public static void Choose(RunningProgram program, string dropdown, string option)
        {
            Assert.True(ScreenReader.Click(dropdown), program.Screen);
            var corners = new Vector3[4];
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Toggle>().Any(t =>
            {
                ((RectTransform)t.transform).GetWorldCorners(corners);
                return t.GetComponentInParent<TMPro.TMP_Dropdown>() != null && t.GetComponentInChildren<TMPro.TMP_Text>()?.text == option && new Rect(0, 0, Screen.width, Screen.height).Contains(corners[0]);
            })), program.Screen);
            Assert.True(ScreenReader.Click(option));
        }

        /// <summary>Presses and releases a mouse button (0 left, 1 right) at the point.</summary>
        public static void Click(Vector2 at, int button = 0)
        {
            HostInput.SetMousePosition(at);
            Player.Frame();
            HostInput.SetMouseButton(button, true);
            Player.Frame();
            HostInput.SetMouseButton(button, false);
            Player.Frame();
        }

        public static void Shortcut(KeyCode key)
        {
            HostInput.SetKey(KeyCode.LeftControl, true);
            HostInput.SetKey(key, true);
            Player.Frame();
            HostInput.SetKey(key, false);
            HostInput.SetKey(KeyCode.LeftControl, false);
            Player.Frame();
        }

        public static OpLive[] Journal(RunningProgram program, string room = "r-demo") => program.Data.Room(room).journal.ToArray()
            .Select(e => OpLive.FromOp(JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op)).ToArray();

        public static bool Posted<T>(RunningProgram program, Func<T, bool> op, int seconds = 10) => program.RunUntil(() => Journal(program).OfType<T>().Any(op), seconds);

        public static RunningProgram Join() => Presence.Join();
    }
}
