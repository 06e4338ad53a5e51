/*
 * Publishes this GameObject as a selectable stream source to the application stream service and,
 * while the service keeps that option enabled, feeds frames into the session's RTC video source.
 * Register subscribes to the option's enabled setting. Enabling schedules SetupDriving after half
 * a second and then starts one of two loops: a camera loop that renders a fixed-size RenderTexture
 * at targetFramerate, or a screen loop that captures the screen. Disabling goes through Shutdown,
 * which stops the loop, bumps driveGeneration and undoes the setup in FinishDriving. Readback
 * components, added on demand, return pixel images through AsyncImageAcquired, which forwards them
 * only while a loop is live.
 */
using Velletra.Base.Core;
using Velletra.Base.Graphics;
using Velletra.Base.Logging;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering;
using Velletra.EngineConnector;

public class CameraStreamDriverImpl : MonoBehaviour
{
    /// <summary>
    /// Both drive loops wait 1/targetFramerate real seconds after each frame, so 15 gives about
    /// 66.7 ms between frames. It must be positive, because zero makes the wait infinite.
    /// </summary>
    public int targetFramerate = 15;
    /// <summary>
    /// Passed unchanged to the stream service as this option's priority.
    /// </summary>
    public int streamOptionPriority = 1;
    /// <summary>
    /// Target height in pixels. Camera textures use it rounded down to a multiple of 4, and the
    /// screen readbacks receive it as their height cap.
    /// </summary>
    public int ResolutionHeight = 600;
    /// <summary>
    /// Used as the width only by Constant, and by any selection value the switch in
    /// CalculateCameraResolutionWidth doesn't handle.
    /// </summary>
    public int ResolutionWidthIfConstant = 800;

    /// <summary>
    /// Chooses how CalculateCameraResolutionWidth derives the width from ResolutionHeight.
    /// </summary>
    public enum AspectRatioSelectionEnum
    {
        Constant,
        /// <summary>
        /// Uses the spectator camera's aspect while the desktop view is active, and otherwise a
        /// fixed 1.33.
        /// </summary>
        WindowAspectRatio,
        /// <summary>Follows the active (spectator) camera's aspect, as WindowAspectRatio does.</summary>
        ActiveCameraAspectRatio,
        /// <summary>A fixed 16:9 width from ResolutionHeight.</summary>
        Constant16_9,
    }

    /// <summary>
    /// Spectator and UserPerspective both drive the attached Camera and differ only in culling
    /// mask. Window captures the whole screen instead.
    /// </summary>
    public enum CameraStreamVisibilityEnum
    {
        Spectator,
        UserPerspective,
        Window
    }

    /// <summary>
    /// Non-null while a drive loop runs. It blocks a second loop from starting, makes Shutdown act,
    /// and lets AsyncImageAcquired forward images.
    /// </summary>
    private Coroutine liveDriverRoutine;
    // Bumped whenever driving stops, so a drive loop started earlier ends on its next pass.
    private int driveGeneration;

    public CameraStreamVisibilityEnum StreamVisibility = CameraStreamVisibilityEnum.Spectator;
    public AspectRatioSelectionEnum AspectRatioSelection = AspectRatioSelectionEnum.Constant;

    protected virtual void DoOnDestroy() { }

    /// <summary>
    /// The subclass hook runs while the drive state is still intact, and only then is it torn down.
    /// </summary>
    public void OnDestroy()
    {
        DoOnDestroy();

        Shutdown();
    }

    protected virtual IReadonlySetting<string> BuildNameSetting() { return new Setting<string>(gameObject.name); }
    protected virtual string BuildId() { return gameObject.name; }

    /// <summary>
    /// Renames one fixed GameObject name before anything reads gameObject.name, so the default name
    /// and id built later use the replacement.
    /// </summary>
    private void Awake()
    {
        if (gameObject.name.Equals("ApplicationStream"))
            gameObject.name = "PriraVik Application";
    }

    /// <summary>
    /// Non-null while registered with the service. Deregister clears it, and DoCameraDrive exits
    /// once it sees it null.
    /// </summary>
    ApplicationStreamService.ApplicationStreamOption thisStreamOption;
    /// <summary>
    /// Its non-null value marks Register as done, so repeat calls return early.
    /// </summary>
    IReadonlySetting<bool> streamOptionEnabled;

