using System.Linq;
using UnityEngine;
using Velletra.Example;
using Velletra.Tests.Start;
using Velletra.UI.Content;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Transcription and translation: the messages settings (Menu, Messages Settings) turn
    /// the space's transcription on, which brings its settings, the Transcription button and the
    /// captions; what a member says (handed to the server's transcription stand-in) is then shown as
    /// a caption and in the chat's transcript. The language to read in has a note on a board shown
    /// translated by the server (the stand-in marks the text with the language). A user without a
    /// spoken language gets the first one offered.
    /// </summary>
    [Collection("UnityEngine")]
    public class TranscriptionTests
    {
        [Fact]
        public void TranscriptionOnAndASaidLineInTheCaptionsAndTheTranscript()
        {
            using var program = Join();
            Assert.DoesNotContain("[button Transcription]", program.Screen);
            Assert.True(ScreenReader.Click("Menu"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Messages Settings"), 5), program.Screen);
            Assert.True(program.RunUntilShown("[ ] Transcription Enabled"), program.Screen);
            Assert.True(ScreenReader.Click("Transcription Enabled"));
            Assert.True(program.RunUntilShown("[x] Transcription Enabled"), program.Screen);
            Assert.True(program.RunUntil(() => Presence.Journal(program).Any(op => op.Contains(TranscriptionHelper.EnabledPropPath) && op.Contains("\"constant\": true"))));
            Assert.True(program.RunUntil(() => program.Screen.Contains("Retain Transcripts") && program.Screen.Contains("Record Duration") && program.Screen.Contains("[button Transcription]")), program.Screen);
            Assert.True(ScreenReader.Click("Close"));

            Assert.Equal(1, program.State.Live.Transcription.Say("u-alice", "Hello team"));
            Assert.True(program.RunUntil(() => Shows<TranscriptionHud>("Hello team")), program.Screen);
            Assert.True(ScreenReader.Click("Chat"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Transcript"), 5), program.Screen);
            Assert.True(program.RunUntil(() => Shows<TranscriptionMenu>("Hello team")), program.Screen);
            program.Quit();
        }

        /// <summary>Whether the view with that component shows the text.</summary>
        private static bool Shows<TView>(string text) where TView : Component =>
            Object.FindObjectsOfType<TView>().Any(v => v.GetComponentsInChildren<TMPro.TMP_Text>().Any(t => t.text == text));

        [Fact]
        public void ANoteReadInTheChosenLanguage()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width * 0.4f, Screen.height / 3f));
            Assert.True(ScreenReader.Click("Type"));
            Click(0, OnSurface(board));
            Assert.True(program.RunUntilShown("[button Done]", 5), program.Screen);
            Assert.True(ScreenReader.Type("Note", "Hello team"));
            Assert.True(ScreenReader.Click("Done"));
            Assert.True(program.RunUntil(() => OnBoard("Hello team")), program.Screen);

            Assert.True(ScreenReader.Click("Menu"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Messages Settings"), 5), program.Screen);
            Assert.True(program.RunUntilShown("Translate messages into"), program.Screen);
            Assert.True(ScreenReader.Click("Translated Language"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Deutsch"), 5), program.Screen);
            Assert.True(program.RunUntil(() => program.Data.User("u-alice").userMetadata.TryGetValue(TranscriptionHelper.TranslatedKey, out var lang) && lang == "de-DE"));
            Assert.True(program.RunUntil(() => OnBoard("[de-DE] Hello team")), program.Screen);
            program.Quit();
        }

        /// <summary>Whether a note reads so on its board (its text is drawn into the board's picture).</summary>
        private static bool OnBoard(string text) => Object.FindObjectsOfType<TMPro.TMP_Text>(true).Any(t => t.text == text && t.name != "Label");

        [Fact]
        public void SpokenLanguageIsRecordedInTheUsersMetadata()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.True(program.RunUntil(() => program.Data.User("u-alice").userMetadata.TryGetValue(TranscriptionHelper.SpokenKey, out var lang) && lang == "en-US"));
            program.Quit();
        }
    }
}
