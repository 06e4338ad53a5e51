using UnityEngine;
using UnityHost;
using Xunit;

namespace Velletra.Tests.UnityRendering
{
    /// <summary>3D picking: a screen point becomes a camera ray that hits a mesh collider's front faces.</summary>
    [Collection("UnityEngine")]
    public class PickingTests
    {
        public PickingTests()
        {
            Player.Reset();
        }

        [Fact]
        public void ScreenCentreRayHitsTheQuadInFrontAndMapsBackToTheCentre()
        {
            Camera camera = new GameObject("Cam").AddComponent<Camera>();
            camera.targetTexture = new RenderTexture(200, 100, 24);

            Mesh quad = new Mesh();
            quad.vertices = new[] { new Vector3(-1, -1, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0), new Vector3(1, -1, 0) };
            quad.triangles = new[] { 0, 1, 2, 0, 2, 3 };
            GameObject wall = new GameObject("Wall");
            wall.transform.position = new Vector3(0, 0, 5);
            wall.AddComponent<MeshCollider>().sharedMesh = quad;

            Ray ray = camera.ScreenPointToRay(new Vector3(100, 50, 0));
            Assert.True(Physics.Raycast(ray, out RaycastHit hit, 100f));
            Assert.Equal(5f, hit.point.z, 3);
            Assert.Equal(-1f, hit.normal.z, 3);
            Vector3 back = camera.WorldToScreenPoint(hit.point);
            Assert.Equal(100f, back.x, 2);
            Assert.Equal(50f, back.y, 2);

            // Seen from behind, the quad's back faces are not hit, as in Unity.
            wall.transform.rotation = Quaternion.Euler(0, 180, 0);
            Assert.False(Physics.Raycast(ray, out hit, 100f));

            // A point off to the side misses.
            wall.transform.rotation = Quaternion.identity;
            Assert.False(Physics.Raycast(camera.ScreenPointToRay(new Vector3(199, 99, 0)), out hit, 100f));
        }
    }
}
