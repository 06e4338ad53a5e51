using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityHost;

namespace Velletra.Example
{
    /// <summary>
    /// Reads what the screen would show (the visible texts, buttons and input fields of the active
    /// canvases, top to bottom in hierarchy order) and acts on it with the mouse and keyboard. Texts
    /// and controls whose graphics a mask culls (rows beyond a list's frame) are left out.
    /// </summary>
    public static class ScreenReader
    {
        public static string Read()
        {
            var text = new StringBuilder();
            foreach (var canvas in RootCanvases())
            {
                text.AppendLine("== " + canvas.name);
                Describe(canvas.transform, 1, text);
            }
            return text.Length == 0 ? "(nothing on screen)" : text.ToString().TrimEnd();
        }

        /// <summary>What the headset shows: the visible texts and controls of the world-space canvases.</summary>
        public static string ReadSpatial()
        {
            var text = new StringBuilder();
            foreach (var canvas in RootCanvases(true))
            {
                text.AppendLine("== " + canvas.name);
                Describe(canvas.transform, 1, text);
            }
            return text.Length == 0 ? "(nothing in the headset)" : text.ToString().TrimEnd();
        }

        private static IEnumerable<Canvas> RootCanvases(bool spatial = false) =>
            UnityEngine.Object.FindObjectsOfType<Canvas>()
                .Where(c => c.isRootCanvas && c.enabled && (c.renderMode == RenderMode.WorldSpace) == spatial)
                .OrderBy(c => c.sortingOrder);

        private static void Describe(Transform t, int depth, StringBuilder text)
        {
            if (!t.gameObject.activeInHierarchy || Hidden(t))
                return;
            var indent = new string(' ', depth * 2);
            var selectable = t.GetComponent<Selectable>();
            if (selectable != null && selectable.enabled)
            {
                if (Culled(selectable))
                    return;
                text.AppendLine(indent + Describe(selectable));
                // A list a control opens (a dropdown's) is a canvas of its own under it.
                foreach (var list in t.GetComponentsInChildren<Canvas>().Where(c => c.transform != t))
                    Describe(list.transform, depth + 1, text);
                return;
            }
            var label = t.GetComponent<TMP_Text>();
            if (label != null && label.enabled && !Culled(label) && !string.IsNullOrWhiteSpace(label.text))
                text.AppendLine(indent + label.text.Trim());
            var legacy = t.GetComponent<Text>();
            if (legacy != null && legacy.enabled && !Culled(legacy) && !string.IsNullOrWhiteSpace(legacy.text))
                text.AppendLine(indent + legacy.text.Trim());
            foreach (Transform child in t)
                Describe(child, depth + 1, text);
        }

        private static string Describe(Selectable s)
        {
            var state = s.interactable ? "" : " (disabled)";
            switch (s)
            {
                case TMP_InputField input:
                    var shown = input.contentType == TMP_InputField.ContentType.Password ? new string('*', input.text.Length) : input.text;
                    return $"[input {s.name}{state}] {shown}";
                case Toggle toggle:
                    return $"[{(toggle.isOn ? "x" : " ")}] {Label(s)}{state}";
                default:
                    return $"[button {Label(s)}{state}]";
            }
        }

        private static bool Hidden(Transform t)
        {
            var group = t.GetComponent<CanvasGroup>();
            return group != null && group.enabled && group.alpha <= 0f;
        }

        /// <summary>Whether a mask culls the text's graphic or the control's (its target graphic, else its own).</summary>
        private static bool Culled(Component c)
        {
            var graphic = c is Selectable s && s.targetGraphic != null ? s.targetGraphic : c.GetComponent<Graphic>();
            return graphic != null && graphic.canvasRenderer.cull;
        }

        /// <summary>A button's label is its first visible text; its object name when it has none.</summary>
        private static string Label(Component c)
        {
            var texts = c.GetComponentsInChildren<TMP_Text>().Select(x => x.text)
                .Concat(c.GetComponentsInChildren<Text>().Select(x => x.text));
            return texts.FirstOrDefault(x => !string.IsNullOrWhiteSpace(x))?.Trim() ?? c.name;
        }

