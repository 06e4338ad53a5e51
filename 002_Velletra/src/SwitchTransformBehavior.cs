/*
 * Turns holo component descriptions into Unity components on a GameObject, behind an interface
 * with one method per component kind. Most methods go through GetOrAddComponent, so repeated calls
 * reuse an existing component and only overwrite its settings. The camera, animation-clip, UI
 * text, particle and reflection-probe paths add components unconditionally. Methods usually return
 * the component that stands for the holo component, though that is not always the one configured
 * most, and the AR tracker method returns null.
 */
using Velletra.Comm;
using Velletra.Comm.Prop;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.LiveJournal;
using Velletra.Holo;
using Velletra.HoloScript;
using Velletra.HoloScript.Impl;
using Velletra.LiveRoomSystem;
using Quaternion = UnityEngine.Quaternion;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Object = UnityEngine.Object;

using System;
using Assets.ObjectControllers.HierarchyLookObjects;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.Content.DefaultHoloComponents;
using HoloComponents = Velletra.Holo.HoloComponents;
using DefaultComponentImplementations = Velletra.EngineConnector.Content.DefaultHoloComponents.DefaultComponentImplementations;

/// <summary>
/// Each Add method attaches and configures the components for one holo component kind on the given
/// GameObject. The collider overloads build physics shapes for existing meshes.
/// </summary>
public interface IHoloComponentFactory
{
    UnityEngine.Object AddSwitchTransformHandler(GameObject o, Velletra.Holo.HoloComponents.SwitchTransformData data);
    System.Threading.Tasks.Task<UnityEngine.Object> AddAudioData(GameObject o, HoloComponents.AudioAssetHoloStreamComponent component, IUnityScheduler sched);
    UnityEngine.Object AddGrabbable(GameObject o, GrabbableData data);
    UnityEngine.Object AddSolidSurface(GameObject o, SolidSurfaceData data);
    UnityEngine.Object AddVisibilityOverrideDisableAR(GameObject o, HideInArData data);
    UnityEngine.Object AddEye(GameObject o, EyeData eyeData);
    UnityEngine.Object AddHoloScriptBehavior(GameObject o, ScriptData data);
    Object AddCuttingPlane(GameObject o, Float3 cuttingPlaneSize, List<string> tagsToSkip, Color4 borderColor, float borderSize);
    Object AddCamera(GameObject o, HoloComponents.CameraHoloStreamComponent cam);
    Object AddFocusLocus(GameObject o, FocusLocusData data);
    Object AddARTrackerComponent(GameObject o, string trackerName, HoloComponentIdentifier textureId);
    Object AddStreamSurface(GameObject o, UserStreamSurfaceData data);
    void AddAnimationClip(GameObject o, AnimationClip ac, HoloComponents.AnimationClipHoloComponent achc);
    Object AddTextComponent(GameObject o, string text, int fontSize, Color4F color, HoloComponents.TextObjectHoloStreamComponent.TextAlignmentData alignment, 
        HoloComponents.TextObjectHoloStreamComponent.HorizontalOverflowData horizontalOverflow,
        HoloComponents.TextObjectHoloStreamComponent.VerticalOverflowData verticalOverflow, float textAreaWidth, float textAreaHeight, HoloComponentIdentifier compId);

    Object AddReflectionProbe(GameObject o, ReflectionProbe r, HoloComponentIdentifier compId);

    void ConstructColliderFor(MeshFilter meshFilter);
    void ConstructColliderFor(SkinnedMeshRenderer skinnedMeshRend);

    Object AddParticleSystem(GameObject o, ParticleSystem ps, HoloComponentIdentifier compId);
}

public class HoloComponentFactories : IHoloComponentFactory
{
    public Object AddSwitchTransformHandler(GameObject o, HoloComponents.SwitchTransformData data)
    {
        // Reuses an existing SwitchTransformBehavior, so repeated data replaces the earlier
        // settings on that same component.
        SwitchTransformBehavior s = GetOrAddComponent<SwitchTransformBehavior>(o);
        s.SetData(data);
        return s;
    }

