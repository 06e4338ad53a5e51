/*
 * Empty component with no fields or methods, usable only as a marker on an object.
 */
using UnityEngine;

public class Line3dIdentifier : MonoBehaviour 
{ 
    
}
