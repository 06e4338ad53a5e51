using UnityEngine;

/// <summary>
/// Identifies a group of reference objects for identifying Marker, PenCap, and Eraser assets so that they can track the pen as needed.
/// </summary>
public class AnnotateDisplayersIdentifier : MonoBehaviour
{
    /// <summary>
    /// Root Marker object
    /// </summary>
    public GameObject Marker;
    /// <summary>
    /// Root Pen Cap Object
    /// </summary>
    public GameObject PenCap;
    /// <summary>
    /// Root Eraser object
    /// </summary>
    public GameObject Eraser; 
}