    public async System.Threading.Tasks.Task<UnityEngine.Object> AddAudioData(GameObject o, HoloComponents.AudioAssetHoloStreamComponent component, IUnityScheduler sched)
    {
        // The loader decides which GameObject carries the AudioSource, so the id is attached to
        // that object, which need not be o.
        AudioSource loadedClip = await DefaultHoloComponentFactory.DoLoadAudioComponent(o, component, sched);
        // Stores the component id as a string so playback settings can be matched back to the holo
        // component.
        GetOrAddComponent<AudioPlaybackProperties>(loadedClip.gameObject).AudioComponentId = component.ComponentId.ComponentId.ToString();
        return loadedClip;
    }
    
    public Object AddGrabbable(GameObject o, GrabbableData data)
    {
        GrabbableObject go = GetOrAddComponent<GrabbableObject>(o);
        // Only the move type is copied from the grabbable data.
        go.GrabBehavior = data.MoveType;
        return go;
    }

    public Object AddSolidSurface(GameObject o, SolidSurfaceData data)
    {
        SolidSurface ss = GetOrAddComponent<SolidSurface>(o);
        ss.SetData(data);
        return ss;
    }

    public Object AddVisibilityOverrideDisableAR(GameObject o, HideInArData data)
    {
        LayerOverride so = GetOrAddComponent<LayerOverride>(o);
        so.SetData(data);
        return so;
    }

    public Object AddEye(GameObject o, EyeData eyeData)
    {
        EyeController eyeComponent = GetOrAddComponent<EyeController>(o);
        eyeComponent.SetData(eyeData);
        return eyeComponent;
    }

    public Object AddHoloScriptBehavior(GameObject o, ScriptData data)
    {
        DefaultComponentImplementations.HoloScriptBehaviour hsb =
            GetOrAddComponent<DefaultComponentImplementations.HoloScriptBehaviour>(o);

        hsb.holoScript = data.Script;
        hsb.scriptVersion = (data.ScriptVersion?.ToString() ?? "");
        return hsb;
    }

    public Object AddCuttingPlane(GameObject o, Float3 cuttingPlaneSize, List<string> tagsToSkip, Color4 borderColor, float borderSize)
    {
        // Only stores the settings. The BoxCollider and visualizer are built later in
        // CuttingPlaneComponent.Initialize, which reads CuttingPlaneSize. The tag list is assigned
        // by reference, not copied.
        CuttingPlaneComponent cpComponent = GetOrAddComponent<CuttingPlaneComponent>(o);

        cpComponent.CuttingPlaneSize = cuttingPlaneSize.ToVec3();
        cpComponent.CuttingBorderSize = borderSize;
        cpComponent.CuttingBorderColor = borderColor.ToColor();
        cpComponent.TagsToSkip = tagsToSkip;

        return cpComponent;
    }
    
    public Object AddCamera(GameObject o, HoloComponents.CameraHoloStreamComponent cam)
    {
        // driver
        CameraStreamDriverContent camDriver = o.AddComponent<CameraStreamDriverContent>();
        camDriver.targetFramerate = cam.StreamFrameRate;
        // Either follows the active camera's aspect ratio or uses a fixed 16:9, in which case
        // ResolutionWidthIfConstant applies.
        camDriver.AspectRatioSelection = cam.UseActiveCameraAspectRatio ? CameraStreamDriverImpl.AspectRatioSelectionEnum.ActiveCameraAspectRatio : CameraStreamDriverImpl.AspectRatioSelectionEnum.Constant16_9;
        camDriver.ResolutionHeight = cam.StreamResolution.y;
        camDriver.ResolutionWidthIfConstant = cam.StreamResolution.x;

        camDriver.StreamVisibility =
            CameraStreamDriverImpl.CameraStreamVisibilityEnum.Spectator;
        camDriver.streamOptionPriority = 2;

        // camera
        Camera cuc = o.AddComponent<Camera>();
        // The camera starts disabled with an empty culling mask, so on its own it renders nothing.
        cuc.enabled = false;
        cuc.clearFlags = CameraClearFlags.Skybox;
        cuc.backgroundColor = UnityEngine.Color.black;
        cuc.cullingMask = 0;
        cuc.fieldOfView = cam.FieldOfViewDegrees;
        cuc.nearClipPlane = 0.05f;
        cuc.farClipPlane = 2000f;

        // rendering-specific properties
        var cucAdditionalData = o.AddComponent<UnityEngine.Rendering.Universal.UniversalAdditionalCameraData>();
        // Selects the renderer at index 1 in the active Universal Render Pipeline asset's renderer
        // list.
        cucAdditionalData.SetRenderer(1);

        // Returns the Camera rather than the stream driver.
        return (Object)cuc;
    }

