using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Velletra.Server;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.PropertyJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.MaterialJobs
{
    /// <summary>A material file (.holomat, as Export writes one) dropped on the room: its preview sphere with the material, for its user and for another who joins later.</summary>
    [Collection("UnityEngine")]
    public class HoloMatDropTests
    {
        [Fact]
        public void DroppedMaterialLoadsForItsUserAndAnother()
        {
            ServerData data;
            using (var program = Presence.Join())
            {
                var file = Path.Combine(Directory.CreateTempSubdirectory("velletra-mat").FullName, "Green.holomat");
                WriteMaterial(file);
                HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
                Player.Frame();
                B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { file }, new B83.Win32.POINT(0, 0));
                AssertSphereBuilt(program);
                var uploaded = Assert.Single(program.Data.objects, o => o.filename == "Green.holomat");
                Assert.Contains(Editing.Journal(program).OfType<OpCreateObjectLive>(), op => (op.ObjectType as ContentTypeId)?.ContentId == uploaded._id);
                program.Quit();
                data = program.Data;
            }
            // Bob, another member of the space, joins later.
            using var second = new RunningProgram();
            second.Data.objects.AddRange(data.objects);
            foreach (var f in data.files)
                second.Data.files[f.Key] = f.Value;
            second.Data.Room("r-demo").journal.AddRange(data.Room("r-demo").journal);
            second.Data.users.Add(new ServerUser { _id = "u-bob", email = "bob@example.com", password = "bob-pass", firstName = "Bob", screenName = "Bob", type = "member", customerId = "cust-local" });
            second.Data.Room("r-demo").members["u-bob"] = new NotifyRoomMemberData { userId = "u-bob", roles = new[] { "editor" } };
            second.LogIn("bob@example.com", "bob-pass");
            second.JoinSpace();
            AssertSphereBuilt(second);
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

        /// <summary>The sphere stands in the room with the green material.</summary>
        private static void AssertSphereBuilt(RunningProgram program)
        {
            MeshRenderer sphere = null;
            Assert.True(program.RunUntil(() => (sphere = Singletons.SessionObjectTracker().AllSessionObjects().Values.Where(o => o.isObjectRoot && o.obj != null)
                .SelectMany(o => o.obj.GetComponentsInChildren<MeshRenderer>()).FirstOrDefault(r => r.sharedMaterial?.name == "Green")) != null, 60), program.Screen);
            Assert.True(sphere.GetComponent<MeshFilter>().sharedMesh.vertexCount > 0);
            Assert.Equal(Color.green, sphere.sharedMaterial.GetColor("_Color"));
        }
    }
}
