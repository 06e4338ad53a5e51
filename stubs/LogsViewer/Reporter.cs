// Stand-in for the Unity Logs Viewer asset's Reporter: its on-screen log view draws nothing, since
// nothing is drawn on this machine.
using UnityEngine;

public class Reporter : MonoBehaviour
{
    public void OnGUIDraw()
    {
    }
}
