/*
 * Connects settings, object lifecycle, layers and the event system to UnityEvents that UI can wire
 * up in the inspector. BindToUiEvent pushes a setting's value into a typed UnityEvent, both at
 * bind time and on every later change. CompareLayerConditions fires the events whose masks include
 * a given layer, and EnableEvent reports enable and disable. EventSystemModifier changes selection
 * or toggles the active EventSystem from an asset that inspector events can call.
 */
using System;
using Velletra.Base.Settings;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using XRHandler;

namespace MenuBindings
{
	public static class BindingHelpers
	{
		/// <summary>
		/// Subscribes first and then pushes the current value, so the UI starts in sync and follows
		/// every change; the second ChangedEvent argument is ignored. Nothing here unsubscribes, so
		/// binding the same pair twice invokes ev twice per change. The overloads below follow the
		/// same pattern.
		/// </summary>
		public static void BindToUiEvent(this IReadonlySetting<string> setting, UnityStringEvent ev)
		{
			setting.ChangedEvent += (value, _) => ev.Invoke(value);
			ev.Invoke(setting.Value);
		}

		public static void BindToUiEvent(this IReadonlySetting<Texture> setting, UnityTextureEvent ev)
		{
			setting.ChangedEvent += (value, _) => ev.Invoke(value);
			ev.Invoke(setting.Value);
		}

		public static void BindToUiEvent(this IReadonlySetting<bool> setting, UnityBoolEvent ev)
		{
			setting.ChangedEvent += (value, _) => ev.Invoke(value);
			ev.Invoke(setting.Value);
		}

		public static void BindToUiEvent(this IReadonlySetting<float> setting, UnityFloatEvent ev)
		{
			setting.ChangedEvent += (value, _) => ev.Invoke(value);
			ev.Invoke(setting.Value);
		}

		public static void BindToUiEvent(this IReadonlySetting<int> setting, UnityIntEvent ev)
		{
			setting.ChangedEvent += (value, _) => ev.Invoke(value);
			ev.Invoke(setting.Value);
		}

		public static void BindToUiEvent(this IReadonlySetting<Color> setting, UnityColorEvent ev)
		{
			setting.ChangedEvent += (value, _) => ev.Invoke(value);
			ev.Invoke(setting.Value);
		}
	}

	public class CompareLayerConditions : MonoBehaviour
	{
		[Serializable]
		public class LayerCondition
		{
			public LayerMask layerMask;
			public UnityEvent onMatch;
		}
		
		/// <summary>
		/// Shifts 1 by the layer index and ANDs it with each mask, which converts to int. For layer
		/// 8, 1 &lt;&lt; 8 is 256, so every condition whose mask has bit 8 set fires its onMatch,
		/// in list order; several conditions can match at once.
		/// </summary>
		public void EvaluateLayer(int layer)
		{
			for (var i = 0; i < layerConditions.Count; i++)
			{
				if (((1 << layer) & layerConditions[i].layerMask) != 0)
				{
					layerConditions[i].onMatch.Invoke();
				}
			}
		}
		
		public System.Collections.Generic.List<LayerCondition> layerConditions = new System.Collections.Generic.List<LayerCondition>();
	}

	public class DeviceEvent : MonoBehaviour
	{
		public UnityEvent onWindows;
		public UnityEvent onMac;
		public UnityEvent onOculus;
		public UnityEvent onAndroid;
		public UnityEvent onIOS;
		public UnityEvent onWebGL;
		public UnityEvent onMagicLeap;
		public UnityEvent onPico;
		
		private void Awake()
		{
			CheckDevice();
		}

		/// <summary>
		/// Invokes only onWindows, whatever the platform; the other events are not raised by this
		/// method.
		/// </summary>
		public void CheckDevice()
		{
			onWindows.Invoke();
		}
	}
	
	public class EnableEvent : MonoBehaviour
	{
		public UnityEvent onEnabled;
		public UnityEvent onDisabled;

		public UnityBoolEvent onValueChanged;

		void OnEnable()
		{
			onEnabled.Invoke();
			onValueChanged.Invoke(true);
		}

		void OnDisable()
		{
			onDisabled.Invoke();
			onValueChanged.Invoke(false);
		}
	}
	
	
	[CreateAssetMenu(menuName = "Data/Event System Modifier")]
	public class EventSystemModifier : ScriptableObject
	{
		[NonSerialized]
		private EventSystem cachedEventSystem;

		public void DeselectCurrentGameObject()
		{
			// The null-coalescing default of true makes a missing EventSystem return early, as
			// does a selection change already in progress.
			if (EventSystem.current?.alreadySelecting ?? true) return;

			EventSystem.current?.SetSelectedGameObject(null);
		}

		public void SelectCurrentGameObject(GameObject go)
		{
			if (EventSystem.current?.alreadySelecting ?? true) return;

			EventSystem.current?.SetSelectedGameObject(go);
		}

		/// <summary>
		/// Caches the first EventSystem seen so it can be re-activated later, since after
		/// deactivation EventSystem.current may no longer point to it. NonSerialized keeps the
		/// cache out of the saved asset.
		/// </summary>
		public void EnableCurrent(bool value)
		{
			if (!EventSystem.current && !cachedEventSystem) return;

			if (!cachedEventSystem)
				cachedEventSystem = EventSystem.current;

			cachedEventSystem.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// Concrete subclasses of the generic UnityEvent, so Unity can serialize these events as fields
	/// and show them in the inspector.
	/// </summary>
	[Serializable]
	public class UnityTransformEvent : UnityEvent<Transform>
	{
	}

	[Serializable]
	public class UnityGameObjectEvent : UnityEvent<GameObject>
	{
	}

	[Serializable]
	public class UnityVector2Event : UnityEvent<Vector2>
	{
	}

	[Serializable]
	public class UnityVector3Event : UnityEvent<Vector3>
	{
	}

	[Serializable]
	public class UnityBoolEvent : UnityEvent<bool>
	{
	}

	[Serializable]
	public class UnityStringEvent : UnityEvent<string>
	{
	}

	[Serializable]
	public class UnityStringListEvent : UnityEvent<System.Collections.Generic.List<string>>
	{
	}

	[Serializable]
	public class UnityTextureEvent : UnityEvent<Texture>
	{
	}

	[Serializable]
	public class UnityIntEvent : UnityEvent<int>
	{
	}

	[Serializable]
	public class UnityFloatEvent : UnityEvent<float>
	{
	}
	
	[Serializable] 
	public class UnityColorEvent : UnityEvent<Color>
	{
	}
	
	[Serializable]
	public class UnityContextEvent : UnityEvent<IContextAccessor>
	{
	}
	
	[Serializable]
	public class UnityButtonClickEvent: UnityEvent<IContextAccessor, PointerEventData>
	{
	}
	
	[Serializable]
	public class ButtonClickEvent: UnityEvent<PointerEventData>
	{
	}
}
