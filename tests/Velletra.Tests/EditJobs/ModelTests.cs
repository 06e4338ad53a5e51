using System.Linq;
using UnityEngine;
using Velletra.Example;
using Velletra.Tests.ImportJobs;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>A dropped two-part model: parts hidden and shown, a moved part reset, the import fixed with the buttons.</summary>
    [Collection("UnityEngine")]
    public class ModelTests
    {
        /// <summary>
        /// With Select Parts a right click on a part opens that part's menu: Hide Part hides it, the
        /// model's Unhide All shows it again; a part dragged away goes back with Reset Parts.
        /// </summary>
        [Fact]
        public void PartsHideShowAndReset()
        {
            using var program = Join();
            var (left, right) = DropModel(program);
            OpenTool(program, "Explore", "Select Parts");
            Assert.True(ScreenReader.Click("Select Parts"));
            ContextMenu(program, OnScreen(left), "Hide Part");
            Assert.True(program.Screen.Contains("Part: Left"), program.Screen);
            Assert.True(ScreenReader.Click("Hide Part"));
            Assert.True(program.RunUntil(() => !left.activeInHierarchy), program.Screen);
            Posted(program, op => op.PropertyUpdate?.Property == Id(left).Push("vis").ToString() && !op.PropertyUpdate.Assignment.Boolean.Generator.Constant);

            Assert.True(ScreenReader.Click("Select Objects"));
            ContextMenu(program, OnScreen(right), "Unhide All");
            Assert.True(ScreenReader.Click("Unhide All"));
            Assert.True(program.RunUntil(() => left.activeInHierarchy), program.Screen);

            var (start, rightStart) = (left.transform.position, right.transform.position);
            Assert.True(ScreenReader.Click("Select Parts"));
            Assert.True(ScreenReader.Click("Interact"));
            Drag(OnScreen(left), new Vector2(-10, 0));
            Assert.True(program.RunUntil(() => Vector3.Distance(left.transform.position, start) > 0.2f), program.Screen);
            Assert.Equal(rightStart, right.transform.position);
            // Reset Parts removes the moves this computer's journal holds: the drag's move comes back from the server first.
            var move = Id(left).Push("transform");
            Posted(program, op => op.PropertyUpdate?.Property == move.ToString());
            Assert.True(program.RunUntil(() => Singletons.SessionController().LiveJournal.PropertiesBinding.FindLiveEntriesFor(move).Any(), 10), program.Screen);
            // The pointer passes through the selection (the part just moved): Clear Selection first.
            Assert.True(ScreenReader.Click("Clear Selection"));
            ContextMenu(program, OnScreen(left), "Reset Parts");
            Assert.True(ScreenReader.Click("Reset Parts"));
            Posted(program, op => op.RemoveOps != null);
            Assert.True(program.RunUntil(() => Vector3.Distance(left.transform.position, start) < 0.001f), program.Screen);
            program.Quit();
        }

        /// <summary>Fix Import's Centimeters scales the model's import to 1/100, Rotate X turns it a quarter about X.</summary>
        [Fact]
        public void FixImportScalesAndRotatesTheModel()
        {
            using var program = Join();
            var (left, _) = DropModel(program);
            var import = Singletons.SessionObjectTracker().FindGameObjectWithId(Velletra.EngineConnector.HelperFunctions.ImportTransform(Velletra.EngineConnector.HelperFunctions.ToRootId(Id(left)))).transform;
            ContextMenu(program, OnScreen(left), "Fix Import");
            Assert.True(ScreenReader.Click("Fix Import"));
            ClickShown(program, "Rotate X");
            Assert.True(program.RunUntil(() => Mathf.Abs(Mathf.Abs(Mathf.DeltaAngle(import.localEulerAngles.x, 0)) - 90) < 0.1f), import.localEulerAngles.ToString());
            // The model now lies flat: its menu opens again from the selection panel's Options.
            Assert.True(program.RunUntilShown("[button Options]", 5), program.Screen);
            Assert.True(ScreenReader.Click("Options"));
            MenuShown(program, "Fix Import");
            Assert.True(ScreenReader.Click("Fix Import"));
            ClickShown(program, "Centimeters");
            Assert.True(program.RunUntil(() => Mathf.Abs(import.localScale.x - 0.01f) < 1e-5f), import.localScale.ToString());
            Assert.Equal(90, Mathf.Abs(Mathf.DeltaAngle(0, import.localEulerAngles.x)), 1);
            program.Quit();
        }

        /// <summary>Where the middle of the part's triangle is on screen.</summary>
        private static Vector2 OnScreen(GameObject part)
        {
            var v = part.GetComponent<MeshFilter>().sharedMesh.vertices;
            return Camera.main.WorldToScreenPoint(part.transform.TransformPoint((v[0] + v[1] + v[2]) / 3));
        }

        /// <summary>Drops a model of two triangles, Left and Right, onto the floor in front (imported on this computer) and waits for its parts.</summary>
        private static (GameObject Left, GameObject Right) DropModel(Start.RunningProgram program)
        {
            MaterialJobs.Model.ImportHere(program);
            Glb.Drop("pair.glb", PairGlb(), new Vector2(Screen.width / 2f, Screen.height / 3f));
            GameObject Part(string name) => Object.FindObjectsOfType<MeshFilter>().FirstOrDefault(m => m.sharedMesh?.vertexCount == 3 && m.name == name && Id(m.gameObject) != null)?.gameObject;
            Assert.True(program.RunUntil(() => Part("Left") != null && Part("Right") != null, 60), program.Screen);
            // Their colliders follow the meshes.
            Assert.True(program.RunUntil(() => Hits(OnScreen(Part("Left")), Part("Left")) && Hits(OnScreen(Part("Right")), Part("Right")), 10), program.Screen);
            return (Part("Left"), Part("Right"));
        }

        /// <summary>A glTF binary with one triangle (both faces) used by two nodes a little apart.</summary>
        private static byte[] PairGlb()
        {
            var json = "{\"asset\":{\"version\":\"2.0\"},\"scene\":0,\"scenes\":[{\"nodes\":[0,1]}]," +
                "\"nodes\":[{\"name\":\"Left\",\"mesh\":0,\"translation\":[-1.2,0,0]},{\"name\":\"Right\",\"mesh\":0,\"translation\":[0.2,0,0]}]," +
                "\"meshes\":[{\"primitives\":[{\"attributes\":{\"POSITION\":0},\"indices\":1}]}],\"buffers\":[{\"byteLength\":48}]," +
                "\"bufferViews\":[{\"buffer\":0,\"byteLength\":36},{\"buffer\":0,\"byteOffset\":36,\"byteLength\":12}]," +
                "\"accessors\":[{\"bufferView\":0,\"componentType\":5126,\"count\":3,\"type\":\"VEC3\",\"min\":[0,0,0],\"max\":[1,1,0]}," +
                "{\"bufferView\":1,\"componentType\":5123,\"count\":6,\"type\":\"SCALAR\"}]}";
            return Glb.Pack(json, new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 }, new ushort[] { 0, 1, 2, 0, 2, 1 });
        }
    }
}
