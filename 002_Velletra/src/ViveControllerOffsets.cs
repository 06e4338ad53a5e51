/*
 * Supplies fixed beam and trackpad placement constants for Vive-style controllers; only the beam
 * tilt depends on the current device.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class ViveControllerOffsets : IControllerOffsets
{
	public Vector3 BeamOffset
	{
		get
		{
			return new Vector3(0, 0, 0);
		}
	}

	public Vector3 BeamRotation
	{
		get
		{
			if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.ViveCosmos)
			{
				// Cosmos tilts the beam 32 degrees about X, Windows Mixed Reality 30, and other
				// devices none.
				return new Vector3(32.0f, 0, 0);
			}
			else if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.WindowsMr)
			{
				return new Vector3(30.0f, 0, 0);
			}
			else
			{
				return new Vector3(0, 0, 0);
			}
		}
	}

	public Vector3 TrackpadOffset
	{
		get
		{
			return new Vector3(0.0f, 0.01f, -0.0535f);
		}
	}

	public Vector3 TrackpadUiRotation
	{
		get
		{
			return new Vector3(90, 180, 180);
		}
	}

	public float TrackpadScale
	{
		get
		{
			return .8f;
		}
	}
}
