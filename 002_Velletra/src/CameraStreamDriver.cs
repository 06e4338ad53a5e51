/*
 * Registers the stream driver at Start and deregisters it on destruction, after base teardown.
 */
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.RtcCommon;
using UnityEngine;

public class CameraStreamDriver : CameraStreamDriverImpl
{
	public void Start()
	{
		Register();
	}

	public void OnDestroy()
	{
		base.OnDestroy();
		Deregister();
	}
}
