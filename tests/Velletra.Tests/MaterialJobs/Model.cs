using System.Linq;
using UnityEngine;
using Velletra.Example;
using Velletra.Tests.ImportJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.MaterialJobs
{
    /// <summary>A 3D model for the editing jobs: a one-metre cube with a red material, dropped on the room as a user drops a file.</summary>
    public static class Model
    {
        /// <summary>Drops the cube where the mouse points (imported on this computer) and waits until the room has built it; its root object.</summary>
        public static GameObject DropCube(RunningProgram program, Vector2 at)
        {
            ImportHere(program);
            Glb.Drop("cube.glb", CubeGlb(), at);
            GameObject root = null;
            Assert.True(program.RunUntil(() => (root = Cube()) != null, 60), program.Screen);
            return root;
        }

        /// <summary>The cube's root object in the room, once the room has built it (its part with a collider); null before.</summary>
        public static GameObject Cube() => Singletons.SessionObjectTracker().AllSessionObjects().Values
            .Where(o => o.isObjectRoot && o.obj != null && o.obj.GetComponentsInChildren<MeshFilter>().Any(m => m.sharedMesh?.vertexCount == 8 && m.GetComponent<Collider>() != null))
            .Select(o => o.obj).FirstOrDefault();

        /// <summary>Preferences: the Settings menu's Cloud Importer turned off, so a dropped model is imported on this computer (the importer program).</summary>
        public static void ImportHere(RunningProgram program)
        {
            Assert.True(ScreenReader.Click("Settings"), program.Screen);
            Assert.True(program.RunUntilShown("[button Preferences]"), program.Screen);
            Assert.True(ScreenReader.Click("Preferences"), program.Screen);
            Assert.True(ScreenReader.Click("Cloud Importer"), program.Screen);
            Assert.True(program.RunUntilShown("[ ] Cloud Importer"), program.Screen);
            Assert.True(ScreenReader.Click("Close"), program.Screen);
        }

        /// <summary>A glTF binary: one cube mesh (8 corners, 12 triangles) with the material "Red", a red picture its base colour's texture.</summary>
        public static byte[] CubeGlb()
        {
            var positions = new float[] { -.5f, -.5f, -.5f, .5f, -.5f, -.5f, .5f, .5f, -.5f, -.5f, .5f, -.5f, -.5f, -.5f, .5f, .5f, -.5f, .5f, .5f, .5f, .5f, -.5f, .5f, .5f };
            var uvs = new float[] { 0, 0, 1, 0, 1, 1, 0, 1, 0, 0, 1, 0, 1, 1, 0, 1 };
            var indices = new ushort[] { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 3, 6, 2, 3, 7, 6, 0, 4, 7, 0, 7, 3, 1, 2, 6, 1, 6, 5 };
            var png = LibraryJobs.LibraryJobTests.Red;
            var json = "{\"asset\":{\"version\":\"2.0\"},\"scene\":0,\"scenes\":[{\"nodes\":[0]}],\"nodes\":[{\"name\":\"Cube\",\"mesh\":0}]," +
                "\"materials\":[{\"name\":\"Red\",\"pbrMetallicRoughness\":{\"baseColorFactor\":[1,0,0,1],\"baseColorTexture\":{\"index\":0}}}]," +
                "\"textures\":[{\"source\":0}],\"images\":[{\"name\":\"red\",\"bufferView\":3,\"mimeType\":\"image/png\"}]," +
                "\"meshes\":[{\"primitives\":[{\"attributes\":{\"POSITION\":0,\"TEXCOORD_0\":2},\"indices\":1,\"material\":0}]}],\"buffers\":[{\"byteLength\":" + (232 + png.Length) + "}]," +
                "\"bufferViews\":[{\"buffer\":0,\"byteLength\":96},{\"buffer\":0,\"byteOffset\":160,\"byteLength\":72},{\"buffer\":0,\"byteOffset\":96,\"byteLength\":64}," +
                "{\"buffer\":0,\"byteOffset\":232,\"byteLength\":" + png.Length + "}]," +
                "\"accessors\":[{\"bufferView\":0,\"componentType\":5126,\"count\":8,\"type\":\"VEC3\",\"min\":[-0.5,-0.5,-0.5],\"max\":[0.5,0.5,0.5]}," +
                "{\"bufferView\":1,\"componentType\":5123,\"count\":36,\"type\":\"SCALAR\"},{\"bufferView\":2,\"componentType\":5126,\"count\":8,\"type\":\"VEC2\"}]}";
            return Glb.Pack(json, positions, uvs, indices, png);
        }
    }
}
