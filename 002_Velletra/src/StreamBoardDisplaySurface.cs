/*
 * Turns the base surface into the stream display: stream property components go on the board root,
 * and the display component and UI controller go on the surface. The surface then gets its own
 * unlit material, starting on the blank stream image, and loses its collider.
 */
using UnityEngine;
using Velletra.UI.Content.Boards;
using Velletra.PropertyImplementations;
using Velletra.Comm.Prop;
using Material = UnityEngine.Material;
using Velletra.EngineConnector;

public class StreamBoardDisplaySurface : GenericBoardSurface
{
	public override GameObject GetSurface (float width, float height, Mesh surfaceMesh, GameObject boardRoot)
	{
		SurfaceName = "StreamBoardDisplay";
		GameObject surface = base.GetSurface (width, height, surfaceMesh, boardRoot);
		
		boardRoot.AddComponent<StreamBoardProperties> ();
		boardRoot.AddComponent<StreamSurfaceProperties> ();
		surface.AddComponent<StreamDisplayComponent> ();
		surface.AddComponent<StreamBoardUiController> ();

		MeshRenderer renderer = surface.GetComponent<MeshRenderer> ();
		renderer.sharedMaterial = new Material (InternalShaderAccess.UnlitShader);

		// Offset (0,1) with scale (1,-1) flips the image vertically: texture v becomes 1 − v, so v
		// 0 samples the top row and v 1 the bottom.
		renderer.sharedMaterial.mainTextureOffset = new Vector2 (0, 1);
		renderer.sharedMaterial.mainTextureScale = new Vector2 (1, -1);
		renderer.sharedMaterial.mainTexture = Singletons.WellKnownAssets().BlankStreamImage;
		renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		
		surface.GetComponent<MeshRenderer>().sharedMaterial.DestroyOnExitSession();
		// Object.Destroy is deferred to the end of the frame, so the collider still exists when
		// the surface is returned.
		Object.Destroy (surface.GetComponent<MeshCollider> ());
		return surface;
	}
}
