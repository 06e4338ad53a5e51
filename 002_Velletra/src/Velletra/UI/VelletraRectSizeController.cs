/*
 * Sizes this object from a bound vector setting. It writes x and y to the assigned LayoutElement's
 * preferred width and height, or to the RectTransform's sizeDelta when no LayoutElement is
 * assigned. Start subscribes only in play mode, throws on a missing key and applies the current
 * value at once, and OnDestroy unsubscribes.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI {
	public class VelletraRectSizeController : MonoBehaviour {
		public MenuBindingsAttachment SrcBindings;
		public string VectorSetting;

		[Space]
		[SerializeField] LayoutElement layoutElement;

		protected void Start() {
			if (!Application.isPlaying) return;

			if (!SrcBindings.vectors.ContainsKey(VectorSetting))
				throw new KeyNotFoundException(
					$"Could not find key {VectorSetting} in {SrcBindings}'s floats");
			else {
				SrcBindings.vectors[VectorSetting].ChangedEvent += OnChangedEvent;
				OnChangedEvent(SrcBindings.vectors[VectorSetting].Value, Vector2.zero);
			}
		}

		void OnChangedEvent(Vector2 newValue, Vector2 oldValue) {
			if (layoutElement)
			{
				layoutElement.preferredWidth = newValue.x;
				layoutElement.preferredHeight = newValue.y;
			}
			else
			{
				GetComponent<RectTransform>().sizeDelta = new Vector2(newValue.x, newValue.y);
			}
		}

		void OnDestroy()
		{
			SrcBindings.vectors[VectorSetting].ChangedEvent -= OnChangedEvent;
		}
	}
}
