using UnityEngine;

/// <summary>
/// Holds references to the transform and material selection managers.
/// </summary>
public class SelectionRedirectionData : MonoBehaviour
{
	public GameObject transformSelection;
	public GameObject materialSelection;
}
