/*
 * AvatarDisplay turns one session participant's shared avatar selection and live copresence into a
 * visible body and hands in the scene. Setup derives colors, selections and scales from the user
 * data setting. Changes to these queue body and hand loads on one task sequence, and each load
 * resolves a content id, requests a model, places a clone under the body or hands root and wires
 * hands, colors, animation and transparency. Every LateUpdate applies copresence, interpolated for
 * remote users and including the follow mode that places followers behind the person they follow,
 * and publishes bounds and hand pointing transforms into the room property tree. Setup must run
 * before any of this; Shutdown unhooks the handlers, queues root teardown and releases pending
 * model requests.
 */
using Assets.Avatar.Scripts;
using Assets.ObjectControllers;
using Assets.Scripts;
using Assets.Scripts.ObjectsSystem;
using Velletra.Avatar;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.EngineConnector;
using Velletra.HoloScript.Scripting;
using Velletra.UI.Content;
using Holo.Avatar;
using ReadyPlayerMe;
using System;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Serialization;

public class AvatarDisplay : MonoBehaviour
{
    /// <summary>
    /// Null for a display without a session user; then Setup adds no UI controller or type
    /// identifier, LateUpdate publishes no properties, and showLoadingGraphic is turned on.
    /// </summary>
    public SessionUserWrapper User;
    public IReadonlySetting<bool> BodyIsRiggedAvatar => bodyIsRiggedAvatar;
    ISetting<bool> bodyIsRiggedAvatar = new Setting<bool>(false);
    /// <summary>
    /// Chosen once per display and scaled by 0.75 in follow mode, so several followers of one user
    /// spread sideways instead of stacking; an offset of 0.4 puts the follower 0.3 m to the right.
    /// </summary>
    float followVisXOffset = Rand.RandomF(-1, 1);

    /// <summary>
    /// Remote users get an interpolator fed from this setting; local and user-less displays read
    /// the setting directly.
    /// </summary>
    IReadonlySetting<CoPresenceLive> coPresence;
    CopresenceInterpolator coPresenceInterpolator;
    private IReadonlySetting<Color> primaryColor, secondaryColor;

    /// <summary>
    /// Derived from the user data setting in Setup; their ChangedEvent handlers drive loading and
    /// scaling.
    /// </summary>
    private IReadonlySetting<AvatarSelectionDataLive> bodyId, handsId;
    private IReadonlySetting<float> bodyScale, handsScale;
    /// <summary>
    /// bodyContent is the placed body model under bodyRoot; follow mode toggles its visibility and
    /// the animation driver is looked up on it.
    /// </summary>
    private GameObject bodyRoot, bodyContent, handsRoot;
    /// <summary>
    /// Beam nodes on the loaded hands model; null until a hands model finishes loading, and either
    /// one may stay null when the model tags only one side.
    /// </summary>
    private CoPresenceBeamNode leftHandOb, rightHandOb;

    /// <summary>
    /// True while a body load is in flight; HandleNewAvatarLoad and the load callbacks set it back
    /// to false.
    /// </summary>
    public readonly ISetting<bool> AvatarUploading = new Setting<bool>(false);
    bool showLoadingGraphic;

    /// <summary>
    /// Order matters here: the task sequence and both roots must exist before the handlers are
    /// first called, because those calls queue loads into the roots and scale bodyRoot. The first
    /// calls pass null as the old selection, so IsRootDirty gives false and the first load never
    /// wipes root children wholesale.
    /// </summary>
    public void Setup(SessionUserWrapper user, IReadonlySetting<CoPresenceLive> coPresence, IReadonlySetting<AvatarDataLive> userData,
        IReadonlySetting<string> name, IReadonlySetting<string> loc, IReadonlySetting<float> volume)
    {
        this.coPresence = coPresence;

        User = user;

        contentLoadTaskSequence = new TaskSequence(Singletons.Scheduler().BaseScheduler);

        // With no session user, each load clears its target root before the new model arrives;
        // otherwise the old content stays visible until the clone is placed.
        showLoadingGraphic = user == null;

        if (User != null)
        {
            // Only remote users get a name tag controller and an interpolator; every later
            // GetComponent<AvatarUiController>() call checks for a remote user or for null first.
            if (User.IsLocalUser == false)
            {
                gameObject.AddComponent<AvatarUiController>().Initialize(user, name, loc, volume);
                coPresenceInterpolator = new CopresenceInterpolator(this.coPresence);
            }

            gameObject.AddComponent<ObjectTypeIdentifier>().ObjectType.Value = ObjectTypeIdentifier.MenuType.user;
        }

        bodyRoot = new GameObject("Body Root");
        bodyRoot.transform.SetParent(transform, false);
        bodyRoot.gameObject.layer = gameObject.layer;

        handsRoot = new GameObject("Hands Root");
        handsRoot.transform.SetParent(transform, false);
        handsRoot.gameObject.layer = gameObject.layer;

        // Null user data falls back to the legacy palette colors. Hand beams and tagged color
        // parts receive these settings themselves rather than fixed colors.
        primaryColor = userData.Translating(ud => ud != null ? ud.PrimaryColor.ToColor() : AssetsAccessor.LegacyColors.GetColor("avatarPrimaryColor"));
        secondaryColor = userData.Translating(ud => ud != null ? ud.SecondaryColor.ToColor() : AssetsAccessor.LegacyColors.GetColor("avatarSecondaryColor"));

        bodyId = userData.Translating(ud => { return ud == null ? null : ud.AvatarBody; });
        // Hands always resolve as a SpecificContentLocation selection, even without user data; a
        // null ContentId then falls through to the default asset-library pick in
        // HandleNewAvatarLoad.
        handsId = userData.Translating(ud =>
        {
            return new AvatarSelectionDataLive()
            {
                AvatarSelectionSource = AvatarSelectionDataLive.AvatarSelectionSourceEnum.SpecificContentLocation,
                ContentId = ud != null ? ud.AvatarHands?.ContentId : null
            };
        });

        bodyScale = userData.Translating(ud => ud != null ? ud.BodyScale : 1f);
        handsScale = userData.Translating(ud => ud != null ? ud.HandsScale : 1f);

        bodyId.ChangedEvent += BodyIdOnChangedEvent;
        handsId.ChangedEvent += HandsIdOnChangedEvent;
        bodyScale.ChangedEvent += BodyScaleOnChangedEvent;
        handsScale.ChangedEvent += HandsScaleOnChangedEvent;

        // Runs the handlers once directly so the current values take effect without waiting for a
        // change.
        BodyIdOnChangedEvent(bodyId.Value, null);
        HandsIdOnChangedEvent(handsId.Value, null);
        BodyScaleOnChangedEvent(bodyScale.Value, 1);
        HandsScaleOnChangedEvent(handsScale.Value, 1);

        // Without an interpolator, copresence changes are also applied as they arrive; LateUpdate
        // still re-applies coPresence.Value every frame.
        if (coPresenceInterpolator == null)
        {
            this.coPresence.ChangedEvent += CoPresenceOnChangedEvent;
            CoPresenceOnChangedEvent(this.coPresence.Value, null);
        }
    }

