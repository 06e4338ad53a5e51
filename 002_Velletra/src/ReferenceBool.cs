/*
 * Shared bool asset that raises onValueChanged only when the value actually changes; editor
 * validation resets it to false.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Data/Reference/Bool")]
public class ReferenceBool : ScriptableObject
{
	private bool _value;
	public bool value
	{
		get => _value;
		set
		{
			if (value == _value) return;

			_value = value;
			onValueChanged?.Invoke(value);
		}
	}
	public event System.Action<bool> onValueChanged;

	private void OnValidate()
	{
		_value = false;
	}
}
