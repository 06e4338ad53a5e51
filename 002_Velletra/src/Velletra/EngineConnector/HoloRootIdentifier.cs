/*
 * Marker component that exposes a constant id string; Start and AddBlobShadow have empty bodies.
 */
using UnityEngine;

namespace Velletra.EngineConnector
{
    public class HoloRootIdentifier : MonoBehaviour
    {
        public string HoloRootId => "holoRoot";

        private void Start()
        {
            
        }

        
        public void AddBlobShadow()
        {
            
        }
    }
}
