/*
 * Drives the home menu's space browsing through the user interface. Each test builds a
 * RunningProgram and may seed rooms or membership flags into its Data before signing in. It then
 * clicks and types through ScreenReader, and waits with RunUntil or RunUntilShown until the screen
 * text shows the expected state. Results are judged by which "[button …]" tiles appear and,
 * through Lobby.Before, by their order. The class is in the xUnit "UnityEngine" collection, so its
 * tests never run in parallel with other tests of that collection.
 */
using System.Linq;
using UnityEngine;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>Finding a space on the home menu (search, filters, sort, flip, archived).</summary>
    [Collection("UnityEngine")]
    public class BrowseTests
    {
        /// <summary>
        /// Two narrowing steps are checked in turn: the search text "work" keeps Workshop and drops
        /// Demo Space, and then the Active filter also removes Workshop, which leaves the
        /// empty-list message.
        /// </summary>
        [Fact]
        public void SearchAndFilterNarrowTheSpaceTiles()
        {
            using var program = new RunningProgram();
            program.LogIn();
            // Click returns whether the named control was clicked, and the screen dump is the
            // assertion message, so a failure shows what was on screen.
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Type("Search", "work");
            // Waiting for Demo Space to go proves the search has been applied before Workshop's
            // presence is checked.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Demo Space]")), program.Screen);
            Assert.Contains("[button Workshop]", program.Screen);
            ScreenReader.Click("Active");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Workshop]")), program.Screen);
            Assert.Contains("There are currently no active spaces.", program.Screen);
            program.Quit();
        }

        [Fact]
        public void SortFlipAndArchivedReorderTheTiles()
        {
            using var program = new RunningProgram();
            // Atelier's only member, u-alice, has hidden set to true. That makes it an archived
            // space, absent from the default list and listed only under View Archived.
            program.Data.rooms.Add(new Velletra.Server.ServerRoom { _id = "r-atelier", name = "Atelier", ownerId = "u-alice", access = "Public", members = { ["u-alice"] = new Velletra.Comm.Comm.NotifyApi.NotifyRoomMemberData { userId = "u-alice", roles = new[] { "owner" }, hidden = true, inviteDate = new System.DateTime(2024, 1, 1) } } });
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            // The default sort puts Workshop ahead of Demo Space.
            Assert.True(Lobby.Before(program, "Workshop", "Demo Space"), program.Screen);
            Assert.DoesNotContain("Atelier", program.Screen);
            // Switches the sort dropdown from Recent to Space Name, which orders alphabetically,
            // so Demo Space comes before Workshop.
            Lobby.Choose(program, "Recent", "Space Name");
            Assert.True(program.RunUntil(() => Lobby.Before(program, "Demo Space", "Workshop")), program.Screen);
            // Flip Order reverses the name order back to Workshop first.
            ScreenReader.Click("Flip Order");
            Assert.True(program.RunUntil(() => Lobby.Before(program, "Workshop", "Demo Space")), program.Screen);
            ScreenReader.Click("View Archived");
            // The archived view shows only hidden memberships: Atelier appears and Workshop goes.
            Assert.True(program.RunUntil(() => program.Screen.Contains("[button Atelier]") && !program.Screen.Contains("[button Workshop]")), program.Screen);
            ScreenReader.Click("Hide Archived");
            // After Hide Archived the flipped order still holds, so the flip survives a trip
            // through the archived view.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Atelier]") && Lobby.Before(program, "Workshop", "Demo Space")), program.Screen);
            program.Quit();
        }

        [Fact]
        public void ViewsAllSpacesFromTheSpaceAndJoinsOneFromItsPanel()
        {
            using var program = new RunningProgram();
            // Hiding u-alice's membership in Workshop archives it, so View All Spaces counts only
            // Demo Space ("All (1)").
            program.Data.Room("r-workshop").members["u-alice"].hidden = true;
            OpenViewAllSpaces(program);
            Assert.True(program.RunUntilShown("All (1)"), program.Screen);
            Assert.DoesNotContain("[button Workshop]", program.Screen);
            // The search suggests the names it would find.
            ScreenReader.Type("Search", "Dem");
            Assert.True(program.RunUntil(() => Suggestions(program).Contains("[button Demo Space]")), program.Screen);
            // Three backspaces delete "Dem", which empties the dropdown of any button.
            ScreenReader.Type("Search", "\b\b\b");
            Assert.True(program.RunUntil(() => !Suggestions(program).Contains("[button")), program.Screen);
            ScreenReader.Click("View Archived");
            // The panel's own View Archived lists the archived Workshop.
            Assert.True(program.RunUntil(() => program.Screen.Contains("View Archived Spaces") && program.Screen.Contains("[button Workshop]")), program.Screen);
            ScreenReader.Click("Workshop");
            Assert.True(program.RunUntilShown("[button Join]"), program.Screen);
            // Join from the space's panel moves the session, so success is read from
            // SessionController's SessionName, not from the screen.
            ScreenReader.Click("Join");
            Assert.True(program.RunUntil(() => Singletons.SessionController().SessionName.Value == "Workshop"), program.Screen);
            program.Quit();
        }

        /// <summary>In View All Spaces a space the user has been in ranks ahead of one never entered.</summary>
        [Fact]
        public void ViewAllSpacesRanksVisitedSpacesFirst()
        {
            using var program = new RunningProgram();
            // Zeppelin is given a lastAccess date, which marks it as entered; the test expects it
            // ranked ahead of Workshop even though Workshop sorts first by name.
            program.Data.rooms.Add(new Velletra.Server.ServerRoom { _id = "r-zeppelin", name = "Zeppelin", ownerId = "u-alice", access = "Public", members = { ["u-alice"] = new Velletra.Comm.Comm.NotifyApi.NotifyRoomMemberData { userId = "u-alice", roles = new[] { "owner" }, inviteDate = new System.DateTime(2024, 1, 1), lastAccess = new System.DateTime(2024, 2, 1) } } });
            OpenViewAllSpaces(program);
            // Waits for the tiles to exist before comparing their order.
            Assert.True(program.RunUntilShown("[button Workshop]"), program.Screen);
            Assert.True(program.RunUntil(() => Lobby.Before(program, "Zeppelin", "Workshop")), program.Screen);
            program.Quit();
        }

        /// <summary>Signs in, joins the space and opens View All Spaces from its menu.</summary>
        private static void OpenViewAllSpaces(RunningProgram program)
        {
            // The panel is opened from inside a space: sign in, join, close the controls overlay,
            // then open the space's Menu.
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            ScreenReader.Click("Menu");
            // The entry is clicked only once it is on screen, since the menu may take frames to
            // fill.
            Assert.True(program.RunUntilShown("[button View All Spaces]"), program.Screen);
            ScreenReader.Click("View All Spaces");
        }

        /// <summary>What the autocomplete dropdown shows.</summary>
        private static string Suggestions(RunningProgram program) => program.Screen.Split("== ").Single(c => c.StartsWith("Autocomplete Dropdown Canvas"));

        [Fact]
        public void ScrollingToTheEndShowsTheNextTiles()
        {
            using var program = new RunningProgram();
            // Adds "Room 01" to "Room 18"; the {i:00} padding makes name order match number order,
            // so "Room 09" precedes "Room 10".
            for (var i = 1; i <= 18; i++)
                program.Data.rooms.Add(new Velletra.Server.ServerRoom { _id = $"r-{i:00}", name = $"Room {i:00}", ownerId = "u-alice", access = "Public", members = { ["u-alice"] = new Velletra.Comm.Comm.NotifyApi.NotifyRoomMemberData { userId = "u-alice", roles = new[] { "owner" }, inviteDate = new System.DateTime(2024, 1, 1) } } });
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            Lobby.Choose(program, "Recent", "Space Name");
            // After the name sort, tiles up to Room 14 are built but Room 15 is not, so the list
            // starts with a first batch and loads more at its end.
            Assert.True(program.RunUntil(() => program.Screen.Contains("[button Room 14]") && !program.Screen.Contains("[button Room 15]")), program.Screen);
            // The tiles' parent is the list frame, used as the visible area for Inside and
            // ScrollDownInto.
            var tiles = GameObject.Find("Tiles").transform;
            var list = (RectTransform)tiles.parent;
            // The tile of that name.
            RectTransform Tile(string name) => (RectTransform)tiles.Cast<Transform>().Single(t => t.GetComponentsInChildren<TMPro.TMP_Text>().Any(x => x.text == name));
            // The pointer is put over the first tile so that wheel input reaches the list.
            UnityHost.HostInput.SetMousePosition(RunningProgram.Centre((RectTransform)tiles.GetChild(0)));
            // The last tile shown starts below the list's bottom; at the end of the list the next tiles come in.
            Assert.False(RunningProgram.Inside(list, Tile("Room 14")), program.Screen);
            // The user turns the wheel down (toward them) until the tile is in the list: a few notches do it.
            Assert.True(program.ScrollDownInto(list, () => Tile("Room 14")), program.Screen);
            // They come in below the list's frame, culled: the screen text shows them once the wheel brings them in.
            Assert.True(program.RunUntil(() => tiles.GetComponentsInChildren<TMPro.TMP_Text>().Any(x => x.text == "Room 18")), program.Screen);
            // Room 18 has been built but lies below the frame, so it is scrolled into view before
            // the screen text can show it.
            Assert.True(program.ScrollDownInto(list, () => Tile("Room 18")), program.Screen);
            Assert.True(program.RunUntilShown("[button Room 18]", 5), program.Screen);
            program.Quit();
        }
    }
}