    /// <summary>
    /// Root teardown is queued on contentLoadTaskSequence, like the loads, with isDirty true so
    /// every root child is destroyed. The model request handles are released immediately, outside
    /// that sequence.
    /// </summary>
    public void Shutdown()
    {
        bodyId.ChangedEvent -= BodyIdOnChangedEvent;
        handsId.ChangedEvent -= HandsIdOnChangedEvent;
        bodyScale.ChangedEvent -= BodyScaleOnChangedEvent;
        handsScale.ChangedEvent -= HandsScaleOnChangedEvent;

        coPresence.ChangedEvent -= CoPresenceOnChangedEvent;

        coPresenceInterpolator?.Shutdown();
        coPresenceInterpolator = null;

        contentLoadTaskSequence.Next(async () =>
        {
            ShutdownAvatarRoot(bodyRoot, true);
            ShutdownAvatarRoot(handsRoot, true);
        });

        currentBodyHandle?.Release();
        currentBodyHandle = null;

        currentHandHandle?.Release();
        currentHandHandle = null;
    }

    void LateUpdate()
    {
        // Copresence is applied every frame, sampled from the interpolator at Time.time for remote
        // users or read from the raw setting otherwise.
        if (coPresenceInterpolator != null)
        {
            var interp = coPresenceInterpolator.Update(Time.time);

            DoCopresenceUpdate(interp);
        }
        else
        {
            DoCopresenceUpdate(coPresence.Value);
        }

        if (User != null)
        {
            // The user's property container is looked up again each frame;
            // FinalizeInstantiatedObject and the Rpm completion handler also use it for the
            // transparency distance multiplier and the body bounds.
            var path = new PropertyId("/users/" + User.User.ConnectionId);
            userPropsContainer = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(path);

            // A default box 1 m wide and deep and 2 m tall, standing on the origin, is defined
            // only when no bounds exist yet; FinalizeInstantiatedObject later overwrites it with
            // the loaded body's measured bounds.
            if (!userPropsContainer.GetJsonProperty("bounds").IsDefined())
            {
                JsonObject bounds = JsonObjectHelpers.BoundsToJsonObject(new AxisAlignedBoundingBox(new Float3(-0.5f, 0, -0.5f), new Float3(0.5f, 2, 0.5f)));

                userPropsContainer.DefineJsonProperty("bounds", bounds, PropertyDefs.Object_BoundsShape_Meta);
            }

            // Pointing transforms are published only for displays with a session user, since their
            // property paths use its connection id.
            UpdateHandPropsTransforms();
        }
    }

    private PropertySetManager userPropsContainer;

    private void CoPresenceOnChangedEvent(CoPresenceLive newValue, CoPresenceLive oldValue)
    {
        DoCopresenceUpdate(newValue);
    }
    TaskSequence contentLoadTaskSequence;

    /// <summary>
    /// The last copresence this display applied, after follow adjustments; displays of users
    /// following this one read it through followingUserObj.display.
    /// </summary>
    CoPresenceLive currentCopresenceInternal;

