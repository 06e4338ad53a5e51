using UnityEngine;

namespace Velletra.EngineConnector.Content.DefaultHoloComponents.DefaultComponentImplementations
{
    /// <summary>
    /// Carries the script a loaded model brings with it (its script component) to the object's script
    /// properties, which publish and run it.
    /// </summary>
    public class HoloScriptBehaviour : MonoBehaviour
    {
        public string holoScript;

        /// <summary>The script language version; empty or unparsable marks a legacy script.</summary>
        public string scriptVersion;
    }
}
