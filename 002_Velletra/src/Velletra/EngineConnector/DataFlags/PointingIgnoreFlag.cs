using UnityEngine;

namespace Velletra.EngineConnector.DataFlags
{
    /// <summary>
    /// Marks an object that pointer rays pass through.
    /// </summary>
    public class PointingIgnoreFlag : MonoBehaviour
    {
    }
}
