/*
 * Fades an avatar's renderers as the active camera nears the avatar's bounding box, and switches
 * its colliders off while it is fading. SetRoot derives the fade start and end distances from the
 * box. Update measures the camera's distance to the closest box point each frame and maps it to an
 * opacity. SetOpacity then writes that opacity into each material according to its shader. The
 * isFading setting links the two parts: its change event drives FadingStateChanged, which turns
 * colliders on only while the avatar is not fading.
 */
using System.Collections.Generic;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using UnityEngine;

public class AvatarTransparencyController : MonoBehaviour {
    [SerializeField] 
    private float distBeginTransparencyLerp = 3;
    [SerializeField] 
    private float distEndTransparencyLerp = .5f;
    [SerializeField]
    private AxisAlignedBoundingBox bounds;

    /// <summary>
    /// Last opacity applied. It is set to -1, outside the 0..1 range, so that Update's comparison
    /// sees a change and applies an opacity.
    /// </summary>
    private float currOpacity;

    private Transform usersRoot;

    private List<Renderer> renderers = new();

    public bool IsFollowingYou { get; set; }
    public bool IsLeadingYou { get; set; }

    private bool isEnabled = true;
    
    private readonly Setting<bool> isFading = new(false);

    private bool doSetLayers;

    private int layerVisible;
    private int layerHidden;

    private IReadonlySetting<double> visibleDistanceMultiplier;

    /// <summary>
    /// Scales both fade distances inversely to the visible-distance setting. A null setting gives 1
    /// and a value of 2 gives 0.5. A value of 10 or more gives 0, so the adjusted distances become
    /// 0 and nothing fades. Values under 0.001 are capped at 1000 to avoid dividing by near zero.
    /// </summary>
    private float transparencyLerpMultiplier()
    {
        var v = (float)(visibleDistanceMultiplier?.Value ?? 1);
        if (v >= 10)
            return 0;
        
        return v < 0.001 ? 1000 : 1 / (float)(visibleDistanceMultiplier?.Value ?? 1);
    }
    
    /// <summary>
    /// Outside desktop view the distances shrink to 30%. For example, begin 3 with multiplier 1
    /// gives 3 on desktop and 0.9 otherwise.
    /// </summary>
    private float distBeginTransparencyLerpAdjusted => (Singletons.ActiveCameraTracker().DesktopViewActive.Value ? 1 : .3f) * distBeginTransparencyLerp * transparencyLerpMultiplier();
    private float distEndTransparencyLerpAdjusted => (Singletons.ActiveCameraTracker().DesktopViewActive.Value ? 1 : .3f) * distEndTransparencyLerp * transparencyLerpMultiplier();

    // Start is called before the first frame update
    void Start()
    {
        gameObject.SetLayerRecursive(Layers.AvatarLayer);
        // Forces the first Update to apply an opacity, even when the avatar should stay opaque.
        currOpacity = -1;
        usersRoot = transform.root;

        isFading.ChangedEvent += FadingStateChanged;
    }
    private void OnDestroy()
    {
        isFading.ChangedEvent -= FadingStateChanged;
    }
    /// <summary>
    /// Once this is called, SetOpacity also moves the hierarchy between these layers: visLayer
    /// while any opacity remains, hiddenLayer at zero.
    /// </summary>
    public void EnableControlLayers(int visLayer, int hiddenLayer)
    {
        doSetLayers = true;
        layerVisible = visLayer;
        layerHidden = hiddenLayer;
    }

    /// <summary>
    /// Restores full opacity and clears isFading, which re-enables colliders through
    /// FadingStateChanged. Repeated calls do nothing.
    /// </summary>
    public void Disable()
    {
        if (!isEnabled)
            return;
        
        isEnabled = false;
        isFading.Value = false;
        SetOpacity(1);
    }

    public void Enable()
    {
        if (isEnabled)
            return;
        
        isEnabled = true;
        currOpacity = -1;
    }
    
    // Update is called once per frame
    void Update()
    {
        if (!isEnabled)
            return;
        
        if (Singletons.ActiveCameraTracker().ActiveCamera.Value == null)
            return;

        if (bounds == null)
            return;

        var newOpacity = 1f;
        
        var camPos = Singletons.ActiveCameraTracker().ActiveCamera.Value.transform.position;
        // Shifts the camera into the box's offset space, takes the closest box point and turns it
        // back into a vector from the camera to that point. Its length is the gap between the
        // camera and the box.
        var pnt = (bounds.CalculateClosestPointTo((camPos - transform.position).ToFloat3()).ToVec3() + transform.position - camPos);
        var distToPnt = pnt.magnitude;

        // A leading avatar counts as three times farther away, so it only fades when the camera is
        // much closer.
        if (IsLeadingYou)
            distToPnt *= 3;

        // Worked example with begin 3 and end 0.5 (desktop, multiplier 1): a distance of 1.75
        // gives (1.75 - 0.5) / 2.5 = 0.5 opacity.
        if (distToPnt < distBeginTransparencyLerpAdjusted)
        {
            // Equal begin and end distances would divide by zero, so any distance inside the range
            // is treated as fully transparent.
            if (Mathf.Abs(distBeginTransparencyLerpAdjusted - distEndTransparencyLerpAdjusted) < 0.001)
                newOpacity = 0;
            else
            {
                newOpacity = Mathf.Clamp01((distToPnt - distEndTransparencyLerpAdjusted) /
                                           (distBeginTransparencyLerpAdjusted - distEndTransparencyLerpAdjusted));
                // A following avatar skips the gradient and becomes invisible anywhere inside the
                // begin distance.
                if (distToPnt < distEndTransparencyLerpAdjusted || IsFollowingYou)
                    newOpacity = 0;
            }

            // Skipping unchanged opacities avoids walking every material on every frame.
            if (HelperFunctions.AlmostEquals(newOpacity, currOpacity))
                return;

            isFading.Value = true;
            SetOpacity(newOpacity);
            currOpacity = newOpacity;
        }
        else
        {
            if (HelperFunctions.AlmostEquals(newOpacity, currOpacity))
                return;

            // Beyond the begin distance the avatar is fully opaque and counts as not fading.
            isFading.Value = false;
            SetOpacity(newOpacity);
            currOpacity = newOpacity;
        }
    }

