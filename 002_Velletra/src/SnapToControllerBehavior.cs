/*
 * Declares an empty MonoBehaviour with no fields or methods.
 */
using Velletra.EngineConnector;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;

public class SnapToControllerBehavior : MonoBehaviour
{
}
