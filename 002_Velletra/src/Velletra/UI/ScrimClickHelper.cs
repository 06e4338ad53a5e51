/*
 * Turns its object into a dimmed overlay filling the parent and raises ScrimClicked on every
 * pointer click on it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Velletra.EngineConnector;

namespace Velletra.UI
{
	public class ScrimClickHelper : MonoBehaviour, IPointerClickHandler
	{
		public event System.Action ScrimClicked;

		/// <summary>
		/// Stretches the scrim gameoject to fill the whole parent/anchorpad
		/// </summary>
		public void Setup(RectTransform parent)
		{
			var rect = gameObject.GetComponent<RectTransform>();
			rect.StretchToParent(parent);
			var btn = gameObject.AddComponent<Button>();
			var image = gameObject.AddComponent<Image>();
			// Black at 0.65 alpha dims what lies beneath, and the Image gives the object a graphic
			// that pointer raycasts can hit.
			image.color = new Color(0, 0, 0, 0.65f);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			ScrimClicked?.Invoke();
        }
    }
}
