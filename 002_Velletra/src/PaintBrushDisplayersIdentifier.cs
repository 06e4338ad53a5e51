using UnityEngine;

/// <summary>
/// Holds the prefab reference to the paint brush object.
/// </summary>
public class PaintBrushDisplayersIdentifier : MonoBehaviour
{
    // Assigned via prefab
    public GameObject PaintBrush;
}