    public Object AddFocusLocus(GameObject o, FocusLocusData data)
    {

        FocusLocusComponent flComponent = GetOrAddComponent<FocusLocusComponent>(o);
        // Passes the data through HoloComponent.SetData, which logs and ignores it if the type
        // does not match.
        flComponent.SetData(data);

        return flComponent;
    }

    public Object AddStreamSurface(GameObject o, UserStreamSurfaceData data)
    {
        StreamDisplayComponent sDisplay =
            GetOrAddComponent<StreamDisplayComponent>(o);
        // Only stores the data; material setup and user hooks start in the component's
        // ContentPostLoadSetup.
        sDisplay.SetData(data);

        return sDisplay;
    }

    public void AddAnimationClip(GameObject o, AnimationClip ac, HoloComponents.AnimationClipHoloComponent achc)
    {
        var clipPlayComponent = o.AddComponent<AnimationClipPlaybackProperties>();
        clipPlayComponent.ClipLayer = achc.Layer;
        clipPlayComponent.ClipName = ac.name;
        clipPlayComponent.AnimComponentId = achc.ComponentId.ComponentId.ToString();


        // Collects the transforms the clip animates. These are every matrix sequence target, plus
        // single-sequence targets whose parameter name contains _LocalPosition, _LocalRotation or
        // _LocalScale. Missing sequence lists count as empty, and duplicates are removed before
        // each id is formatted as "../{id}/transform". Example: matrix target A, single targets A
        // with "_LocalScale" and B with "_Color" give ["../A/transform"].
        clipPlayComponent.AnimatedTransformPropertyPaths =
            (achc.MatrixSequences?.Select(m => m.TargetComponent) ?? Enumerable.Empty<HoloComponentIdentifier>()).Concat(
                (achc.SingleSequences?.Where(ss =>
                    ss.TargetParameter.ParameterName.Contains("_LocalPosition") ||
                    ss.TargetParameter.ParameterName.Contains("_LocalRotation") ||
                    ss.TargetParameter.ParameterName.Contains("_LocalScale"))?.Select(ss => ss.TargetParameter.TargetComponent) ?? Enumerable.Empty<HoloComponentIdentifier>())).Distinct().Select(aa => 
                    $"../{aa.ComponentId.ToString()}/transform").ToArray();
    }

    public void ConstructColliderFor(MeshFilter meshFilter)
    {
        // An existing MeshCollider is left as it is, so calling this twice does not add a second
        // one.
        if (meshFilter.gameObject.GetComponent<MeshCollider>() == null)
        {
            var mc = meshFilter.gameObject.AddComponent<MeshCollider>();
            mc.sharedMesh = meshFilter.sharedMesh;
        }
    }

    public void ConstructColliderFor(SkinnedMeshRenderer skinnedMeshRend)
    {
        // Always adds a new collider component, even if one is already present.
        skinnedMeshRend.gameObject.AddComponent<DeferredSkinnedMeshCollider>();
    }

