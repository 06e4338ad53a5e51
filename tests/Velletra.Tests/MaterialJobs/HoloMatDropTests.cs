using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.Server;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;
using Velletra.Tests.EditJobs;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.PropertyJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.MaterialJobs
{
    /// <summary>A material file (.holomat, as Export writes one) picked in the Paint tool, inserted with the Insert menu's File... and dropped on the room: loaded for its user and for another who joins later.</summary>
    [Collection("UnityEngine")]
    public class HoloMatDropTests
    {
        [Fact]
        public void MaterialFilePickedInsertedAndDroppedLoadsForItsUserAndAnother()
        {
            var file = Path.Combine(Directory.CreateTempSubdirectory("velletra-mat").FullName, "Green.holomat");
            WriteMaterial(file);
            using var proxy = new SystemProxyHost(0, new FilePicker(new[] { file }, null));
            proxy.Start();
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, proxy.Port.ToString());
            ServerData data;
            try
            {
                using var program = Presence.Join();
                var cube = Model.DropCube(program, new Vector2(Screen.width * 0.6f, Screen.height * 0.25f));
                // Picked with Add in the Paint tool's fill list: uploaded, loaded as the space's material and painted on the cube.
                EditRoom.OpenTool(program, "Paint", "[button Add]");
                Assert.True(ScreenReader.Click("Add"), program.Screen);
                // The tool's fill reads the material once it is uploaded and loaded.
                Assert.True(program.RunUntil(() => program.Screen.Split('\n').Any(line => line.Trim() == "Green"), 20), program.Screen);
                Editing.Click(Editing.OnScreen(cube));
                Assert.True(program.RunUntil(() => Green(8).Any(), 20), program.Screen);
                var uploaded = Assert.Single(program.Data.objects, o => o.filename == "Green.holomat")._id;
                Assert.Contains(Editing.Journal(program).OfType<OpCreateObjectLive>(), op => (op.ObjectType as ContentTypeAsset)?.ContentId == uploaded);
                // Inserted with File... (its picker offers materials) and dropped on the window: each placed as its preview sphere, with the material.
                Assert.True(ScreenReader.Click("File..."), program.Screen);
                Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
                Editing.Click(new Vector2(Screen.width / 2f, Screen.height / 3f));
                HostInput.SetMousePosition(new Vector2(Screen.width / 3f, Screen.height / 3f));
                Player.Frame();
                B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { file }, new B83.Win32.POINT(0, 0));
                AssertLoaded(program);
                Assert.Equal(2, Editing.Journal(program).OfType<OpCreateObjectLive>().Count(op => op.ObjectType is ContentTypeId id && !(id is ContentTypeAsset) && id.ContentId == uploaded));
                program.Quit();
                data = program.Data;
            }
            finally
            {
                Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, null);
            }
            // Bob, another member of the space, joins later.
            using var second = RunningProgram.JoinedLater(data);
            AssertLoaded(second);
            second.Quit();
        }

        /// <summary>A green material on its preview sphere, written as ExportMaterialExecutor writes one.</summary>
        private static void WriteMaterial(string path)
        {
            var holo = new HoloRoot();
            var root = holo.CreateNewRootComponent<RootMetadataHoloStreamComponent>();
            root.ObjectName = "Green";
            root.LeftHanded = true;
            root.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry(HoloMeta.IsMaterial, "true"));
            root.Metadata.Add(new MetadataHoloStreamComponent.MetadataEntry(HoloMeta.MaterialShader, "Velletra/Lit"));
            var mesh = holo.CreateNewRootComponent<ProceduralGeometryAssetHoloStreamComponent>();
            mesh.MeshType = ProceduralGeometryAssetHoloStreamComponent.ProceduralMeshType.Sphere;
            mesh.Mesh = new ProceduralMeshSphere { Radius = 0.25f };
            var mat = holo.CreateNewComponent<GenericMaterialAssetHoloStreamComponent>(holo.Roots[0]);
            mat.Name = "Green";
            mat.ShaderName = "Velletra/Lit";
            mat.Colors["_Color"] = new Color4F(0, 1, 0, 1);
            var ob = holo.CreateNewRootComponent<ObjectHoloStreamComponent>();
            ob.Geometry = mesh.ComponentId;
            ob.Materials = new() { mat.ComponentId };
            ob.DefaultActive = true;
            ob.Name = "Green";
            HoloIO.SaveHolo(holo, path);
        }

        /// <summary>The cube painted with the material and the two spheres with it stand in the room.</summary>
        private static void AssertLoaded(RunningProgram program)
        {
            Assert.True(program.RunUntil(() => Green(8).Any() && Green(-8).Count() == 2, 60), program.Screen);
            Assert.All(Green(-8), sphere => Assert.Equal(Color.green, sphere.sharedMaterial.GetColor("_Color")));
        }

        /// <summary>The parts in the room with the green material: with that many corners, or (negative) with more.</summary>
        private static IEnumerable<MeshRenderer> Green(int corners) => Singletons.SessionObjectTracker().AllSessionObjects().Values.Where(o => o.isObjectRoot && o.obj != null)
            .SelectMany(o => o.obj.GetComponentsInChildren<MeshRenderer>())
            .Where(r => r.sharedMaterial?.name == "Green" && r.GetComponent<MeshFilter>()?.sharedMesh is Mesh m && (corners > 0 ? m.vertexCount == corners : m.vertexCount > -corners));
    }
}
