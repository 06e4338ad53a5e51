/*
 * Switches every BoxCollider found by GetComponentsInChildren on or off together.
 */
using UnityEngine;

public class SideMenuActiveDisableCollider : MonoBehaviour
{
	public void Enable(bool enable)
	{
		foreach (BoxCollider boxes in GetComponentsInChildren<BoxCollider>())
		{
			boxes.enabled = enable;
		}
	}
}
