/*
 * Drives the whole program through the profile menu's avatar editor: choosing a library body and
 * hands, setting colours, turning the preview, and loading a Ready Player Me avatar by address. It
 * then checks the avatar data saved to the user's profile in the program's test data. Library
 * entries either carry a real .holo, made by running a cube model through the importer, or carry
 * no asset at all. The avatar address is served over HTTP by a local listener whose model requests
 * can be made to fail a set number of times.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SharpGLTF.Schema2;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Holo.ImportProxy;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>The avatar: body and hands from the library, colours, the turning preview, a Ready Player Me avatar.</summary>
    [Collection("UnityEngine")]
    public class AvatarTests
    {
        [Fact]
        public void PicksBodyHandsAndColoursAndSavesThemToTheProfile()
        {
            using var program = new RunningProgram();
            // Converted entries carry an imported cube model, so their meshes can be found in the
            // preview later.
            program.Data.objects.Add(Converted(program, "holo-robot", "Robot", ObjectUsageEnumRest.FullAvatar));
            program.Data.objects.Add(Converted(program, "holo-gloves", "Gloves", ObjectUsageEnumRest.AvatarHand));
            program.Data.objects.Add(Converted(program, "holo-library-avatar", "Library Avatar", ObjectUsageEnumRest.AssetLibraryAvatar));
            program.LogIn();
            // Click returns whether the control was found, so the assertion catches a missing
            // Close button after login.
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Pick Body]"), program.Screen);
            // A user who never chose a body wears the library's avatar.
            Assert.True(program.RunUntil(() => Singletons.AvatarRealTimeDisplayHelper().GetComponentsInChildren<MeshFilter>().Any(m => m.name == "Cube" && m.sharedMesh?.vertexCount == 8)), program.Screen);
            ScreenReader.Click("Pick Body");
            Pick(program, "Robot", "Select Avatar");
            ScreenReader.Click("Pick Hands");
            Pick(program, "Gloves", "Select Hands");
            // The preview shows the gloves under its hands root, and the robot stays under its body root.
            var preview = Singletons.AvatarRealTimeDisplayHelper().transform.Find("AvatarTransform/AvatarRoot");
            // Instantiated copies carry Unity's (Clone) suffix, so each path names an entry's
            // clone under its own root.
            Assert.True(program.RunUntil(() => preview.Find("Hands Root/holo-gloves(Clone)/Cube") != null && preview.Find("Body Root/holo-robot(Clone)/Cube") != null), program.Screen);
            ScreenReader.Click("Primary Color");
            // The keys are typed in order: a backspace, the hex digits, then Enter.
            ScreenReader.Type("Hex", "\bFF0000\n");
            ScreenReader.Click("Secondary Color");
            Assert.True(program.RunUntilShown("Editing the secondary colour"), program.Screen);
            ScreenReader.Type("Hex", "\b00FF00\n");
            var camera = Singletons.AvatarRealTimeDisplayHelper().avatarCamera.transform;
            var before = camera.position;
            // Dragging across the preview from 30% to 70% of its width turns it, which moves the
            // preview camera.
            Drag(program, "Preview", 0.3f, 0.7f);
            Assert.True(program.RunUntil(() => Vector3.Distance(camera.position, before) > 0.01f), $"{before} {camera.position}");
            ScreenReader.Click("Save");
            // Saving is asynchronous, so this polls the stored avatar data until the hands id
            // shows up. The raw data is the failure message.
            Assert.True(program.RunUntil(() => Saved(program)?.AvatarHandsContentId == "holo-gloves"), program.Data.User("u-alice").avatarData);
            var saved = Saved(program);
            Assert.Equal("holo-robot", saved.AvatarBody.ContentId);
            // FF0000 and 00FF00 give (1, 0) and (0, 1) in the red and green channels.
            Assert.Equal((1f, 0f), (saved.PrimaryColor.R, saved.PrimaryColor.G));
            Assert.Equal((0f, 1f), (saved.SecondaryColor.R, saved.SecondaryColor.G));
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Pick Body]")), program.Screen);
            program.Quit();
        }

        [Fact]
        public void LoadsAReadyPlayerMeAvatarServedOnThisMachine()
        {
            using var served = new AvatarService();
            using var program = new RunningProgram();
            program.Data.customer.readyPlayerMeEnabled = true;
            // This entry has no model asset. The test only needs its id to be saved as the body.
            program.Data.objects.Add(Library("holo-robot", "Robot", ObjectUsageEnumRest.FullAvatar));
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Click("Profile");
            // A body picked and saved; the menu closed and opened again, then the Ready Player Me tab.
            Assert.True(program.RunUntilShown("[button Pick Body]"), program.Screen);
            ScreenReader.Click("Pick Body");
            Pick(program, "Robot", "Select Avatar");
            ScreenReader.Click("Save");
            // Waits until the connected user's own avatar data, and not just the stored profile,
            // shows the body, before the menu is reopened.
            Assert.True(program.RunUntil(() => Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Value?.AvatarData.Value?.AvatarBody?.ContentId == "holo-robot"), program.Data.User("u-alice").avatarData);
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Pick Body]")), program.Screen);
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Pick Body]"), program.Screen);
            ScreenReader.Click("Ready Player Me");
            // An address that is no .glb model is not offered.
            ScreenReader.Type("Avatar address (.glb)", served.Root + "avatars/none.png");
            Assert.True(program.RunUntil(() => program.Screen.Contains("none.png")), program.Screen);
            Assert.DoesNotContain("[button Use Avatar]", program.Screen);
            ScreenReader.Type("Avatar address (.glb)", new string('\b', 40) + served.Root + "avatars/6512.glb");
            Assert.True(program.RunUntilShown("[button Use Avatar]"), program.Screen);
            ScreenReader.Click("Use Avatar");
            // Wolf3D_Body is the mesh in the served model, so its renderer shows that the model
            // was downloaded and displayed.
            Assert.True(program.RunUntil(() => Singletons.AvatarRealTimeDisplayHelper().GetComponentsInChildren<MeshRenderer>().Any(r => r.name == "Wolf3D_Body")), program.Screen);
            ScreenReader.Click("Save");
            Assert.True(program.RunUntil(() => Saved(program)?.AvatarBody?.ReadyPlayerMeId == served.Root + "avatars/6512.glb"), program.Data.User("u-alice").avatarData);
            Assert.Equal((int)AvatarSelectionDataLive.AvatarSelectionSourceEnum.ReadyPlayerMe, (int)Saved(program).AvatarBody.Source);
            // The body picked from the library earlier is kept alongside the address.
            Assert.Equal("holo-robot", Saved(program).AvatarBody.ContentId);
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Use Avatar]")), program.Screen);
            program.Quit();
        }

        [Fact]
        public void AReadyPlayerMeAvatarWhoseDownloadFailedLoadsWhenShownAgain()
        {
            // The first model request gets a 404, while the metadata still loads.
            using var served = new AvatarService { ModelFailures = 1 };
            using var program = new RunningProgram();
            program.Data.customer.readyPlayerMeEnabled = true;
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Pick Body]"), program.Screen);
            ScreenReader.Click("Ready Player Me");
            // The first download of the model fails after its metadata was fetched.
            ScreenReader.Type("Avatar address (.glb)", served.Root + "avatars/6512.glb");
            Assert.True(program.RunUntilShown("[button Use Avatar]"), program.Screen);
            ScreenReader.Click("Use Avatar");
            // Waits until the failing request has happened and the avatar is no longer uploading.
            Assert.True(program.RunUntil(() => served.ModelFailures == 0 && !Singletons.AvatarRealTimeDisplayHelper().AvatarUploading.Value), program.Screen);
            ScreenReader.Click("Save");
            // The address is saved even though the first download failed.
            Assert.True(program.RunUntil(() => Saved(program)?.AvatarBody?.ReadyPlayerMeId == served.Root + "avatars/6512.glb"), program.Data.User("u-alice").avatarData);
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[input Address]")), program.Screen);
            // Opened again, the menu shows the saved avatar: its model is downloaded again.
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[input Address]"), program.Screen);
            // Reopening the menu downloads the model again. The failure count is spent, so this
            // time the body mesh appears.
            Assert.True(program.RunUntil(() => Singletons.AvatarRealTimeDisplayHelper().GetComponentsInChildren<MeshRenderer>().Any(r => r.name == "Wolf3D_Body")), program.Screen);
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[input Address]")), program.Screen);
            program.Quit();
        }

        /// <summary>
        /// The entry is owned by u-alice and has a .holo file name but no assets, so it has no
        /// model to load.
        /// </summary>
        private static NotifyObjectData Library(string id, string name, ObjectUsageEnumRest usage) => new NotifyObjectData
        {
            _id = id, name = name, filename = id + ".holo", creatorId = "u-alice", objectCategory = (int)ObjectCategoryEnum.Holo, usage = usage,
            members = { new NotifyObjectMemberData { entityId = "u-alice", entityType = "User", access = "Owner" } },
        };

        /// <summary>A library entry with its model: a cube the importer converted from a file named after the entry, with its file.</summary>
        private static NotifyObjectData Converted(RunningProgram program, string id, string name, ObjectUsageEnumRest usage)
        {
            // Each entry gets its own temp folder. The .glb is named after the entry id, which the
            // importer takes as the object name.
            var dir = Directory.CreateTempSubdirectory("velletra-avatar").FullName;
            var glb = Path.Combine(dir, id + ".glb");
            File.WriteAllBytes(glb, MaterialJobs.Model.CubeGlb());
            // Task.Run starts the import on a thread-pool thread, so its awaits do not resume on
            // this thread while .Result blocks it.
            var holo = Task.Run(() => new ImporterProxy(Path.Combine(AppContext.BaseDirectory, "Importer.dll")).DoExecuteImport(new[] { glb }, Path.Combine(dir, "body.holo"), new ImportSettings())).Result;
            var avatar = Library(id, name, usage);
            var canonical = ObjectAssetIdentifier.SimpleCanonical;
            // The .holo is stored in the test data under the canonical asset key, and the entry
            // points at the returned url.
            avatar.assets[canonical.ToKey()] = new ObjectAssetDataInfo { assetCategory = canonical.assetCategory, key = canonical.ToKey(), filename = "body.holo", url = program.Data.StoreFile("body.holo", "application/octet-stream", File.ReadAllBytes(holo)) };
            return avatar;
        }

        /// <summary>
        /// Reads u-alice's stored avatar data text back into a UserAvatarData.
        /// </summary>
        private static UserAvatarData Saved(RunningProgram program) => RestUserProfile.AvatarFromText(program.Data.User("u-alice").avatarData);

        /// <summary>Chooses the library entry and confirms it.</summary>
        private static void Pick(RunningProgram program, string entry, string confirm)
        {
            Assert.True(program.RunUntilShown($"[button {entry}]"), program.Screen);
            ScreenReader.Click(entry);
            Assert.True(program.RunUntilShown($"[button {confirm}]"), program.Screen);
            ScreenReader.Click(confirm);
            // Waiting for the entry's button to disappear shows that the picker closed after
            // confirming.
            Assert.True(program.RunUntil(() => !program.Screen.Contains($"[button {entry}]")), program.Screen);
        }

        /// <summary>Drags the mouse across the named object from one horizontal fraction of it to another.</summary>
        private static void Drag(RunningProgram program, string name, float from, float to)
        {
            var rect = (RectTransform)GameObject.Find(name).transform;
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            // GetWorldCorners returns bottom-left first and top-right third, so At(f) interpolates
            // x across the width at the vertical middle.
            Vector2 At(float f) => new Vector2(Mathf.Lerp(corners[0].x, corners[2].x, f), (corners[0].y + corners[2].y) / 2);
            HostInput.SetMousePosition(At(from));
            // One frame after each input change lets the UI see the move, the press and the
            // release as separate events.
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            Player.Frame();
            // The mouse moves a tenth of the width at a time. From 0.3 to 0.7 that gives 0.3, 0.4,
            // 0.5 and 0.6, plus 0.7 if float rounding keeps the sum within the bound.
            for (var f = from; f <= to; f += 0.1f)
            {
                HostInput.SetMousePosition(At(f));
                Player.Frame();
            }
            HostInput.SetMouseButton(0, false);
            Player.Frame();
        }

        /// <summary>A Ready Player Me avatar on this machine: its metadata and .glb model (a body mesh under Armature/Hips) over HTTP on 127.0.0.1.</summary>
        private sealed class AvatarService : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly string Root;
            /// <summary>How many of the next model requests fail.</summary>
            public int ModelFailures;

            public AvatarService()
            {
                // Binding to port 0 lets the operating system pick a free port. The probe is
                // stopped so HttpListener can take that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Root = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
                probe.Stop();
                listener.Prefixes.Add(Root);
                listener.Start();
                var glb = Model();
                Task.Run(async () =>
                {
                    // Serves one request at a time until Dispose closes the listener.
                    while (listener.IsListening)
                    {
                        var ctx = await listener.GetContextAsync();
                        var path = ctx.Request.Url.AbsolutePath;
                        // Only the metadata and model paths have bodies. Any other path, such as
                        // none.png, gets a 404.
                        var body = path == "/avatars/6512.json" ? System.Text.Encoding.UTF8.GetBytes("{\"bodyType\":\"halfbody\",\"outfitGender\":\"feminine\"}") : path == "/avatars/6512.glb" ? glb : null;
                        // Each failed model request uses up one of ModelFailures.
                        if (path == "/avatars/6512.glb" && ModelFailures > 0)
                        {
                            body = null;
                            ModelFailures--;
                        }
                        ctx.Response.StatusCode = body == null ? 404 : 200;
                        ctx.Response.Headers["Last-Modified"] = "Tue, 02 Jan 2024 10:00:00 GMT";
                        if (body != null)
                            await ctx.Response.OutputStream.WriteAsync(body);
                        ctx.Response.Close();
                    }
                });
            }

            /// <summary>One triangle named as a Ready Player Me body, beside an Armature holding the Hips.</summary>
            private static byte[] Model()
            {
                var model = ModelRoot.CreateModel();
                // Nine floats take 36 bytes: three vertices, the second of them 1.7 up in y.
                var points = new byte[36];
                System.Buffer.BlockCopy(new[] { 0f, 0f, 0f, 0f, 1.7f, 0f, 0.4f, 0f, 0f }, 0, points, 0, 36);
                var positions = model.CreateAccessor();
                positions.SetVertexData(model.UseBufferView(points, 0, 36, 0, BufferMode.ARRAY_BUFFER), 0, 3, DimensionType.VEC3);
                var indices = model.CreateAccessor();
                // The index view uses the first 6 bytes, which hold three 16-bit indices.
                indices.SetIndexData(model.UseBufferView(new byte[] { 0, 0, 1, 0, 2, 0, 0, 0 }, 0, 6, 0, BufferMode.ELEMENT_ARRAY_BUFFER), 0, 3, IndexEncodingType.UNSIGNED_SHORT);
                var mesh = model.CreateMesh("Wolf3D_Body");
                var triangle = mesh.CreatePrimitive();
                triangle.SetVertexAccessor("POSITION", positions);
                triangle.SetIndexAccessor(indices);
                triangle.Material = model.CreateMaterial("Skin");
                var scene = model.UseScene("Avatar");
                // Hips sits one unit up under Armature, next to the body node.
                scene.CreateNode("Armature").CreateNode("Hips").LocalMatrix = System.Numerics.Matrix4x4.CreateTranslation(0, 1, 0);
                scene.CreateNode("Wolf3D_Body").Mesh = mesh;
                using var glb = new MemoryStream();
                model.WriteGLB(glb);
                return glb.ToArray();
            }

            public void Dispose() => listener.Close();
        }
    }
}