    protected void Register()
    {
        if (streamOptionEnabled != null)
            return;
        // On devices that CanScreenDrive rejects, Window mode never registers, and both fields
        // stay null.
        if (StreamVisibility == CameraStreamVisibilityEnum.Window && !CanScreenDrive())
            return;

        // Only the camera modes hand the service a Camera. Window hands it null.
        Camera cam = (StreamVisibility == CameraStreamVisibilityEnum.Spectator || StreamVisibility == CameraStreamVisibilityEnum.UserPerspective) ? GetComponent<Camera>() : null;
        thisStreamOption = new ApplicationStreamService.ApplicationStreamOption(BuildNameSetting(), streamOptionPriority, BuildId(), cam);

        streamOptionEnabled = Singletons.ApplicationStreamService().RegisterApplicationStreamOption(thisStreamOption);
        streamOptionEnabled.ChangedEvent += StreamOptionEnabledOnChangedEvent;
        // Calling the handler with the current value starts driving right away if the service
        // already reports the option enabled.
        StreamOptionEnabledOnChangedEvent(streamOptionEnabled.Value, streamOptionEnabled.Value);
    }

    protected void Deregister()
    {
        // Each field is checked on its own, so calling this while unregistered, or twice, does
        // nothing.
        if (thisStreamOption != null)
        {
            Singletons.ApplicationStreamService().DeregisterApplicationStreamOption(thisStreamOption);
            thisStreamOption = null;
        }

        if (streamOptionEnabled == null)
            return;

        streamOptionEnabled.ChangedEvent -= StreamOptionEnabledOnChangedEvent;
        streamOptionEnabled = null;
    }

    void StreamOptionEnabledOnChangedEvent(bool newvalue, bool oldvalue)
    {
        if (this.NullOrDestroyed())
            return;

        if (newvalue)
        {
            if (liveDriverRoutine == null)
            {
                // Starting is deferred by 0.5 s. The callback re-checks both conditions because
                // they can change during the wait: enabling and then disabling within 0.5 s starts
                // nothing, and several pending callbacks start only one loop.
                Singletons.Scheduler().ExecInMainThreadAfterDelay(0.5f, () =>
                {
                    if (liveDriverRoutine != null)
                        return;
                    if (!streamOptionEnabled.Value)
                        return;

                    // Must come before the loop starts, because both loops look up readback
                    // components that SetupDriving may add.
                    SetupDriving();
                    if (StreamVisibility == CameraStreamVisibilityEnum.Spectator || StreamVisibility == CameraStreamVisibilityEnum.UserPerspective)
                        liveDriverRoutine = Singletons.Scheduler().ExecCoRoutine(DoCameraDrive());
                    else
                        liveDriverRoutine = Singletons.Scheduler().ExecCoRoutine(DoScreenDrive());
                }, nameof(StreamOptionEnabledOnChangedEvent));
            }
        }
        else
        {
            Shutdown();
        }
    }

    /// <summary>
    /// Acts only while a loop is live, so repeated calls from disable, OnDestroy and
    /// OnApplicationQuit are harmless. Incrementing driveGeneration makes any loop still holding
    /// the older value exit on its next pass.
    /// </summary>
    void Shutdown()
    {
        if (liveDriverRoutine != null)
        {
            StopCoroutine(liveDriverRoutine);
            liveDriverRoutine = null;
            driveGeneration++;

            FinishDriving();
        }
    }

