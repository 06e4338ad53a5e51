using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace MenuBindings
{
	[CreateAssetMenu(menuName = "Data/Audio Container")]
	public class AudioContainer : ScriptableObject
	{
		public AudioClip clip;
		
		[Range(0, 1)]
		public float volume = 1;
		
		[SerializeField] private bool checkNotification;

		/// <summary>
		/// Notification clips stay silent when the sound output for the current device is turned
		/// off in settings. Otherwise they use the volume from settings instead of this asset's
		/// volume.
		/// </summary>
		public void OnSelected(PointerEventData eventData)
		{
			var context = (eventData as VelletraPointerEvent).Context;

			var clipVolume = volume;

			// used so notification audios are muted in incompatible notification methods
			if (checkNotification) 
			{
				// if screen sound is disabled in settings, do not play notification audios
				if (context.IsDesktop() && UserSettings.Instance.ScreenSoundOn.Value == false)
					return;
				
				// if spatial sound is disabled in settings, do not play notification audios
				if (context.IsVr() && UserSettings.Instance.SpatialSoundOn.Value == false)
					return;
					
				// if all the settings are enabled, use the notification volume set in the settings
				clipVolume = HelperFunctions.GetAudioVolume();
			}


			// Plays at the clicked object, then at the selected object, and falls back to the
			// world origin.
			var position = Vector3.zero;

			if (eventData.pointerClick)
				position = eventData.pointerClick.transform.position;

			else if (eventData.selectedObject)
				position = eventData.selectedObject.transform.position;

			AudioSource.PlayClipAtPoint(clip, position, clipVolume);
		}
	}
}
