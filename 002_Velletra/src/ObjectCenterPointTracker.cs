/*
 * Empty marker whose transform ObjectCenterPointHandler uses as an object's center point.
 */
using UnityEngine;

public class ObjectCenterPointTracker : MonoBehaviour
{
    
}
