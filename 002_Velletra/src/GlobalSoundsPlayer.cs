/*
 * Plays clips through one AudioSource at the current volume, ignoring the same clip if it was
 * started less than a second ago.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class GlobalSoundsPlayer : MonoBehaviour
{
    public AudioSource Src;

    AudioClip lastClip;
    double lastClipTime;
    const double MINREPEATTIME = 1;

    public void PlayClip(AudioClip clip)
    {
        // Example: a clip started at t = 10 is ignored if requested again at t = 10.5 and played
        // again at t = 11.1.
        if(clip == lastClip && lastClipTime > Time.time - MINREPEATTIME) // Don't spam the same clip
        {
            return;
        }

        lastClip        = clip;
        lastClipTime    = Time.time;

        Src.volume      = HelperFunctions.GetAudioVolume();
        Src.clip        = clip;
        Src.Play();
    }
}