        private static IEnumerable<Selectable> Visible(bool spatial = false) =>
            RootCanvases(spatial).SelectMany(c => c.GetComponentsInChildren<Selectable>())
                .Where(s => s.enabled && s.interactable && !Culled(s) && !s.GetComponentsInParent<CanvasGroup>().Any(g => g.enabled && g.alpha <= 0f));

        /// <summary>Clicks the visible button whose label or name is given.</summary>
        public static bool Click(string label)
        {
            var target = Visible().FirstOrDefault(s => !(s is TMP_InputField) && Matches(s, label, Label(s)) && OnScreen(s));
            if (target == null)
                return false;
            ClickAt(target);
            return true;
        }

        /// <summary>
        /// Points the right controller at the headset's control whose label or name is given and pulls
        /// the trigger, as a user in the headset does.
        /// </summary>
        public static bool Point(string label)
        {
            var target = Visible(true).FirstOrDefault(s => !(s is TMP_InputField) && Matches(s, label, Label(s)));
            if (target == null)
                return false;
            var corners = new Vector3[4];
            ((RectTransform)target.transform).GetWorldCorners(corners);
            var centre = (corners[0] + corners[2]) / 2f;
            // Half a metre in front of the control (a canvas is seen from behind its forward axis).
            var hand = centre - target.GetComponentInParent<Canvas>().rootCanvas.transform.forward * 0.5f;
            var controller = HostXr.RightHand;
            var rig = UnityEngine.Object.FindObjectsOfType<UnityEngine.XR.Interaction.Toolkit.XRController>()
                .First(c => c.controllerNode == UnityEngine.XR.XRNode.RightHand).transform.parent;
            controller.Position = rig != null ? rig.InverseTransformPoint(hand) : hand;
            var look = Quaternion.LookRotation(centre - hand);
            controller.Rotation = rig != null ? Quaternion.Inverse(rig.rotation) * look : look;
            Player.Frame();
            Player.Frame();
            controller.Set(UnityEngine.XR.CommonUsages.triggerButton, true);
            Player.Frame();
            Player.Frame();
            controller.Set(UnityEngine.XR.CommonUsages.triggerButton, false);
            Player.Frame();
            Player.Frame();
            return true;
        }

        /// <summary>Clicks into the input field (by name or placeholder) and types the text.</summary>
        public static bool Type(string field, string text)
        {
            var input = Visible().OfType<TMP_InputField>()
                .FirstOrDefault(s => Matches(s, field, (s.placeholder as TMP_Text)?.text ?? s.name));
            if (input == null)
                return false;
            ClickAt(input);
            HostInput.TypeText(text);
            Player.Frame();
            return true;
        }

        /// <summary>Whether the control's centre is on the screen (a list placed a frame after it opens is not yet).</summary>
        private static bool OnScreen(Selectable s)
        {
            var centre = Centre(s);
            return centre.x >= 0 && centre.y >= 0 && centre.x <= Screen.width && centre.y <= Screen.height;
        }

        /// <summary>The element's centre on the screen.</summary>
        private static Vector2 Centre(Component target)
        {
            var corners = new Vector3[4];
            ((RectTransform)target.transform).GetWorldCorners(corners);
            var canvas = target.GetComponentInParent<Canvas>().rootCanvas;
            var cam = canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
            return RectTransformUtility.WorldToScreenPoint(cam, (corners[0] + corners[2]) / 2f);
        }

        private static bool Matches(Selectable s, string wanted, string label) =>
            string.Equals(s.name, wanted, StringComparison.OrdinalIgnoreCase) || string.Equals(label, wanted, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Moves the mouse over the element's centre, presses and releases the left button. The press
        /// goes where the element is once the mouse rests on it: a row laid out again in that frame
        /// (as a list does when its last entries arrive) is followed, as the eye follows it.
        /// </summary>
        private static void ClickAt(Component target)
        {
            var at = Centre(target);
            HostInput.SetMousePosition(at);
            Player.Frame();
            for (var moves = 0; moves < 10 && target != null && Centre(target) != at; moves++)
            {
                at = Centre(target);
                HostInput.SetMousePosition(at);
                Player.Frame();
            }
            HostInput.SetMouseButton(0, true);
            Player.Frame();
            HostInput.SetMouseButton(0, false);
            Player.Frame();
        }
    }
}
