/*
 * Asset mapping the Sounds enum to its two assignable clips.
 */
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI
{
	[System.Serializable]
	public class SerializableSoundContent : ScriptableObject
	{
		public enum Sounds
		{
			None,
			Click,
			Pop
		}

		public AudioClip ClickSound;
		public AudioClip PopSound;

		public AudioClip GetAudioClip(Sounds sound)
		{
			// None and any other value return null.
			if (sound == Sounds.Click)
				return ClickSound;
			else if (sound == Sounds.Pop)
				return PopSound;
			else
				return null;
		}
	}
}
