/*
 * Sets up the PDF display surface: the base builds the mesh object, which then gets a
 * PDFController, while PdfPageProperties go on the board root instead.
 */
using UnityEngine;
using Velletra.UI.Content.Boards;
using Velletra.Comm.Prop;
using Material = UnityEngine.Material;
using Velletra.EngineConnector;

public class PDFBoardDisplaySurface : GenericBoardSurface
{
	public override GameObject GetSurface (float width, float height, Mesh surfaceMesh, GameObject boardRoot)
	{
		SurfaceName = "PDFDisplay";
		GameObject surface = base.GetSurface (width, height, surfaceMesh, boardRoot);

		surface.AddComponent<PDFController> ();
		boardRoot.AddComponent<Velletra.PropertyImplementations.PdfPageProperties> ();

		
		// Each surface gets a new unlit material, with probes off, and it is registered for
		// release at session exit.
		surface.GetComponent<MeshRenderer> ().sharedMaterial = new Material (InternalShaderAccess.UnlitShader);
		surface.GetComponent<MeshRenderer>().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
		
		surface.GetComponent<MeshRenderer> ().sharedMaterial.DestroyOnExitSession();
		
		return surface;
	}
}
