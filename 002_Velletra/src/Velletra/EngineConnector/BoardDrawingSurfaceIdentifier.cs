/*
 * An empty component used only as a marker on a GameObject.
 */
using UnityEngine;

namespace Velletra.EngineConnector
{
    public class BoardDrawingSurfaceIdentifier : MonoBehaviour
    {}
}
