/*
 * Builds a one-object holo in memory: a triangle using a material asset whose _BASE_COLOR is red.
 * It turns that holo into GameObjects and loads it into live room properties through
 * HoloToLiveUnityObject. The material's property manager is then set up on its container. A user
 * edit of BaseColor must change the Unity material's _BASE_COLOR until the live object is
 * disposed, and must leave it alone afterwards.
 */
using UnityEngine;
using UnityHost;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ColorProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.LiveUnityManagement;
using Velletra.EngineConnector.PropRenderers;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using Xunit;

namespace Velletra.Tests.Holo
{
    /// <summary>A model's materials become room properties that drive the Unity materials.</summary>
    [Collection("UnityEngine")]
    public class LiveObjectTests
    {
        [Fact]
        public void MaterialPropertiesDriveTheModelsMaterial()
        {
            Player.Reset();
            var holo = new HoloRoot();
            var meta = holo.CreateNewRootComponent<RootMetadataHoloStreamComponent>();
            meta.LeftHanded = true;
            var gma = holo.CreateNewRootComponent<GenericMaterialAssetHoloStreamComponent>();
            gma.ShaderName = "Shader Graphs/ArnoldStandardSurface";
            gma.Colors["_BASE_COLOR"] = new Color4F(1f, 0f, 0f, 1f);
            var geo = holo.CreateNewRootComponent<GeometryAssetHoloStreamComponent>();
            geo.Positions = new float[] { 0, 0, 0, 1, 0, 0, 0, 1, 0 };
            geo.SubMeshes.Add(new[] { 0, 1, 2 });
            var ob = holo.CreateNewRootComponent<ObjectHoloStreamComponent>();
            ob.Geometry = geo.ComponentId;
            // The object refers to its geometry and material by ComponentId. The same ids, as
            // strings, later serve as keys into the accessor and the property containers.
            ob.Materials.Add(gma.ComponentId);

            var sched = new GameObject("UnityScheduler").AddComponent<UnityScheduler>();
            var task = new HoloSceneBuilder(null).BuildAsync(holo, sched);
            // Frames of real time (the build resumes on the main thread between them), up to half a minute.
            Assert.True(Player.RunUntil(() =>
            {
                if (!task.IsCompleted)
                    System.Threading.Thread.Sleep(5);
                return task.IsCompleted;
            }, 6000));
            var root = task.GetAwaiter().GetResult();
            // Looking up the material asset's id returns the Unity object built for it, which here
            // is the Material.
            var mat = (Material)root.GetComponent<HoloComponentAccessor>().IdComponents.GetFirstByKey(gma.ComponentId.ToString());
            // The description is registered under the shader name Unity actually resolved, before
            // the live object is loaded below.
            ShaderDescriptions.Instance.AddShaderDescription(mat.shader.name, new ArnoldStandardSurfaceShaderDescription());

            var container = new PropertySetManager();
            var live = new HoloToLiveUnityObject(holo, root, container, ThumbnailRenderer.Instance, null);
            Assert.Equal(2, live.LoadToLiveOb()); // the material and the mesh
            // The entry is found by matching its A to the material asset's id, and its B is set up
            // on the container created for that same id.
            var bound = root.GetComponent<HoloComponentAccessor>().propManagers.Find(p => p.A == gma.ComponentId.ToString());
            var matContainer = container.GetContainer(gma.ComponentId.ToString());
            bound.B.Setup(matContainer);

            // The property starts at the material's value and a user edit reaches the material.
            Assert.Equal(new Color4F(1f, 0f, 0f, 1f), matContainer.GetColorProperty("BaseColor").Current.Value.Value);
            matContainer.GetColorProperty("BaseColor").UpdateValue(WellKnownAssignmentIds.User, WellKnownAssignmentIds.UserPriority,
                new ColorGeneratorConst(new Color4F(0f, 1f, 0f, 1f)));
            // Color.green is (0, 1, 0, 1), matching the green edit above.
            Assert.Equal(Color.green, mat.GetColor("_BASE_COLOR"));

            // Once released, edits no longer touch the material.
            live.Dispose();
            matContainer.GetColorProperty("BaseColor").UpdateValue(WellKnownAssignmentIds.User, WellKnownAssignmentIds.UserPriority,
                new ColorGeneratorConst(new Color4F(0f, 0f, 1f, 1f)));
            // The material is still green: the blue edit made after Dispose no longer reaches it.
            Assert.Equal(Color.green, mat.GetColor("_BASE_COLOR"));
        }
    }
}
