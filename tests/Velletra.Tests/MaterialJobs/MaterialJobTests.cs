using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Tests.EditJobs;
using Velletra.Tests.PropertyJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.MaterialJobs
{
    /// <summary>Materials on a dropped model's part: clone (named after the model's material, with its colour and texture, kept on joining again) and export from its Material row (the file dropped back on the floor: its sphere with the model's texture), paint with the Paint tool, edit the copy's colour (picker and eyedropper) and texture (a library picture, exported with it), reset from its menu.</summary>
    [Collection("UnityEngine")]
    public class MaterialJobTests
    {
        [Fact]
        public void MaterialIsClonedExportedPaintedAndReset()
        {
            using var uploads = new LibraryJobs.Uploads();
            using var program = Editing.Join();
            var cube = Model.DropCube(program, new Vector2(Screen.width * 0.6f, Screen.height * 0.25f));
            var part = cube.GetComponentInChildren<MeshRenderer>();
            var (red, texture) = (part.sharedMaterial, part.sharedMaterial.mainTexture);
            Assert.NotNull(texture);
            var (textureName, pixels) = (texture.name, Assert.IsType<Texture2D>(texture).GetPixels32());
            void EditPartProperties()
            {
                EditRoom.OpenTool(program, "Explore", "[button Select Parts]");
                Assert.True(ScreenReader.Click("Select Parts"), program.Screen);
                Editing.ContextMenu(program, cube);
                Assert.True(ScreenReader.Click("Edit Properties"), program.Screen);
                Assert.True(program.RunUntilShown("[button Clone]"), program.Screen);
            }
            EditPartProperties();
            // The part's Material row names the model's material.
            Assert.True(program.RunUntil(() => MaterialRow(program) == "Red"), program.Screen);

            Assert.True(ScreenReader.Click("Clone"), program.Screen);
            Assert.True(Editing.Posted<OpCreateObjectLive>(program, op => op.ObjectType is ContentTypeBlankMaterial), program.Screen);
            var copy = Editing.Journal(program).OfType<OpCreateObjectLive>().Single(op => op.ObjectType is ContentTypeBlankMaterial).ObjectContextPath;
            Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.Property.ToString().EndsWith("/material") && op.ToOp().ToString().Contains(copy.ToString())), program.Screen);
            // The copy carries the model's red.
            bool ColorSet(Color color) => Editing.Posted<OpPropertyUpdateLive>(program, op => op.Property.ToString() == copy.Push("Color").ToString() && Constant(op) == color);
            Assert.True(ColorSet(Color.red), program.Screen);
            Assert.True(program.RunUntil(() => MaterialRow(program) == "Red (Copy)"), program.Screen);
            // The part shows the copy, with the model's texture.
            Assert.True(program.RunUntil(() => part.sharedMaterial != red && part.sharedMaterial.mainTexture == texture), program.Screen);
            // The copy, opened from the Material row, names the model's texture in its Texture row.
            Editing.Click(OpenOf("Red (Copy)"));
            Assert.True(program.RunUntil(() => MaterialRow(program, "Texture") == "red"), program.Screen);

            // Alice leaves the space and joins it again: the part shows the copy, still red with the model's texture.
            Assert.True(ScreenReader.Click("Exit Space"), program.Screen);
            Assert.True(program.RunUntilShown("Are you sure you want to exit?"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"), program.Screen);
            Assert.True(program.RunUntilShown("[button Demo Space]"), program.Screen);
            program.JoinSpace();
            Assert.True(program.RunUntil(() => (cube = Model.Cube()) != null, 60), program.Screen);
            part = cube.GetComponentInChildren<MeshRenderer>();
            EditPartProperties();
            Assert.True(program.RunUntil(() => MaterialRow(program) == "Red (Copy)"), program.Screen);
            // Leaving released the model, so joining again loaded its texture anew: the same picture, which the later checks compare with.
            Assert.True(program.RunUntil(() => part.sharedMaterial.name != red.name && part.sharedMaterial.color == Color.red
                    && part.sharedMaterial.mainTexture is Texture2D shown && shown.name == textureName && shown.GetPixels32().SequenceEqual(pixels)),
                $"{part.sharedMaterial.color} {part.sharedMaterial.mainTexture}\n{program.Screen}");
            texture = part.sharedMaterial.mainTexture;

            // Export writes the material to a file and puts it in the library.
            Assert.True(ScreenReader.Click("Export"));
            Assert.True(program.RunUntilShown("Red (Copy).holomat uploaded to Library."), program.Screen);
            var exported = program.Data.objects.Single(o => o.filename.EndsWith(".holomat")).filename;
            Assert.StartsWith("Red (Copy)", exported);
            Assert.True(File.Exists(Path.Combine(CollabPaths.ContentPath, "Exports", "Demo Space", exported)));
            Assert.True(ScreenReader.Click("Done"), program.Screen);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Export Complete")), program.Screen);
            // The exported file, dropped back on the floor with the example's commands, stands as its preview sphere with the model's texture, the same pixels.
            DropBackExport(program, texture);

            // Paint: the copy, chosen in the Paint tool's fill list, painted on the cube.
            var links = Editing.Journal(program).OfType<OpPropertyUpdateLive>().Count(op => op.Property.ToString().EndsWith("/material"));
            EditRoom.OpenTool(program, "Paint", "[button Assets]");
            Assert.True(ScreenReader.Click("Assets"), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Red (Copy)")), program.Screen);
            // With the part still selected the pointer passes through it; the user clears the selection and paints.
            Assert.True(ScreenReader.Click("Clear Selection"), program.Screen);
            Editing.Click(Editing.OnScreen(cube));
            Assert.True(program.RunUntil(() => Editing.Journal(program).OfType<OpPropertyUpdateLive>().Count(op => op.Property.ToString().EndsWith("/material")) > links, 10), program.Screen);
            Assert.True(part.sharedMaterial.name != red.name && part.sharedMaterial.mainTexture == texture);

            // Colour: the copy's Color row, typed in the colour picker; then picked with the eyedropper from the screen at the cube.
            Assert.True(ScreenReader.Click("Material Properties"), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Pick Color")), program.Screen);
            Assert.True(program.RunUntilShown("[button Done]"), program.Screen);
            ScreenReader.Type("Hex", "00ff00\n");
            Assert.True(ScreenReader.Click("Done"), program.Screen);
            Assert.True(ColorSet(Color.green), program.Screen);
            // The eyedropper takes the colour on screen at the cube (this renderer stand-in draws its camera's background only).
            Assert.True(ScreenReader.Click("Pick"), program.Screen);
            Editing.Click(Editing.OnScreen(cube));
            Assert.True(ColorSet(Singletons.WellKnownAssets().EyedropperController.GetComponent<Camera>().backgroundColor), program.Screen);

            // Texture: the copy's Texture row set to a picture added to the library in its link selector; exported from the part's Material row, the file carries that picture.
            EditPartProperties();
            Assert.True(program.RunUntil(() => MaterialRow(program) == "Red (Copy)"), program.Screen);
            // The new panel is laid out once the row's Open button keeps its place from one frame to the next.
            var open = Vector2.zero;
            Assert.True(program.RunUntil(() => open == (open = OpenOf("Red (Copy)"))), program.Screen);
            Editing.Click(open);
            Assert.True(program.RunUntil(() => MaterialRow(program, "Texture") == "red"), program.Screen);
            Assert.True(ScreenReader.Click("Select"), program.Screen);
            Assert.True(program.RunUntilShown("Select Texture"), program.Screen);
            uploads.Pick("checker.png", Checker);
            Assert.True(ScreenReader.Click("Add"), program.Screen);
            Assert.True(program.RunUntil(() => MaterialRow(program, "Texture") == "checker"), program.Screen);
            Assert.True(ScreenReader.Click("Back"), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Export")), program.Screen);
            Assert.True(program.RunUntilShown("uploaded to Library."), program.Screen);
            Assert.True(ScreenReader.Click("Done"), program.Screen);
            var checker = new Texture2D(2, 2);
            Assert.True(checker.LoadImage(Checker));
            DropBackExport(program, checker);
            Assert.True(ScreenReader.Click("Clear Selection"), program.Screen);
            Assert.True(ScreenReader.Click("No Tool"), program.Screen);

            // Reset Materials (on the whole model) takes the part's material links back to the model's own.
            EditRoom.OpenTool(program, "Explore", "[button Select Objects]");
            Assert.True(ScreenReader.Click("Select Objects"), program.Screen);
            Editing.ContextMenu(program, cube);
            Assert.True(ScreenReader.Click("Reset Materials"), program.Screen);
            Assert.True(Editing.Posted<OpRemoveOpsLive>(program, op => op.RemovalType == OpRemoveOpsLive.RemovalTypes.PropertyUpdate && op.OpsToRemove.Count > 0), program.Screen);
            // The model's own material (built again on joining).
            Assert.True(program.RunUntil(() => part.sharedMaterial.name == red.name && part.sharedMaterial.mainTexture == texture), program.Screen);
            program.Quit();
        }

        /// <summary>A 4×4 blue and white checker picture.</summary>
        private static readonly byte[] Checker = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAQAAAAECAYAAACp8Z5+AAAAFklEQVR4nGNgYPgPBnAahcMAwoRUAABKTi/R4cPlOgAAAABJRU5ErkJggg==");

        /// <summary>Drops the latest exported material file on the floor with the example's commands and waits for its preview sphere with the texture's pixels.</summary>
        private static void DropBackExport(RunningProgram program, Texture texture)
        {
            var exported = program.Data.objects.Last(o => o.filename.EndsWith(".holomat")).filename;
            var floor = new Vector2(Screen.width / 3, Screen.height / 3);
            Assert.StartsWith("point", Program.Execute($"point {floor.x} {floor.y}"));
            Assert.True(program.RunUntil(() => (Vector2)Input.mousePosition == floor), program.Screen);
            Assert.StartsWith("dropped", Program.Execute($"drop \"{Path.Combine(CollabPaths.ContentPath, "Exports", "Demo Space", exported)}\""));
            var own = Assert.IsType<Texture2D>(texture);
            Assert.True(program.RunUntil(() => Singletons.SessionObjectTracker().AllSessionObjects().Values.Where(o => o.isObjectRoot && o.obj != null)
                .SelectMany(o => o.obj.GetComponentsInChildren<MeshRenderer>())
                .Any(r => r.sharedMaterial?.name == "Red (Copy)" && r.GetComponent<MeshFilter>()?.sharedMesh is Mesh m && m.vertexCount > 8
                    && r.sharedMaterial.mainTexture is Texture2D shown && shown.width == own.width && shown.height == own.height && shown.GetPixels32().SequenceEqual(own.GetPixels32())), 60), program.Screen);
        }

        /// <summary>Where the Open button of the properties' link row that names that item shows (each property group's toggle reads Open too).</summary>
        private static Vector2 OpenOf(string item)
        {
            var open = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>().Single(s => s.name == "Open" && s.transform.parent.GetComponentsInChildren<TMPro.TMP_Text>().Any(t => t.text == item));
            return RunningProgram.Centre((RectTransform)open.transform);
        }

        /// <summary>The material the properties' Material row names, or the item another row of that label names (the line under its label).</summary>
        private static string MaterialRow(RunningProgram program, string label = "Material")
        {
            var lines = program.Screen.Split('\n').Select(l => l.Trim()).ToList();
            var row = lines.IndexOf(label);
            return row < 0 || row + 1 == lines.Count ? null : lines[row + 1];
        }

        /// <summary>The colour a property update sets, if it sets one.</summary>
        private static Color? Constant(OpPropertyUpdateLive op)
        {
            var c = op.ToPb().Assignment?.Color?.Generator?.Constant;
            return c == null ? null : new Color(c.R, c.G, c.B, c.A);
        }
    }
}
