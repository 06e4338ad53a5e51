/*
 * Draws the local controller's pointing beam and its hit-point cursor from the settings in a
 * LocalBeamData object, which it fetches from the controller data container. Start spawns the
 * beam, a reticle, a cone and a direction cone as children. It then subscribes a handler to each
 * beam setting and calls that handler once with the current value, so the visuals match before any
 * change fires. OnDestroy removes the same handlers. Each frame, Update works out whether the
 * pointed-at target accepts interaction, and that result shortens the beam, fades it and gates the
 * cursor.
 */
using Velletra.Base.Settings;
using TiltFive;
using UnityEngine;
using Velletra.EngineConnector;

public class LocalBeamVisualizer : ControllerAttachment
{
    [SerializeField] GameObject beamPrefab;
    [SerializeField] GameObject reticlePrefab;
    [SerializeField] GameObject conePrefab;
    [SerializeField] GameObject directionConePrefab;

    GameObject laser;
    GameObject reticle;
    GameObject cone;
    GameObject directionCone;
    
    GameObject modeIconParent;
    
    LocalBeamData beamData;
    Material beamMat;

    /// <summary>
    /// Starts false and is rewritten every frame in Update; it feeds both the derived beam length
    /// and every cursor's visibility.
    /// </summary>
    ISetting<bool> interactionAllowed = new Setting<bool>(false);
    /// <summary>
    /// Replaced in Start by a setting derived from BeamLength and interactionAllowed; handlers
    /// attach only to that derived instance.
    /// </summary>
    IReadonlySetting<float> actualBeamLength = new Setting<float>(0);

    private void Start()
    {
        laser = Instantiate(beamPrefab);
        laser.transform.SetParent(transform, false);
        
        reticle = Instantiate(reticlePrefab);
        reticle.transform.SetParent(transform, false);
        
        cone = Instantiate(conePrefab);
        cone.transform.SetParent(transform, false);
        
        directionCone = Instantiate(directionConePrefab);
        directionCone.transform.SetParent(transform, false);

        // Gap left before the hit point when interaction is allowed, so the beam ends just short
        // of the target (length 2.0 becomes 1.96).
        float range = 0.04f;

        // Reading .material gives this renderer its own material instance, so the SetFloat and
        // SetColor calls below change only this beam; it must be set before the handlers below
        // run, since they all write to it.
        beamMat = laser.GetComponentInChildren<MeshRenderer>().material;
        beamData = Context.ControllerDataContainer().Get<LocalBeamData>();
        beamData.BeamActive.ChangedEvent += UpdateBeamActive;
        // Each handler ignores its old value, so passing the current value twice just applies it
        // now; interactionAllowed is still false here, so all cursors start hidden until the first
        // Update.
        UpdateBeamActive(beamData.BeamActive.Value, beamData.BeamActive.Value);

        beamData.BeamAcceleration.ChangedEvent += UpdateBeamAcceleration;
        UpdateBeamAcceleration(beamData.BeamAcceleration.Value, beamData.BeamAcceleration.Value);

        beamData.BeamWidth.ChangedEvent += BeamWidthOnChangedEvent;
        BeamWidthOnChangedEvent(beamData.BeamWidth.Value, beamData.BeamWidth.Value);

        beamData.BeamColor.ChangedEvent += BeamColorOnChangedEvent;
        BeamColorOnChangedEvent(beamData.BeamColor.Value, beamData.BeamColor.Value);

        beamData.BeamPulseColor.ChangedEvent += BeamPulseColorChanged;
        BeamPulseColorChanged(beamData.BeamPulseColor.Value, beamData.BeamPulseColor.Value);

        beamData.BeamHitPoint.ChangedEvent += BeamHitPointOnChangedEvent;
        BeamHitPointOnChangedEvent(beamData.BeamHitPoint.Value, beamData.BeamHitPoint.Value);

        beamData.BeamCursorActive.ChangedEvent += BeamCursorActiveOnChangedEvent;
        BeamCursorActiveOnChangedEvent(beamData.BeamCursorActive.Value, beamData.BeamCursorActive.Value);

        beamData.BeamCursor.ChangedEvent += BeamCursorOnChangedEvent;
        BeamCursorOnChangedEvent(beamData.BeamCursor.Value, beamData.BeamCursor.Value);

        // Worked cases: interactable with length 2.0 gives 1.96; not interactable with length 2.0
        // gives min(2.0, 0.3) = 0.3; not interactable with length 0.1 stays 0.1.
        actualBeamLength = beamData.BeamLength.AndTranslating(interactionAllowed,
                                                              (len, interact) => interact
                                                                                     ? len - range
                                                                                     : Mathf.Min(len, 0.3f));
        actualBeamLength.ChangedEvent += ActualBeamLengthOnChangedEvent;
        ActualBeamLengthOnChangedEvent(actualBeamLength.Value, actualBeamLength.Value);

        interactionAllowed.ChangedEvent += InteractionAllowedOnChangedEvent;
        // With false as the current value this sets the beam fadeout to 0.3 at startup.
        InteractionAllowedOnChangedEvent(interactionAllowed.Value, false);
    }

