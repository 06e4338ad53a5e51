using System.IO;
using System.Linq;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.PropertyImplementations;
using Velletra.Server;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.PropertyJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.ImportJobs
{
    /// <summary>Audio inside a model: a dropped .holo whose "Speaker" part carries a sound, built there for its user and for a second user; played from the model's Edit Playback.</summary>
    [Collection("UnityEngine")]
    public class AudioInModelTests
    {
        [Fact]
        public void DroppedModelPlaysItsSoundFromItsOwnPartForItsUserAndAnother()
        {
            ServerData data;
            using (var program = Presence.Join())
            {
                var holo = new MemoryStream();
                HoloIO.SaveHolo(Radio(), holo);
                Glb.Drop("radio.holo", holo.ToArray(), new Vector2(Screen.width / 2f, Screen.height / 3f));
                var source = AssertSoundOnSpeaker(program);
                Assert.False(source.isPlaying);
                var root = source.transform.parent.parent.gameObject;
                Velletra.Tests.EditJobs.EditRoom.ContextMenu(program, Editing.OnScreen(root), "Edit Playback");
                // Edit Playback on the model lists its sound's playback; Play starts it for everyone.
                Assert.True(ScreenReader.Click("Edit Playback"));
                Assert.True(program.RunUntilShown("audio – Chime"), program.Screen);
                Assert.True(program.RunUntilShown("[ ] Play"), program.Screen);
                Assert.True(ScreenReader.Click("Play"));
                Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.Property.ToString().EndsWith("/playbackTime")), program.Screen);
                Assert.True(program.RunUntil(() => source.isPlaying), program.Screen);
                var uploaded = Assert.Single(program.Data.objects, o => o.filename == "radio.holo");
                Assert.Contains(Editing.Journal(program).OfType<OpCreateObjectLive>(), op => (op.ObjectType as ContentTypeId)?.ContentId == uploaded._id);
                program.Quit();
                data = program.Data;
            }
            // Bob, another member of the space, joins later.
            using var second = RunningProgram.JoinedLater(data);
            Assert.True(second.RunUntil(() => AssertSoundOnSpeaker(second).isPlaying), second.Screen);
            second.Quit();
        }

        /// <summary>A model of two cubes, "Body" and "Speaker" a metre above it; the speaker's node carries a 0.1 s looping WAV "Chime".</summary>
        private static HoloRoot Radio()
        {
            var holo = new HoloRoot();
            var meta = holo.CreateNewRootComponent<RootMetadataHoloStreamComponent>();
            meta.ObjectName = "Radio";
            meta.LeftHanded = true;
            meta.OverallBounds = new AxisAlignedBoundingBox(new Float3(-.5f, -.5f, -.5f), new Float3(.5f, 1.5f, .5f));
            var geo = holo.CreateNewRootComponent<GeometryAssetHoloStreamComponent>();
            geo.Positions = new float[] { -.5f, -.5f, -.5f, .5f, -.5f, -.5f, .5f, .5f, -.5f, -.5f, .5f, -.5f, -.5f, -.5f, .5f, .5f, -.5f, .5f, .5f, .5f, .5f, -.5f, .5f, .5f };
            geo.SubMeshes.Add(new[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 6, 2, 3, 7, 6, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 });
            var body = holo.CreateNewRootComponent<ObjectHoloStreamComponent>();
            body.Name = "Body";
            body.Geometry = geo.ComponentId;
            var speaker = holo.CreateNewRootComponent<ObjectHoloStreamComponent>();
            speaker.Name = "Speaker";
            speaker.Geometry = geo.ComponentId;
            speaker.OffsetTransform = Matrix34.Translation(new Float3(0, 1, 0));
            var audio = holo.CreateNewComponent<AudioAssetHoloStreamComponent>(holo.Find(speaker.ComponentId));
            audio.Name = "Chime";
            audio.Extension = ".wav";
            audio.Loop = true;
            // RIFF/WAVE, 16-bit mono PCM at 8 kHz: 800 samples of a rising ramp.
            var wav = new MemoryStream();
            var w = new BinaryWriter(wav);
            w.Write("RIFF".ToCharArray()); w.Write(36 + 1600); w.Write("WAVEfmt ".ToCharArray());
            w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
            w.Write("data".ToCharArray()); w.Write(1600);
            for (short i = 0; i < 800; i++)
                w.Write((short)(i * 40));
            audio.AudioData = wav.ToArray();
            return holo;
        }

        /// <summary>Waits until the room holds the model and checks its sound: on the Speaker part (a metre above the Body), decoded, looping.</summary>
        private static AudioSource AssertSoundOnSpeaker(RunningProgram program)
        {
            AudioSource source = null;
            Assert.True(program.RunUntil(() => (source = Singletons.SessionObjectTracker().AllSessionObjects().Values
                .Where(o => o.isObjectRoot && o.obj != null).SelectMany(o => o.obj.GetComponentsInChildren<AudioSource>(true)).FirstOrDefault()) != null, 60), program.Screen);
            // The sound has an object of its own on the Speaker, which stays a part of the model.
            var speaker = source.transform.parent;
            Assert.Equal("Speaker", speaker.name);
            Assert.NotNull(speaker.GetComponent<HoloPartProperties>());
            var body = speaker.parent.Find("Body");
            Assert.Null(body.GetComponentInChildren<AudioSource>());
            Assert.True(speaker.localPosition - body.localPosition == new Vector3(0, 1, 0), (speaker.localPosition - body.localPosition).ToString());
            Assert.Equal(800, source.clip.samples);
            Assert.Equal(8000, source.clip.frequency);
            var samples = new float[800];
            source.clip.GetData(samples, 0);
            Assert.Equal(400 * 40 / 32768f, samples[400], 4);
            Assert.True(source.loop);
            Assert.NotNull(source.GetComponent<AudioPlaybackProperties>());
            return source;
        }
    }
}
