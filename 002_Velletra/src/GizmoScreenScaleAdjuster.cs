/*
 * Each frame, scales the object by 0.15 times the value LinearDistFromCamera returns for the
 * active camera. For example, a value of 2 gives a scale of 0.3 on each axis.
 */
using UnityEngine;

public class GizmoScreenScaleAdjuster : MonoBehaviour
{
	private Vector3 GizmoScreenScale = new Vector3(0.15f, 0.15f, 0.15f);

	private void Update()
	{
		if (gameObject.activeInHierarchy)
		{
			// In AR mode the device eye camera is used; otherwise the spectator's main camera is
			// used.
			Camera cam = (Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value ? Singletons.DeviceInitManager().Device.EyePosition.GetComponent<Camera>() : Singletons.DeviceInitManager().Device.Spectator.GetComponent<SpectatorStateContainer>().mainCamera);
			transform.localScale = GizmoScreenScale * Velletra.EngineConnector.HelperFunctions.LinearDistFromCamera(cam, transform.position);
		}
	}
}
