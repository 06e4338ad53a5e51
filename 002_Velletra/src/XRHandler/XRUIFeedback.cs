/*
 * Triggers a ShortBurst haptic pulse through the context's IHapticPulseExecutor when a VR pointer
 * enters or presses a UI element; other contexts get no feedback. XRUIFeedbackAttacher adds this
 * component to every Selectable in its hierarchy, on Awake when attachOnAwake is set or whenever
 * Attach is called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace XRHandler
{
	[DisallowMultipleComponent]
	public class XRUIFeedback : MonoBehaviour, IPointerEnterHandler, IPointerDownHandler
	{
		public void OnPointerDown(PointerEventData eventData)
		{
			// Assumes every pointer event here is a VelletraPointerEvent. Any other event type
			// makes the cast yield null and throws on Context.
			var context = (eventData as VelletraPointerEvent).Context;

			if (!context.IsVr()) return;

			var hapticPulse = context.Get<IHapticPulseExecutor>();

			hapticPulse.HapticPulse(HapticPulseType.ShortBurst);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			var context = (eventData as VelletraPointerEvent).Context;
			
			if (context.IsVr())
			{
				var hapticPulse = context.Get<IHapticPulseExecutor>();

				hapticPulse.HapticPulse(HapticPulseType.ShortBurst);
			}
		}
	}

	public class XRUIFeedbackAttacher : MonoBehaviour
	{
		[SerializeField] private bool attachOnAwake;
		[SerializeField] private bool checkInputModule = true;

		private void Awake()
		{
			if (attachOnAwake)
				Attach();
		}

		public void Attach()
		{
			List<Selectable> selectableChildren = new();
			// Passing true includes inactive children, and the search also covers this object
			// itself; DisallowMultipleComponent means a repeated Attach cannot stack a second
			// XRUIFeedback on one object.
			transform.GetComponentsInChildren(true, selectableChildren);

			foreach (var selectable in selectableChildren)
			{
				selectable.gameObject.AddComponent<XRUIFeedback>();
			}
		}
	}
}