    private void SetupDriving()
    {
        // An existing readback is reused. Otherwise one of four types is added, chosen by mode and
        // by async GPU readback support. Added components stay on the GameObject after
        // FinishDriving, so the next enable reuses them.
        ITextureReadback readback = GetComponent<ITextureReadback>();
        if (readback == null)
        {
            if (StreamVisibility == CameraStreamVisibilityEnum.Spectator || StreamVisibility == CameraStreamVisibilityEnum.UserPerspective)
            {
                if (SystemInfo.supportsAsyncGPUReadback)
                {
                    DebugOutput.Info("System supports async readback");
                    readback = gameObject.AddComponent<CameraAsyncReadback>();
                }
                else
                {
                    DebugOutput.Info("System does NOT support async readback, and may suffer performance drop when streaming from the application.");
                    readback = gameObject.AddComponent<CameraSyncReadback>();
                }
            }

            else
            {
                if (SystemInfo.supportsAsyncGPUReadback)
                {
                    DebugOutput.Info("System supports async readback");
                    readback = gameObject.AddComponent<ScreenAsyncReadback>();
                }
                else
                {
                    DebugOutput.Info("System does NOT support async readback, and may suffer performance drop when streaming from the application.");
                    readback = gameObject.AddComponent<ScreenSyncReadback>();
                }
            }
        }

        if (StreamVisibility == CameraStreamVisibilityEnum.Spectator || StreamVisibility == CameraStreamVisibilityEnum.UserPerspective) //Camera driver
        {
            Camera cam = GetComponent<Camera>();
            // A texture is created only when the camera has none. Both sides are rounded down to a
            // multiple of 4; for example, Constant16_9 at height 600 gives 1064x600. DoCameraDrive
            // later replaces the texture if the size changes.
            if (cam.targetTexture == null)
            {
                int resWidth = CalculateCameraResolutionWidth();
                cam.targetTexture = new RenderTexture(resWidth / 4 * 4, ResolutionHeight / 4 * 4, 24);
                cam.forceIntoRenderTexture = true;
            }

            // Modifier components such as FollowActiveCamera are enabled here and disabled again
            // in FinishDriving.
            ICameraStreamComponent[] modifierComps = GetComponents<ICameraStreamComponent>();
            foreach (ICameraStreamComponent comp in modifierComps)
                comp.Enable();

            // The UserPerspective mask is picked once per setup from the desktop-view state. It
            // isn't updated while the loop runs.
            if (StreamVisibility == CameraStreamVisibilityEnum.UserPerspective)
            {
                if (Singletons.ActiveCameraTracker().DesktopViewActive.Value)
                    cam.cullingMask = Layers.HoloCamLayerMask;
                else
                    cam.cullingMask = Layers.VrLayerMask;
            }
            else
            {
                cam.cullingMask = Layers.HoloCamLayerMaskWithSelf;
            }

            cam.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            // Lets the camera readback copy pixels right after this camera renders. FinishDriving
            // removes the handler.
            RenderPipelineManager.endCameraRendering += RenderPipelineManagerOnendCameraRendering;
            Singletons.SessionController().RtcContext.OverrideDirectLocalVideoSource(cam.targetTexture);
        }

        // Subscribed through ITextureReadback. FinishDriving unsubscribes through ICameraReadback
        // or IScreenReadback, whichever is present.
        readback.ImageRead += AsyncImageAcquired;
    }

    /// <summary>
    /// The pipeline raises this event for every camera, so the handler forwards only renders of
    /// this component's own Camera.
    /// </summary>
    private void RenderPipelineManagerOnendCameraRendering(ScriptableRenderContext ctx, Camera cam)
    {
        if (StreamVisibility != CameraStreamVisibilityEnum.Spectator && StreamVisibility != CameraStreamVisibilityEnum.UserPerspective)
            return;

        Camera thiscam = GetComponent<Camera>();
        if (cam != thiscam)
            return;

        GetComponent<ICameraReadback>().NotifyCameraRendered(cam);
    }

    private IEnumerator DoCameraDrive()
    {
        // A captured value that Shutdown's increment invalidates. It ends this loop even if it
        // outlives StopCoroutine.
        int generation = driveGeneration;
        Camera cam = GetComponent<Camera>();
        if (cam == null)
        {
            FinishDriving();
            yield break;
        }

        ICameraReadback readback = GetComponent<ICameraReadback>();
        Singletons.SessionController().RtcContext.OverrideDirectLocalVideoSource(cam.targetTexture);

        while (true)
        {
            if (generation != driveGeneration)
                yield break;

            if (!streamOptionEnabled.Value)
                yield break;

            if (thisStreamOption == null)
                yield break;

            //Wait for capture to fold
            if (readback.ReadbackQueueLength > 4)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            int resWidth = CalculateCameraResolutionWidth();
            // Compares the rounded target size with the camera's current pixel size. On a
            // mismatch, for example after the window aspect changes, it swaps textures and
            // re-points the RTC source before destroying the old texture.
            if (resWidth / 4 * 4 != cam.pixelWidth || ResolutionHeight / 4 * 4 != cam.pixelHeight)
            {
                RenderTexture newTex = new RenderTexture(resWidth / 4 * 4, ResolutionHeight / 4 * 4, 24);

                RenderTexture tmp = cam.targetTexture;
                cam.targetTexture = newTex;
                Singletons.SessionController().RtcContext.OverrideDirectLocalVideoSource(cam.targetTexture);

                Destroy(tmp);
            }

            // An explicit render each pass. Its end-of-render event triggers the readback.
            cam.Render();
            yield return new WaitForSecondsRealtime(1f / targetFramerate);
        }
    }

