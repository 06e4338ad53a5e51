using System;
using System.Linq;
using Assets.Scripts;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

/// <summary>
/// Polls camera distance every 0.2 s and requests a matching video quality for the broadcaster's
/// stream.
/// </summary>
public class StreamSurfaceProximityResolutionController : MonoBehaviour, Assets.ObjectControllers.IContentPostLoadSetup
{
	/// <summary>
	/// Starts at 2, the same value CalcDesiredVidQuality returns for LowRes mode.
	/// </summary>
	private int currentQuality = 2;
	private Velletra.Base.Collections.IRegistrationHook<TextureWithUVs, int> userVidHook;
	private bool pollLoop = true;

	public void ContentPostLoadSetup()
	{
		// this is a fresh prefab, so let's attach to the broadcaster.
		StreamDisplayComponent sdc = GetComponent<StreamDisplayComponent>();
		if (sdc == null)
		{
			DebugOutput.Error("StreamSurfaceProximityResolutionController requires a StreamDisplayComponent attached. SDC Not found.");
			return;
		}
		
		sdc.BroadcastingUser.ChangedEvent += BroadcastingUserChanged;
		BroadcastingUserChanged(sdc.BroadcastingUser.Value, null);

		PollLoop();
	}

	public void Shutdown()
	{
		pollLoop = false; //turn off poll loop
		
		var sdc = GetComponent<StreamDisplayComponent>();
		if (sdc != null)
		{
			sdc.BroadcastingUser.ChangedEvent -= BroadcastingUserChanged;
		}

		if (userVidHook != null)
		{
			userVidHook.Release();
		}

		userVidHook = null;
	}

	private void BroadcastingUserChanged(SessionUserWrapper newValue, SessionUserWrapper oldValue)
	{
		if (oldValue != null)
		{
			if (userVidHook != null)
			{
				userVidHook.Release();
			}

			userVidHook = null;
		}

		if (newValue != null)
		{
			userVidHook = newValue.VideoTextureProvider.CreateHook();
			userVidHook.Request(CalcDesiredVidQuality());
		}
	}

	private void PollLoop()
	{
		//Necessary to know for the poll loop's sake. because destroyed, but not null-ed, google stuff.
		if (this.NullOrDestroyed())
		{
			pollLoop = false;
		}

		//Loop stopped, loop finishes.
		if (!pollLoop)
			return;
		
		int desiredVidQuality = CalcDesiredVidQuality();

		// Only sends a request when the level changes, so the hook isn't asked every poll.
		if (desiredVidQuality != currentQuality )
		{
			currentQuality = desiredVidQuality;
			userVidHook?.Request(desiredVidQuality);
		}
		
		// Reschedules itself; the chain ends when pollLoop is cleared by Shutdown or destruction.
		Singletons.Scheduler().ExecInMainThreadAfterDelay(0.2f, PollLoop, nameof(PollLoop));
	}

	//Performs closeness assessment for any camera capable of receiving the specified board, against that board and all its elements.
	private int CalcDesiredVidQuality()
	{
		//If it's deactivated, there should be no need for this.
		if (!gameObject.activeInHierarchy)
		{
			return 3; //blackscreen
		}
		
		var totalBounds = Velletra.EngineConnector.HelperFunctions.GetHierarchyBounds(gameObject);

		//Calculate closeness internal, and for seated when not in internal mode.
		//Choose the 'furthest' mode that can be experienced.
		//No such thing as 3rd person perspective currently, and maybe never, so not considered.
		//But spectator counts as internal, meaning internal cameras are also 'spectator',
		//We consider this as a change to vid quality both on the device and seated perspectives, so we take the max quality between them.
		int seatedBoardProximityQuality = CalculateVidQualityFromCamera(totalBounds, Singletons.DeviceInitManager().Device.Spectator?.mainCamera);
		int deviceBoardProximityQuality = CalculateVidQualityFromCamera(totalBounds, Singletons.DeviceInitManager().Device.CameraRigAccessor.GetAllCameras().FirstOrDefault());

		// The smaller number is the higher quality, so the closer of the two cameras decides.
		return Math.Min(seatedBoardProximityQuality, deviceBoardProximityQuality);
	}

	private int CalculateVidQualityFromCamera(UnityEngine.Bounds bounds, UnityEngine.Camera c)
	{
		if (c == null)
		{
			return 3; //camera doesn't exist, don't send more pixels.
		}

		Vector3 camPos = c.transform.position;
		Vector3 closestPoint = bounds.ClosestPoint(camPos);
		
		Vector3 camDirection = c.transform.forward;

		float baseLen = bounds.extents.magnitude;

		Vector3 d = camPos - closestPoint;
		float dlen = d.magnitude;

		//Minimum dlen of 1m
		if (dlen < 1.0f)
		{
			dlen = 1.0f;
		}
		
		const int desiredPixelResolutionAtClosestPoint = 100;
		
		// Board half-diagonal times 100 over distance, e.g. 1.5 m extents at 5 m gives 30 and so
		// level 1.
		float percentageDesiredPixelOnTarget = UnityEngine.Mathf.Clamp(desiredPixelResolutionAtClosestPoint * baseLen / dlen, 0.0f, 500.0f);
		
		if (percentageDesiredPixelOnTarget > 50)
			return 0;

		if (percentageDesiredPixelOnTarget > 20)
			return 1;

		return 2;
	}
}
