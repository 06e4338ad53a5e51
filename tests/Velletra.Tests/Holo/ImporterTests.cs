/*
 * Runs a glTF triangle through the importer DLL built next to the tests, reads the resulting .holo
 * back and builds it into Unity GameObjects. It then checks that the holo's component ids map to
 * the created GameObject and mesh. A second case feeds a file of an unsupported type and expects
 * an InvalidOperationException and no output file. Import and build are async and resume on
 * Unity's main thread, so Drive pumps player frames until each task ends. Each test works in its
 * own temp folder, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityHost;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.Holo.ImportProxy;
using Xunit;

namespace Velletra.Tests.Holo
{
    /// <summary>
    /// A model goes through the importer program (the stand-in, next to the tests) into a .holo and
    /// from there into GameObjects.
    /// </summary>
    [Collection("UnityEngine")]
    public class ImporterTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "holo-import-" + Guid.NewGuid().ToString("N"));
        static readonly string ImporterPath = Path.Combine(AppContext.BaseDirectory, "Importer.dll");

        public ImporterTests()
        {
            Directory.CreateDirectory(dir);
            // This check sits in the constructor, so every test fails early with this message if
            // the importer DLL is absent from the test output folder.
            Assert.True(File.Exists(ImporterPath), "The importer stand-in must be built next to the tests (ProjectReference to stubs/Importer).");
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        /// <summary>Runs frames (awaits resume on the main thread) until the task ends.</summary>
        static T Drive<T>(Task<T> task)
        {
            Player.RunUntil(() =>
            {
                // Sleeping a little between frames gives the work on other threads time to
                // progress instead of spinning through frames.
                if (!task.IsCompleted)
                    Thread.Sleep(5);
                return task.IsCompleted;
            }, 6000);
            // GetResult rethrows the task's own exception rather than an AggregateException, so
            // callers can assert on the exception type directly.
            return task.GetAwaiter().GetResult();
        }

        /// <summary>A red triangle at x = 2, its buffer embedded as a data URI.</summary>
        string WriteTriangleGltf()
        {
            // The buffer is 44 bytes. The first 36 hold nine position floats (three vertices of
            // four-byte x, y, z) and the next 6 hold three 16-bit indices at offset 36. The last 2
            // bytes stay zero.
            var bin = new byte[44];
            float[] pos = { 0, 0, 0, 1, 0, 0, 0, 1, 0 };
            Buffer.BlockCopy(pos, 0, bin, 0, 36);
            Buffer.BlockCopy(new ushort[] { 0, 1, 2 }, 0, bin, 36, 6);
            // The node's translation places the triangle at x = 2. The two bufferViews match the
            // 36- and 6-byte ranges copied above, and the position accessor's min and max bound
            // the three vertices.
            var json = "{\"asset\":{\"version\":\"2.0\"},\"scene\":0,\"scenes\":[{\"nodes\":[0]}]," +
                "\"nodes\":[{\"name\":\"Tri\",\"mesh\":0,\"translation\":[2,0,0]}]," +
                "\"meshes\":[{\"name\":\"TriMesh\",\"primitives\":[{\"attributes\":{\"POSITION\":0},\"indices\":1,\"material\":0}]}]," +
                "\"materials\":[{\"name\":\"Red\",\"pbrMetallicRoughness\":{\"baseColorFactor\":[1,0,0,1],\"metallicFactor\":0.25,\"roughnessFactor\":0.5}}]," +
                "\"buffers\":[{\"byteLength\":44,\"uri\":\"data:application/octet-stream;base64," + Convert.ToBase64String(bin) + "\"}]," +
                "\"bufferViews\":[{\"buffer\":0,\"byteOffset\":0,\"byteLength\":36},{\"buffer\":0,\"byteOffset\":36,\"byteLength\":6}]," +
                "\"accessors\":[{\"bufferView\":0,\"componentType\":5126,\"count\":3,\"type\":\"VEC3\",\"min\":[0,0,0],\"max\":[1,1,0]}," +
                "{\"bufferView\":1,\"componentType\":5123,\"count\":3,\"type\":\"SCALAR\"}]}";
            var path = Path.Combine(dir, "tri.gltf");
            File.WriteAllText(path, json);
            return path;
        }

        [Fact]
        public void ImportedModelBuildsIntoGameObjects()
        {
            Player.Reset();
            var proxy = new ImporterProxy(ImporterPath);
            proxy.SetLogPath(Path.Combine(dir, "import.log"));
            var holoPath = Drive(proxy.DoExecuteImport(new[] { WriteTriangleGltf() }, Path.Combine(dir, "tri.holo"),
                new ImportSettings { ToLeftHanded = true, PreventAppResize = true }));

            // The object name is taken from the input file name, so tri.gltf gives tri.
            Assert.Equal("tri", HoloIO.LoadHoloMetadata(holoPath).ObjectName);
            HoloRoot holo;
            using (var fs = File.OpenRead(holoPath))
                holo = HoloIO.LoadHolo(fs, fs.Length);

            var sched = new GameObject("UnityScheduler").AddComponent<UnityScheduler>();
            var root = Drive(new HoloSceneBuilder(new GameObject("ImportHolder")).BuildAsync(holo, sched));

            var tri = root.transform.Find("Tri");
            var mesh = tri.GetComponent<MeshFilter>().sharedMesh;

            var accessor = root.GetComponent<HoloComponentAccessor>();
            var ob = holo.AllOf<ObjectHoloStreamComponent>().Single();
            // The accessor maps each component id, as a string, to the Unity object built for it:
            // the object component to the Tri GameObject, and its geometry id to that GameObject's
            // mesh.
            Assert.Same(tri.gameObject, accessor.IdComponents.GetFirstByKey(ob.ComponentId.ToString()));
            Assert.Equal(ob.Geometry.ToString(), accessor.IdComponents.GetFirstByObject(mesh));
            Assert.Contains(root.GetComponent<MetaDataComponent>().MetaData, m => m.Key == "ScaleDisabled" && m.Value == "true");
        }

        [Fact]
        public void UnsupportedFileFailsTheImport()
        {
            Player.Reset();
            var path = Path.Combine(dir, "model.xyz");
            File.WriteAllText(path, "not a model");

            var e = Assert.Throws<InvalidOperationException>(() =>
                Drive(new ImporterProxy(ImporterPath).DoExecuteImport(new[] { path }, Path.Combine(dir, "model.holo"), new ImportSettings())));

            Assert.Contains("not supported", e.Message);
            Assert.False(File.Exists(Path.Combine(dir, "model.holo")));
        }
    }
}
