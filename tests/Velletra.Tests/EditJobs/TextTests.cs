using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Example;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>A typed note and a dictated note on a board.</summary>
    [Collection("UnityEngine")]
    public class TextTests
    {
        /// <summary>Type, clicked on a board, opens the note dialog; the typed note is posted on that board.</summary>
        [Fact]
        public void ATypedNoteIsPostedOnTheBoard()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width / 2f, Screen.height / 3f));
            Assert.True(ScreenReader.Click("Type"));
            Click(0, OnSurface(board));
            Assert.True(program.RunUntilShown("[button Done]", 5), program.Screen);
            Assert.True(ScreenReader.Type("Note", "Check the hinge"));
            Assert.True(ScreenReader.Click("Done"));
            var note = Posted(program, op => op.Text2D?.Text == "Check the hinge").Text2D;
            Assert.StartsWith(Id(board).ToString(), note.ContextualId);
            program.Quit();
        }

        /// <summary>
        /// With Dictation (the Type options) a press on the board listens: what is said while it is held
        /// becomes the note posted on release; the listening ends with the press.
        /// </summary>
        [Fact]
        public void ADictatedNoteIsWhatWasSaidWhileHeld()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width / 2f, Screen.height / 3f));
            OpenTool(program, "Type", "Dictation");
            Assert.True(ScreenReader.Click("Dictation"));
            var heard = false;
            Drag(OnSurface(board), Vector2.zero, () => heard = program.RunUntil(() => HostSpeech.Say("Order new hinges"), 5));
            Assert.True(heard);
            var note = Posted(program, op => op.Text2D?.Text == "Order new hinges").Text2D;
            Assert.StartsWith(Id(board).ToString(), note.ContextualId);
            // The recognizer stops once the press ends; what is said meanwhile reaches no note.
            Assert.True(program.RunUntil(() => !HostSpeech.Say("and screws"), 5));
            Assert.DoesNotContain(Journal(program), op => op.Text2D?.Text.Contains("screws") == true);
            program.Quit();
        }
    }
}