    /// <summary>
    /// Stores the value first, even a null one, so followers see this display's latest state. A
    /// null value then leaves every transform as it was.
    /// </summary>
    void DoCopresenceUpdate(CoPresenceLive newValue)
    {
        currentCopresenceInternal = newValue;

        if (newValue == null)
        {
            return;
        }

        // Hand data is captured before any follow rewrite, so a follower's beams keep tracking its
        // own controllers while its body moves to the followed user.
        var rightHandData = newValue.RightCtrl;
        var leftHandData = newValue.LeftCtrl;

        var nameTagDisplay = GetComponent<AvatarUiController>();
        if (!string.IsNullOrEmpty(newValue.FollowingConnectionId))
        {
            // User is following other user

            bool showFollowers = UserSettings.Instance.ShowFollowers.Value;

            // With followers hidden, hands still move, but the body and name tag are hidden.
            // Because of the early return, the body transform and animation driver are not
            // updated.
            if (showFollowers == false)
            {
                // if we do not want to show followers, hide them

                if (rightHandOb != null)
                {
                    MoveHand(rightHandData, rightHandOb);
                }

                if (leftHandOb != null)
                {
                    MoveHand(leftHandData, leftHandOb);
                }

                if (bodyContent != null)
                {
                    bodyContent.SetActive(false);
                }

                if (nameTagDisplay != null)
                {
                    nameTagDisplay.SetVisible(false);
                }

                return;
            }

            if (bodyContent != null)
            {
                bodyContent.SetActive(true);
            }

            if (nameTagDisplay != null)
            {
                // The tag is hidden while the local user follows this display's user. When both
                // ids are null, as for a user-less display while the local user follows no one,
                // the comparison also hides it.
                var userThatIAmFollowing = Singletons.SessionController().UsersController.LocalUser.Value?.User?.LatestCoPresence?.Value?.FollowingConnectionId;
                var localUserConnectionId = User?.User?.ConnectionId;

                if (userThatIAmFollowing == localUserConnectionId)
                {
                    nameTagDisplay.SetVisible(false);
                }
                else
                {
                    nameTagDisplay.SetVisible(true);
                }
            }

            // Apply transform and animations from followed user
            var followingUserObj = Singletons.SessionController().UsersController.FindUserByConnectionId(newValue.FollowingConnectionId);

            if (followingUserObj != null)
            {
                // This reads the followed user's latest applied copresence, which is already
                // interpolated for remote users. The changes below go to a copy of newValue, which
                // this display keeps for its own followers, so the shared copresence stays as sent.
                var followCp = followingUserObj.display.currentCopresenceInternal;
                currentCopresenceInternal = newValue = CoPresenceLive.FromPb(newValue.ToPb());

                if (followCp != null)
                {
                    newValue.BodyRoot = followCp?.BodyRoot;
                    newValue.Head = followCp?.Head;
                    newValue.View = followCp?.View;
                    newValue.Scale = followCp.Scale;
                }

                // Scale is halved every time this runs, on a fresh copy, so the halving does not
                // compound. If the followed user has no copresence, the incoming scale is halved
                // instead.
                newValue.Scale *= 0.5f; // Make followers default to half scale

                // Example: a followed root at the origin with zero rotation gives forward (0,0,1)
                // and right (1,0,0); with followVisXOffset 0.4 the follower lands at (0.3, 0,
                // -0.75) with the same rotation and animation state.
                if (newValue.BodyRoot != null)
                {
                    Quaternion newValueBodyRootRotationQuat = Quaternion.Euler(newValue.BodyRoot.transform.Rotation.ToVec3());

                    newValue.BodyRoot = new AvatarRootLive()
                    {
                        transform = new AvatarTransformLive(newValue.BodyRoot.transform.Position + // Position from targeted user
                                                            ((-0.75f * (newValueBodyRootRotationQuat * Vector3.forward)) + // Offset behind by 0.75m
                                                             (0.75f * followVisXOffset * (newValueBodyRootRotationQuat * Vector3.right))).ToFloat3(), // Horizontal offset by 0.75m * randomOffset
                                                            newValue.BodyRoot.transform.Rotation),
                        animationState = newValue.BodyRoot.animationState // Animation from targeted user
                    };
                }
            }
        }
        else
        {
            if (bodyContent != null)
            {
                bodyContent.SetActive(true);
            }

            if (nameTagDisplay != null)
            {

                var userThatIAmFollowing = Singletons.SessionController().UsersController.LocalUser.Value?.User?.LatestCoPresence?.Value?.FollowingConnectionId;
                var localUserConnectionId = User?.User?.ConnectionId;

                if (userThatIAmFollowing == localUserConnectionId)
                {
                    nameTagDisplay.SetVisible(false);
                }
                else
                {
                    nameTagDisplay.SetVisible(true);
                }
            }
        }

        if (rightHandOb != null)
        {
            MoveHand(rightHandData, rightHandOb);
        }

        if (leftHandOb != null)
        {
            MoveHand(leftHandData, leftHandOb);
        }

        // Apply body transform
        if (newValue.BodyRoot != null)
        {
            // The body pose goes into the local transform, relative to this object's parent. A
            // follow scale of 0.5 shrinks everything under this object, both roots included.
            var pos = newValue.BodyRoot.transform.Position.ToVec3();
            var rot = Quaternion.Euler(newValue.BodyRoot.transform.Rotation.ToVec3());
            var scale = new Vector3(newValue.Scale, newValue.Scale, newValue.Scale);

            Vector3 localPosition = pos;
            Quaternion localRotation = rot;

            // Apply position and rotation transform
            gameObject.transform.localPosition = localPosition;
            gameObject.transform.localRotation = localRotation;

            // Apply scale
            gameObject.transform.localScale = scale;
        }

        if (bodyContent != null)
        {
            // Only rigged bodies carry this driver; it receives the follow-adjusted value.
            var copresenceAnimationDriver = bodyContent?.GetComponent<CopresenceRiggedAvatarAnimationDriver>();

            if (copresenceAnimationDriver != null)
            {
                copresenceAnimationDriver.UpdateCoPresence(newValue);
            }
        }
    }

