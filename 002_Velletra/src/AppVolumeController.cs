/*
 * Sets Unity's global AudioListener volume to 0.6 once, on Start.
 */
using UnityEngine;

public class AppVolumeController : MonoBehaviour
{
    float GlobalVolume = 0.6f;

    void Start()
    {
        AudioListener.volume = GlobalVolume;
    }
}
