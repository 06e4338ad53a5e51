/*
 * TextMeshPro input field that, given a bindings source and a setting key, copies that string
 * setting into its text whenever the setting changes while the field is unfocused. It also clears
 * selection after submit and sets the CursorSetter's overTextInput flag while the pointer is over
 * it.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Velletra.UI
{
	public class UserCardInputField : TMP_InputField
	{
		public MenuBindingsAttachment SrcBindings;
		public string ValueSetting;

		private IContextAccessor cursorContext;

		protected override void Start()
		{
			base.Start();

			if (Application.isPlaying == false)
				return;

			// Touch devices keep the mobile input box and soft keyboard; other devices hide both.
			if (DeviceInfo.Info.HasTouch)
			{
				shouldHideMobileInput = false;
				shouldHideSoftKeyboard = false;
			}
			else
			{
				shouldHideMobileInput = true;
				shouldHideSoftKeyboard = true;
			}

			onEndEdit.AddListener(OnEndEdit);
			onValueChanged.AddListener(ValueChanged);

			// Both must be set for the binding; otherwise changes to the setting never reach the
			// text.
			if (SrcBindings != null && ValueSetting != null)
			{
				SrcBindings.changeableStrings[ValueSetting].ChangedEvent += OnChangedEvent;
			}
		}

		void ValueChanged(string newVal)
		{
		}

		void OnEndEdit(string newValue)
		{
		}

		private void OnChangedEvent(string newValue, string oldValue)
		{
			// Skipped while focused so an outside update does not overwrite what the user is
			// typing.
			if (!isFocused)
			{
				this.text = newValue;
			}
		}

		public override void OnSubmit(BaseEventData eventData)
		{
			base.OnSubmit(eventData);
			//Ensures that the tmp_inputfield does not refocus itself
			EventSystem.current.SetSelectedGameObject(null);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

			if (Application.isPlaying == false)
				return;

			//remove all event listeners
			if (SrcBindings != null && ValueSetting != null)
			{
				onEndEdit.RemoveListener(OnEndEdit);
				onValueChanged.RemoveListener(ValueChanged);

				SrcBindings.changeableStrings[ValueSetting].ChangedEvent -= OnChangedEvent;
			}

			if (cursorContext != null)
			{
				// Resets the flag so it does not stay true after the field is gone.
				cursorContext.Get<CursorSetter>().overTextInput.Value = false;
				cursorContext = null;
			}
		}

		public override void OnPointerExit(PointerEventData eventData)
		{
			base.OnPointerExit(eventData);
			if (cursorContext != null)
			{
				cursorContext.Get<CursorSetter>().overTextInput.Value = false;
				cursorContext = null;
			}
		}

		public override void OnPointerEnter(PointerEventData eventData)
		{
			base.OnPointerEnter(eventData);

			// Treats every pointer event here as a VelletraPointerEvent; the context is kept only
			// when it provides a CursorSetter, and that is the one that exit and destroy reset.
			if ((eventData as VelletraPointerEvent).Context.Get<CursorSetter>() != null)
			{
				cursorContext = (eventData as VelletraPointerEvent).Context;
				cursorContext.Get<CursorSetter>().overTextInput.Value = true;
			}
		}
	}
}
