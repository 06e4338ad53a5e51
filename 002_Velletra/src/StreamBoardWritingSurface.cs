/*
 * Builds the drawing layer of a stream board the same way as the PDF board's. The base surface
 * gets the writing scripts and its own unlit material with _CUTOUT over the transparent texture,
 * and the material is released at session exit. Its MeshCollider is turned on one frame after
 * creation.
 */
using UnityEngine;

using Velletra.UI.Content.Boards;
using Velletra.Comm.Prop;

using Material = UnityEngine.Material;
using Velletra.EngineConnector;

public class StreamBoardWritingSurface : GenericBoardSurface
{
	public override GameObject GetSurface (float width, float height, Mesh surfaceMesh, GameObject boardRoot)
	{
		SurfaceName = "DrawingSurface";
		GameObject surface = base.GetSurface (width, height, surfaceMesh, boardRoot);
		AddWritingSurfaceScripts (surface, boardRoot);

		var renderer = surface.GetComponent<MeshRenderer> ();
		renderer.sharedMaterial = new Material (InternalShaderAccess.UnlitShader);
		renderer.sharedMaterial.EnableKeyword ("_CUTOUT");
		renderer.sharedMaterial.SetTexture ("_MainTex", Singletons.WellKnownAssets().transparentTexture);
		renderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		
		surface.GetComponent<MeshRenderer>().sharedMaterial.DestroyOnExitSession();
		
		//Quickfix: enable the collider one frame later to avoid crashes when opening a new board
		surface.GetComponent<MeshCollider>().enabled = false;
		// Until the scheduled callback runs, the disabled collider receives no physics or raycast
		// hits.
		Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
		{
			surface.GetComponent<MeshCollider>().enabled = true;
		});
		return surface;
	}
}
