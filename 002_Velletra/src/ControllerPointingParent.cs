/*
 * Empty component that setup code adds to the beam root object.
 */
using UnityEngine;

public class ControllerPointingParent : MonoBehaviour
{
}
