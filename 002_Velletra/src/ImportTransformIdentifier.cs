using UnityEngine;

/// <summary>
/// 
/// Part of fixing parts hierarchy facing.
/// 
/// Offsetting model forward direction with respect with how it was authored,
/// some models are defined from +Z upward, 
/// Some models are defined from other directions.
/// 
/// This object and this class intended to allow overriding how the parent transform of all part hierarchy should start up from.
/// 
/// </summary>
public class ImportTransformIdentifier : MonoBehaviour
{
}