    /// <summary>
    /// Hands are placed in world space, unlike the body, and get the hands scale as local scale, so
    /// they also inherit this object's scale. A hand shows only for a non-rigged body whose user
    /// allows hands through the local or remote flag of the avatar selection, which defaults to
    /// true when missing. Missing controller data clears the beam and hides the hand.
    /// </summary>
    void MoveHand(AvatarControllerLive handData, CoPresenceBeamNode handOb)
    {
        if (handData != null)
        {
            var pos = handData.transform.Position.ToVec3();
            var rot = Quaternion.Euler(handData.transform.Rotation.ToVec3());

            var scale = handsScale.Value;
            var scaleVec = new Vector3(scale, scale, scale);

            handOb.gameObject.transform.position = pos;
            handOb.gameObject.transform.rotation = rot;
            handOb.gameObject.transform.localScale = scaleVec;

            var showHands = true;

            if (User != null)
            {
                showHands = User.IsLocalUser
                    ? User.User.User.UserData.Value?.AvatarSelection?.ShowHandsLocal ?? true
                    : User.User.User.UserData.Value?.AvatarSelection?.ShowHandsRemote ?? true;
            }

            handOb.gameObject.SetActive(!BodyIsRiggedAvatar.Value && showHands);

            handOb.UpdateBeam(handData.beamTarget);
        }
        else
        {
            handOb.UpdateBeam(null);
            handOb.gameObject.SetActive(false);
        }
    }

    private void BodyScaleOnChangedEvent(float newvalue, float oldvalue)
    {
        // Body scale applies to the whole bodyRoot; the hand beam scales are then applied again.
        bodyRoot.transform.localScale = new Vector3(newvalue, newvalue, newvalue);

        HandsScaleOnChangedEvent(handsScale.Value, handsScale.Value);
    }

    private void HandsScaleOnChangedEvent(float newvalue, float oldvalue)
    {
        // Ignores its arguments and reads handsScale.Value, so BodyScaleOnChangedEvent can pass
        // any numbers. A hand that has not loaded yet is skipped here and gets its scale in
        // MoveHand.
        var scale = handsScale.Value;
        var scaleVec = new Vector3(scale, scale, scale);

        if (leftHandOb != null)
        {
            leftHandOb.gameObject.transform.localScale = scaleVec;
        }

        if (rightHandOb != null)
        {
            rightHandOb.gameObject.transform.localScale = scaleVec;
        }
    }

    private void HandsIdOnChangedEvent(AvatarSelectionDataLive newValue, AvatarSelectionDataLive oldValue)
    {
        // Hand loads go through the same task sequence as body loads.
        contentLoadTaskSequence.Next("handLoad", async () =>
        {
            try
            {
                await HandleNewAvatarLoad(newValue, false, handsRoot, handsId, IsRootDirty(oldValue));
            }
            catch (Exception ex)
            {
                throw;
            }
        });
    }

    /// <summary>
    /// Only a previous RpmContent selection marks the root dirty, so the next load destroys every
    /// child left there. A null old value, as on the first call from Setup, gives false.
    /// </summary>
    private bool IsRootDirty(AvatarSelectionDataLive oldValue)
    {
        if (oldValue == null)
        {
            return false;
        }

        return oldValue.AvatarSelectionSource == AvatarSelectionDataLive.AvatarSelectionSourceEnum.RpmContent;
    }

    private void BodyIdOnChangedEvent(AvatarSelectionDataLive newValue, AvatarSelectionDataLive oldValue)
    {
        contentLoadTaskSequence.Next("bodyLoad", async () =>
        {
            try
            {
                await HandleNewAvatarLoad(newValue, true, bodyRoot, bodyId, IsRootDirty(oldValue));
            }
            catch (Exception ex)
            {
                AvatarUploading.Value = false;
                throw;
            }
        });
    }

    /// <summary>
    /// Releases this part's previous model request and deferred room setup before resolving
    /// anything. A null id clears the root. An explicit ContentId must yield a listened object that
    /// is not managed_ip_content and is Holo, or the root is cleared. An empty ContentId takes the
    /// default asset-library avatar. The selection source then decides how the model is loaded.
    /// </summary>
    private async Task HandleNewAvatarLoad(AvatarSelectionDataLive id, bool isBody, GameObject destinationRoot, IReadonlySetting<AvatarSelectionDataLive> trackedId, bool isDirty)
    {
        if (isBody)
        {
            // AvatarUploading stays true until the body is shown or its load ends without one: a
            // null id, content missing, managed, not Holo or failing, a null model, or nothing found.
            // A stale result leaves it to the newer load.
            AvatarUploading.Value = true;
            currentBodyHandle?.Release();
            currentBodyHandle = null;

            bodyRoomCompleteHandle?.Dispose();
            bodyRoomCompleteHandle = null;
        }
        else
        {
            currentHandHandle?.Release();
            currentHandHandle = null;

            handRoomCompleteHandle?.Dispose();
            handRoomCompleteHandle = null;
        }

        if (id == null)
        {
            ShutdownAvatarRoot(destinationRoot, isDirty);
            if (isBody) AvatarUploading.Value = false;

            return;
        }

        if (!string.IsNullOrWhiteSpace(id.ContentId))
        {
            // Waits for the objects system to return the object for this id; a null result clears
            // the root and ends the load.
            var targetNdo = await Singletons.NotifyController().Notify?.ObjectsSystem?.StartListeningSpecificAsync(id.ContentId);

            if (targetNdo == null)
            {
                ShutdownAvatarRoot(destinationRoot, isDirty);
                if (isBody) AvatarUploading.Value = false;

                return;
            }

            string category = null;
            // Content whose metadata category is managed_ip_content is never shown as an avatar.
            if ((targetNdo.Metadata?.TryGetValue("welneria_category", out category) ?? false) && category == "managed_ip_content")
            {
                ShutdownAvatarRoot(destinationRoot, isDirty);
                if (isBody) AvatarUploading.Value = false;

                return;
            }

            if (targetNdo.Category.Value != ObjectCategoryEnum.Holo)
            {
                // Only the local user's own display warns; a display without a session user does not.
                if (User != null && User.IsLocalUser)
                {
                    DebugOutput.Warning("Cannot load avatar. Only Holo objects are supported.");
                }

                ShutdownAvatarRoot(destinationRoot, isDirty);
                if (isBody) AvatarUploading.Value = false;

                return;
            }
        }

        // Picks among objects used as asset-library avatars, scored by the negated UserSort of
        // their connected member with a missing value counting as 0, and writes the winner's Id
        // into the passed selection. The checks for explicit ids above do not run on this pick.
        if (string.IsNullOrWhiteSpace(id.ContentId))
        {
            // Find default from ndo for type

            if (Singletons.NotifyController().Notify?.ObjectsSystem != null)
            {
                var allOb = Singletons.NotifyController().Notify.ObjectsSystem.ObjectsInfo.Values
                    .Where(ndo => ndo.Usage.Value == ObjectUsageEnum.AssetLibraryAvatar).FindBest(ndo =>
                    {
                        var userSort = ndo.ConnectedMember.Value?.UserSort?.Value ?? 0;

                        return -userSort;
                    });

                id.ContentId = allOb?.Id;
            }
        }

        if (showLoadingGraphic)
        {
            ShutdownAvatarRoot(destinationRoot, isDirty);
        }

        // Still nothing found.
        if (string.IsNullOrWhiteSpace(id.ContentId))
        {
            AvatarUploading.Value = false;

            return;
        }

        // A remote user's name tag drops to 0.5 until a loaded body reports its own height.
        if (User != null && User.IsLocalUser == false)
        {
            GetComponent<AvatarUiController>().SetHeight(0.5f);
        }

        // Sources other than these two start no load.
        switch (id.AvatarSelectionSource)
        {

            case AvatarSelectionDataLive.AvatarSelectionSourceEnum.SpecificContentLocation:
                DoLoadContentAvatar(id, isBody, destinationRoot, trackedId, isDirty);
                break;

            case AvatarSelectionDataLive.AvatarSelectionSourceEnum.RpmContent:
                DoLoadRpmAvatar(id, destinationRoot, trackedId);
                break;
        }
    }

