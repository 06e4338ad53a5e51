/*
 * Builds the drawing layer of a PDF board: the base surface gets the writing scripts and its own
 * unlit material with the _CUTOUT keyword over the transparent texture. The material is released
 * at session exit, and the MeshCollider starts disabled and is turned on one frame later.
 */
using UnityEngine;
using Velletra.UI.Content.Boards;
using Velletra.Comm.Prop;
using Material = UnityEngine.Material;
using Velletra.EngineConnector;

public class PDFBoardWritingSurface : GenericBoardSurface
{
	public override GameObject GetSurface (float width, float height, Mesh surfaceMesh, GameObject boardRoot)
	{
		SurfaceName = "DrawingSurface";
		GameObject surface = base.GetSurface (width, height, surfaceMesh, boardRoot);
		AddWritingSurfaceScripts (surface, boardRoot);

		MeshRenderer renderer = surface.GetComponent<MeshRenderer> ();
		renderer.sharedMaterial = new Material (InternalShaderAccess.UnlitShader);
		// The cutout keyword is enabled before the transparent texture is assigned to _MainTex on
		// the same material.
		renderer.sharedMaterial.EnableKeyword ("_CUTOUT");
		renderer.sharedMaterial.SetTexture ("_MainTex", Singletons.WellKnownAssets().transparentTexture);
		renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		
		renderer.sharedMaterial.DestroyOnExitSession();
		
		//Quickfix: enable the collider one frame later to avoid crashes when opening a new board
		surface.GetComponent<MeshCollider>().enabled = false;
		// The callback captures surface and runs on the main thread after one frame; until then
		// the disabled collider takes no physics or raycast hits.
		Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
		{
			surface.GetComponent<MeshCollider>().enabled = true;
		});
		return surface;
	}
}
