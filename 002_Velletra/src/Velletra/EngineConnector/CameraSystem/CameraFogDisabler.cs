using UnityEngine;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>Turns scene fog off while its camera renders and back on after.</summary>
    public class CameraFogDisabler : MonoBehaviour
    {
        bool fogWas;

        private void OnPreRender()
        {
            fogWas = RenderSettings.fog;
            RenderSettings.fog = false;
        }

        private void OnPostRender()
        {
            RenderSettings.fog = fogWas;
        }
    }
}