    public Object AddTextComponent(GameObject o, string text, int fontSize, Color4F color, HoloComponents.TextObjectHoloStreamComponent.TextAlignmentData alignment, 
        HoloComponents.TextObjectHoloStreamComponent.HorizontalOverflowData horizontalOverflow,
        HoloComponents.TextObjectHoloStreamComponent.VerticalOverflowData verticalOverflow, float textAreaWidth, float textAreaHeight, HoloComponentIdentifier compId)
    {
        var hoText = GetOrAddComponent<Velletra.PropertyImplementations.HoloTextProperties>(o);
        hoText.TextComponentId = compId.ComponentId.ToString();
        
        // The text lives on a world-space canvas, so it is placed in the scene rather than on the
        // screen overlay.
        GetOrAddComponent<Canvas>(o).renderMode = RenderMode.WorldSpace;
        var uiText = o.AddComponent<UnityEngine.UI.Text>();
        uiText.text = text;
        uiText.font = Singletons.WellKnownAssets().MainFont;
        // These casts map the data enums to Unity enums by their numeric values, so both must keep
        // the same order.
        uiText.alignment = (TextAnchor)alignment;
        uiText.horizontalOverflow = (HorizontalWrapMode)horizontalOverflow;
        uiText.verticalOverflow = (VerticalWrapMode)verticalOverflow;
        uiText.fontSize = fontSize;
        uiText.color = color.ToColor();
        var rt = o.GetComponent<RectTransform>();

		if (rt != null)
		{
            // Defaults to 100 by 100 units. A positive width or height is divided by the local
            // scale, so the area keeps the requested size after scaling: width 2 at scale 0.01
            // gives a sizeDelta of 200.
            Vector2 newSize = new Vector2(100.0f, 100.0f);
            if (textAreaWidth > 0.0f)
			{
                newSize.x = textAreaWidth / rt.localScale.x;
            }
            if(textAreaHeight > 0.0f)
			{
                newSize.y = textAreaHeight / rt.localScale.y;
            }
            rt.sizeDelta = newSize;
        }
        // Returns the property component, not the UI Text.
        return hoText;
    }

    public Object AddReflectionProbe(GameObject o, ReflectionProbe r, HoloComponentIdentifier compId)
    {
        // We record rendered objects into the probe to capture a render of other objects
		r.cullingMask = Layers.ReflectionProbeVisible | Layers.HiddenInArLayer | Layers.StaticObjects;

        // Caps the probe resolution at 256, so 1024 becomes 256 and 128 stays unchanged.
        if (r.resolution > 256) {
            r.resolution = 256;
        }

        // The handler only registers the probe in its ContentPostLoadSetup, so the probe is not
        // live yet.
        o.AddComponent<ReflectionProbeHandler>();
		o.GetComponent<ReflectionProbeHandler>().ReflectionProbe = r;
        return o.GetComponent<ReflectionProbeHandler>();
    }

    public Object AddParticleSystem(GameObject o, ParticleSystem ps, HoloComponentIdentifier compId)
    {
        // A ParticleSystem module is a struct that writes through to its system, so setting
        // collidesWith on the local copy changes the particles.
        ParticleSystem.CollisionModule pscm = ps.collision;
        pscm.collidesWith = Layers.KinematicCollisions;
        // Both property components get the same id so they map to one holo component.
        o.AddComponent<ParticleProperties>().ParticleComponentId = compId.ComponentId.ToString();
        o.AddComponent<ParticlePlaybackProperties>().ParticleComponentId = compId.ComponentId.ToString();

        // Returns the ParticleSystem itself, not the added property components.
        return ps;
    }
    
    private T GetOrAddComponent<T>(GameObject o) where T : Component
    {
        // A component that Unity reports as destroyed counts as missing, so a fresh one is added
        // instead of reusing it.
        if (o.GetComponent<T>().NullOrDestroyed())
        {
            return o.AddComponent<T>();
        }

        return o.GetComponent<T>();
    }

    public Object AddARTrackerComponent(GameObject o, string trackerName, HoloComponentIdentifier textureId)
    {
        // Legacy trackers are rejected: the method only logs this warning and returns null, with
        // no component added.
        DebugOutput.Warning("AR trackers have been upgraded and legacy ones are no longer supported.  Please delete and re-import your trackers.");

        return null;
    }
}