    /// <summary>
    /// The converter carries the root, the selection and its tracked setting so the completion
    /// handler can detect a stale result. After the load starts, the root is cleared with isDirty
    /// true, destroying all its children. No request handle is stored, so HandleNewAvatarLoad and
    /// Shutdown have nothing to release for this path.
    /// </summary>
    private void DoLoadRpmAvatar(AvatarSelectionDataLive id, GameObject destinationRoot, IReadonlySetting<AvatarSelectionDataLive> trackedId)
    {
        var converter = new ReadyPlayerMeConversion
        {
            destinationRoot = destinationRoot,
            id = id,
            trackedId = trackedId
        };

        converter.OnCompleted += OnRpmAvatarLoadComplete;
        converter.OnFailedEventHandler += OnRpmAvatarLoadFail;

        converter.LoadAvatar(id.ReadyPlayerMeId);

        ShutdownAvatarRoot(destinationRoot, true);
    }

    void OnRpmAvatarLoadComplete(object sender, CompletionEventArgs args)
    {
        var outputRoot = args.Avatar;

        // Renderers are activated before the staleness check, so a stale result is activated but
        // not adopted; it only resets AvatarUploading.
        RpmActivateRenderers(outputRoot);

        if (!object.Equals(args.trackedId.Value, args.id))
        {
            AvatarUploading.Value = false;
            return;
        }

        bodyIsRiggedAvatar.Value = true;

        outputRoot.AddComponent<CopresenceRiggedAvatarAnimationDriver>();

        // This controller is looked up on the parent of the converter's parent object, while
        // FinalizeInstantiatedObject uses the one on this object.
        var transparencyController = args.parent.transform.parent.GetComponent<AvatarTransparencyController>();

        outputRoot.AddComponent<AvatarAnimationController>();

        bodyContent = outputRoot;

        AxisAlignedBoundingBox content = null;

        // Bounds are measured relative to bodyRoot; content.max.Y then becomes the name tag
        // height.
        content = Velletra.EngineConnector.HelperFunctions.GetRelativeHierarchyBounds(bodyRoot);

        if (transparencyController != null)
        {
            transparencyController.SetRoot(content, outputRoot);

            if (userPropsContainer != null)
            {
                transparencyController.SetDistanceMultiplier(userPropsContainer.SearchForScalarValue(new PropertyId("/room/avatarDistanceMult")).Translating(vs => vs?.Current?.Value?.Value ?? 1));
            }
        }

        if (User?.IsLocalUser == false)
        {
            GetComponent<AvatarUiController>().SetHeight(content.max.Y);
        }

        rightHandOb?.gameObject?.SetActive(false);
        leftHandOb?.gameObject?.SetActive(false);

        if (transparencyController != null)
        {
            transparencyController.Setup();
        }

        AvatarUploading.Value = false;
    }

    /// <summary>
    /// This will recursively activate all children objects <paramref name="root"/>.
    /// </summary>
    /// <param name="root"></param>
    void RpmActivateRenderers(GameObject root)
    {
        var skinnedMeshRenderer = root.GetComponentsInChildren<Transform>(true);

        for (int i = 0; i < skinnedMeshRenderer.Length; i++)
        {
            skinnedMeshRenderer[i].gameObject.SetActive(true);
        }
    }

    void OnRpmAvatarLoadFail(object sender, FailureEventArgs args)
    {
        AvatarUploading.Value = false;
        Debug.Log($"Avatar loading failed with error message: {args.Message}");
    }