    bool CanScreenDrive()
    {
        string device = Singletons.DeviceInitManager().CurrentDevice;
        // Screen capture is refused for a fixed list of device identifiers.
        return device != "focus" && device != "magicleap" && device != "quest" && device != "pico";
    }



    private IEnumerator DoScreenDrive() //Driver for screen stream
    {
        int generation = driveGeneration;
        IScreenReadback readback = GetComponent<IScreenReadback>();
        while (true)
        {
            // Uses break rather than yield break so that readback.Shutdown below runs. When the
            // coroutine is stopped from outside, that trailing code does not run.
            if (generation != driveGeneration || !streamOptionEnabled.Value)
                break;

            //Wait for capture to fold
            if (readback.ReadbackQueueLength > 4)
            {
                yield return new WaitForEndOfFrame();
                continue;
            }

            yield return new WaitForEndOfFrame();
            // Set on every pass, so a change to ResolutionHeight takes effect at the next capture.
            readback.SetTargetHeight(ResolutionHeight);
            var texture = readback.DoCapture();

            // The returned texture is handed over on every pass because a readback may replace its
            // texture when the size changes.
            Singletons.SessionController().RtcContext.OverrideDirectLocalVideoSource(texture);
            yield return new WaitForSecondsRealtime(1f / targetFramerate);
        }

        yield return new WaitForSeconds(0.5f);
        readback.Shutdown();
    }

    void AsyncImageAcquired(IImage2D image)
    {
        // Drops images that arrive after Shutdown, such as one finalized at the end of the frame
        // in which driving stopped.
        if (liveDriverRoutine == null)
            return;
        
        Singletons.SessionController().RtcContext.ProvideImageToImageVideoSource(image);
    }

    void FinishDriving()
    {
        RenderPipelineManager.endCameraRendering -= RenderPipelineManagerOnendCameraRendering;

        ICameraStreamComponent[] modifierComps = GetComponents<ICameraStreamComponent>();
        foreach (ICameraStreamComponent comp in modifierComps)
            comp.Disable();

        var camReadback = GetComponent<ICameraReadback>();
        if (camReadback != null)
            camReadback.ImageRead -= AsyncImageAcquired;

        var scrReadback = GetComponent<IScreenReadback>();
        if (scrReadback != null)
            scrReadback.ImageRead -= AsyncImageAcquired;
        
        // RtcContext may be null here, in which case the source reset is skipped.
        Singletons.SessionController().RtcContext?.OverrideDirectLocalVideoSource(null);
    }

    /// <summary>
    /// For height 600: Constant gives 800. Constant16_9 gives round(1066.67) = 1067. Window or
    /// ActiveCamera with the desktop view active and aspect 1.7778 gives 1067, and with the view
    /// inactive gives round(798) = 798. Callers round the width down to a multiple of 4.
    /// </summary>
    int CalculateCameraResolutionWidth()
    {
        int resWidth = ResolutionWidthIfConstant;

        switch (AspectRatioSelection)
        {
            case AspectRatioSelectionEnum.Constant16_9:
                resWidth = (int)Math.Round(ResolutionHeight * 16f / 9f);
                break;
            case AspectRatioSelectionEnum.WindowAspectRatio:
            case AspectRatioSelectionEnum.ActiveCameraAspectRatio:
                {
                    if (Singletons.ActiveCameraTracker().DesktopViewActive.Value)
                        resWidth = (int)Math.Round((ResolutionHeight * Singletons.DeviceInitManager().Device.Spectator.mainCamera?.aspect) ?? 1f);
                    else
                        resWidth = (int)Math.Round(ResolutionHeight * 1.33f);
                    break;
                }
        }

        return resWidth;
    }

    private void OnApplicationQuit()
    {
        Shutdown();
    }
}
