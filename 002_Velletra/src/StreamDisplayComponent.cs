/*
 * Shows one session user's video on a mesh, using a per-instance material copy. The material's
 * texture, offset and scale change whenever the broadcasting user, their textures, their video
 * source or their presentation flag changes. Assigning BroadcastingUser drives the hook lifecycle
 * through BroadcastingUserOnChangedEvent, which releases the old user's texture hooks and acquires
 * the new user's. Surfaces under an AvatarDisplay stay bound to that avatar's user and show its
 * profile texture. Other surfaces join the static AllStreamSurfaces list and follow a connection
 * id chosen through UpdateBroadcastingUser. ContentPostLoadSetup must run before Shutdown, which
 * undoes its subscriptions.
 */
using System;
using Assets.ObjectControllers;
using Assets.Scripts;
using Velletra.Holo;
using UnityEngine;
using Velletra.Base.Settings;
using Velletra.Base.Collections;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using UnityEngine.UI;

public class StreamDisplayComponent : HoloComponent<UserStreamSurfaceData>, IContentPostLoadSetup
{
    /// <summary>
    /// Holds only surfaces that are not under an AvatarDisplay.
    /// </summary>
    public static NotifyList<StreamDisplayComponent> AllStreamSurfaces =
        new NotifyList<StreamDisplayComponent>();


    public ISetting<SessionUserWrapper> BroadcastingUser = new Setting<SessionUserWrapper>(null);
    /// <summary>
    /// Remembered so that a user who joins after UpdateBroadcastingUser was called can still be
    /// picked up in CucOnUsersListAdd.
    /// </summary>
    private string desiredBroadcastingConnectionId = null;
    /// <summary>
    /// Set for surfaces under an AvatarDisplay, so that ShowStream prefers the profile texture over
    /// the live stream.
    /// </summary>
    private bool localToProfileOnly = false;
    private string defaultUserConnId;
    public Material assignedStreamMaterial;
    public Material streamMaterial;
    
    public event Action ShutdownEvent;
    IRegistrationHook<TextureWithUVs, int> streamVidHook = null, profileVidHook = null;
    IDisposable broadcastingUserPresentationModeHook = null;
    StreamSurfaceProximityResolutionController pairedProxController = null;
    IDisposable hookBinding = null;
    
    public void ContentPostLoadSetup()
    {
        // Only a material using the chroma shader is kept as the template; any other assigned
        // material is replaced by an unlit one.
        if (GetComponent<MeshRenderer>().sharedMaterial.shader.name == "Velletra/Internal/Chroma")
        {
            assignedStreamMaterial = GetComponent<MeshRenderer>().sharedMaterial;
        }

        if (assignedStreamMaterial == null)
        {
            streamMaterial = new Material(InternalShaderAccess.UnlitShader);
        }
        else
        {
            // Copies the template, so later texture changes touch only this surface and not the
            // shared asset.
            streamMaterial = new Material(assignedStreamMaterial);
        }

        // just a placeholder; need this since the current texture may at one point be destroyed
        streamMaterial.mainTexture = Singletons.WellKnownAssets().BlankStreamImage;
        GetComponent<MeshRenderer>().sharedMaterial = streamMaterial;
        
        
        BroadcastingUser.ChangedEvent += BroadcastingUserOnChangedEvent;
        // Runs the handler once by hand, so that a value set before the subscription is hooked and
        // shown.
        BroadcastingUserOnChangedEvent(BroadcastingUser.Value, null);

        if (gameObject.GetComponentInAllParents<AvatarDisplay>() != null)
        {
            localToProfileOnly = true;
            // Assigning the avatar's user fires the handler, which hooks that user's textures.
            BroadcastingUser.Value = gameObject.GetComponentInAllParents<AvatarDisplay>().User;
        }
        
        
        pairedProxController = gameObject.AddComponent<StreamSurfaceProximityResolutionController>();
        pairedProxController.ContentPostLoadSetup();
        
        
        if (gameObject.GetComponentInAllParents<AvatarDisplay>() != null)
        {
            // skip for profile stream surfaces
        }
        else
        {
            AllStreamSurfaces.Add(this);
        }
        
        
        // These keep the surface in step with users joining and leaving the session.
        Singletons.SessionController().UsersController.AllUsers.ItemAddedEvent += CucOnUsersListAdd;
        Singletons.SessionController().UsersController.AllUsers.ItemRemovingEvent += CucOnUsersListRemove;
    }

    public void Shutdown()
    {
        if (pairedProxController != null)
        {
            pairedProxController.Shutdown();
            Component.Destroy(pairedProxController);
            pairedProxController = null;
        }
		
        Singletons.SessionController().UsersController.AllUsers.ItemAddedEvent -= CucOnUsersListAdd;
        Singletons.SessionController().UsersController.AllUsers.ItemRemovingEvent -= CucOnUsersListRemove;
        
        broadcastingUserPresentationModeHook?.Dispose();
        broadcastingUserPresentationModeHook = null;
        // Clearing the user while the change handler is still subscribed lets UnhookUser release
        // the texture hooks and detach from the user. The handler is removed only afterwards.
        if (BroadcastingUser.Value != null)
        {
            BroadcastingUser.Value = null;
        }

        BroadcastingUser.ChangedEvent -= BroadcastingUserOnChangedEvent;

        // Releases any hooks still held, for example those left after the handler was removed.
        profileVidHook?.Release();
        streamVidHook?.Release();

        AllStreamSurfaces.Remove(this);

        ShutdownEvent?.Invoke();
    }