    /// <summary>
    /// The request handle is stored before the wait so the next load for this part or Shutdown can
    /// release it. The wait runs on the main thread. A null model ends the load; then a destroyed
    /// component or a tracked selection that has moved on discards the result.
    /// </summary>
    private void DoLoadContentAvatar(AvatarSelectionDataLive id, bool isBody, GameObject destinationRoot, IReadonlySetting<AvatarSelectionDataLive> trackedId, bool isDirty)
    {
        var spawnRequestTaskGlb = Singletons.ModelLoaderSystem()
        .Request(new ModelRequest(id.ContentId,
                ObjectAssetIdentifier.SimpleCanonical),
            "Avatar Display", 1);


        if (isBody)
        {
            currentBodyHandle = spawnRequestTaskGlb;
        }
        else
        {
            currentHandHandle = spawnRequestTaskGlb;
        }

        Singletons.Scheduler().ExecInMainThreadTask(async () =>
        {
            try
            {
                var ob = await spawnRequestTaskGlb.Task;

                if (ob == null && isBody && object.Equals(trackedId.Value, id)) AvatarUploading.Value = false;
                if (ob == null) return;

                if (Velletra.EngineConnector.HelperFunctions.NullOrDestroyed(this)) return;

                if (!object.Equals(trackedId.Value, id))
                {
                    return; // Values changed, we'll be updated soon !
                }

                // The loaded model serves as a template: a clone is placed, and
                // FinalizeInstantiatedObject copies holo data from the template to the clone.
                var holoObj = Instantiate(ob);

                HoloObjectManager.ReInstantiateObjectMaterials(holoObj);

                // Old content is removed only once the clone exists, so the avatar is swapped
                // without a blank gap, unless showLoadingGraphic cleared the root earlier.
                ShutdownAvatarRoot(destinationRoot, isDirty);

                if (!Velletra.EngineConnector.HelperFunctions.NullOrDestroyed(this))
                {
                    if (isBody)
                    {
                        FinalizeInstantiatedObject(ref bodyRoomCompleteHandle, holoObj, ob, destinationRoot, isBody);
                    }
                    else
                    {
                        FinalizeInstantiatedObject(ref handRoomCompleteHandle, holoObj, ob, destinationRoot, isBody);
                    }
                }

                // A fake stream surface set through TrackFakeStreamSurface is applied again after
                // each load, since new content brings fresh stream components.
                if (fakeStreamSurfacePicUrl != null)
                {
                    SetFakeStreamSurface();
                }
            }
            catch (Exception ex)
            {
                // A cancelled load returns silently; any other failure ends AvatarUploading, but
                // only if this body selection is still the tracked one.
                if (ex is OperationCanceledException)
                {
                    return;
                }

                if (isBody && object.Equals(trackedId.Value, id)) AvatarUploading.Value = false;
            }
        }, nameof(DoLoadContentAvatar));
    }

