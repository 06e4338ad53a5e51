/*
 * Holds prefab references set in the Inspector and instantiates them in two phases.
 * SpawnIndependentControllers clones the lookup prefabs and the sound player, then runs
 * InitIndependentSingletons. SpawnGlobalControllers asserts state, clones the remaining
 * controllers in list order, then runs InitSingletons. Each clone is renamed to its prefab's name,
 * so it carries no "(Clone)" suffix.
 */
using System.Collections.Generic;
using Assets.Scripts;
using UnityEngine;

public class ControllerSpawner : MonoBehaviour
{
	[Header("Non Spawned Prefabs")]
	public GameObject WellKnownPrefabs;
	public GameObject WellKnownBoardAssets;
	public GameObject UiPrefabLookup;

	[Header("Global Spawned Prefabs")]
	public GameObject DateChecker;
	public GameObject SessionController;
	public GameObject EnvironmentController;
	public GameObject CoPresenceSender;
	public GameObject CoPresenceAppearanceController;
	public GameObject RenderingController;
	public GameObject LerpHandler;
	public GameObject CoPresenceDebugDisplayer;
	public GameObject LogReporter;
	public GameObject SessionSelectionController;
	public GameObject ObjectImportHolder;
	public GameObject UnityLogger;
	public GameObject GlobalSoundsPlayer;
	public GameObject SessionObjectTracker;
	public GameObject DictationHandler;
	public GameObject ReconnectionHandler;
	public GameObject AvatarRealTimeDisplayHandler;
	public GameObject MutedMessageDisplayer;
	public GameObject AppVolumeController;
	public GameObject ApplicationStreamService;
	public GameObject ScreenshotCameraHandler;
	public GameObject LocalGifPlayer;
	public GameObject PostProcessingParent;
	public GameObject Utilities;
	public GameObject CameraFollowerStreamer;
	public GameObject ThumbnailCapturer;
	public GameObject DefaultGroundPlane;
	public GameObject MenuInitializer;
	public GameObject GuestWarningHandler;
    public GameObject LODController;
	public GameObject ScreenDisplayInformation;
	
	/// <summary>
	/// The four objects are cloned first; InitIndependentSingletons runs only after all of them
	/// exist.
	/// </summary>
	public void SpawnIndependentControllers()
	{
		List<GameObject> gos = new List<GameObject>();

		gos.Add(WellKnownPrefabs);
		gos.Add(WellKnownBoardAssets);
		gos.Add(UiPrefabLookup);

		gos.Add(GlobalSoundsPlayer);
		
		foreach (GameObject gameobject in gos)
		{
			// A prefab field left unassigned makes Instantiate throw, and that stops the loop and
			// skips the singleton init.
			GameObject go = Instantiate(gameobject);
			go.name = gameobject.name;
		}

		Singletons.InitIndependentSingletons();
	}

	public void SpawnGlobalControllers()
	{
		// The state assert runs before anything in this phase is created.
		StateAsserts.AssertState();

		// Instantiation follows this list order, and Awake on an active prefab runs inside
		// Instantiate. So an earlier entry's Awake runs before later entries exist.
		List<GameObject> gos = new List<GameObject>() 
		{ 
			DateChecker,
			SessionController,
			EnvironmentController,
			CoPresenceSender,
			CoPresenceAppearanceController,
			RenderingController,
			LerpHandler,
			CoPresenceDebugDisplayer,
			LogReporter,
			SessionSelectionController,
			ObjectImportHolder,
			UnityLogger,
			SessionObjectTracker,
			DictationHandler,
			ReconnectionHandler,
			AvatarRealTimeDisplayHandler,
			MutedMessageDisplayer,
			AppVolumeController,
			ApplicationStreamService,
			ScreenshotCameraHandler,
			LocalGifPlayer,
			PostProcessingParent,
			Utilities,
			CameraFollowerStreamer,
			ThumbnailCapturer,
			DefaultGroundPlane,
			MenuInitializer,
			GuestWarningHandler,
			LODController,
			ScreenDisplayInformation,
		};

		foreach (GameObject gameobject in gos)
		{
			GameObject go = Instantiate(gameobject);
			go.name = gameobject.name;
		}

		// Runs only after every global controller in the list has been created.
		Singletons.InitSingletons();
	}
}
