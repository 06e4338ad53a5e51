/*
 * Keeps CameraAvailable true only while the local user's active video source is not named like a
 * camera and AR mode is off. Setup subscribes to local-user and AR-mode changes and follows the
 * current user's video source. Shutdown removes the local-user and AR-mode subscriptions.
 */
using Assets.Scripts;
using UnityEngine;

public class iOSCameraResourceManager
{
    public void Setup()
    {
        Singletons.SessionController().UsersController.LocalUser.ChangedEvent += HandleLocalUserChanged;
        Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.ChangedEvent += HandleCurrentCameraImplChanged;
        
        // Hooks the user already present, since ChangedEvent only reports later changes.
        HandleLocalUserChanged(Singletons.SessionController().UsersController.LocalUser, null);
        
        // The stream state starts as null, so the flag depends on AR mode alone until the next
        // video source change.
        currentStreamState = null;
        CheckCameraUsage();
    }
    
    void HandleLocalUserChanged(SessionUserWrapper n, SessionUserWrapper o)
    {
        // The subscription moves from the old user to the new one, so only the current user's
        // source is followed.
        if (n?.User != null)
            n.User.ActiveVideoSource.ChangedEvent += HandleLiveVideoSourceChanged;
        
        if (o?.User != null)
            o.User.ActiveVideoSource.ChangedEvent -= HandleLiveVideoSourceChanged;
    }
    
    void HandleLiveVideoSourceChanged(Velletra.RtcCommon.RtcInputSource n, Velletra.RtcCommon.RtcInputSource o)
    {
        currentStreamState = n;
        CheckCameraUsage();
    }
    
    void HandleCurrentCameraImplChanged(bool n, bool o)
    {
        CheckCameraUsage();
    }
    
    private Velletra.RtcCommon.RtcInputSource currentStreamState;
    public Velletra.Base.Settings.Setting<bool> CameraAvailable { get; private set; } = new Velletra.Base.Settings.Setting<bool>(true);

    void CheckCameraUsage()
    {
        // Case-insensitive substring test: a source named "Front Camera" lowers to "front camera",
        // which contains "camera", so the flag becomes false.
        CameraAvailable.Value = (currentStreamState == null || !currentStreamState.Name.ToLowerInvariant().Contains("camera")) && !Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value;
    }
    
    public void Shutdown()
    {
        Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.ChangedEvent -= HandleCurrentCameraImplChanged;

        Singletons.SessionController().UsersController.LocalUser.ChangedEvent -= HandleLocalUserChanged;
    }
}
