/*
 * Registers a reflection probe with the environment controller once content has loaded, then
 * mirrors the component's enable and disable state into that registration. Nothing is registered
 * or removed before ContentPostLoadSetup sets isLive.
 */
using UnityEngine;
using UnityEngine.Rendering;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Assets.ObjectControllers;
using Assets.Scripts;
using Velletra.Holo.HoloComponents;

public class ReflectionProbeHandler : MonoBehaviour, IContentPostLoadSetup
{
	public ReflectionProbe ReflectionProbe;
	public bool isDynamic;
	public string ComponentId;
	bool isLive;
	public void ContentPostLoadSetup()
	{
		// Enables the probe before registering it, since it may arrive disabled from content.
		ReflectionProbe.enabled = true;
		Singletons.EnvironmentController().AddReflectionProbe(ReflectionProbe, 0);
		isLive = true;
		ReflectionProbe.timeSlicingMode = ReflectionProbeTimeSlicingMode.IndividualFaces;
	}

	void OnEnable()
    {
		// Before setup runs, enabling does nothing, so the first registration comes from
		// ContentPostLoadSetup.
		if (!isLive) return;
		if (ReflectionProbe == null) return;
		Singletons.EnvironmentController().AddReflectionProbe(ReflectionProbe, 0);
	}
    void OnDisable()
    {
		if (!isLive) return;
		Singletons.EnvironmentController().RemoveReflectionProbe(ReflectionProbe);
	}
	public void Shutdown()
	{
		if(!isLive) return;
		Singletons.EnvironmentController().RemoveReflectionProbe(ReflectionProbe);
	}
}
