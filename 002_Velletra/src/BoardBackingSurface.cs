/*
 * Builds the backing quad of a board: the base class makes the surface object, which then gets its
 * own unlit material showing the blank stream image, with reflection probes off.
 */
using UnityEngine;
using Velletra.Comm.Prop;
using Velletra.UI.Content.Boards;
using Material = UnityEngine.Material;
using Velletra.EngineConnector;

public class BoardBackingSurface : GenericBoardSurface {
	public override GameObject GetSurface (float width, float height, Mesh surfaceMesh, GameObject boardRoot)
	{
		SurfaceName = "BoardBacking";
		GameObject surface = base.GetSurface (width, height, surfaceMesh, boardRoot);

		MeshRenderer renderer = surface.GetComponent<MeshRenderer> ();
		renderer.sharedMaterial = new Material (InternalShaderAccess.UnlitShader);
		renderer.sharedMaterial.mainTexture = Singletons.WellKnownAssets().BlankStreamImage;
		renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		// 2000 is Unity's Geometry queue, so the backing sorts with opaque objects.
		renderer.sharedMaterial.renderQueue = 2000;
		// The material made on each call is registered for destruction when the session exits.
		surface.GetComponent<MeshRenderer>().sharedMaterial.DestroyOnExitSession();
		return surface;
	}
}
