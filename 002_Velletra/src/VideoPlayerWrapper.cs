/*
 * Plays a video that arrives as a stream on this object's mesh. SetupContent copies the stream to
 * a temporary .mp4 and starts an asynchronous prepare. CompletedPreparation then sizes the board
 * and this object and marks setup as complete, after which Update keeps the player in step with
 * the settings given to SetupModel. Volume and mute are kept in fields, so values set before the
 * audio source exists are applied when it is created.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Velletra;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Content;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.Video;
using Object = UnityEngine.Object;

public class VideoPlayerWrapper : MonoBehaviour, IStreamContentReciever
{
    private VideoPlayer player;
    private AudioSource Audio;

    private float audioVolume = 1f;
    private bool audioMute = false;
    
    private bool setupComplete = false;

    /// <summary>
    /// Holds 24 until preparation completes, then takes the video's own frame rate.
    /// </summary>
    public double frameRate = 24.0;

    

    /// <summary>
    /// Path of the copied video, deleted when SetupContent fails and in OnDestroy.
    /// </summary>
    private string temporaryFileCreated = null;

    public GameObject ErrorDisplay;
    

    public async Task SetupContent(Stream dataStream, long streamLen, IProcessFeedback pf) {
        string tmpFn = CollabPaths.NewTemporaryFilePath(".mp4");
        // The copy runs on a worker thread and fills the first half of the progress range; the
        // player setup below fills the second half.
        await Singletons.Scheduler().ExecInWorkerThreadTask(async () =>  {
            using (pf?.Progress?.Push(new ProgressStep("Video Content Preparation", "Writing Video to Temporary File", new (0f, 0.5f)))) {
                using (FileStream outf = File.OpenWrite(tmpFn)) {
                    await dataStream.StreamToStreamAsyncWithMaxLength(outf, streamLen, pf);
                }
            }
        }, "SetupContent");
        // Stored only after the copy finishes. If writing throws, the exception leaves before the
        // try block and this stays null.
        temporaryFileCreated = tmpFn;
        try {
            // Cancellation is checked once, between the copy and player creation; with a null pf
            // the check is skipped.
            pf?.CancelToken.ThrowIfCancellationRequested();
            using (pf?.Progress?.Push(new ProgressStep("Load Video", "Setting up Video Streaming", new (0.5f, 1f)))) {
                // The player lives on its own new GameObject and draws into the material of this
                // object's MeshRenderer.
                player = new GameObject("VideoPlayerManager").AddComponent<VideoPlayer>();
                player.playOnAwake = false;
                player.renderMode = VideoRenderMode.MaterialOverride;
                player.targetMaterialRenderer = gameObject.GetComponent<MeshRenderer>();
                Audio = gameObject.AddComponent<AudioSource>();
                Audio.mute = true;
                Audio.playOnAwake = false;
                Audio.volume = audioVolume;
                player.errorReceived += OnPlayerOnErrorReceived;
                player.source = VideoSource.Url;
                
                if (File.Exists(tmpFn))
                {
                    // Backslashes become forward slashes before the path is used as the player's
                    // URL.
                    tmpFn = tmpFn.Replace('\\', '/');
                    
                    player.url = tmpFn;
                }
                else
                {
                    ErrorDisplay.SetActive(true);
                    
                    pf?.Messages?.Error("Invalid Video Location");
                    
                    DebugOutput.Error("Invalid Video Location!");
                    // This return does not pass through the catch, so the player and the temporary
                    // file stay until OnDestroy.
                    return;
                }
                
                player.audioOutputMode = VideoAudioOutputMode.AudioSource;
                player.EnableAudioTrack(0, true);
                player.controlledAudioTrackCount = 1;
                player.SetTargetAudioSource(0, Audio);
                player.prepareCompleted += CompletedPreparation;
                // Prepare completes asynchronously, and CompletedPreparation or
                // OnPlayerOnErrorReceived is called later.
                player.Prepare();
            }
        } catch ( Exception ) {
            if (player != null)
                Object.Destroy(player);
            player = null;
            if (temporaryFileCreated != null && File.Exists(temporaryFileCreated))
                File.Delete(temporaryFileCreated);
            temporaryFileCreated = null;
            throw;
        }
    }

    void OnPlayerOnErrorReceived(VideoPlayer source, string message)
    {
        ErrorDisplay.SetActive(true);
        DebugOutput.Error("Invalid Video File Selected!");
    }

    void CompletedPreparation(VideoPlayer p)
    {
        DebugOutput.Info("Video Preparation Completed!");
        setupComplete = true;
        
        frameRate = player.frameRate;

        var controller = gameObject.GetComponentInAllParents<CommonPlaybackProperties>();
        controller.SetPlaybackLength(player.length);

        Audio.mute = audioMute;
        
        //Set board ratio and size
        var videoWidth = p.width;
        var videoHeight = p.height;
        
        // For example, 1920 by 1080 gives 1.78, which is also used as the board ratio. 640 by 480
        // gives 1.33, which the board raises to 1.6, while the x scale below still uses 1.33 and
        // comes to 0.2.
        var ratio = (float)videoWidth / videoHeight;
        
        var boardRatio = Mathf.Max(ratio, 1.6f);
        
        var boardSizeController = gameObject.GetComponentInAllParents<BoardSizeController>();
        
        boardSizeController?.SetBoardRatio(boardRatio);

        transform.localScale = new Vector3(ratio * 1.5f, 1, 1.5f) * 0.1f;
        
        // Play followed by Pause leaves the player paused; Update starts it once the Playing
        // setting is true.
        player.Play();
        player.Pause();
    }


    public void SetupModel(IReadonlySetting<bool> playing, IReadonlySetting<double> time, IReadonlySetting<float> speed) {
        Playing = playing;
        PlayTime = time;
        Speed = speed;
    }

    private IReadonlySetting<bool> Playing;
    private IReadonlySetting<double> PlayTime;
    private IReadonlySetting<float> Speed;

    private float lastPlayingUpdateTime = 0.0f;
    private float lastTimeUpdateTime = 0.0f;

    void Update()
    {
        if (setupComplete)
        {
            if (Playing != null && PlayTime != null && Speed != null)
            {
                if (!player.playbackSpeed.AlmostEquals(Speed.Value, float.Epsilon))
                {
                    player.playbackSpeed = Speed.Value;
                }
                if (Playing.Value != player.isPlaying) {
                    lastPlayingUpdateTime = Time.time;
                    if (Playing.Value) {
                        player.Play();
                    } else {
                        player.Pause();
                    }
                }
                // Seeks only when the drift reaches half a second and the last seek is more than
                // half a second old. For example, a model time of 10.0 s against a player time of
                // 9.3 s seeks to 10.0.
                if (Math.Abs(PlayTime.Value - player.time) >= (0.5/*seconds*/) && Time.time - lastTimeUpdateTime > 0.5f) {
                    lastTimeUpdateTime = Time.time;
                    player.time = PlayTime.Value;
                }
            }
        }
    }

    public void SetVolume(float volume)
    {
        // Stored so that SetupContent applies it when it creates the audio source.
        audioVolume = volume;

        if (Audio != null)
        {
            Audio.volume = volume;
        }
    }

    public void SetMute(bool muted)
    {
        // Stored so that CompletedPreparation applies it once preparation finishes.
        audioMute = muted;

        if (Audio !=null)
        {
            Audio.mute = muted;	
        }
    }

    public void OnDestroy() {
        if (player != null) {
            GameObject.Destroy(player.gameObject);
            player.prepareCompleted -= CompletedPreparation;
            player.errorReceived -= OnPlayerOnErrorReceived;
            player = null;
        }
        if (temporaryFileCreated != null && File.Exists(temporaryFileCreated))
            File.Delete(temporaryFileCreated);
        temporaryFileCreated = null;
    }

}