    void FadingStateChanged(bool fading, bool oldValue)
    {
        // Colliders stay enabled only while the avatar is not fading, so a fading avatar takes no
        // part in physics or raycasts.
        SetColliders(!fading);
    }

    void SetColliders(bool state)
    {
        // The true argument includes inactive children.
        foreach (var col in GetComponentsInChildren<Collider>(true))
            col.enabled = state;
    }

    // ReSharper disable once UnusedMember.Global
    public void SetDistanceMultiplier(IReadonlySetting<double> visDistanceMult)
    {
        visibleDistanceMultiplier = visDistanceMult;
    }
    
    /// <summary>
    /// Disabled-transparency metadata sets negative distances. The non-negative camera distance
    /// then never drops below the begin distance, so the avatar stays opaque. Bounds are left
    /// unchanged in that case.
    /// </summary>
    public void SetRoot(AxisAlignedBoundingBox size, GameObject root)
    {
        var metadata = root?.GetComponent<MetaDataComponent>();
        if (metadata != null && HoloMetadataHelperFunctions.MetadataFlagExists(metadata,
                HoloMetadataHelperFunctions.AsAvatarTransparencyDiabled))
        {
            distBeginTransparencyLerp = -1;
            distEndTransparencyLerp = -2;
            return;
        }

        bounds = size;

        var mult = 1f;
        if (HoloMetadataHelperFunctions.MetadataFlagExists(metadata,
                HoloMetadataHelperFunctions.AsAvatarTransparencyDistanceMultiplier, out var result))
        {
            mult *= Parse.ParseSingle(result) ?? 1;
        }

        // Example: a corner distance of 1.2 with multiplier 1 fades from 1.7 down to 1.2. The
        // multiplier stretches only the begin distance.
        var centerDist = size.GetCenterToCornerDistance();
        
        distBeginTransparencyLerp = (centerDist + .5f) * mult;
        distEndTransparencyLerp = centerDist;
    }
    
    public void Setup()
    {
        // Enables _FADE on every renderer's material, inactive children included.
        foreach (var renderer in GetComponentsInChildren<Renderer>(true))
        {
            renderer.material.EnableKeyword("_FADE");
        }
        
        // cache all renderers for avatar
        if (GetComponentInChildren<Renderer>(true) != null)
        {
            foreach (var rend in GetComponentsInChildren<Renderer>(true))
            {
                renderers.Add(rend);
            }
        }
    }

    void SetOpacity(float opacity)
    {
        if (doSetLayers)
        {
            // Any opacity above 0 keeps the visible layer.
            if (opacity > 0)
            {
                gameObject.SetLayerRecursive(layerVisible);
            }
            else
            {
                gameObject.SetLayerRecursive(layerHidden);
                opacity = 1; // just go normalish for the state the user is showing, they won't see them as they are not on the same layer anyway
            }
        }

        // Each material is handled by its shader name, and shaders not listed are left untouched.
        // _Transparency takes 1 - opacity, so an opacity of 0.25 writes 0.75.
        foreach (var rend in GetComponentsInChildren<Renderer>(true))
        {
            foreach (var mat in rend.materials)
            {
                switch (mat.shader.name)
                {
                    case "Velletra/Lit":
                        mat.SetFloat("_Transparency", 1 - opacity);
                        if (opacity < 0.999f)
                        {
                            mat.EnableKeyword("_FADE");
                            // Below 0.999 opacity the material goes to render queue 3000, Unity's
                            // transparent queue. Once it is essentially opaque it goes back to
                            // 2000, the opaque geometry queue.
                            mat.renderQueue = 3000;
                        }
                        else
                        {
                            mat.DisableKeyword("_FADE");
                            mat.renderQueue = 2000;
                        }
                        break;
                    case "Velletra/Internal/Chroma":
                        mat.SetFloat("_Transparency", 1 - opacity);
                        break;
                    case "Velletra/Unlit":
                        mat.SetFloat("_Transparency", 1 - opacity);
                        if (opacity < 0.999f)
                        {
                            // This keyword goes on this renderer's own material instance.
                            mat.EnableKeyword("_FADE");
                            mat.renderQueue = 3000;
                        }
                        else
                        {
                            mat.renderQueue = 2000;
                            mat.DisableKeyword("_FADE");
                        }
                        break;
                    case "Velletra/Glass":
                        mat.SetFloat("_Transparency", 1 - opacity);
                        break;
                    case "Velletra/Internal/Particles/Unlit":
                        // Particle materials take the opacity as the base color's alpha instead.
                        var c = mat.GetColor("_BaseColor");
                        c.a = opacity;
                        mat.SetColor("_BaseColor", c);
                        break;
                }
            }
        }
    }
}
