/*
 * Turns on one toggle by index without firing its change callbacks; out-of-range indexes and null
 * entries are ignored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ToggleList : MonoBehaviour
{
	[SerializeField] private List<Toggle> toggles = new List<Toggle>();

	public void SetOnWithoutNotify(int index)
	{
		if(index < 0 || index >= toggles.Count)
		{
			return;
		}

		toggles[index]?.SetIsOnWithoutNotify(true);
	}
}
