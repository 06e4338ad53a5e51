/*
 * Raises onActivated when the sibling TMP_InputField is selected, but only if the field is
 * editable and the UiContextDetector holds a DownContext that is VR; the listener added in Awake
 * is removed in OnDestroy.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace VirualKeyboards
{
	[RequireComponent(typeof(TMP_InputField))]
	[RequireComponent(typeof(UiContextDetector))]
	public class InputFieldListener : MonoBehaviour
	{
		private TMP_InputField _inputField;
		private UiContextDetector _contextDetector;

		public UnityEvent onActivated;

		private void Awake()
		{
			TryGetComponent(out _inputField);
			TryGetComponent(out _contextDetector);

			_inputField.onSelect.AddListener(OnSelect);
		}

		void OnDestroy()
		{
			_inputField.onSelect.RemoveListener(OnSelect);
		}

		public void OnSelect(string text)
		{
			if (_inputField.readOnly) return;

			if (_contextDetector.DownContext == null) return;

			if (!_contextDetector.DownContext.IsVr()) return;

			onActivated.Invoke();
		}
	}
}
