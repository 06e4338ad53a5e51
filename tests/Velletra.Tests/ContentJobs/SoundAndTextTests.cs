using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Server;
using Velletra.Tests.EditJobs;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.ContentJobs
{
    /// <summary>
    /// Sound and text files: dropped on the window, converted into a .holo by the importer
    /// and built in the room, for their user and for another member who joins later.
    /// </summary>
    [Collection("UnityEngine")]
    public class SoundAndTextTests
    {
        private const string Note = "Meet at the crane at noon.";

        [Fact]
        public void DroppedSoundAndTextAreConvertedAndBuiltForTheirUserAndAnother()
        {
            ServerData data;
            using (var program = Presence.Join())
            {
                var dir = Directory.CreateTempSubdirectory("velletra-drop").FullName;
                File.WriteAllBytes(Path.Combine(dir, "chime.wav"), Wav());
                File.WriteAllText(Path.Combine(dir, "notes.txt"), Note);
                HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
                Player.Frame();
                B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { Path.Combine(dir, "chime.wav"), Path.Combine(dir, "notes.txt") }, new B83.Win32.POINT(0, 0));
                AssertBuilt(program);
                var placed = EditRoom.Journal(program).Select(OpLive.FromOp).OfType<OpCreateObjectLive>().Select(op => (op.ObjectType as ContentTypeId)?.ContentId).ToList();
                Assert.Equal(new[] { "chime.wav", "notes.txt" }, program.Data.objects.Where(o => placed.Contains(o._id)).Select(o => o.filename).OrderBy(f => f));
                program.Quit();
                data = program.Data;
            }
            // Bob, another member of the space, joins later.
            using var second = RunningProgram.JoinedLater(data);
            AssertBuilt(second);
            second.Quit();
        }

        /// <summary>A dropped MP3 and Ogg Vorbis file (tone.mp3, tone.ogg beside this file: a quarter second of 440 Hz, mono at 16 kHz) are decoded into their clips.</summary>
        [Fact]
        public void DroppedMp3AndOggAreDecoded()
        {
            using var program = Presence.Join();
            HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Player.Frame();
            B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { Beside("tone.mp3"), Beside("tone.ogg") }, new B83.Win32.POINT(0, 0));
            Assert.True(program.RunUntil(() => Built<AudioSource>().Count(s => Tone(s.clip)) == 2, 60), program.Screen);
            program.Quit();
        }

        private static string Beside(string file, [CallerFilePath] string here = null) => Path.Combine(Path.GetDirectoryName(here), file);

        private static bool Tone(AudioClip clip)
        {
            if (clip == null || clip.frequency != 16000 || clip.channels != 1 || clip.samples < 4000)
                return false;
            var samples = new float[clip.samples];
            clip.GetData(samples, 0);
            return samples.Max(Math.Abs) > 0.3f;
        }

        /// <summary>Waits until the room holds the sound, decoded, and the text, shown.</summary>
        private static void AssertBuilt(RunningProgram program)
        {
            Assert.True(program.RunUntil(() => Built<AudioSource>().Any(s => s.clip?.samples == 800) && Built<UnityEngine.UI.Text>().Any(t => t.text == Note), 60), program.Screen);
            Assert.Equal(8000, Built<AudioSource>().Single().clip.frequency);
        }

        private static IEnumerable<T> Built<T>() where T : Component => Singletons.SessionObjectTracker().AllSessionObjects().Values
            .Where(o => o.isObjectRoot && o.obj != null).SelectMany(o => o.obj.GetComponentsInChildren<T>(true));

        /// <summary>RIFF/WAVE, 16-bit mono PCM at 8 kHz: 800 samples of silence.</summary>
        private static byte[] Wav()
        {
            var wav = new MemoryStream();
            var w = new BinaryWriter(wav);
            w.Write("RIFF".ToCharArray()); w.Write(36 + 1600); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(1600); w.Write(new byte[1600]);
            return wav.ToArray();
        }
    }
}
