/*
 * Keeps the grid material spacing in step with the user's grid units. It subscribes on Start,
 * applies the current units once, and unsubscribes on destroy.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class SnapGridShower : MonoBehaviour
{
	private void Start()
	{
		UserSettings.Instance.GridUnits.ChangedEvent += GridUnitsOnChangedEvent;
		GridUnitsOnChangedEvent(UserSettings.Instance.GridUnits.Value, UserSettings.Instance.GridUnits.Value);
	}

	private void GridUnitsOnChangedEvent(ScaleUnits newvalue, ScaleUnits oldvalue)
	{
		Material[] materials = gameObject.GetComponent<MeshRenderer>().materials;
		foreach (Material mat in materials)
		{
			// Spacing is the reciprocal of one unit after conversion. For example, a conversion
			// result of 100 gives a spacing of 0.01.
			mat.SetFloat("_Spacing", 1f / UnitConversion.ConvertToUnits(1f, newvalue));
		}
	}

	private void OnDestroy()
	{
		UserSettings.Instance.GridUnits.ChangedEvent -= GridUnitsOnChangedEvent;
	}
}
