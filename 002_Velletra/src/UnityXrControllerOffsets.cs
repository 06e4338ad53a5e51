/*
 * Supplies per-headset placement constants for the beam and trackpad UI on Unity XR controllers,
 * chosen from the current VR device each time a property is read. Rift, Windows Mixed Reality and
 * all other devices get their own values where these differ.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class UnityXrControllerOffsets : IControllerOffsets
{
    public Vector3 BeamOffset
    {
        get
        {
            if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Rift)
            {
                return new Vector3(0,0,0);
            }
            
            return new Vector3(0, 0, 0);
        }
    }

    public Vector3 BeamRotation
    {
		get
		{
			if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Rift)
			{
				return new Vector3(0, 0, 0);
			}
			else if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.WindowsMr)
			{
				// Windows Mixed Reality tilts the beam 30 degrees about X; other devices get no
				// tilt.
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
			if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Rift)
			{
				return new Vector3(0.0f, 0.01f, 0.05f);
			}
			else if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.WindowsMr)
			{
				return new Vector3(0.0f, 0.05f, 0.000f);
			}
			else
			{
				// Other devices place the pad 0.0535 behind the origin, while Rift places it 0.05
				// in front.
				return new Vector3(0.0f, 0.01f, -0.0535f);
			}
		}
	}

    public Vector3 TrackpadUiRotation
    {
		get
		{
			if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Rift)
			{
				return new Vector3(90, 0, 0);
			}
			else
			{
				return new Vector3(90, 180, 180);
			}
		}
	}

    public float TrackpadScale
    {
        get
        {
			if (HelperFunctions.CurrentVrDevice == HelperFunctions.WindowsVrDevice.Rift)
			{
				return .8f;
			}
			else
			{
				return .8f;
			}
		}
    }
}
