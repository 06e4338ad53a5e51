/*
 * Creates spaces through the home menu's Create Space dialog, one blank and one from a customer
 * template after another template is deleted. Each test checks the screen and the server Data
 * together. The blank space must belong to the signed-in user. The deleted template must leave
 * both the rooms and the customer's default template list, and a space made from the remaining
 * template must not itself be a template.
 */
using System.Linq;
using Velletra.Example;
using Velletra.Server;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>Creating a space, blank or from a template, and deleting a template.</summary>
    [Collection("UnityEngine")]
    public class CreateTests
    {
        /// <summary>
        /// The space name is typed before Empty Space and Create New Space are clicked. Entering
        /// the new space is shown by its Exit Space button and the name on screen.
        /// </summary>
        [Fact]
        public void CreatesAnEmptySpaceAndJoinsIt()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Click("Create Space");
            ScreenReader.Type("Name", "Studio");
            ScreenReader.Click("Empty Space");
            ScreenReader.Click("Create New Space");
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            Assert.True(program.RunUntilShown("Studio"), program.Screen);
            // Single throws unless exactly one room is named Studio, so this also checks that no
            // duplicate was made.
            Assert.Equal("u-alice", program.Data.rooms.Single(r => r.name == "Studio").ownerId);
            program.Quit();
        }

        [Fact]
        public void DeletesOneTemplateAndCreatesASpaceFromAnother()
        {
            using var program = new RunningProgram();
            // Two customer-scope templates are seeded: their ids go in the customer's
            // defaultRoomTemplates and their rooms carry isTemplate, so the dialog lists them as
            // Gallery and Stage.
            program.Data.customer.defaultRoomTemplates = new[] { "t-gallery", "t-stage" };
            foreach (var (id, name) in new[] { ("t-gallery", "Gallery"), ("t-stage", "Stage") })
                program.Data.rooms.Add(new ServerRoom { _id = id, name = name, ownerId = "u-admin", access = "Public", isTemplate = true, templateScope = "customer", customerId = "cust-local" });
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Click("Create Space");
            Assert.True(program.RunUntilShown("[button Stage]"), program.Screen);
            ScreenReader.Click("Stage");
            // Selecting a template reveals its Delete Template button, which asks for confirmation
            // before acting.
            Assert.True(program.RunUntilShown("[button Delete Template]"), program.Screen);
            ScreenReader.Click("Delete Template");
            Assert.True(program.RunUntilShown("Are you sure you want to delete this template?"), program.Screen);
            ScreenReader.Click("Yes");
            // Deletion is complete only when the tile is gone and the room is removed from Data.
            // Room returns null for an unknown id.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Stage]") && program.Data.Room("t-stage") == null), program.Screen);
            // The deleted id is also removed from the customer's template list, leaving only
            // t-gallery.
            Assert.Equal(new[] { "t-gallery" }, program.Data.customer.defaultRoomTemplates);
            // A template chosen (its Delete Template shows) without a name: nothing to create yet.
            ScreenReader.Click("Gallery");
            Assert.True(program.RunUntilShown("[button Delete Template]"), program.Screen);
            Assert.DoesNotContain("[button Create New Space]", program.Screen);
            ScreenReader.Type("Name", "Exhibit");
            // Create New Space appears only once both a template and a name are given.
            Assert.True(program.RunUntilShown("[button Create New Space]"), program.Screen);
            ScreenReader.Click("Create New Space");
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            Assert.True(program.RunUntilShown("Exhibit"), program.Screen);
            // A space made from a template is an ordinary room, with isTemplate false.
            Assert.False(program.Data.rooms.Single(r => r.name == "Exhibit").isTemplate);
            program.Quit();
        }
    }
}