    private void BroadcastingUserOnChangedEvent(SessionUserWrapper newValue, SessionUserWrapper oldValue)
    {
        if (oldValue != null)
        {
            UnhookUser(oldValue);
        }
        if (newValue != null)
        {
            HookAndEstablishUser(newValue);
        }
        ShowStream();
    }

    public void UpdateBroadcastingUser(string connId)
    {
        desiredBroadcastingConnectionId = connId;
        // The presentation-mode hook belongs to the previous user and is disposed before a new
        // user is looked up.
        broadcastingUserPresentationModeHook?.Dispose();
        broadcastingUserPresentationModeHook = null;
        // A null id is looked up as an empty string. If no user matches, BroadcastingUser becomes
        // null and the surface shows the blank image.
        BroadcastingUser.Value =
            Singletons.SessionController().UsersController.FindUserByConnectionId(connId ?? "");
        if (BroadcastingUser.Value != null)
        {
            broadcastingUserPresentationModeHook = BroadcastingUser.Value.User.PresentationStreamActive.Hook(BroadcastingUserPresentationMode_Changed);
        }
    }

    private void BroadcastingUserPresentationMode_Changed(bool obj)
    {
        ShowStream();
    }

    private void CucOnUsersListAdd(IReadonlyNotifyList<SessionUserWrapper> list, SessionUserWrapper item, int index)
    {
        // Re-runs the lookup when the awaited connection id appears, which sets BroadcastingUser
        // and hooks the new user.
        if (item.User.ConnectionId == desiredBroadcastingConnectionId)
        {
            UpdateBroadcastingUser(desiredBroadcastingConnectionId);
        }
    }

    private void CucOnUsersListRemove(IReadonlyNotifyList<SessionUserWrapper> list, SessionUserWrapper item, int index)
    {
        // Clears the surface when its current broadcaster leaves; the change handler then unhooks
        // them.
        if (item.User.ConnectionId == BroadcastingUser.Value?.User?.ConnectionId)
        {
            BroadcastingUser.Value = null;
        }
    }

    private void HookAndEstablishUser(SessionUserWrapper user)
    {
        // Registers this surface with the user, and UnhookUser removes it again. The video hook is
        // bound and the profile hook is subscribed, so any change to either texture triggers
        // ShowStream.
        user.StreamSurfaces.Add(this);

        streamVidHook = user.VideoTextureProvider.CreateHook();
        streamVidHook.Request(2);
        hookBinding = streamVidHook.Data.Bind(TextureOnChangedEvent);

        // Profile surfaces request the combined profile texture, and all other surfaces request
        // the users-menu texture.
        if (gameObject.GetComponentInAllParents<AvatarDisplay>() != null)
        {
            profileVidHook = user.UserProfileTextureProvider.CreateCombinedProfileTextureHook();
        }
        else
        {
            profileVidHook = user.UserProfileTextureProvider.CreateCombinedUsersMenuTextureHook();
        }
        profileVidHook.Request(2);
        profileVidHook.Data.ChangedEvent += ProfileMeshTextureOnChangedEvent;

        user.User.ActiveVideoSource.ChangedEvent += LiveVideoSourceOnChangedEvent;
        
        ShowStream();
    }

    private void UnhookUser(SessionUserWrapper user)
    {
        user.StreamSurfaces.Remove(this);
        streamVidHook?.Release();
        streamVidHook = null;
        hookBinding?.Dispose();
        hookBinding = null;
        if (profileVidHook != null)
        {
            profileVidHook.Release();
            profileVidHook.Data.ChangedEvent -= ProfileMeshTextureOnChangedEvent;
        }

        profileVidHook = null;

        user.User.ActiveVideoSource.ChangedEvent -= LiveVideoSourceOnChangedEvent;

        ShowStream();
    }

    
    private void TextureOnChangedEvent(TextureWithUVs newValue, TextureWithUVs oldValue)
    {
        ShowStream();
    }

    private void ProfileMeshTextureOnChangedEvent(TextureWithUVs newvalue, TextureWithUVs oldvalue)
    {
        ShowStream();
    }

    private void LiveVideoSourceOnChangedEvent(RtcInputSource newValue, RtcInputSource oldValue)
    {
        ShowStream();
    }

    private void ShowStream()
    {
        // Picks the texture in priority order. With no user, it shows blank. A profile-only
        // surface shows the profile texture. Otherwise the live stream is shown only while the
        // user's presentation stream is active, and blank is shown in every other case.
        if (BroadcastingUser.Value?.User != null)
        {
            
            if (localToProfileOnly && profileVidHook != null)
            {
                ShowTexture(profileVidHook.Data.Value);
            }
            else if (BroadcastingUser.Value.User.PresentationStreamActive.Value && streamVidHook != null)
            {
                ShowTexture(streamVidHook.Data.Value);
            }
            else
            {
                ShowTexture(null);
            }
        }
        else
        {
            ShowTexture(null);
        }
    }

    public void ShowTexture(TextureWithUVs tex)
    {
        // Returns early once this component is destroyed, so late event callbacks do not touch a
        // missing renderer.
        if (HelperFunctions.NullOrDestroyed(this))
            return;

        // Null falls back to the blank stream image wrapped with its default UVs.
        if(tex == null)
            tex = new TextureWithUVs(Singletons.WellKnownAssets().BlankStreamImage);

        var mat = GetComponent<Renderer>().sharedMaterial;
        // Writes to the per-instance material made in setup. UVRect position becomes the offset
        // and its size becomes the scale: a rect at (0, 0.5) with size (1, 0.5) shows the upper
        // half of the texture.
        mat.mainTexture = tex.Texture;
        mat.mainTextureOffset = tex.UVRect.position;
        mat.mainTextureScale = tex.UVRect.size;
    }
}
