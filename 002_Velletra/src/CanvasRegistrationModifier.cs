using Velletra.EngineConnector;
using UnityEngine;

/// <summary>
/// Registers canvases with Velletra without adding the registration component twice.
/// </summary>
public class CanvasRegistrationModifier : MonoBehaviour
{
	public void RegisterCanvas(Canvas canvas) => GetOrAddComponent<VelletraCanvasRegistration>(canvas.gameObject);

	T GetOrAddComponent<T>(GameObject go) where T : Component
	{
		T component = go.GetComponent<T>();
		// Unity's bool conversion also treats destroyed components as missing.
		if (!component) { component = go.AddComponent<T>(); }
		return component;
	}
}