    /// <summary>
    /// Every subscription made in Start is removed here, so the shared settings stop calling into
    /// this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        beamData.BeamActive.ChangedEvent -= UpdateBeamActive;
        beamData.BeamAcceleration.ChangedEvent -= UpdateBeamAcceleration;
        beamData.BeamWidth.ChangedEvent -= BeamWidthOnChangedEvent;
        beamData.BeamColor.ChangedEvent -= BeamColorOnChangedEvent;
        beamData.BeamPulseColor.ChangedEvent -= BeamPulseColorChanged;
        beamData.BeamHitPoint.ChangedEvent -= BeamHitPointOnChangedEvent;
        beamData.BeamCursorActive.ChangedEvent -= BeamCursorActiveOnChangedEvent;
        beamData.BeamCursor.ChangedEvent -= BeamCursorOnChangedEvent;
        actualBeamLength.ChangedEvent -= ActualBeamLengthOnChangedEvent;
        interactionAllowed.ChangedEvent -= InteractionAllowedOnChangedEvent;
    }

    /// <summary>
    /// Starting far in the past makes the 10-second check in Update pass on the very first frame.
    /// </summary>
    float lastUpdateTime = -1000;

    void Update()
    {
        // A synthetic trigger press used only to ask the current modes whether a press would be
        // accepted at the last pointing state; no real input is read.
        ButtonState pressed = new ButtonState(
            new ButtonPressIdentifier(ButtonPressIdentifier.PressableButtons.Trigger,
                                      ButtonIdentifier.ButtonCategory.Execute), ButtonState.CurrButtonState.Pressed);
        bool isClickable =
            Context.Get<ModeController>().CurrentMode.ReceiveInteractionAllowed(Context, pressed,
                                                                                Context.Get<ModeInteractor>()
                                                                                       .LastPointingState);
        bool isUiClickable = (Context.Get<ModeInteractor>().GetUiInteractionMode() as VelletraUiMode)
           .CheckInteractionAllowed(Context, pressed, Context.Get<ModeInteractor>().LastPointingState);

        bool teleportPolling = Context.Get<TeleportHandler>().Polling.Value;
        
        bool defaultInteractionAllowed =
            Context.Get<ModeInteractor>().DefaultInteractionMode is DefaultVRMode &&
            CanOpenContextMenu(Context, Context.Get<ModeInteractor>().LastPointingState);

        // Interaction counts as allowed if any one of the four sources allows it.
        interactionAllowed.Value = (isClickable || isUiClickable || teleportPolling) || defaultInteractionAllowed;
        
        // Vestigial band-aid for a bug where the laser would sometimes disapear if we were off looking in the distance
        if (Time.time > lastUpdateTime + 10)
        {
            // Setting the bounds to something really large works around this problem
            laser.GetComponentInChildren<MeshFilter>().mesh.bounds =
                new Bounds(Singletons.EyePosition()?.position ?? Vector3.zero, new Vector3(1000, 1000, 1000));
            // Restarting the timer limits the bounds refresh to at most once every 10 seconds.
            lastUpdateTime = Time.time;
        }

        // The beam is put at the controller's pose every frame in world space.
        laser.transform.position = transform.position;
        laser.transform.forward = transform.forward;
        // Cursor yaw is the eye's yaw plus BeamCursorRotation, with pitch and roll forced to zero
        // so it lies flat; for example, an eye yaw of 90 and a rotation of 45 give 135. Without an
        // eye transform the base yaw is 0.
        cone.transform.eulerAngles = new Vector3(0, (Singletons.EyePosition()?.transform?.eulerAngles.y ?? 0) + beamData.BeamCursorRotation.Value, 0);
        directionCone.transform.eulerAngles = new Vector3(0, (Singletons.EyePosition()?.transform?.eulerAngles.y ?? 0) + beamData.BeamCursorRotation.Value, 0);
    }

    /// <summary>
    /// Avatars always allow the menu; otherwise the target needs a root object, and the result is
    /// true when that object is unlocked, is one of five menu types, or sits under a stream
    /// display. A locked whiteboard returns true; a locked object of another type that is not a
    /// stream returns false.
    /// </summary>
    public bool CanOpenContextMenu(IContextAccessor context, PointingState state)
    {
        if (state.ObjectRaycastedTo.GetComponentInAllParents<AvatarDisplay>() != null)
            return true;
        
        var rootObjId = state.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>();

        if (rootObjId == null)
            return false;

        var isLocked  = PropertyShortcuts.ObjectLocked(rootObjId).Value;
        var objtype = rootObjId.GetComponent<ObjectTypeIdentifier>();
        bool locAndBypassableMenu = (objtype.ObjectType.Value == ObjectTypeIdentifier.MenuType.pdf
                                  || objtype.ObjectType.Value == ObjectTypeIdentifier.MenuType.video
                                  || objtype.ObjectType.Value == ObjectTypeIdentifier.MenuType.streamBoard
                                  || objtype.ObjectType.Value == ObjectTypeIdentifier.MenuType.whiteboard
                                  || objtype.ObjectType.Value == ObjectTypeIdentifier.MenuType.image);

        // Uses Unity's implicit object-to-bool conversion, which is true when the component is
        // found.
        bool isStream = state.ObjectRaycastedTo.GetComponentInAllParents<StreamDisplayComponent>() ? true : false;
        return !isLocked || locAndBypassableMenu || isStream;
    }

    private void UpdateBeamAcceleration(Vector3 newvalue, Vector3 oldvalue)
    {
        // These property names must match the beam shader's properties.
        beamMat.SetVector("_Acceleration", newvalue);
    }

    private void BeamColorOnChangedEvent(Color newvalue, Color oldvalue)
    {
        beamMat.SetColor("_Color", newvalue);
        // Passing true includes inactive children, so hidden cursors still get the new color and
        // show it correctly once enabled.
        reticle.GetComponentInChildren<MeshRenderer>(true).material.color = newvalue;
        foreach (var conepart in cone.GetComponentsInChildren<MeshRenderer>(true))
            conepart.material.color = newvalue;
        
        directionCone.GetComponentInChildren<MeshRenderer>(true).material.color = newvalue;
    }

    private void BeamPulseColorChanged(Color newvalue, Color oldvalue)
    {
        beamMat.SetColor("_PulseColor", newvalue);
    }

    private void BeamWidthOnChangedEvent(float newvalue, float oldvalue)
    {
        beamMat.SetFloat("_Thickness", newvalue);
    }

    private void BeamHitPointOnChangedEvent(Vector3 newvalue, Vector3 oldvalue)
    {
        // All three cursors move together whatever their visibility, so switching cursor type
        // shows the new one at the right spot.
        reticle.transform.position = newvalue;
        cone.transform.position = newvalue;
        directionCone.transform.position = newvalue;
    }

    private void ActualBeamLengthOnChangedEvent(float newvalue, float oldvalue)
    {
        beamMat?.SetFloat("_EndT", newvalue);
        
        if (modeIconParent != null)
        modeIconParent.transform.localPosition = new Vector3(0, 0, Mathf.Min(0.2f, newvalue / 2));
    }

    private void InteractionAllowedOnChangedEvent(bool newvalue, bool oldvalue)
    {
        // Fadeout is 0 when the target is interactable and 0.3 otherwise.
        var fadeout = newvalue ? 0 : 0.3f;
        beamMat.SetFloat("_Fadeout", fadeout);
        UpdateCursorActive();
    }

    private void BeamCursorActiveOnChangedEvent(bool newvalue, bool oldvalue)
    {
        UpdateCursorActive();
    }

    private void BeamCursorOnChangedEvent(LocalBeamData.BeamCursorType newvalue, LocalBeamData.BeamCursorType oldvalue)
    {
        UpdateCursorActive();
    }

    private void UpdateBeamActive(bool beamActive, bool oldActive)
    {
        laser.SetActive(beamActive);
        UpdateCursorActive();
        modeIconParent?.SetActive(beamActive);
    }

    /// <summary>
    /// Each cursor shows only when the beam is active, the cursor is active, interaction is allowed
    /// and BeamCursor selects that cursor's type, so at most one of the three is visible.
    /// </summary>
    private void UpdateCursorActive()
    {
        reticle.SetActive(beamData.BeamActive.Value && beamData.BeamCursorActive.Value && interactionAllowed.Value &&
                          beamData.BeamCursor.Value == LocalBeamData.BeamCursorType.Dot);
        cone.SetActive(beamData.BeamActive.Value && beamData.BeamCursorActive.Value && interactionAllowed.Value &&
                       beamData.BeamCursor.Value == LocalBeamData.BeamCursorType.Circle);
        directionCone.SetActive(beamData.BeamActive.Value && beamData.BeamCursorActive.Value && interactionAllowed.Value &&
                       beamData.BeamCursor.Value == LocalBeamData.BeamCursorType.DirectionCircle);
    }
}