    /// <summary>
    /// Shuts down color maintainers anywhere under the root, then the post-load setups under the
    /// first HoloComponentAccessor found, and destroys that object at once so lookups later in the
    /// same frame no longer see it. With isDirty, every remaining child is also destroyed, at the
    /// end of the frame.
    /// </summary>
    void ShutdownAvatarRoot(GameObject root, bool isDirty)
    {
        if (Velletra.EngineConnector.HelperFunctions.NullOrDestroyed(root))
        {
            return;
        }

        var acms = root.GetComponentsInChildren<AvatarColorMaintainer>(true);

        foreach (var acm in acms)
        {
            acm?.Shutdown();
        }

        var hca = root.GetComponentInChildren<HoloComponentAccessor>(true);

        if (hca != null)
        {
            var cpls = hca.gameObject.GetComponentsInChildren<IContentPostLoadSetup>(true);
            var chls = hca.gameObject.GetComponentsInChildren<IHoloPostCompleteRoomLoadSetup>(true);

            foreach (var cpl in cpls)
            {
                cpl.Shutdown();
            }

            foreach (var chl in chls)
            {
                chl.Shutdown();
            }

            DestroyImmediate(hca.gameObject);
        }

        if (isDirty)
        {
            foreach (Transform child in root.transform)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// The clone takes holo data from the template, is activated on this object's layer and
    /// parented without keeping its world pose. Grab and UI input components are removed so the
    /// avatar takes no interaction. Post-load setups run now, while room-complete setups are
    /// deferred through roomCompleteHandle, which HandleNewAvatarLoad disposes when the next load
    /// for this part starts.
    /// </summary>
    void FinalizeInstantiatedObject(ref IDisposable roomCompleteHandle, GameObject newOb, GameObject oldOb, GameObject parent, bool isBody)
    {
        HoloObjectManager.CopyOverHoloComponentData(newOb, oldOb);

        newOb.SetActive(true);

        newOb.SetLayerRecursive(gameObject.layer);

        newOb.AddComponent<HoloRootIdentifier>();

        newOb.transform.SetParent(parent.transform, false);

        foreach (var grabbable in newOb.GetComponentsInChildren<GrabbableObject>(true))
        {
            Destroy(grabbable);
        }

        foreach (var receiver in newOb.GetComponentsInChildren<IUiInputReceiver>(true))
        {
            Destroy(receiver as MonoBehaviour);
        }

        var cprls = newOb.GetComponentsInChildren<IContentPostLoadSetup>(true);

        foreach (var cp in cprls)
        {
            if (!cp.NullOrDestroyed())
            {
                cp.ContentPostLoadSetup();
            }
        }

        HoloPostCompleteRoomSetupHelper.SetupDeferredSetups(newOb.GetComponents<IHoloPostCompleteRoomLoadSetup>(), ref roomCompleteHandle);

        var hca = newOb.GetComponent<HoloComponentAccessor>();
        var transparencyController = GetComponent<AvatarTransparencyController>();

        AxisAlignedBoundingBox content = null;

        if (isBody)
        {
            bodyContent = newOb;

            content = Velletra.EngineConnector.HelperFunctions.GetRelativeHierarchyBounds(bodyRoot);

            if (transparencyController != null)
            {
                transparencyController.SetRoot(content, newOb);

                if (userPropsContainer != null)
                {
                    transparencyController.SetDistanceMultiplier(userPropsContainer.SearchForScalarValue(new PropertyId("/room/avatarDistanceMult")).Translating(vs => vs?.Current?.Value?.Value ?? 1));
                }
            }

            if (User != null && User.IsLocalUser == false)
            {
                GetComponent<AvatarUiController>().SetHeight(content.max.Y);
            }

            // Rigged when the metadata flag is set or any component is tagged riggedAvatar; rigged
            // bodies get the animation components and hide the beam hands, others show them.
            bodyIsRiggedAvatar.Value = HoloMetadataHelperFunctions.MetadataFlagExists(newOb, HoloMetadataHelperFunctions.IsRiggedAvatar) || (hca.TaggedComponents.GetByKey("riggedAvatar")?.Count ?? 0) > 0;

            if (bodyIsRiggedAvatar.Value)
            {
                newOb.AddComponent<CopresenceRiggedAvatarAnimationDriver>();
                newOb.AddComponent<AvatarAnimationController>();

                rightHandOb?.gameObject?.SetActive(false);
                leftHandOb?.gameObject?.SetActive(false);
            }
            else
            {
                rightHandOb?.gameObject?.SetActive(true);
                leftHandOb?.gameObject?.SetActive(true);
            }

            AvatarUploading.Value = false;
            if (userPropsContainer != null)
            {
                var boundsJson = JsonObjectHelpers.BoundsToJsonObject(Velletra.EngineConnector.HelperFunctions.GetRelativeHierarchyBoundsAtLevel(bodyContent));

                // Overwrites the default bounds property from LateUpdate with the measured bounds
                // of the body content.
                userPropsContainer.GetJsonProperty("bounds").UpdateValue("-", 0, new JsonGeneratorConst(boundsJson));
            }
        }

        if (transparencyController != null)
        {
            transparencyController.Setup();
        }

        if (!isBody)
        {
            // If the model tags neither side, the whole model becomes the right hand and
            // leftHandOb stays null; if it tags one side, only that side gets a beam node.
            var rcGo = hca.TaggedComponents.GetFirstByKey("rightCtrl") as GameObject;
            var lcGo = hca.TaggedComponents.GetFirstByKey("leftCtrl") as GameObject;

            if (rcGo == null && lcGo == null)
            {
                rcGo = newOb;
            }

            rcGo?.AddComponent<CoPresenceBeamNode>().Setup(primaryColor, secondaryColor, User?.IsLocalUser ?? false);
            lcGo?.AddComponent<CoPresenceBeamNode>().Setup(primaryColor, secondaryColor, User?.IsLocalUser ?? false);

            rightHandOb = rcGo?.GetComponent<CoPresenceBeamNode>();
            leftHandOb = lcGo?.GetComponent<CoPresenceBeamNode>();

            // Hands that finish loading after a rigged body stay hidden as well.
            if (bodyIsRiggedAvatar.Value)
            {
                rightHandOb?.gameObject?.SetActive(false);
                leftHandOb?.gameObject?.SetActive(false);
            }
        }

        // Every part tagged primaryColor or secondaryColor gets a color maintainer bound to the
        // matching setting; ShutdownAvatarRoot shuts these down again.
        foreach (var p in newOb.GetComponent<HoloComponentAccessor>().TaggedComponents.GetByKey("primaryColor"))
        {
            (p as GameObject)?.AddComponent<AvatarColorMaintainer>().Setup(primaryColor);
        }

        foreach (var s in newOb.GetComponent<HoloComponentAccessor>().TaggedComponents.GetByKey("secondaryColor"))
        {
            (s as GameObject)?.AddComponent<AvatarColorMaintainer>().Setup(secondaryColor);
        }

        if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.StandardDesktop)
        {
            // tieback legacy implementation of color changing avatar part as they're only implemented on the line/guest avatar.
            FindObjectOfType<AvatarColorChanger>()?.Setup(newOb);
        }
    }

    /// <summary>
    /// Null until TrackFakeStreamSurface is called; once set, each content load swaps the stream
    /// surfaces.
    /// </summary>
    private IReadonlySetting<string> fakeStreamSurfacePicUrl;
    public void TrackFakeStreamSurface(IReadonlySetting<string> picUrl)
    {
        fakeStreamSurfacePicUrl = picUrl;
    }

    void SetFakeStreamSurface()
    {
        // Every StreamDisplayComponent under bodyRoot is shut down and destroyed immediately, then
        // replaced on the same object by a fake one fed from the tracked URL setting.
        var acms = bodyRoot.GetComponentsInChildren<StreamDisplayComponent>(true);

        foreach (var acm in acms)
        {
            var go = acm.gameObject;

            acm.Shutdown();
            DestroyImmediate(acm);

            go.AddComponent<StreamDisplayComponentFake>().Setup(fakeStreamSurfacePicUrl);
        }
    }

    #region Avatar Hand Heart Fingers

    /// <summary>
    /// Bone lookups kept across frames by UpdateHandPropsTransforms.
    /// </summary>
    private Transform leftHand;
    private Transform rightHand;
    private Transform leftFinger;
    private Transform rightFinger;

    /// <summary>
    /// Hold the last published generators; null when that hand's bone was not found in the latest
    /// update.
    /// </summary>
    public Velletra.Comm.Prop.TransformProp.TransformSetGeneratorLookat LeftHandOverridingTransform;
    public Velletra.Comm.Prop.TransformProp.TransformSetGeneratorLookat RightHandOverridingTransform;

    /// <summary>
    /// UpdateHandPropsTransforms publishes a pointing transform for each humanoid hand, or clears
    /// it when that bone is missing. The bone lookups are cached and re-resolved after the bone is
    /// destroyed. A null bodyId.Value counts as no Ready Player Me body.
    /// </summary>
    public void UpdateHandPropsTransforms()
    {
        // For RpmContent bodies the pointing direction comes from the hand's right axis, positive
        // for the left hand and negated for the right; other rigs use the hand's forward axis.
        var isRpmAv = bodyId.Value?.AvatarSelectionSource == AvatarSelectionDataLive.AvatarSelectionSourceEnum.RpmContent;

        LeftHandOverridingTransform = null;
        RightHandOverridingTransform = null;

        if (leftHand.NullOrDestroyed())
        {
            // Each bone comes from the first Animator under this object, inactive ones included;
            // without an Animator the bone stays null.
            leftHand = GetComponentInChildren<Animator>(true)?.GetBoneTransform(HumanBodyBones.LeftHand);
        }

        if (leftFinger.NullOrDestroyed())
        {
            leftFinger = GetComponentInChildren<Animator>(true)?.GetBoneTransform(HumanBodyBones.LeftIndexIntermediate);
        }

        if (rightHand.NullOrDestroyed())
        {
            rightHand = GetComponentInChildren<Animator>(true)?.GetBoneTransform(HumanBodyBones.RightHand);
        }

        if (rightFinger.NullOrDestroyed())
        {
            rightFinger = GetComponentInChildren<Animator>(true)?.GetBoneTransform(HumanBodyBones.RightIndexIntermediate);
        }

        // Example: a left hand at (0,1,0) with its finger bone at (0,1.1,0) points from
        // (0,1.05,0); with no finger bone and up (0,1,0), it points from (0,1.117,0).
        float fingerTipOffset = 0.117f;

        if (leftHand != null)
        {
            Vector3 fingerPoint = leftHand.position;

            if (leftFinger != null)
            {
                fingerPoint = (leftHand.position + leftFinger.position) / 2f;
            }
            else
            {
                fingerPoint = leftHand.position + (leftHand.up * fingerTipOffset);
            }

            Vector3 forwardPoint = leftHand.forward;

            if (isRpmAv)
            {
                forwardPoint = leftHand.right;
            }

            UpdateOverridingTransform(true, fingerPoint, forwardPoint);
        }
        else
        {
            ClearOverridingHandTransform(true);
        }

        if (rightHand != null)
        {
            Vector3 fingerPoint = rightHand.position;

            if (rightFinger != null)
            {
                fingerPoint = (rightHand.position + rightFinger.position) / 2f;
            }
            else
            {
                fingerPoint = rightHand.position + (rightHand.up * fingerTipOffset);
            }

            Vector3 forwardPoint = rightHand.forward;

            if (isRpmAv)
            {
                forwardPoint = -rightHand.right;
            }

            UpdateOverridingTransform(false, fingerPoint, forwardPoint);
        }
        else
        {
            ClearOverridingHandTransform(false);
        }
    }
    /// <summary>
    /// Builds a look-at transform from pos toward pos + forward with unit scale and publishes it
    /// under the userAvatar key of the user's leftCtrl or rightCtrl transform property. User must
    /// be set, which LateUpdate checks before calling.
    /// </summary>
    private void UpdateOverridingTransform(bool left, Vector3 pos, Vector3 forward)
    {
        var handPropName = left ? "leftCtrl" : "rightCtrl";

        var path = new PropertyId("/users/" + User.User.ConnectionId + "/" + handPropName);
        var userPropsContainerToTrack = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(path);
        var userPropTransform = userPropsContainerToTrack.SearchForTransformProperty(new PropertyId("transform"));

        var tfGen = new TransformSetGeneratorLookat(
            new Velletra.Comm.Prop.VectorProp.VectorGeneratorConst(pos.ToFloat4()),
            new Velletra.Comm.Prop.VectorProp.VectorGeneratorConst(pos.ToFloat4() + forward.ToFloat4()),
            new Velletra.Comm.Prop.VectorProp.VectorGeneratorConst(new Velletra.Base.Math.Float4(1f, 1f, 1f, 1f)));

        if (left)
        {
            LeftHandOverridingTransform = tfGen;
        }
        else
        {
            RightHandOverridingTransform = tfGen;
        }

        userPropTransform.UpdateValue("userAvatar", 8, tfGen);
    }

    /// <summary>
    /// Removes only the userAvatar entry that UpdateOverridingTransform writes, on the same
    /// property path.
    /// </summary>
    private void ClearOverridingHandTransform(bool left)
    {
        var handPropName = left ? "leftCtrl" : "rightCtrl";

        var path = new PropertyId("/users/" + User.User.ConnectionId + "/" + handPropName);
        var userPropsContainerToTrack = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(path);
        var userPropTransform = userPropsContainerToTrack.SearchForTransformProperty(new PropertyId("transform"));

        userPropTransform.ClearValue("userAvatar");
    }
    #endregion

    /// <summary>
    /// Pending model requests, released when the next load for that part starts or on Shutdown; Rpm
    /// loads leave them null.
    /// </summary>
    IProcessTaskHandle<GameObject> currentBodyHandle, currentHandHandle;

    /// <summary>
    /// Deferred room-complete setups from FinalizeInstantiatedObject, disposed when the next load
    /// for that part starts.
    /// </summary>
    IDisposable bodyRoomCompleteHandle, handRoomCompleteHandle;

    float timeOfLastCoPresence;
}
