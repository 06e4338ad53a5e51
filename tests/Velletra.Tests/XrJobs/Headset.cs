using System;
using System.IO;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityHost;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>
    /// Starts the program on the XR stand-in as a user does: XR Device chosen in Settings, Restart, and
    /// the program started again on the same user profile, where the loader starts the host's headset.
    /// </summary>
    public static class Headset
    {
        /// <summary>Chooses the device in the program and starts it again, at its login menu.</summary>
        public static RunningProgram Start(string device = "Meta Quest", bool attached = true)
        {
            var program = new RunningProgram();
            ChooseDevice(program, device);
            Assert.Empty(program.Exceptions);
            HostXr.HeadsetAttached = attached;
            program.Restart();
            UsePlayer();
            return program;
        }

        /// <summary>
        /// The player the client restarts, its executable beside its data folder (each start's Boot points
        /// the data folder at the prefabs' folder): here a script noting that it ran, in a folder whose
        /// data folder links the StreamingAssets. Returns the file the script makes.
        /// </summary>
        private static string UsePlayer()
        {
            var folder = Directory.CreateTempSubdirectory("velletra-player").FullName;
            var ran = Path.Combine(folder, "ran");
            File.WriteAllText(Path.Combine(folder, "Player.exe"), "#!/bin/sh\ntouch '" + ran + "'\n");
            File.SetUnixFileMode(Path.Combine(folder, "Player.exe"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            Directory.CreateDirectory(Path.Combine(folder, "Player_Data"));
            Directory.CreateSymbolicLink(Path.Combine(folder, "Player_Data", "StreamingAssets"), Application.streamingAssetsPath);
            Application.dataPath = Path.Combine(folder, "Player_Data");
            return ran;
        }

        /// <summary>
        /// Logs in, opens Settings in the demo space and picks the XR device; the Restart dialog quits the
        /// program and starts the player again.
        /// </summary>
        public static void ChooseDevice(RunningProgram program, string device)
        {
            var ran = UsePlayer();
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            Assert.True(ScreenReader.Click("Settings"), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("VR")), program.Screen);
            Assert.True(program.RunUntilShown("XR Device"), program.Screen);
            Assert.True(ScreenReader.Click("XR Device"), program.Screen);
            Assert.True(program.RunUntilShown(device), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click(device)), program.Screen);
            Assert.True(program.RunUntilShown("[button Restart]"), program.Screen + string.Join("\n", program.Exceptions));
            Assert.True(ScreenReader.Click("Restart"));
            Assert.True(program.RunUntil(() => Player.HasQuit), program.Screen);
            // The player started again is a process of its own, which may run after this one has quit.
            Assert.True(SpinWait.SpinUntil(() => File.Exists(ran), TimeSpan.FromSeconds(30)), "the player was not started again");
        }

        /// <summary>Runs until the headset shows the text.</summary>
        public static bool Shown(RunningProgram program, string text) => program.RunUntil(() => ScreenReader.ReadSpatial().Contains(text));

        /// <summary>Waits for the headset's control (menus fade while the user moves) and points at it.</summary>
        public static bool Point(RunningProgram program, string label) => program.RunUntil(() => ScreenReader.Point(label));

        /// <summary>
        /// Points the right controller at the headset's input field (by name or placeholder) and pulls
        /// the trigger, as ScreenReader.Point does for buttons, which selects it.
        /// </summary>
        public static bool PointField(string field)
        {
            var input = UnityEngine.Object.FindObjectsOfType<TMP_InputField>()
                .FirstOrDefault(s => s.isActiveAndEnabled && s.GetComponentInParent<Canvas>().rootCanvas.renderMode == RenderMode.WorldSpace
                    && (s.name == field || (s.placeholder as TMP_Text)?.text == field));
            if (input == null)
                return false;
            var corners = new Vector3[4];
            ((RectTransform)input.transform).GetWorldCorners(corners);
            var centre = (corners[0] + corners[2]) / 2f;
            var hand = centre - input.GetComponentInParent<Canvas>().rootCanvas.transform.forward * 0.5f;
            var rig = UnityEngine.Object.FindObjectsOfType<UnityEngine.XR.Interaction.Toolkit.XRController>()
                .First(c => c.controllerNode == UnityEngine.XR.XRNode.RightHand).transform.parent;
            HostXr.RightHand.Position = rig.InverseTransformPoint(hand);
            HostXr.RightHand.Rotation = Quaternion.Inverse(rig.rotation) * Quaternion.LookRotation(centre - hand);
            for (var i = 0; i < 6; i++)
            {
                HostXr.RightHand.Set(UnityEngine.XR.CommonUsages.triggerButton, i == 2 || i == 3);
                Player.Frame();
            }
            return true;
        }

        /// <summary>Types the text on the headset's keyboard, a key (labelled with its character) at a time.</summary>
        public static bool TypeOnKeyboard(string text)
        {
            foreach (var c in text)
            {
                if (!ScreenReader.Point(c == ' ' ? "Space" : c.ToString()))
                    return false;
            }
            return true;
        }
    }
}
