/*
 * Plays one clip on request through an AudioSource that is added on the first call. It plays only
 * when the sound setting for the context's mode is on: spatial sound in VR, screen sound
 * otherwise.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class ControllerAudioManager : ControllerAttachment
{
    private AudioSource audioSource;
    
    public void TryPlaySingleClip(AudioClip clip)
    {
        if (audioSource == null)
        {
            // Created lazily with playOnAwake turned off, so adding the source plays nothing by
            // itself.
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.playOnAwake = false;
        }

        var spatialSoundOn = Context.IsVr() &&
                             UserSettings.Instance.SpatialSoundOn.Value;

        var screenSoundOn = !Context.IsVr() &&
                            UserSettings.Instance.ScreenSoundOn.Value;

        var soundOn = spatialSoundOn || screenSoundOn;
        
        if (clip != null && soundOn)
        {
            audioSource.volume = HelperFunctions.GetAudioVolume();
            
            audioSource.clip = clip;
            audioSource.Play();
        }
    }
}
