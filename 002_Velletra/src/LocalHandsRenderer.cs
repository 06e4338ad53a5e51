/*
 * Replaces the local user's controller models with their avatar hands. Start derives settings from
 * the connected user's avatar data and binds handlers to them. A change of hands content id starts
 * an asynchronous model load. The loaded model is instantiated under handsRoot, gets its own
 * material copies, is tinted with the user's colors and has its colliders removed. Each frame,
 * Update moves the hands' tagged "leftCtrl"/"rightCtrl" objects onto the live controllers and
 * recomputes hasHands. Hands are visible only while not gripped, hands exist and the user allows
 * local hands; otherwise the controller renderers are shown again. OnDestroy disposes the bindings
 * and releases any pending load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using UnityEngine;
using Assets.ObjectControllers;
using Assets.Scripts.ObjectsSystem;

public class LocalHandsRenderer : MonoBehaviour
{
    /// <summary>
    /// Written only through SetGripped; hasHands is recomputed every frame in Update from the
    /// loaded hands' tagged objects.
    /// </summary>
    private ISetting<bool> gripped = new Setting<bool>(false);
    private ISetting<bool> hasHands = new Setting<bool>(false);
    
    /// <summary>
    /// Subscriptions returned by Bind, kept so OnDestroy can dispose every one of them.
    /// </summary>
    private List<IDisposable> hooks = new List<IDisposable>();

    private IReadonlySetting<string> localUserAvatarHandsId;
    private IReadonlySetting<Color4F> localUserPrimaryColor;
    private IReadonlySetting<Color4F> localUserSecondaryColor;

    /// <summary>
    /// Parent of the instantiated hands; showing or hiding the hands is done by toggling this
    /// object as a whole.
    /// </summary>
    private GameObject handsRoot;

    private IReadonlySetting<bool> showingHands;
    /// <summary>
    /// Current hands load request. The load continuation compares it against its own captured copy
    /// to drop results of superseded requests.
    /// </summary>
    private IProcessTaskHandle<GameObject> handle;
    /// <summary>
    /// Deferred room-load setup for the current hands; disposed whenever the hands are replaced or
    /// this component is destroyed.
    /// </summary>
    private IDisposable roomLoadCompleteHandle;

    private void Start()
    {
        handsRoot = new GameObject("Hands Root");
        handsRoot.transform.SetParent(transform, false);
        
        // Set before any hands load so that SetLayerRecursive can later give the loaded hands this
        // same layer.
        gameObject.layer = Layers.NotInSpectator;

        var localUserData = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser
            .SubSettingReadonly<INotifyDataUser, AvatarDataLive>(lu => lu?.AvatarData);
        
        // Missing avatar data or hands gives a null id, which the handler treats as a request to
        // remove the current hands.
        localUserAvatarHandsId = localUserData.Translating(ad => ad?.AvatarHands?.ContentId);
        hooks.Add(localUserAvatarHandsId.Bind(LocalUserAvatarHandsIdOnChangedEvent));
        
        // Missing colors fall back to black.
        localUserPrimaryColor = localUserData.Translating(ad => ad?.PrimaryColor ?? Color4F.Black);
        hooks.Add(localUserPrimaryColor.Bind(UpdatePrimaryColor));
        
        localUserSecondaryColor = localUserData.Translating(ad => ad?.SecondaryColor ?? Color4F.Black);
        hooks.Add(localUserSecondaryColor.Bind(UpdateSecondaryColor));

        // Example: gripped false, hasHands true and ShowHandsLocal null (treated as true) gives
        // true, so the hands show; gripping turns it false and the controllers return.
        showingHands = gripped.Inverse().AndSetting(hasHands).AndSetting(localUserData.Translating(luad => luad?.ShowHandsLocal ?? true));
        hooks.Add(showingHands.Bind(ShowHandsOverController));
        // Bound separately because, while hasHands is false, showingHands stays false whatever the
        // grip is, yet the touch-pad menu's active state still has to follow the grip.
        hooks.Add(gripped.Bind(GrippedOnChangedEvent));
        
    }
    
    private void GrippedOnChangedEvent(bool newvalue, bool oldvalue)
    {
        RefreshHandVisuals();
    }

    public void RefreshHandVisuals()
    {
        // Reapplies the current combined value; the old-value argument is not read.
        ShowHandsOverController(showingHands.Value, false);
    }
    
    private void ShowHandsOverController(bool showHands, bool oldvalue)
    {
        // On devices with spatial AR the hands are never shown, so the controllers stay visible.
        if (showHands && !DeviceInfo.Info.HasSpatialAr)
        {
            SetControllersActive(false);
            handsRoot.SetActive(true);
        }
        else
        {
            SetControllersActive(true);
            handsRoot.SetActive(false);
        }
    }

    private void SetControllersActive(bool active)
    {
        // The parent of each ControllerRoot is the node whose children get toggled; a missing
        // controller context is skipped.
        var leftCtrlRoot = Singletons.LeftControllerContext()?.Get<ControllerRoot>()?.transform?.parent;
        
        if (leftCtrlRoot != null) SetControllerActive(leftCtrlRoot, active);

        var rightCtrlRoot = Singletons.RightControllerContext()?.Get<ControllerRoot>()?.transform?.parent;
        if (rightCtrlRoot != null) SetControllerActive(rightCtrlRoot, active);
        
    }

    private void SetControllerActive(Transform ctrlRoot, bool active)
    {
        foreach (Transform ct in ctrlRoot.GetAllChildren())
        {
            // Children without a ControllerRoot have all their renderers, inactive ones included,
            // toggled. The ControllerRoot child keeps its renderers, and only its touch-pad menu
            // is switched, following the grip state rather than the active argument.
            if (ct.GetComponent<ControllerRoot>() == null)
            {
                var meshRenderers = ct.GetComponentsInChildren<MeshRenderer>(true);
                foreach (var mr in meshRenderers) mr.enabled = active;
            
                var skinnedRenderers = ct.GetComponentsInChildren<SkinnedMeshRenderer>(true);
                foreach (var mr in skinnedRenderers) mr.enabled = active;
            }
            else
            {
                var smm = ct.GetComponentInChildren<ContextTouchPadMenuHandler>(true);
                smm.gameObject.SetActive(gripped.Value);
            }
        }
    }

    private void OnDestroy()
    {
        roomLoadCompleteHandle?.Dispose();
        
        #region Settings Hooks

        hooks.ForEach(h => h.Dispose());
        hooks.Clear();

        #endregion

        handle?.Release();
        handle = null;
    }

    private void LocalUserAvatarHandsIdOnChangedEvent(string handsContentId, string oldHandsContentId)
    {
        // Whatever load or deferred setup was in flight is dropped before the new id is handled.
        roomLoadCompleteHandle?.Dispose();
        roomLoadCompleteHandle = null;
        
        handle?.Release();
        handle = null;

        if (string.IsNullOrEmpty(handsContentId))
        {
            //Because of the async nature of loading these VVV, we need to make sure to delete anything that hasn't yet been loaded
            ShutdownAvatarRoot(handsRoot);
        }
        else
        {
            handle = Singletons.ModelLoaderSystem()
                .Request(new ModelRequest(handsContentId, ObjectAssetIdentifier.SimpleCanonical), "Local Hands Holo Load");

            // Captured before the await: if a newer id arrives meanwhile, the handle field changes
            // and this result is ignored.
            var handleClosure = handle;
            Singletons.Scheduler().ExecInMainThreadTask(async () =>
            {
                try
                {
                    var mainHolo = await handle.Task;

                    if (handleClosure != handle) return; // Avoid Responding to run-away requests after already loaded res
                    if (this.NullOrDestroyed()) return; // Just double check we're not in a teardown state

                    // The loaded template is cloned, not used directly. Its materials are copied
                    // so that later sharedMaterial tinting changes only this instance.
                    var hands = Instantiate(mainHolo);
                    
                    //Duplicate all of our materials
                    foreach (var mr in hands.GetComponentsInChildren<Renderer>())
                        mr.sharedMaterials = mr.sharedMaterials.Select(sm => new Material(sm)).ToArray();
                
                    //Cleanup the Orig Model
                    ShutdownAvatarRoot(handsRoot);
                
                    //Move over the AnnotationPointer component data, if available
                    HoloObjectManager.CopyOverHoloComponentData(hands, mainHolo);
                    hands.SetActive(true);

                    // Gives the hands this object's layer, set in Start.
                    hands.SetLayerRecursive(gameObject.layer);

                    hands.AddComponent<HoloRootIdentifier>();

                    hands.transform.SetParent(handsRoot.transform, false);

                    // Colors are applied again because the color handlers may have run before any
                    // hands existed.
                    UpdatePrimaryColor(localUserPrimaryColor.Value);
                    UpdateSecondaryColor(localUserSecondaryColor.Value);

                    foreach (var col in hands.GetComponentsInChildren<Collider>(true)) Destroy(col);
                
                    //Now that the save file has loaded, perform our post-load setup
                    var postLoadSetups = hands.GetComponentsInChildren<IContentPostLoadSetup>(true);
                    foreach (var sup in postLoadSetups)
                        if (!sup.NullOrDestroyed())//Possible for the setup's gameObject to be destroyed already, which in turn destroys the component, so it's a previously destroyed object check
                            sup.ContentPostLoadSetup();
                    
                    //Setup our postLoad hooks
                    HoloPostCompleteRoomSetupHelper.SetupDeferredSetups(hands.GetComponents<IHoloPostCompleteRoomLoadSetup>(),
                        ref roomLoadCompleteHandle);
                }
                catch (Exception) //Regularly occurring tasks being cancelled
                {
                }
            }, nameof(LocalUserAvatarHandsIdOnChangedEvent));
        }
    }

    // Hands root, Inst -> not(Hands root, Inst)
    private void ShutdownAvatarRoot(GameObject root)
    {
        // Only the object carrying the HoloComponentAccessor is removed. Its content components
        // get Shutdown before DestroyImmediate, and the immediate destroy keeps later lookups in
        // the same frame from finding the old hands.
        if (root.GetComponentInChildren<HoloComponentAccessor>(true) is { } compAccess)
        {
            //Perform all of our pre-unload tear-downs
            var preTeardowns = compAccess.gameObject.GetComponentsInChildren<IContentPostLoadSetup>(true);
            foreach (var td in preTeardowns) td.Shutdown();
            
            DestroyImmediate(compAccess.gameObject);
        }
    }

    private void Update()
    {
        // Null while no hands are loaded, which leaves both tagged objects null and hasHands
        // false.
        var root = handsRoot.GetComponentInChildren<HoloComponentAccessor>(true)?.TaggedComponents;

        var leftCtrl = root?.GetFirstByKey("leftCtrl") as GameObject;
        var rightCtrl = root?.GetFirstByKey("rightCtrl") as GameObject;

        // Each tagged controller object shows only while its controller context exists, and then
        // copies that controller's pointing transform world position and rotation.
        leftCtrl?.SetActive(Singletons.LeftControllerContext() != null);
        
        if (leftCtrl != null && Singletons.LeftControllerContext() != null)
        {
            var ctrl = Singletons.LeftControllerContext().Get<ControllerRoot>().GetComponentInChildren<ControllerPointingParent>().transform;
            leftCtrl.transform.position = ctrl.position;
            leftCtrl.transform.eulerAngles = ctrl.eulerAngles;
        }

        rightCtrl?.SetActive(Singletons.RightControllerContext() != null);
        
        if (rightCtrl != null && Singletons.RightControllerContext() != null)
        {
            var ctrl = Singletons.RightControllerContext().Get<ControllerRoot>().GetComponentInChildren<ControllerPointingParent>().transform;
            rightCtrl.transform.position = ctrl.position;
            rightCtrl.transform.eulerAngles = ctrl.eulerAngles;
        }

        // True when either tagged object exists, whether or not its controller is connected; this
        // feeds showingHands.
        hasHands.Value = rightCtrl != null || leftCtrl != null;
    }

    /// <summary>
    /// For each "primaryColor"-tagged GameObject, the shared material color is replaced while its
    /// existing alpha is kept. Example: alpha 0.5 and new color red gives (1, 0, 0, 0.5).
    /// </summary>
    private void UpdatePrimaryColor(Color4F c)
    {
        if (handsRoot == null) return;
        
        var root = handsRoot.GetComponentInChildren<HoloComponentAccessor>(true);
        if (root != null)
        {
            var priColorTagged = root.TaggedComponents.GetByKey("primaryColor");
            foreach (var pi in priColorTagged)
            {
                var handObjMr = (pi as GameObject)?.GetComponent<MeshRenderer>()?.sharedMaterial;

                if (handObjMr != null) handObjMr.SetMatColor(c.ToColor().ColorWithAlpha(handObjMr.GetMatColor().a));
            }
        }
    }

    /// <summary>
    /// Same tinting as UpdatePrimaryColor, applied to objects tagged "secondaryColor".
    /// </summary>
    private void UpdateSecondaryColor(Color4F c)
    {
        if (handsRoot == null) return;
        
        var root = handsRoot.GetComponentInChildren<HoloComponentAccessor>(true);
        if (root != null)
        {
            var handObjects = root.TaggedComponents.GetByKey("secondaryColor");
            foreach (var pi in handObjects)
            {
                var handObjMr = (pi as GameObject)?.GetComponent<MeshRenderer>()?.sharedMaterial;

                if (handObjMr != null) handObjMr.SetMatColor(c.ToColor().ColorWithAlpha(handObjMr.GetMatColor().a));
            }
        }
    }

    // And(Inverse(\HoldingDevice), HasHands) -> Hands, InScene
    
    //INPUT: \HoldingDevice
    public void SetGripped(bool grip)
    {
        // Setting this value runs both bound grip handlers and can flip showingHands.
        gripped.Value = grip;
    }

    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so the result is the same color fully
    /// opaque.
    /// </summary>
    private Color DeAlpha(Color c)
    {
        return new Color(c.r, c.g, c.b);
    }
}
