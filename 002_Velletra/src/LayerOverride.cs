/*
 * Sets this object's layer from two flags. Hidden in AR takes precedence, then reflection-probe
 * visibility, then the plain session-objects layer. Each setter recomputes the layer at once, and
 * Shutdown restores the session-objects layer.
 */
using Assets.ObjectControllers;
using Velletra.EngineConnector;
using Velletra.Comm.LiveJournal;
using Velletra.Holo;
using UnityEngine;

public class LayerOverride : HoloComponent<HideInArData>, IContentPostLoadSetup
{
	private bool ARVisible = true;

	private bool ProbeVisible = false;

	public void ContentPostLoadSetup()
	{
	}

	public void ARVisibilityChange(bool v)
	{
		ARVisible = v;
		UpdateLayers();
	}

	public void ReflectionProbeVisible(bool v)
	{
		ProbeVisible = v;
		UpdateLayers();
	}

	private void UpdateLayers()
	{
		// For example, ARVisible false with ProbeVisible true still gives HiddenInArLayer.
		if (!ARVisible)
		{
			gameObject.layer = Layers.HiddenInArLayer;
		}
		else if (ProbeVisible)
		{
			gameObject.layer = Layers.ReflectionProbeVisible;
		}
		else
		{
			gameObject.layer = Layers.SessionObjects;
		}
	}


	public void Shutdown()
	{
		gameObject.layer = Layers.SessionObjects;
	}
}
