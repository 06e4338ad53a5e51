using UnityEngine;

/// <summary>
/// Marks a detected AR plane in the scene, so pointing at it can calibrate the floor to it.
/// </summary>
public class ArPlaneHandler : MonoBehaviour
{
}
