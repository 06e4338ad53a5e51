/*
 * Edits the connected user's avatar in a menu and previews each change live: body, hands, scales,
 * hand visibility and two colors. Awake clones the user's avatar data twice. liveAvatarData takes
 * every edit, and originalAvatarData is the baseline that dirtiness is measured against. Setup
 * relies on fields that Awake fills, and it then pushes the live data to the realtime display,
 * subscribes to user and upload changes, and creates the inline color picker. Settings registered
 * in the binding dictionaries drive the UI, and their ChangedEvent handlers write into
 * liveAvatarData and call UpdateAvatar. SaveDataToServer sends the live data and, on success,
 * makes it the new baseline.
 */
using System;
using System.Collections.Generic; 
using System.Linq; 
using System.Threading.Tasks; 
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Core; 
using Velletra.Base.Math;
using Velletra.Base.Settings; 
using Velletra.Comm.Comm; 
using Velletra.Comm.Comm.LocalTypes; 
using Velletra.Comm.Comm.NotifyApi; 
using Velletra.EngineConnector; 
using ReadyPlayerMe;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
  public class VelletraAvatarView : MenuBindingsAttachment
  {
    /// <summary>
    /// Public and bound as "Dirty". Some handlers set it directly, while the selection handlers
    /// recompute it by comparing live data with the baseline.
    /// </summary>
    public readonly Setting<bool> Dirty = new(false);
    private readonly Setting<bool> uploadingAvatar = new(false);
    private readonly Setting<INotifyDataObject> selectedBody = new();
    private readonly Setting<INotifyDataObject> selectedHands = new();
    private readonly Setting<float> bodyScale = new(1f);
    private readonly Setting<float> handsScale = new(1f);
    /// <summary>
    /// Picks which of the two colors the picker's callback writes. Its inverse is bound as
    /// EditingSecondaryColor.
    /// </summary>
    private Setting<bool> editingPrimaryColor = new Setting<bool>(true);
    [SerializeField] private Transform colorPickerTransform;
    private Setting<bool> showHandsLocal;
    private Setting<bool> showHandsRemote;
    private Setting<string> bodyScaleInput;
    private Setting<string> handScaleInput;
    private Setting<Color> primaryColor;
    private Setting<Color> secondaryColor;
    /// <summary>
    /// The value the picker is set up with. The toggle methods switch it between the primary and
    /// secondary color.
    /// </summary>
    private Setting<Color> currentColor;

    private DialogColorPicker currentDialogColorPicker;

    private AvatarDataLive liveAvatarData;
    private AvatarDataLive originalAvatarData; 
    private IReadonlySetting<INotifyDataUser> localUser;

    #region Setup

    public void Setup()
    {
      // The `with` expression builds a new AvatarBody that keeps every other field and forces the
      // source to Library before the first preview.
      liveAvatarData.AvatarBody = liveAvatarData.AvatarBody with { AvatarSelectionSource = AvatarSelectionDataLive.AvatarSelectionSourceEnum.Library };
      
      // The display is hooked before the first UpdateAvatar so the initial live data reaches it.
      Singletons.AvatarRealTimeDisplayHelper().HookRealtimeAvatarDisplay();
      Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);

      Singletons.AvatarRealTimeDisplayHelper().AvatarUploading.ChangedEvent += AvatarLoaded;

      localUser.ChangedEvent += LocalUserChanged;
      
      // Runs the handler once with a null previous user, so the unsubscribe branch is skipped and
      // the current user's state is applied at once.
      LocalUserChanged(localUser.Value, null);

      // Checks for screenspace
      var canvas = gameObject.GetComponentInAllParents<Canvas>();
      // Only an overlay canvas counts as screen space. No canvas, or any other render mode, takes
      // the world-space branch below.
      var isScreenSpace = canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay;

      currentDialogColorPicker =
        Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Inline Color Picker"), colorPickerTransform).GetComponent<DialogColorPicker>();
      // A picker on a world-space menu is kept out of the spectator view (on screen it stays on the
      // UI layer, where the pointer reaches it).
      if (!isScreenSpace)
      {
        currentDialogColorPicker.gameObject.SetLayerRecursive(Layers.NotInSpectator);
      }
      
      // The callback writes the picked color into whichever color editingPrimaryColor selects, in
      // both the Setting and liveAvatarData, and then refreshes the preview.
      currentDialogColorPicker.Setup(currentColor, false, c =>
      {
        if (editingPrimaryColor.Value)
        {
          primaryColor.Value = c;
          liveAvatarData.PrimaryColor = c.ToColor4F();
        }
        else
        {
          secondaryColor.Value = c;
          liveAvatarData.SecondaryColor = c.ToColor4F();
        }

        Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
      });
    }
    
    private void Awake()
    {
      bools["Dirty"] = Dirty;
      bools["UploadingAvatar"] = uploadingAvatar;
      
      textures["LoadingSpinner"] = AssetsAccessor.GetLoadingSpinner();
      
      localUser = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser;

      // Two separate Clone calls keep the live and baseline objects distinct. If no user is
      // connected or there is no avatar data, each falls back to a fresh AvatarDataLive.
      liveAvatarData = localUser.Value?.AvatarData?.Value?.Clone() ?? new AvatarDataLive();
      originalAvatarData = localUser.Value?.AvatarData?.Value?.Clone() ?? new AvatarDataLive();
      
      // The text boxes start from float.ToString, and the handlers parse them back with
      // float.TryParse. Both use the current culture, so a scale of 1.5 round-trips as the same
      // string.
      bodyScaleInput = new Setting<string>(liveAvatarData.BodyScale.ToString());
      handScaleInput = new Setting<string>(liveAvatarData.HandsScale.ToString());

      changeableStrings["BodyScaleInput"] = bodyScaleInput;
      changeableStrings["HandsScaleInput"] = handScaleInput;

      textures["AvatarPreview"] = new Setting<Texture>(Singletons.AvatarRealTimeDisplayHelper().RenderTexture);
      
      showHandsLocal = new Setting<bool>(liveAvatarData.ShowHandsLocal);
      bools["ShowHandsLocal"] = showHandsLocal;
      // The same Setting is registered as both a read-only and a changeable binding, so the UI can
      // show it and toggle it.
      changeableBools["ShowHandsLocal"] = showHandsLocal;
      showHandsLocal.ChangedEvent += ShowHandsLocalChanged;
      
      showHandsRemote = new Setting<bool>(liveAvatarData.ShowHandsRemote);
      bools["ShowHandsRemote"] = showHandsRemote;
      changeableBools["ShowHandsRemote"] = showHandsRemote;
      showHandsRemote.ChangedEvent += ShowHandsRemoteChanged;

      // Bound straight to the helper's own setting, so the UI follows whether the displayed avatar
      // is rigged.
      bools["MustShowHands"] = Singletons.AvatarRealTimeDisplayHelper().AvatarIsRigged;

      selectedHands.ChangedEvent += SelectedHandsChanged;

      selectedBody.ChangedEvent += SelectedBodyChanged;
      
      // These read localUser.Value with the same null guard as the two lines above.
      primaryColor = new Setting<Color>(localUser.Value?.AvatarData?.Value?.PrimaryColor.ToColor() ?? default);
      secondaryColor = new Setting<Color>(localUser.Value?.AvatarData?.Value?.SecondaryColor.ToColor() ?? default);
      
      // hook up all the colors
      currentColor = new Setting<Color>(DeAlpha(primaryColor.Value));
      
      bools["EditingSecondaryColor"] = HelperFunctions.Inverse(editingPrimaryColor);

      colors["PrimaryColor"] = primaryColor.Translating(c => c);
      colors["SecondaryColor"] = secondaryColor.Translating(c => c);

      this.ExecOnDestroy(Teardown);
    }

    public void Teardown()
    {
      // The display was hooked in Setup, so it is unhooked here when the view is destroyed.
      Singletons.AvatarRealTimeDisplayHelper().UnhookRealtimeAvatarDisplay();

      Singletons.AvatarRealTimeDisplayHelper().AvatarUploading.ChangedEvent -= AvatarLoaded;

      localUser.ChangedEvent -= LocalUserChanged;
      
      bodyScaleInput.ChangedEvent -= BodyScaleInputUpdated;
      handScaleInput.ChangedEvent -= HandScaleInputUpdated;
      
      selectedBody.ChangedEvent -= SelectedBodyChanged;
      selectedHands.ChangedEvent -= SelectedHandsChanged;
      
      // The picker is created only in Setup, so it can still be null here.
      if (currentDialogColorPicker != null)
      {
        Destroy(currentDialogColorPicker.gameObject);
      }
    }
    
    #endregion

    #region Save / Load

    public async Task SaveDataToServer()
    {
      var userInfo = new UserProfileInfoLive()
      {
        AvatarSelection = liveAvatarData
      };

      try
      {
        // The baseline is replaced and Dirty cleared only after the update call completes without
        // throwing. On any exception the baseline is left as it was and Dirty stays true, so the
        // edits can be saved again.
        await RestCommunicationHelpers.UpdateUserInfo(userInfo);
        originalAvatarData = liveAvatarData.Clone();
        Dirty.Value = false;
      }
      catch (Exception e)
      {
        DebugOutput.Error("Failed to update location: " + e);
        Dirty.Value = true;
      }
    }

    #endregion

    #region Clientside

    /// <summary>
    /// Writes both colors into the live data only on Desktop or Phone devices. It neither refreshes
    /// the preview nor touches Dirty.
    /// </summary>
    public void SaveColor(Color primaryColor, Color SecondaryColor)
    {
      if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Desktop || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone)
      {
        liveAvatarData.PrimaryColor = new Color4F(primaryColor.r, primaryColor.g, primaryColor.b, primaryColor.a);
        liveAvatarData.SecondaryColor =
          new Color4F(SecondaryColor.r, SecondaryColor.g, SecondaryColor.b, SecondaryColor.a);
      }
    }

    #region LocalUserUpdates


    /// <summary>
    /// DoUpdateLocalUser contains no await, so it runs to completion before this handler returns.
    /// </summary>
    private void LocalUserChanged(INotifyDataUser newLocalUser, INotifyDataUser prevLocalUser) => DoUpdateLocalUser(newLocalUser, prevLocalUser);
    
    private async Task DoUpdateLocalUser(INotifyDataUser newLocalUser, INotifyDataUser prevLocalUser)
    {
      // Handlers are removed for the previous user and re-added at the end, so switching users
      // does not leave the same handler subscribed twice.
      if (prevLocalUser != null)
      {
        bodyScaleInput.ChangedEvent -= BodyScaleInputUpdated;
        handScaleInput.ChangedEvent -= HandScaleInputUpdated;
        
        selectedHands.ChangedEvent -= SelectedHandsChanged;
        selectedBody.ChangedEvent -= SelectedBodyChanged;
      }

      if (newLocalUser != null)
      {
        // Only the baseline is taken from the new user. liveAvatarData keeps its edits, and later
        // dirtiness checks compare against the new user's data.
        originalAvatarData = newLocalUser.AvatarData.Value?.Clone() ?? new AvatarDataLive();
        
        showHandsLocal.Value = liveAvatarData.ShowHandsLocal;
        showHandsRemote.Value = liveAvatarData.ShowHandsRemote;

        bodyScale.Value = liveAvatarData.BodyScale;
        handsScale.Value = liveAvatarData.HandsScale;

        // A body picked from the library wins for both ids. For example, if the selected object
        // has Id X, both ContentId and ReadyPlayerMeId become X; otherwise the current body's ids
        // are carried over.
        liveAvatarData.AvatarBody = new AvatarSelectionDataLive()
        {
          ContentId = selectedBody.Value?.Id ?? liveAvatarData.AvatarBody?.ContentId,
          ReadyPlayerMeId = selectedBody.Value?.Id ?? liveAvatarData.AvatarBody?.ReadyPlayerMeId,
          AvatarSelectionSource = (liveAvatarData.AvatarBody?.AvatarSelectionSource).Value,
        };
        // The same rule applies to hands: the selected object's Id if there is one, else the
        // current hands' ContentId.
        liveAvatarData.AvatarHands = new ContentTypeId(selectedHands.Value?.Id ?? liveAvatarData.AvatarHands?.ContentId);
        
        Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);

        bodyScaleInput.ChangedEvent += BodyScaleInputUpdated;
        handScaleInput.ChangedEvent += HandScaleInputUpdated;
        
        selectedHands.ChangedEvent += SelectedHandsChanged;
        selectedBody.ChangedEvent += SelectedBodyChanged;

        // The color handlers are subscribed only here, once a user is present.
        primaryColor.ChangedEvent += PrimaryColorChanged;
        secondaryColor.ChangedEvent += SecondaryColorChanged;
      }
    }
    #endregion

    public void PickAvatar(VelletraPointerEvent cpe)
    {
      // Opens the library popup on avatar bodies, and SelectAvatar receives the chosen entries.
      cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), true, true, go =>
      {
        go.GetComponentInChildren<LibraryMenuBindings>().Setup(LibraryMenuBindings.LibraryType.AvatarBodies, cpe.Context, "Library", "Select Avatar", false, false, SelectAvatar);
      });
    }

    public void PickAvatarHands(VelletraPointerEvent cpe)
    {
      cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), true, true, go =>
      {
        go.GetComponentInChildren<LibraryMenuBindings>().Setup(LibraryMenuBindings.LibraryType.AvatarHands, cpe.Context, "Library", "Select Hands", false, false, SelectAvatarHands);
      });
    }
    #endregion

    #region Setting Handlers

    private void AvatarLoaded(bool newvalue, bool oldvalue)
    {
      // The spinner flag is the inverse of the helper's value: when AvatarUploading becomes false,
      // uploadingAvatar becomes true.
      uploadingAvatar.Value = !newvalue;
    }

    private void UpdateDirtinessFromAvatarDataState()
    {
      // Relies on AvatarDataLive's Equals. Reselecting the saved body or hands therefore clears
      // Dirty again.
      Dirty.Value = !originalAvatarData.Equals(liveAvatarData);
    }
    
    public void ChoosePrimaryColorToggle()
    {
      // The target is switched before currentColor changes, so the color shown belongs to the one
      // now being edited.
      editingPrimaryColor.Value = true;
      currentColor.Value = primaryColor.Value;
    }

    public void ChooseSecondaryColorToggle()
    {
      editingPrimaryColor.Value = false;
      currentColor.Value = secondaryColor.Value;
    }
    private void SecondaryColorChanged(Color newValue, Color oldValue)
    {
      // Dirty is only ever set here, never compared with the baseline, so changing a color back to
      // its saved value leaves Dirty true.
      if (newValue != oldValue)
      {
        Dirty.Value = true;
      }
      
      liveAvatarData.SecondaryColor = newValue.ToColor4F();
      Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
    }

    private void PrimaryColorChanged(Color newValue, Color oldValue)
    {
      if (newValue != oldValue)
      {
        Dirty.Value = true;
      }
      
      liveAvatarData.PrimaryColor = newValue.ToColor4F();
      Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
    }

    /// <summary>
    /// Unity's three-argument Color constructor sets alpha to 1. For example, (0.2, 0.4, 0.6, 0.5)
    /// becomes (0.2, 0.4, 0.6, 1).
    /// </summary>
    private Color DeAlpha(Color c) => new Color(c.r, c.g, c.b);

    private void ShowHandsRemoteChanged(bool newValue, bool oldValue)
    {
      // Copies the toggle into the live data, and any toggle marks the view dirty without
      // comparing with the baseline.
      showHandsRemote.Value = newValue;
      liveAvatarData.ShowHandsRemote = newValue;
      
      Dirty.Value = true;
    }

    private void ShowHandsLocalChanged(bool newValue, bool oldValue)
    {
      showHandsLocal.Value = newValue;
      liveAvatarData.ShowHandsLocal = newValue;
      
      Dirty.Value = true;
    }

    private void SelectedHandsChanged(INotifyDataObject newValue, INotifyDataObject oldValue)
    {
      liveAvatarData.AvatarHands = new ContentTypeId(newValue.Id);
      UpdateDirtinessFromAvatarDataState();

      Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
    }

    private void SelectedBodyChanged(INotifyDataObject newValue, INotifyDataObject oldValue)
    {
      // A new library-sourced body takes the chosen object's Id as ContentId but keeps the
      // previous ReadyPlayerMeId.
      liveAvatarData.AvatarBody = new AvatarSelectionDataLive()
      {
        AvatarSelectionSource = AvatarSelectionDataLive.AvatarSelectionSourceEnum.Library,
        ContentId = newValue.Id,
        ReadyPlayerMeId = liveAvatarData?.AvatarBody?.ReadyPlayerMeId,
      };
      UpdateDirtinessFromAvatarDataState();
      
      Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
    }

    private void BodyScaleInputUpdated(string newValue, string oldValue)
    {
      // Text that does not parse, such as "abc" or an empty box, is ignored: the live scale,
      // preview and Dirty stay unchanged.
      if (float.TryParse(newValue, out var possibleFloat))
      {
        liveAvatarData.BodyScale = possibleFloat;
        Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
        Dirty.Value = true;
      }
    }

    private void HandScaleInputUpdated(string newValue, string oldValue)
    {
      if (float.TryParse(newValue, out var possibleFloat))
      {
        liveAvatarData.HandsScale = possibleFloat;
        Singletons.AvatarRealTimeDisplayHelper().UpdateAvatar(liveAvatarData);
        Dirty.Value = true;
      }
    }

    #endregion 

    /// <summary>
    /// The popup is closed first. Only the first selected entry is used, and an empty list changes
    /// nothing.
    /// </summary>
    private async void SelectAvatarHands(IContextAccessor c, List<ILibraryEntry> obs, bool atOrigin)
    {
      c.Get<IPopupPlacer>().CloseTopPopup();

      var selectedEntry = obs.FirstOrDefault();
      if (selectedEntry != null)
      {
        var chosenContentID = await selectedEntry.GetContentId();
        // Resolves the entry's content id to a live object. Assigning it to selectedHands triggers
        // SelectedHandsChanged, which updates the live data and preview.
        var selectedHandsContentObject = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(chosenContentID);
        selectedHands.Value = selectedHandsContentObject;
      }
    }

    private async void SelectAvatar(IContextAccessor c, List<ILibraryEntry> obs, bool atOrigin)
    {
      c.Get<IPopupPlacer>().CloseTopPopup();

      // Assigning selectedBody runs SelectedBodyChanged. The bodyScale field is reset to 1, but
      // liveAvatarData.BodyScale is not changed here.
      var chosenContentId = await obs.FirstOrDefault().GetContentId();
      var chosenContentObject =
        await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(chosenContentId);

      selectedBody.Value = chosenContentObject;
      bodyScale.Value = 1f;
      
      // Runs after the change handler has already built the new AvatarBody, and writes the
      // resolved id onto it.
      liveAvatarData.AvatarBody.ContentId = chosenContentId;
    }
  }
}
