/*
 * Static helper methods and extension methods for the engine connector, grouped by concern. There
 * are RectTransform layout and pivot helpers, cleanup that destroys objects together with their
 * meshes, materials and textures, and size math that fits textures into containers. It also covers
 * keyboard and XR device detection, lookup of the active controller contexts through Singletons,
 * shortcuts into the session's property system, debug visualisation, upload-permission checks and
 * insertion of library entries. Most methods stand alone and share only the Singletons services,
 * plus static dictionaries that cache the debug objects by id. Several methods defer work through
 * Singletons.Scheduler, either by frames or by time, so that layout has settled or the main thread
 * runs the Unity calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Mail;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AsyncImageLoader;
using Velletra.Base;
using Velletra.Base.Collections;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.LinkProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.RtcCommon;
using Velletra.UI;
using Velletra.UI.Content;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.XR;
using UnityEngine.XR.Management;
using Image = UnityEngine.UI.Image;
using RenderMode = UnityEngine.RenderMode;
using Screen = UnityEngine.Device.Screen;
using VideoPlayer = UnityEngine.Video.VideoPlayer;
using Rect = UnityEngine.Rect;
using Application = UnityEngine.Device.Application;

namespace Velletra.EngineConnector
{
public static partial class HelperFunctions
{
    public const float PenLaserBackOffset = -0.1f;
    public const float PenLaserMaxDistance = 0.136f;
    /// <summary>
    /// Default desiredMenuDist for CalculateMenuSpawnPos: the distance the menu is aimed at before
    /// the hit-based cap and the 0.5 floor are applied.
    /// </summary>
    public const float DesiredMenuDist = 3f;
    /// <summary>
    /// Byte-size units as powers of 1024: 2^10, 2^20, 2^30 and 2^40.
    /// </summary>
    private const long OneKb = 1024L;
    private const long OneMb = 1048576L;
    private const long OneGb = 1073741824L;
    private const long OneTb = 1099511627776L;
    
    /// <summary>
    /// Chooses the ModeController from the kind of canvas the object sits under. With no Canvas
    /// ancestor, or a Canvas that is not world space, the desktop scene pointer's controller is
    /// used. A world-space canvas means the object is in 3D, so a VR hand's controller is used
    /// instead.
    /// </summary>
    public static ModeController GetModeControllerFromParentCamera(GameObject gameObject)
    {
        ModeController modeControl = null;
        
        Canvas parentCanvas = gameObject.GetComponentInAllParents<Canvas>();

        // checkMode ends up true when there is no canvas at all or when the canvas renders in
        // screen space or camera space.
        bool checkMode = parentCanvas == null;
        if (!checkMode)
        {
            checkMode = parentCanvas.renderMode != RenderMode.WorldSpace;
        }

        if (checkMode)
        {
            modeControl = Singletons.DesktopScenePointerContext().Get<ModeController>();
            return modeControl;
        }

        // The ?? covers the whole left-hand chain, so the right hand is used when the left context
        // is null or when the left context has no ModeController.
        modeControl = Singletons.LeftControllerContext()?.Get<ModeController>() ?? Singletons.RightControllerContext().Get<ModeController>();
        return modeControl;
    }
    
    /// <summary>
    /// Re-parents rt and makes it fill the parent exactly: anchors span 0..1 and offsets are zero.
    /// It then resets local scale, position and rotation so a prefab's stored transform doesn't
    /// carry over.
    /// </summary>
    public static void StretchToParent(this RectTransform rt, Transform parent)
    {
        // Returns without doing anything when either argument is null; parent.transform is the
        // parent itself.
        if (rt == null || parent?.transform == null)return;
        
        rt.SetParent(parent.transform);
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        rt.localScale = Vector3.one;
        rt.localPosition = Vector3.zero;
        rt.localRotation = Quaternion.identity;
    }
    
    /// <summary>
    /// Makes rt fill its parent minus margins measured inside Screen.safeArea. Each margin is a
    /// fraction of the safe area's size, not a pixel count. The resulting pixel insets are divided
    /// by scaleFactor to turn them into canvas units.
    /// </summary>
    public static void SetMarginWithinSafeArea(this RectTransform rt, float leftMargin, float rightMargin, float topMargin, float bottomMargin, float scaleFactor = 1f) 
    {
        Rect safeArea = Screen.safeArea;
        var safeTopMargin = safeArea.height * topMargin;
        var safeBottomMargin = safeArea.height * bottomMargin;
        
        var safeLeftMargin = safeArea.width * leftMargin;
        var safeRightMargin = safeArea.width * rightMargin;
        
        // Example: safe area (0,100,1000,1800) with leftMargin 0.05 and topMargin 0.1 gives a left
        // inset of 50 and a top inset of 180. That yields a rect of x 50, y 100, width 950 and
        // height 1620.
        var safeAreaWithMargins = new Rect(safeArea.x + safeLeftMargin, safeArea.y + safeBottomMargin, safeArea.width - (safeLeftMargin+safeRightMargin), safeArea.height - (safeTopMargin + safeBottomMargin));

        //Screenspace offsets
        float safeOffsetLeft = safeAreaWithMargins.x;
        float safeOffsetBottom = safeAreaWithMargins.y;
        // Top and right insets are measured from the far screen edges. Continuing the example on a
        // 1000x2000 screen: yMax 1720 gives a top inset of 280, and xMax 1000 gives a right inset
        // of 0.
        float safeOffsetTop = Screen.height - safeAreaWithMargins.yMax;
        float safeOffsetRight = Screen.width - safeAreaWithMargins.xMax;
        
        //Scaled to reference resolution
        float safeMarginLeft = safeOffsetLeft / scaleFactor;
        // The right and top values are negated because offsetMax is measured from the top-right
        // anchor, where a positive value would push the edge outward.
        float safeMarginRight = -safeOffsetRight / scaleFactor;
        float safeMarginTop = -safeOffsetTop / scaleFactor;
        float safeMarginBottom = safeOffsetBottom / scaleFactor;
        
        // Resets to full stretch first so that the offsets below are the only thing deciding the
        // final rect.
        rt.anchorMin = Vector2.zero;
        rt.anchorMax = Vector2.one;
        rt.offsetMin = Vector2.zero;
        rt.offsetMax = Vector2.zero;

        rt.localScale = Vector3.one;
        rt.localPosition = Vector3.zero;
        rt.localRotation = Quaternion.identity;
        
        // With scaleFactor 2 the example ends up with offsetMin (25,50) and offsetMax (0,-140).
        rt.offsetMin = new Vector2(safeMarginLeft, safeMarginBottom);
        rt.offsetMax = new Vector2(safeMarginRight, safeMarginTop);
    }
    
    /// <summary>
    /// Re-parents a transform and normalises it: unit scale, identity rotation, and either the
    /// given local position or zero. It then re-pivots to the centre.
    /// </summary>
    public static void SetParentAndDefaults(this Transform child, Transform parent, Vector3? position = null)
    {
        var t = child.transform;
        t.SetParent(parent);
        t.localScale = Vector3.one;
        t.localPosition = position ?? Vector3.zero;
        t.localRotation = Quaternion.identity;
        // The child must carry a RectTransform; the pivot step reads its pivot and rect, so a
        // plain Transform fails here.
        t.GetComponent<RectTransform>().SetPivot(PivotEnum.MiddleCenter);
    }

    /// <summary>
    /// Places text on the system clipboard by going through an IMGUI TextEditor: it sets the text,
    /// selects all and copies.
    /// </summary>
    public static void CopyTextToClipboard(string text)
    {
        TextEditor textEditor = new TextEditor();
        textEditor.text = text;  
        textEditor.SelectAll();  
        textEditor.Copy();
    }

    
    /// <summary>
    /// Destroys a GameObject unless it is already null or destroyed.
    /// </summary>
    public static void SafeDestroy(GameObject go)
    {
        if (go.NullOrDestroyed())
            return;

        // Unity's Destroy takes effect at the end of the frame. Detaching first means parent child
        // counts and hierarchy searches stop seeing the object right away.
        go?.transform?.SetParent(null);
        UnityEngine.Object.Destroy(go);

    }
    
    /// <summary>
    /// Destroys a GameObject along with the renderer materials and meshes beneath it, so that
    /// runtime-created assets are freed rather than left behind.
    /// </summary>
    public static void DestroyAndFreeMeshesAndMaterials(GameObject go)
    {
        if (go.NullOrDestroyed())
            return;

        // The true argument includes inactive children, so hidden parts are cleaned up as well.
        var mrenders = go.GetComponentsInChildren<MeshRenderer>(true);

        foreach (var mrender in mrenders)
        {
            // Works on each renderer's material instance through the .material property, not
            // through sharedMaterial.
            if(mrender?.material != null)
                UnityEngine.Object.Destroy(mrender.material);
        }

        var mfilters = go.GetComponentsInChildren<MeshFilter>(true);

        foreach (var mfilter in mfilters)
        {
            if (mfilter != null)
            {
                // Destroys the sharedMesh itself, so this should only be called on objects that
                // own their meshes; any other object using the same mesh loses it too.
                if (mfilter.sharedMesh != null)
                    UnityEngine.Object.Destroy(mfilter.sharedMesh);
                UnityEngine.Object.Destroy(mfilter);
            }
        }

        go?.transform?.SetParent(null);
        UnityEngine.Object.Destroy(go);

    }

    /// <summary>
    /// Counts ancestors recursively: a root returns 0, a child of a root returns 1, and a
    /// grandchild returns 2.
    /// </summary>
    public static int CalcHierarchyDepth(Transform transform)
    {
        if (transform.parent != null)
        {
            return 1 + CalcHierarchyDepth(transform.parent);
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Reads the legacy Input manager; true while either Shift key is held.
    /// </summary>
    public static bool ShiftDown()
    {
        return Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
    }


    /// <summary>
    /// Command keys count as Ctrl, so the same shortcut works with Ctrl or with Command.
    /// </summary>
    public static bool CtrlDown()
    {
        return Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl) || 
               Input.GetKey(KeyCode.LeftCommand) || Input.GetKey(KeyCode.RightCommand);
    }

    /// <summary>
    /// Wraps an enum setting as a two-way string setting. Writes use Enum.Parse, which is
    /// case-sensitive here and throws on a name that is not a member of T.
    /// </summary>
    public static ISetting<string> EnumSettingToStringSetting<T>(ISetting<T> inSetting) where T : Enum
    {
        return new TranslatingBidirSetting<T, string>(inSetting, state => state.ToString(), 
            stateStr => (T) Enum.Parse(typeof(T), stateStr));
    }

    /// <summary>
    /// Wraps a float setting as a two-way string setting. Both directions use the current culture,
    /// so text written under one culture may not parse under another.
    /// </summary>
    public static ISetting<string> FloatSettingToStringSetting(ISetting<float> inSetting)
    {
        return new TranslatingBidirSetting<float, string>(inSetting, state => state.ToString(), 
            stateStr => float.Parse(stateStr));
    }
    
    /// <summary>
    /// Estimates a mesh's memory in megabytes by summing element count times bytes per element for
    /// each vertex stream. Only submesh 0's indices are counted. Example: 1000 vertices with
    /// positions only gives 1000*3*4/1048576, about 0.011.
    /// </summary>
    public static float ComputeMeshCost(this Mesh mesh) 
    {
        return mesh.vertexCount * 3 * sizeof(float) / (1024f * 1024f) +
               mesh.normals.Length * 3 * sizeof(float) / (1024f * 1024f) +
               mesh.GetIndexCount(0) * sizeof(int) / (1024f * 1024f) +
               mesh.tangents.Length * 4 * sizeof(float) / (1024f * 1024f) +
               mesh.colors32.Length * 4 * sizeof(float) / (1024f * 1024f) +
               mesh.uv.Length * 2 * sizeof(float) / (1024f * 1024f) +
               mesh.uv2.Length * 2 * sizeof(float) / (1024f * 1024f) +
               mesh.uv3.Length * 2 * sizeof(float) / (1024f * 1024f) +
               mesh.uv4.Length * 2 * sizeof(float) / (1024f * 1024f) +
               mesh.colors.Length * 4 * sizeof(float) / (1024f * 1024f);
    }
    
    /// <summary>
    /// Maps a UI FontStyle to its TextMeshPro flags. BoldAndItalic becomes the OR of the two flags.
    /// </summary>
    public static TMPro.FontStyles ToTMProFontStyle(this FontStyle s)
    {
        switch (s)
        {
            case FontStyle.Normal: return TMPro.FontStyles.Normal;
            case FontStyle.Bold: return TMPro.FontStyles.Bold;
            case FontStyle.Italic: return TMPro.FontStyles.Italic;
            case FontStyle.BoldAndItalic: return TMPro.FontStyles.Bold | TMPro.FontStyles.Italic;
        }

        // Reached only for a value outside the four named members.
        throw new ArgumentOutOfRangeException(nameof(s), s, null);
    }

    /// <summary>
    /// Runs onComplete once, as soon as condition holds for the setting's value. If it already
    /// holds, onComplete runs synchronously. Otherwise a handler waits on ChangedEvent.
    /// </summary>
    public static void OnOrImmediate<T>(this IReadonlySetting<T> setting, Func<T, bool> condition, Action<T, T> onComplete)
    {
        if (condition(setting.Value))
        {
            // In the immediate case there is no change to report, so the current value is passed
            // as both the new and the old value.
            onComplete?.Invoke(setting.Value, setting.Value);
        }
        else
        {
            // A local function is used so the handler can remove itself by reference; a lambda
            // could not name itself for the -= below.
            void Handler(T newValue, T oldValue)
            {
                if (condition(newValue))
                {
                    // Unsubscribes before invoking, so onComplete runs at most once even if it
                    // changes the setting again.
                    setting.ChangedEvent -= Handler;
                    onComplete(newValue, oldValue);
                }
            }

            setting.ChangedEvent += Handler;
        }
    }

    /// <summary>
    /// Registers a material to be destroyed when this user exits the session.
    /// </summary>
    /// <param name="mat"></param>
    public static void DestroyOnExitSession(this Material mat)
    {
        // The closure keeps mat referenced until the session-exit callbacks run.
        Singletons.SessionController().OnSessionExit.Add(() =>
        {
            UnityEngine.Object.Destroy(mat);
        });
    }
    /// <summary>
    /// Registers a sprite to be destroyed when this user exits the session.
    /// </summary>
    /// <param name="sprite"></param>
    public static void DestroyOnExitSession(this Sprite sprite)
    {
        // Destroys the sprite's texture too, so a texture shared with other sprites disappears for
        // them at session exit as well.
        Singletons.SessionController().OnSessionExit.Add(() =>
        {
            if (sprite != null)
            {
                if (sprite.texture != null)
                {
                    UnityEngine.Object.Destroy(sprite.texture);
                }
                UnityEngine.Object.Destroy(sprite);
            }
        });
    }
    /// <summary>
    /// Returns one more than the number of objects already created for this content type. With 2
    /// existing, it returns 3.
    /// </summary>
    public static int GetNextIncrementalCountOfType(this ContentTypeLive content)
    {
        return Singletons.SessionController().CreateObjectController.GetNumOfType(content)+1;
    }

    /// <summary>
    /// Returns false for null data or a null camera type. Every camera type other than the three
    /// listed counts as orthographic.
    /// </summary>
    public static bool IsOrthoCamera(this CameraBehaviorData s)
    {
        if (s == null)
        {
            return false;
        }

        return (s.CurrentCameraType != null
               && s.CurrentCameraType.Value != CameraType.FreeFloat
               && s.CurrentCameraType.Value != CameraType.ThirdPersonRPG
               && s.CurrentCameraType.Value != CameraType.ThirdPersonShooter);
    }

    /// <summary>
    /// Given a rect transform this returns an array of the corners and the center of the given
    /// rect transform.
    ///
    /// This is primarily used in ui-collider placement code to have a list of targets
    /// </summary>
    /// <param name="t"></param>
    /// <returns></returns>
    public static Pair<Vector3[], Vector3> GetUIBoundsAndCenter(this RectTransform t)
    {
        var currentCorners = new Vector3[4];
        
        // GetWorldCorners fills the array in the order bottom-left, top-left, top-right,
        // bottom-right, all in world space. Calling GetComponent on t returns t itself.
        t.GetComponent<RectTransform>().GetWorldCorners(currentCorners);
        
        // The centre is the plain average of the four corners, which is the middle of the rect
        // even when it is rotated.
        var center = (currentCorners[0] + currentCorners[1] + currentCorners[2] + currentCorners[3]) / 4;
        // The corners are copied into a fresh array for the returned pair.
        return new Pair<Vector3[], Vector3>(new[] { currentCorners[0], currentCorners[1],currentCorners[2], currentCorners[3] }, center);
    }
    
    /// <summary>
    /// Release frees the GPU memory first, then the RenderTexture object is destroyed; a null
    /// texture is ignored.
    /// </summary>
    public static void ReleaseAndDestroy(this RenderTexture tex)
    {
        if (tex != null)
        {
            tex.Release();
            tex.DiscardContents();
            UnityEngine.Object.Destroy(tex);
        }
    }

    public static string GetTextFileContents(string filename)
    {
        // Reads the whole file as Windows-1252 text unless a byte order mark is found. The true
        // argument enables BOM detection, which overrides the default encoding.
        using (var sr = new StreamReader(filename, System.Text.Encoding.GetEncoding(1252), true))
        {
            // Check for BOM
            sr.Peek();

            return sr.ReadToEnd();
        }
    }

    
    public static OpCreateObjectLive GetCreateCommand(this PropertyId id)
    {
        // Looks up, through the session's CreateObjectController, the live create operation
        // recorded for this id.
        return Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(id);
    }

    /// <summary>
    /// Moves the transform 0.001 along local z and straight back. Its position is unchanged, but it
    /// has been written twice, which marks the transform as changed.
    /// </summary>
    public static void WiggleWiggleWiggleWiggleWiggleYeah(this Transform trans)
    {
        trans.localPosition += new Vector3(0,0,.001f);
        trans.localPosition -= new Vector3(0,0,.001f);
    }
    
    /// <summary>
    /// Fix for stupid unity bug for unity versions till 2022.3.61*  *(disabling and enabling the object sometimes not being sufficient)
    /// </summary>
    /// <param name="gameObject"></param>
    public static void WiggleWiggleWiggleWiggleWiggleYeah2(this GameObject gameObject, IReadonlySetting<bool> VmVisible)
    {
        // Deactivates the object and then sets it to VmVisible's current value. The object
        // therefore ends up inactive when VmVisible is false.
        gameObject.SetActive(false);
        gameObject.SetActive(VmVisible.Value);
    }

    /// <summary>
    /// Same nudge as the position variant, but on local z scale, and queued on the main thread
    /// through the scheduler rather than run inline.
    /// </summary>
    public static void WiggleWiggleWiggleWiggleWiggleYeahMesh(this Transform trans)
    {
        // This makes sure the mesh gets notified that stuff has changed, as nothing seems to force an update any other way
        Singletons.Scheduler().ExecInMainThread(() =>
        {
            // By the time the queued action runs the transform may already be destroyed, so it is
            // checked again.
            if (!trans.NullOrDestroyed())
            {
                trans.localScale += new Vector3(0,0,.001f);
                trans.localScale -= new Vector3(0,0,.001f);
            }
        }, nameof(WiggleWiggleWiggleWiggleWiggleYeahMesh));
    }

    /// <summary>
    /// Layer mask built with LayerMasker.IgnorMask from six layers, covering raycast-ignore, the
    /// spectator-only layers, focus colliders and UI.
    /// </summary>
    public static int ParabolicLayerMask()
    {
        return LayerMasker.IgnorMask(
            Layers.IgnoreRaycast,
            Layers.OnlyInSpectator,
            Layers.OnlyInSpectatorOverlay,
            Layers.OnlyInSecondarySpectatorOverlay,
            Layers.FocusColliders,
            Layers.UI
        );
    }
    
    /// <summary>
    /// Like ParabolicLayerMask, but NotInSpectator and both avatar layers are also passed to
    /// IgnorMask.
    /// </summary>
    public static int VrTeleportLayerMask()
    {
        return LayerMasker.IgnorMask(
            Layers.IgnoreRaycast,
            Layers.OnlyInSpectator,
            Layers.NotInSpectator,
            Layers.AvatarLayer,
            Layers.InvisibleAvatarLayer,
            Layers.OnlyInSpectatorOverlay,
            Layers.OnlyInSecondarySpectatorOverlay,
            Layers.FocusColliders,
            Layers.UI
        );
    }
    
    public static DateTime CurrentServerTimeEstimate()
    {
        // Reads the server-time estimate kept by the room's live journal.
        return Singletons.SessionController().RoomSystem.LiveJournal.EstimateCurrServerTimestamp();
    }
    
    /// <summary>
    /// Collects the left and then the right controller context, each only if its ControllerRoot
    /// exists and is active in the hierarchy. The list holds zero, one or two entries.
    /// </summary>
    public static List<IContextAccessor> GetAllControllers()
    {
        var controllers = new List<IContextAccessor>();

        if (Singletons.LeftControllerContext() != null)
        {
            // Make sure at least the base controller class from the left hand is around
            if (Singletons.LeftControllerContext().Get<ControllerRoot>() != null
                && Singletons.LeftControllerContext().Get<ControllerRoot>().gameObject.activeInHierarchy)
            {
                controllers.Add(Singletons.LeftControllerContext());
            }
        }
        
        if (Singletons.RightControllerContext() != null)
        {
            // Make sure at least the base controller class from the right hand is around
            if (Singletons.RightControllerContext().Get<ControllerRoot>() != null
                && Singletons.RightControllerContext().Get<ControllerRoot>().gameObject.activeInHierarchy) 
                
            {
                controllers.Add(Singletons.RightControllerContext());
            }
        }

        return controllers;
    }

    /// <summary>
    /// Works for plain references and for Unity objects. == null on the generic T is a reference
    /// comparison, and Equals(null) catches Unity objects that were destroyed but are still
    /// referenced, because Unity's Equals treats them as null.
    /// </summary>
    public static bool NullOrDestroyed<T>(this T o)
    {
        return o == null || o.Equals(null);
    }
    
    /// <summary>
    /// Picks a point along the ray at which to place a menu so it doesn't poke through the surface
    /// that was hit. The distance is desiredMenuDist, capped by the room in front of the hit and
    /// floored at distFromMenu.
    /// </summary>
    public static Vector3 CalculateMenuSpawnPos(float hitDist, Ray ray, Vector3 hitNormal, float menuWidth, float desiredMenuDist = DesiredMenuDist)
    {
        // Below here this is based on the forward normal of the hit rather than our ray
        float distFromMenu = 0.5f;

        // The more the ray grazes the surface, the larger the required back-off. The dot product
        // is kept at 0.2 or more, so the back-off is at most five times the menu width. Example: a
        // head-on hit with menuWidth 0.5 gives 0.5.
        float maxBackDist = (menuWidth / Math.Max(0.2f, Math.Abs(Vector3.Dot(-hitNormal.normalized, ray.direction.normalized))));
        //a little mor extra space because "maxBackDist" often is too tight
        var maxMenuDist = hitDist - maxBackDist - 0.05f;
        
        // Example: hitDist 2 with a back-off of 0.5 gives a cap of 2 - 0.5 - 0.05 = 1.45, so the
        // default of 3 is reduced to 1.45.
        var distToSpawn = desiredMenuDist;

        if (distToSpawn > maxMenuDist)
        {
            distToSpawn = maxMenuDist;
        }
        // The floor is checked last, so it wins over the cap. A grazing hit that leaves a negative
        // cap still places the menu at 0.5, which may be beyond the hit point.
        if (distToSpawn < distFromMenu)
        {
            distToSpawn = distFromMenu;
        }
        // The distance is in world units only if ray.direction has unit length, because the
        // direction is used as given.
        return ray.origin + ray.direction * distToSpawn;
    }
    
    /// <summary>
    /// Debug spheres cached by id, so repeated calls with one id move a single object instead of
    /// spawning new ones. The dictionary is static and lives for the whole application.
    /// </summary>
    static Dictionary<string, GameObject> debugSpheres = new Dictionary<string, GameObject>();
    public static void DEBUGPutSphereAtPoint(Vector3 point, string id, Color color, bool delete = true, bool overridingLayer=false, float size = .3f)
    {
        // The == null test uses Unity's overloaded equality, so an entry whose object was
        // destroyed is recreated from the DebugSphere resource.
        if (!debugSpheres.ContainsKey(id) || debugSpheres[id] == null)
        {
            debugSpheres[id] = UnityEngine.Object.Instantiate(Resources.Load("DebugSphere") as GameObject);
        }
        
        debugSpheres[id].transform.position = point;
        debugSpheres[id].transform.localScale =  new Vector3(size,size,size);
        // Colours go through each renderer's material instance, using the _Color shader property.
        foreach(var mre in debugSpheres[id].GetComponentsInChildren<MeshRenderer>()) mre.material.SetColor("_Color",color);
        // Any existing ObjectDeleterDebug is destroyed and a new one added, so the component
        // starts fresh on every call with delete set. delete defaults to true here, unlike the
        // other debug helpers.
        if (delete)
        {
            ObjectDeleterDebug del = debugSpheres[id].GetComponent<ObjectDeleterDebug>();
            if (del) UnityEngine.Object.Destroy(del);
            debugSpheres[id].AddComponent<ObjectDeleterDebug>();
        }

        // Unlike the plane, ray and texture helpers, this one always sets a layer, falling back to
        // SessionObjects.
        if (overridingLayer)
        {
            debugSpheres[id].SetLayerRecursive(Layers.OnlyInSpectatorOverlay);
        }
        else
        {
            debugSpheres[id].SetLayerRecursive(Layers.SessionObjects);
        }
    }
    
    /// <summary>
    /// Debug planes cached by id, with the same reuse and recreate rules as the spheres.
    /// </summary>
    static Dictionary<string, GameObject> debugPlanes = new Dictionary<string, GameObject>();
    public static void DEBUGDrawPlane(Vector3 planeNormal, Vector3 position, Color color, string id = null, bool delete = false, bool overridingLayer=false, float size = .3f)
    {
        // A null id maps to the empty-string key, so every call without an id shares one plane.
        id = id ?? "";
        if (!debugPlanes.ContainsKey(id) || debugPlanes[id] == null)
        {
            debugPlanes[id] = UnityEngine.Object.Instantiate(Resources.Load("DebugPlane") as GameObject);
        }
        
        debugPlanes[id].transform.position = position;
        // Setting transform.up aligns the prefab's up axis with planeNormal.
        debugPlanes[id].transform.up = planeNormal;
        debugPlanes[id].transform.localScale =  new Vector3(size,size,size);
        foreach(var mre in debugPlanes[id].GetComponentsInChildren<MeshRenderer>()) mre.material.SetColor("_Color",color);
        if (delete)
        {
            ObjectDeleterDebug del = debugPlanes[id].GetComponent<ObjectDeleterDebug>();
            if (del) UnityEngine.Object.Destroy(del);
            debugPlanes[id].AddComponent<ObjectDeleterDebug>();
        }
        // When overridingLayer is false the layer is left untouched, so the prefab's layer or the
        // earlier override stays.
        if (overridingLayer)
        {
            debugPlanes[id].SetLayerRecursive(Layers.OnlyInSpectatorOverlay);
        }
    }
    
    /// <summary>
    /// Debug rays cached by id, with the same reuse rules as spheres and planes.
    /// </summary>
    static Dictionary<string, GameObject> debugRays = new Dictionary<string, GameObject>();
    public static void DEBUGDrawRay(Ray ray, Color color, string id = null, bool delete = false, bool overridingLayer=false, float size = .3f)
    {
        id = id ?? "";
        if (!debugRays.ContainsKey(id) || debugRays[id] == null)
        {
            debugRays[id] = UnityEngine.Object.Instantiate(Resources.Load("DebugRay") as GameObject);
        }

        debugRays[id].transform.position = ray.origin;
        debugRays[id].transform.forward = ray.direction;
        // z scale follows the direction's magnitude, so the drawn length grows with an
        // unnormalised direction.
        debugRays[id].transform.localScale =  new Vector3(size,size,ray.direction.magnitude);
        foreach(var mre in debugRays[id].GetComponentsInChildren<MeshRenderer>()) mre.material.SetColor("_Color",color);
        if (delete)
        {
            ObjectDeleterDebug del = debugRays[id].GetComponent<ObjectDeleterDebug>();
            if (del) UnityEngine.Object.Destroy(del);
            debugRays[id].AddComponent<ObjectDeleterDebug>();
        }
        if (overridingLayer)
        {
            debugRays[id].SetLayerRecursive(Layers.OnlyInSpectatorOverlay);
        }
    }
    
    /// <summary>
    /// Debug texture quads by id. Unlike the other caches, every call destroys the previous object
    /// and instantiates a new one.
    /// </summary>
    static Dictionary<string, GameObject> debugTexture = new Dictionary<string, GameObject>();
    public static void DEBUGDrawTexture(Texture texture, Vector3 position, string id = null, bool delete = false, bool overridingLayer=false, float size = .3f)
    {
        id = id ?? "";
        if (debugTexture.ContainsKey(id) && debugTexture[id] != null)
        {
            UnityEngine.Object.Destroy(debugTexture[id]);
        }
        
        debugTexture[id] = UnityEngine.Object.Instantiate(Resources.Load("DebugTexture") as GameObject);
        
        debugTexture[id].transform.position = position;
        debugTexture[id].transform.up = Vector3.up;
        debugTexture[id].transform.localScale =  new Vector3(size,size,size);
        // The texture is assigned through _MainTex on each renderer's material instance.
        foreach(var mre in debugTexture[id].GetComponentsInChildren<MeshRenderer>()) mre.material.SetTexture("_MainTex", texture);
        if (delete)
        {
            ObjectDeleterDebug del = debugTexture[id].GetComponent<ObjectDeleterDebug>();
            if (del) UnityEngine.Object.Destroy(del);
            debugTexture[id].AddComponent<ObjectDeleterDebug>();
        }
        if (overridingLayer)
        {
            debugTexture[id].SetLayerRecursive(Layers.OnlyInSpectatorOverlay);
        }
    }
   
    /// <summary>
    /// Exact, case-sensitive comparison of the device id against four ids.
    /// </summary>
    public static bool IsMobileVr()
    {
        return DeviceInfo.Info.DeviceInfo.DeviceId == "quest"
               || DeviceInfo.Info.DeviceInfo.DeviceId == "pico"
               || DeviceInfo.Info.DeviceInfo.DeviceId == "focus"
               || DeviceInfo.Info.DeviceInfo.DeviceId == "lenovo";
    }

    /// <summary>
    /// Outside VR, this returns the ModeControllers found by the context's own controller search.
    /// In VR, it returns both hands' controllers whichever context was passed.
    /// </summary>
    public static List<ModeController> GetContextControllers(IContextAccessor context)
    {
        if (!context.IsVr())
            return context.GetAll<ModeController>(ControllerContextAccessor.SearchContext.ControllerContext).ToList();
        else
            return VrModeControllers();
    }

    /// <summary>
    /// Left first, then right; a hand is skipped only when its context is null.
    /// </summary>
    public static List<ModeController> VrModeControllers()
    {
        var list = new List<ModeController>();
        
        if(Singletons.LeftControllerContext() != null)
            list.Add(Singletons.LeftControllerContext().Get<ModeController>());
        
        if(Singletons.RightControllerContext() != null)
            list.Add(Singletons.RightControllerContext().Get<ModeController>());
        
        return list;
    }


    /// <summary>
    /// Uses UnityEngine.Screen explicitly, because the Screen alias in this file refers to
    /// UnityEngine.Device.Screen.
    /// </summary>
    public static Vector2 ScreenSize() {  return new Vector2(UnityEngine.Screen.width, UnityEngine.Screen.height); }

    /// <summary>
    /// Fits a source size into a container. It first picks an orientation (horizontal when width is
    /// at least height), fixes one axis to the container and derives the other. Both axes are then
    /// clamped in separate passes. Infinite or NaN results fall back to the container size on that
    /// axis.
    /// </summary>
    public static Vector2 GetAspectRatioTexSize(Vector2 aspectRatioSize, Vector2 containerSize, float ratio)
    {
        // The ratio is truncated to int for the test, so a ratio below 1 (for example 0.5) is
        // ignored and the size is left undivided.
        if((int)ratio != 0)
            aspectRatioSize = aspectRatioSize /ratio;
        
        float x = 0;
        float y = 0;

       // Only for web
        if (aspectRatioSize.x >= aspectRatioSize.y) // HORIZONTAL 
        {
            // Horizontal case: the height is derived from the width scale and the width is then
            // set to the container's full width.
            if (aspectRatioSize.y >= containerSize.y) // over container
            {
                y = containerSize.y * containerSize.x / aspectRatioSize.x;
            }
            else
            {
                if (y >= containerSize.y)
                {
                    y = containerSize.y / (containerSize.x/aspectRatioSize.x);
                }
                else
                {
                    if (x >= containerSize.x) // empty container
                    {
                        y = aspectRatioSize.y;
                    }
                    else
                    {
                        y = aspectRatioSize.y * (containerSize.x / aspectRatioSize.x);
                    }
                }
            }
            
            x = containerSize.x;
        }
        else
            if (aspectRatioSize.y >= aspectRatioSize.x) // VERTICAL
            {
                // Vertical case: mirrors the horizontal branch, deriving the width and then fixing
                // the height to the container height.
                if (aspectRatioSize.x >= containerSize.x) // over container
                {
                    x = containerSize.x * (containerSize.y/aspectRatioSize.y);
                }
                else // ok
                {
                    if (y >= containerSize.y) // empty container
                    {
                        x = aspectRatioSize.x;
                    }
                    else
                    {
                        x = aspectRatioSize.x * (containerSize.y / aspectRatioSize.y);
                    }
                    
                    if (x > containerSize.x)
                    {
                        x = containerSize.x;
                    }
                }
                
                y = containerSize.y;
            }

        // Keeping aspect ratio (it happens sometimes, I don't know why)
    
        if (x > containerSize.x)
        {
            // Width pass: a width past the container shrinks y by the same factor before x is
            // clamped to the container width.
            if (y > containerSize.y)
            {
                y = containerSize.y / ( x/containerSize.x  );
            }
            else
            {
                y = y / ( x/containerSize.x );
            }
            x = containerSize.x;
        }
        else
            if (x < aspectRatioSize.x)
            {
                // A width below the source width is multiplied up to the source width, then
                // clamped to the container width below.
                x *= Math.Abs( aspectRatioSize.x / x );

                if (x > containerSize.x)
                {
                    x = containerSize.x;
                }
            }
            else
                if (x > containerSize.x)
                {
                    x = containerSize.x;
                }

        // Height pass, mirroring the width pass: a height past the container is clamped and x is
        // recomputed from the overflow factor.
        if (y > containerSize.y)
        {
            if (x > containerSize.x)
            {
                x = containerSize.x / ( y / containerSize.y );
            }
            else
            {
                x = containerSize.x / ( y / containerSize.y );
            }
            y = containerSize.y;
        }
        else
            if (y < aspectRatioSize.y)
            {
                // A height below the source height is multiplied up to the source height, then
                // clamped to the container height.
                y *= Math.Abs( aspectRatioSize.y / y );

                if (y > containerSize.y)
                {
                    y = containerSize.y;
                }
            }
            else
                if (y >= containerSize.y)
                {
                    y = containerSize.y;
                }

        // A zero axis above can divide by zero; these checks replace infinite or NaN results with
        // the container size.
        if (float.IsInfinity(x) || float.IsNaN(x)) {   
            x = containerSize.x;
        }

        if (float.IsInfinity(y) || float.IsNaN(y))
        {
            y = containerSize.y;
        }
        
        return new Vector2(x,y);
    }

    /// <summary>
    /// Returns the first running XR display subsystem, or null when none is present.
    /// </summary>
    public static XRDisplaySubsystem GetXrSubsystem()
    {
        var xrDisplaySubsystems = new List<XRDisplaySubsystem>();
        SubsystemManager.GetInstances(xrDisplaySubsystems);
        return xrDisplaySubsystems.FirstOrDefault();
    }
    
    public enum WindowsVrImplementation
    {
        None,
        UnityXR,
        ViveInputHandler,
        Tilt5
    }
    
    public enum WindowsVrDevice
    {
        None,
        Vive,
        ViveCosmos,
        Rift,
        WindowsMr,
        Unknown,
    }
    
    /// <summary>
    /// Maps the configured XR loader name to an implementation by exact string match; any other
    /// loader name gives None.
    /// </summary>
    public static WindowsVrImplementation GetWindowsVrImplementation {
        get
        {
            var loader = UserSettings.Instance.XRLoader.Value;
            
            switch (loader)
            {
                case "Open VR Loader":
                    return WindowsVrImplementation.ViveInputHandler;
                case "Oculus Loader":
                case "Windows MR Loader":
                    return WindowsVrImplementation.UnityXR;
                case "Tilt Five":
                    return WindowsVrImplementation.Tilt5;
                default:
                    return WindowsVrImplementation.None;
            }
            
        }
    }

    /// <summary>
    /// Identifies the headset family. It first checks the display subsystem id, then scans input
    /// device names in lower case; the first device that matches any rule decides the result.
    /// </summary>
    public static WindowsVrDevice CurrentVrDevice
    {
        get
        {
            var subSystem = GetXrSubsystem();
            
            if(subSystem?.SubsystemDescriptor.id == "Windows Mixed Reality Display")
            {
                return WindowsVrDevice.WindowsMr;
            }
            
            List<InputDevice> inputDevices = new List<InputDevice>();
            InputDevices.GetDevices(inputDevices);

            foreach (var inputDevice in inputDevices)
            {
                var product= inputDevice.name.ToLowerInvariant();
                
                // vive_cosmos is tested before vive because a Cosmos name also contains vive and
                // would otherwise be reported as Vive.
                if(product.Contains("vive_cosmos"))
                {
                    return WindowsVrDevice.ViveCosmos;
                }
                if(product.Contains("vive"))
                {
                    return WindowsVrDevice.Vive;
                }
                if(product.Contains("reverb"))
                {
                    return WindowsVrDevice.WindowsMr;
                }
                if (product.Contains("oculus") || product.Contains("rift") || product.Contains("quest"))
                {
                    return WindowsVrDevice.Rift;
                }
            }

            // No input devices at all gives None. Devices that exist but match no rule give
            // Unknown.
            if (inputDevices.Count == 0)
            {
                return WindowsVrDevice.None;
            }
            
            return WindowsVrDevice.Unknown;
        }
    }
    
    /// <summary>
    /// Name of the running RuntimePlatform enum value.
    /// </summary>
    public static string CurrentPlatformDevice => UnityEngine.Application.platform.ToString();
    
    /// <summary>
    /// Scales a source size so its height equals the container height and its width keeps the
    /// proportions. Example: source (1600,900) with container height 450 gives (800,450).
    /// </summary>
    public static Vector2 GetAspectRatioMatchHeight(Vector2 aspectRatioSize, Vector2 containerSize, float ratio)
    {
        if((int)ratio != 0)
            aspectRatioSize = aspectRatioSize /ratio;

        var x = aspectRatioSize.x;
        var y = aspectRatioSize.y;
        
        y = containerSize.y;
        x *= Math.Abs(containerSize.y / aspectRatioSize.y);
        
        // A source height of zero makes the scale infinite; the width then falls back to the
        // unscaled source width.
        if (float.IsInfinity(x) || float.IsNaN(x))
        {
            x = aspectRatioSize.x;
        }

        if (float.IsInfinity(y) || float.IsNaN(y))
        {
            y = containerSize.y;
        }
        
        return new Vector2(Math.Abs(x),y);
    }

    /// <summary>
    /// Scales imageSize uniformly either to the container's width (option1) or to its height
    /// (option2). Example: container (400,300) and image (800,400) give option1 (400,200) and
    /// option2 (600,300).
    /// </summary>
    public static Vector2 ForceSizeToAspectRatio(Vector2 containerSize, Vector2 imageSize, bool overflowOneAxis)
    {
        var option1 = imageSize * (containerSize.x / imageSize.x);
        var option2 = imageSize * (containerSize.y / imageSize.y);

        // Without overflow, option2 is taken only when option1 would be too tall, so the image
        // fits inside. With overflow, option2 is taken when it spills horizontally, so the image
        // covers the container. In the example, false gives (400,200) and true gives (600,300).
        if (option1.y > containerSize.y && !overflowOneAxis || option2.x > containerSize.x && overflowOneAxis)
            return option2; // Option 2 is the one that is smaller
        else
            return option1;
    }

    /// <summary>
    /// Fits a stream texture inside the window while keeping its aspect ratio, filling whichever
    /// axis limits first.
    /// </summary>
    public static Vector2 ConstrainTextureSizeToDefaults(Vector2 streamTexSize, Vector2 windowSize)
    {
        // If one axis is zero then this must return the window size
        if (streamTexSize.x <= 0 || streamTexSize.y <= 0)
        {
            return windowSize;
        }
        
        // First determine what dimension our panel texture is larger in
        // This is relative because it is trying to fit the shape of the texture within the shape of our window
        var textureRelativeness = streamTexSize.x / streamTexSize.y;
        
        // ALSO relative
        var windowRelativeness = windowSize.x / windowSize.y;

        Vector2 newStreamTexSize;
        
        // A texture narrower than the window fills the window height. Example: texture (1920,1080)
        // in window (1000,1000) has ratio 1.78 against 1, so it fills the width and becomes
        // (1000,562.5).
        if (textureRelativeness < windowRelativeness)
        {
            newStreamTexSize =
                new Vector2(
                    (windowSize.y / streamTexSize.y) * streamTexSize.x, 
                    windowSize.y);
        }
        else
        {
            newStreamTexSize =
                new Vector2(windowSize.x,
                    (windowSize.x / streamTexSize.x) * streamTexSize.y);
        }

        return newStreamTexSize;
    }

    /// <summary>
    /// Nine pivot positions. The members are not declared in grid order, so code should use the
    /// names rather than the numeric values.
    /// </summary>
    public enum PivotEnum
    {
        TopCenter,
        TopLeft,
        TopRight,

        BottomCenter,
        BottomLeft,
        BottomRight,

        MiddleLeft,
        MiddleRight,
        MiddleCenter,
    }
    
    /// <summary>
    /// Converts a named pivot into normalised coordinates (0 is left or bottom, 1 is right or top)
    /// and applies it with the position-preserving overload below.
    /// </summary>
    public static void SetPivot(this RectTransform rt, PivotEnum pivot) {
        switch (pivot) {
            case PivotEnum.TopCenter:
                rt.SetPivot(new Vector2(.5f, 1));
                break;
            case PivotEnum.TopRight:
                rt.SetPivot(new Vector2(1, 1));
                break;
            case PivotEnum.MiddleRight:
                rt.SetPivot(new Vector2(1, .5f));
                break;
            case PivotEnum.MiddleCenter:
                rt.SetPivot(new Vector2(.5f, .5f));
                break;
            case PivotEnum.BottomRight:
                rt.SetPivot(new Vector2(1, 0));
                break;
            case PivotEnum.BottomCenter:
                rt.SetPivot(new Vector2(.5f, 0));
                break;
            case PivotEnum.BottomLeft:
                rt.SetPivot(new Vector2(0, 0));
                break;
            case PivotEnum.MiddleLeft:
                rt.SetPivot(new Vector2(0, .5f));
                break;
            case PivotEnum.TopLeft:
                rt.SetPivot(new Vector2(0, 1));
                break;
        }
    }
    
    /// <summary>
    /// Changes the pivot without moving the rect on screen. Example: a 200x100 rect moving its
    /// pivot from (0.5,0.5) to (0,0) has offset (-100,-50), which is shifted into world space and
    /// added to the position.
    /// </summary>
    public static void SetPivot(this RectTransform rectTransform, Vector2 pivot) {
        
        // Rect transform world position "adjustments" relative to the "pivot" value
        Vector2 offset = pivot - rectTransform.pivot;
        offset.Scale(rectTransform.rect.size);
        Vector3 worldPosition = rectTransform.position + rectTransform.TransformVector(offset);

        
        // The position must be assigned after the pivot, because setting the pivot alone would
        // move the rect by exactly the offset computed above.
        rectTransform.pivot = pivot;
        rectTransform.position = worldPosition;
    }

    /// <summary>
    /// Turns local Euler angles into world Euler angles by combining them with the transform's
    /// world rotation. Euler results are normalised by Unity and may differ from the input while
    /// describing the same rotation.
    /// </summary>
    public static Vector3 TransformRotation(this Transform transform, Vector3 localRotation)
    {
        return (transform.rotation * Quaternion.Euler(localRotation)).eulerAngles;
    }
        
    public static Vector3 InverseTransformRotation(this Transform transform, Vector3 worldRotationEuler)
    {
        // The inverse of TransformRotation: applies the inverse world rotation to turn world Euler
        // angles into local ones.
        return (Quaternion.Inverse(transform.rotation) * Quaternion.Euler(worldRotationEuler)).eulerAngles;
    }

    public static float TransformScale(this Transform transform, float localScale)
    {
        // lossyScale.x divided by localScale.x is the parents' combined x scale. Example: a parent
        // scaled by 2 turns a local 0.5 into a world 1. Only x is used, so uniform scaling is
        // assumed.
        return transform.lossyScale.x / transform.localScale.x * localScale;
    }

    public static float InverseTransformScale(this Transform transform, float worldScale)
    {
        // Divides by the parents' combined x scale; with a parent scaled by 2, a world 1 becomes a
        // local 0.5.
        return transform.localScale.x / transform.lossyScale.x * worldScale;
    }

    public static float InverseTransformScale(this Transform transform, Vector3 worldScale)
    {
        // Vector overload that reads only worldScale.x.
        return transform.localScale.x / transform.lossyScale.x * worldScale.x;
    }

    /// <summary>
    /// Removes existing hyphens, then puts a hyphen after every three characters. Example:
    /// "abc-def" and "abcdef" both give "abc-def", and "12345" gives "123-45".
    /// </summary>
    public static string HyphenateJoinCode(string input)
    {
        var stripped = input.Replace("-", "");
        // Because the pattern has a capturing group, Regex.Split returns the three-character
        // matches alongside the empty pieces between them. Dropping the empty pieces leaves the
        // chunks and any shorter remainder.
        return string.Join("-", Regex.Split(stripped, "(.{3})")
            .Where(s => s.Length > 0));
    }

    public static IReadonlySetting<string> GetDynamicObjectName(this PropertyId id)
    {
        // The display name lives in the "name" child property of the object's id; the returned
        // setting follows that property's current value.
        var nameId = id.Push("name");
        var nameSetting = Singletons.SessionController().PropertiesSystem.SearchForStringProperty(nameId);
        return nameSetting.Current.Translating(c => c.Value);
    }

    /// <summary>
    /// Returns a float representing the height off of the ground of the given transform.
    /// If the given ob overlaps the ground, this will return as 0 height.
    /// </summary>
    public static float GetHeightOffGround(Transform ob)
    {
        // A null transform reports a height of 0.
        if (ob == null) return 0;

        // The root is the nearest ancestor carrying RootObjectIdentifier. Without one, root stays
        // null and the predicates below return false for every hit.
        var root = ob.gameObject.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject;

        // Casts down and up from the object's position, up to 20 units each, against the
        // content-intersection layers.
        var groundIntersection = PointerIntersection.PointerRaycast(ob.position, Vector3.down, Vector3.zero, Layers.ContentIntersectionsLayerMask, 20f, null, 
            rh =>
            {
                // The predicate returns true for hits inside the object's own root hierarchy or on
                // objects without a SolidSurface, and false when the hit has no GameObject.
                if (rh.gameObject == null || root == null) return false;
                var checkForParent = rh.gameObject.IsDeepChildOf(root);
                var surface = rh.gameObject.GetComponent<SolidSurface>();
                return checkForParent || !surface;
            });
        
        var ceilingIntersection = PointerIntersection.PointerRaycast(ob.position, Vector3.up, Vector3.zero, Layers.ContentIntersectionsLayerMask, 20f, null, 
            rh =>
        {
            if (rh.gameObject == null || root == null) return false;
            var checkForParent = rh.gameObject.IsDeepChildOf(root);
            var surface = rh.gameObject.GetComponent<SolidSurface>();
            return checkForParent || !surface;
        });

        // A ceiling hit closer than the ground hit, or with no ground hit at all, gives a negative
        // value. Example: ground 5 and ceiling 0.4 give -0.4, while ground 1.2 and ceiling 3 give
        // 1.2.
        if (ceilingIntersection != null)
        {
            if (groundIntersection == null || groundIntersection.HitDistance > ceilingIntersection.HitDistance)
            {
                return -ceilingIntersection.HitDistance;
            }
        }

        if (groundIntersection == null)
        {
            return 0;
        }
        return groundIntersection.HitDistance;
    }
    
    /// <summary>
    /// Returns a float representing the height off of the ground of the given transform.
    /// If the given pos overlaps the ground, this will return as 0 height.
    /// </summary>
    public static float GetHeightOffGround(Vector3 pos)
    {
        // Same as the transform overload, but with no root to compare against. The predicate
        // returns true for any hit object without a SolidSurface.
        var groundIntersection = PointerIntersection.PointerRaycast(pos, Vector3.down, Vector3.zero, Layers.ContentIntersectionsLayerMask, 20f, null,
            rh =>
            {
                if (rh.gameObject == null) return false;
                var surface = rh.gameObject.GetComponent<SolidSurface>();
                return !surface;
            });
        
        var ceilingIntersection = PointerIntersection.PointerRaycast(pos, Vector3.up, Vector3.zero, Layers.ContentIntersectionsLayerMask, 20f, null, 
            rh =>
            {
                if (rh.gameObject == null) return false;
                var surface = rh.gameObject.GetComponent<SolidSurface>();
                return !surface;
            });

        if (ceilingIntersection != null)
        {
            if (groundIntersection == null || groundIntersection.HitDistance > ceilingIntersection.HitDistance)
            {
                return -ceilingIntersection.HitDistance;
            }
        }

        // With no ground hit within 20 units, and no ceiling hit ruling first, the height is 0.
        if (groundIntersection == null)
        {
            return 0;
        }
        return groundIntersection.HitDistance;
    }

    
    public static Texture GetDefaultIconFromObjectCategory(ObjectCategoryEnum cat)
    {
        // Only images, videos, PDFs and scripts have their own icons; every other category, named
        // or not, gets the Holo icon.
        switch (cat)
        {
            case ObjectCategoryEnum.Images:
                return WellKnownIcons.Instance.Image;
            case ObjectCategoryEnum.Videos:
                return WellKnownIcons.Instance.Video;
            case ObjectCategoryEnum.Pdfs:
                return WellKnownIcons.Instance.Pdf;
            case ObjectCategoryEnum.Scripts:
                return WellKnownIcons.Instance.Script;
            case ObjectCategoryEnum.Artifact:       
            case ObjectCategoryEnum.Avatar:
            case ObjectCategoryEnum.CaptionTracks:
            case ObjectCategoryEnum.EditableDocs:
            case ObjectCategoryEnum.Objects3d:
            case ObjectCategoryEnum.StepFile:
            case ObjectCategoryEnum.Whiteboard:
            default: 
                return WellKnownIcons.Instance.Holo;
        }
    }
    
    public static Texture GetDefaultIconFromExtension(string extension)
    {
        // The lists are checked in this order and the first one containing the extension decides.
        // The extension must match the form stored in SupportedFileTypes.
        if (SupportedFileTypes.Images.Contains(extension))
        {
            return WellKnownIcons.Instance.Image;
        }
        if (SupportedFileTypes.ProcessedVideoContent.Contains(extension))
        {
            return WellKnownIcons.Instance.Video;
        }
        if (SupportedFileTypes.PageContent.Contains(extension))
        {
            return WellKnownIcons.Instance.Pdf;
        }
        if (SupportedFileTypes.ScriptTypes.Contains(extension))
        {
            return WellKnownIcons.Instance.Script;
        }

        return WellKnownIcons.Instance.Holo;
    }
    
    public static IReadonlySetting<Texture> GetRoomThumbnailAsync(INotifyDataRoom ndr, bool keepInCache)
    {
        // Lazily turns the room's thumbnail URL setting into a texture setting. Each URL is loaded
        // on the main thread through the web image store.
        return new AsyncLazyTranslatingSetting<Uri, Texture>(ndr.ThumbnailUrl, async thumbUrl =>
        {
            return await Singletons.Scheduler().ExecInMainThreadTask(async () =>
            {
                //If we have an ndr, get and construct the thumb
                var defaultRoom = AssetsAccessor.Images.Instance.StringToTexture("skybox_default");
                try
                {
                    // With no URL, the default skybox texture is returned without making a
                    // request.
                    if (thumbUrl == null) return defaultRoom;

                    var texResponse = await ServerContentSystem.Instance.WebImageStore
                        .Request(thumbUrl.ToString(), "Get Room Thumbnail", new Setting<int>()).Task;

                    if (texResponse?.texture != null)
                    {
                        return texResponse.texture;
                    }
                }
                catch (ErrorInfo)
                {
                    //Do nothing, we return the room default below
                }

                // The default is also returned when the response has no texture or an ErrorInfo is
                // thrown. Other exception types are not caught here.
                return defaultRoom;
            }, nameof(GetRoomThumbnailAsync));
        });
    }
    
    public static float SignedAngle(this Vector3 dir1, Vector3 dir2)
    {
        // Vector3.Angle is unsigned, between 0 and 180; the sign comes from the cross product's y
        // component, so the angle is signed around world up. Example: forward to right gives cross
        // (0,1,0), so +90; right to forward gives -90.
        var angle = Vector3.Angle(dir1, dir2);
        var cross = Vector3.Cross(dir1, dir2);

        if (cross.y < 0)
            angle = -angle;

        return angle;
    }
    
    public static Vector3 FlattenVector(this Vector3 vec)
    {
        // Projects onto the horizontal plane by zeroing y. The result is not renormalised, so its
        // length shrinks for tilted vectors.
        return new Vector3(vec.x, 0, vec.z);
    }
    
    public static bool NormalIsFlatGroundSurface(this Vector3 normal)
    {
        // True when the normal is within about 45.6 degrees (acos 0.7) of straight up or straight
        // down, so ceilings count as well as floors.
        return Mathf.Abs(Vector3.Dot(normal, Vector3.up)) >= 0.7;
    }
    
    public static void SetLeft(this RectTransform rt, float left)
    {
        // Left inset from the left anchor; the other three setters keep the remaining offset
        // components.
        rt.offsetMin = new Vector2(left, rt.offsetMin.y);
    }

    public static void SetRight(this RectTransform rt, float right)
    {
        // offsetMax is measured outward from the top-right anchor, so right and top insets are
        // stored negated. SetRight(10) sets offsetMax.x to -10.
        rt.offsetMax = new Vector2(-right, rt.offsetMax.y);
    }

    public static void SetTop(this RectTransform rt, float top)
    {
        rt.offsetMax = new Vector2(rt.offsetMax.x, -top);
    }

    public static void SetBottom(this RectTransform rt, float bottom)
    {
        rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
    }

    /// <summary>
    /// Makes a CPU-readable copy of a texture. It blits to a temporary linear ARGB32 render texture
    /// and reads the pixels back. The source's pixels come from the GPU copy, so it need not be
    /// marked readable.
    /// </summary>
    public static Texture2D DuplicateTexture(Texture2D source)
    {
        RenderTexture renderTex = RenderTexture.GetTemporary(
            source.width,
            source.height,
            0, 
            RenderTextureFormat.ARGB32,
            RenderTextureReadWrite.Linear);
 
        Graphics.Blit(source, renderTex); 
        // ReadPixels reads from whichever render texture is active, so the temporary one is made
        // active and the previous one is restored afterwards.
        RenderTexture previous = RenderTexture.active; 
        RenderTexture.active = renderTex; 

        Texture2D readableText = new Texture2D(source.width, source.height);
        readableText.ReadPixels(new Rect(0, 0, renderTex.width, renderTex.height), 0, 0);
        readableText.Apply();

        RenderTexture.active = previous; 
        // The temporary texture goes back to Unity's pool; only readableText outlives this call,
        // and the caller owns it.
        RenderTexture.ReleaseTemporary(renderTex);
        readableText.name = source.name;

        return readableText;
    }

    /// <summary>
    /// Applies a stream selection given as JSON. It sets the desired board stream and the local
    /// user's presenting state, and for application streams it also selects the stream by name.
    /// Null JSON clears the stream and marks the user as not presenting.
    /// </summary>
    public static void StartStreamingFromString(string streamJson)
    {
        var rtc = streamJson != null ? RtcInputSource.FromJson(streamJson) : null;
        
        Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Value = rtc;
        Singletons.SessionController().LocalCommUser.Value.UpdateLocalUserPresentationState(streamJson != null);

        // The property pattern matches only a non-null rtc and binds its Id; the case-insensitive
        // check selects application streams.
        if(rtc is { Id: var id } && id.ToLowerInvariant().StartsWith("application"))
        {
            // The generic name "application" carries no specific stream name, so nothing is
            // selected.
            if (rtc.Name.ToLowerInvariant() == "application")
                return;

            // Strips the "Application: '" prefix and one trailing character, so "Application:
            // 'Notes'" becomes "Notes".
            var streamName = rtc.Name.Substring("Application: '".Length, rtc.Name.Length - "Application: '".Length - 1);

            Singletons.ApplicationStreamService().SelectStreamByName(streamName);
        }
    }

    /// <summary>
    /// Priority: the desktop UI pointer while the desktop view is active, then the left hand, then
    /// the right hand, and finally the desktop UI pointer as fallback.
    /// </summary>
    public static IContextAccessor GetActiveControllerContext()
    {
        if (Singletons.ActiveCameraTracker().DesktopViewActive.Value)
        {
            return Singletons.DesktopUIPointerContext();
        }
        
        if (Singletons.LeftControllerContext() != null)
        {
            return Singletons.LeftControllerContext();
        }

        if (Singletons.RightControllerContext() != null)
        {
            return Singletons.RightControllerContext();
        }
        
        return Singletons.DesktopUIPointerContext();
    }
    
    /// <summary>
    /// Lazy iterator: contexts are looked up when enumerated, not when called. It yields up to
    /// three contexts, in the order desktop, left, right.
    /// </summary>
    public static IEnumerable<IContextAccessor> GetAllControllerContexts()
    {
        if (Singletons.ActiveCameraTracker().DesktopViewActive.Value)
        {
            yield return Singletons.DesktopUIPointerContext();
        }
        if(Singletons.LeftControllerContext() != null)
        {
            yield return Singletons.LeftControllerContext();
        }

        if (Singletons.RightControllerContext() != null)
        {
            yield return Singletons.RightControllerContext();
        }
    }

    public static string ToPrettySize(long value)
    {
        return PrettyString.ToPrettySize(value);
    }
    
    /// <summary>
    /// Converts a DateTime to a string describing how long ago it was, without being super precise (no seconds)
    /// </summary>
    public static string ToPrettyTimeAgo(DateTime? time)
    {
        if (time == null)
        {
            return "";
        }

        // Compared against DateTime.UtcNow, so time is treated as UTC. A future time gives a
        // negative difference and ends in "a few seconds ago".
        var diff = DateTime.UtcNow.Subtract(time.Value);

        // From a full day up to and including 2 days gives "Yesterday". Example: 2.5 days gives "2
        // days ago", 10 days gives "1 week ago", and 400 days gives "1 year ago".
        if (diff.TotalDays >= 1)
        {
            if (diff.TotalDays > 365)
            {
                return $"{(int)(diff.TotalDays / 365)} year{ToPlural((int)(diff.TotalDays / 365))} ago";
            }

            if (diff.TotalDays > 7)
            {
                return $"{(int)(diff.TotalDays / 7)} week{ToPlural((int)(diff.TotalDays / 7))} ago";
            }

            if (diff.TotalDays > 2)
            {
                return $"{(int)diff.TotalDays} day{ToPlural((int)diff.TotalDays)} ago";
            }

            return "Yesterday";
        }
        else if (diff.TotalHours >= 1)
        {
            return $"{(int)diff.TotalHours} hour{ToPlural((int)diff.TotalHours)} ago";
        }
        else if (diff.TotalMinutes >= 1)
        {
            return $"{(int)diff.TotalMinutes} minute{ToPlural((int)diff.TotalMinutes)} ago";
        }
        else if (diff.TotalSeconds >= 1)
        {
            return $"{(int)diff.TotalSeconds} second{ToPlural((int)diff.TotalSeconds)} ago";
        }
        else
        {
            return "a few seconds ago";
        }
    }

    public static string ToPlural(int num)
    {
        // Only exactly 1 is singular, so 0 gives "s" as well.
        if (num == 1)
        {
            return "";
        }

        return "s";
    }
    
    public static Color ColorWithAlpha(this Color color, float alpha)
    {
        // Color is a struct passed by value, so the caller's color is unchanged and the modified
        // copy is returned.
        color.a = alpha;
        return color;
    }
    
    public static bool IsRootId(this PropertyId id)
    {
        // A null id or an id with no container counts as not being a root.
        if (id == (PropertyId) null) return false;
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);
        if (container == null) return false;

        return container.HasContextOfType<RootObjectPropertyContainerContext>();
    }

    /// <summary>
    /// Starting with the given property id, this will run up the property hierarchy until it finds the most specific
    /// root id available and return it.
    /// </summary>
    public static PropertyId ToRootId(this PropertyId id)
    {
        // Returns id when its own container is a root, otherwise its direct parent's absolute id
        // when the parent is a root, otherwise null. No ancestor above the parent is examined.
        var container = Singletons.SessionController().PropertiesSystem?.SearchForContainer(id);
        if (container == null) return null;

        if (container.HasContextOfType<RootObjectPropertyContainerContext>()) return id;

        container = container.Parent;
        if (container == null) return null;

        if (container.HasContextOfType<RootObjectPropertyContainerContext>()) return container.AbsoluteId;

        return null;
    }

    public static PropertyId ImportTransform(this PropertyId id)
    {
        // Child id holding the object's import transform.
        return id.Push("importTransform");
    }

    public static bool RequiresAssetImport(string extension)
    {
        // Unknown file categories also count as needing an import, alongside 3D models.
        var fileCat = SupportedFileTypes.GetFileCategory(extension);
        return fileCat == SupportedFileTypes.FileTypeCategoryEnum.Model3d ||
               fileCat == SupportedFileTypes.FileTypeCategoryEnum.Unknown;
        
    }
    
    public static void SaveRenderTextureToFile(RenderTexture rt, string fileName)
    {
        // Encodes as PNG and writes to the content path as fileName.png, overwriting any existing
        // file of that name.
        var data = toTexture2D(rt).EncodeToPNG();
        var path = Path.Combine(CollabPaths.ContentPath, fileName+".png");
        File.WriteAllBytes(path, data);
        Debug.Log("Render texture saved to "+path);
    }

    private static Texture2D toTexture2D(RenderTexture rTex)
    {
        var tex = new Texture2D(rTex.width, rTex.height, TextureFormat.ARGB32, false);
        // ReadPixels reads the active render texture, so rTex is made active; it stays active
        // after this returns.
        RenderTexture.active = rTex;
        tex.ReadPixels(new Rect(0, 0, rTex.width, rTex.height), 0, 0);
        tex.Apply();
        return tex;
    }

    /// <summary>
    /// Checks whether an email address is valid or not
    /// </summary>
    /// <param name="email"></param>
    /// <returns>True/False states for validity</returns>
    public static bool IsValidEmail(string email)
    {
         if (string.IsNullOrWhiteSpace(email))
            return false;

        // Valid means System.Net.Mail.MailAddress can parse the string. Only FormatException is
        // turned into false.
        try
        {
            var _ = new MailAddress(email).Address;
            return true;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    public static IReadonlySetting<TextureWithUVs> GetPreviewOfContainer(IDisposedElement disposalHook, IReadonlySetting<PropertyId> ob, PropertySetManager context = null)
    {
        // Adapter that wraps each PropertyId as an asset-sourced MaterialSource for the overload
        // below.
        return GetPreviewOfContainer(disposalHook, ob.Translating(p => new PaintStateData.MaterialSource { FromAsset = p }), context);
    }
    
    /// <summary>
    /// Builds a texture setting that follows the chosen material source. An asset id loads through
    /// LinkTargetAssetManager, and a library entry loads through its server thumbnail. Each loader
    /// lives until the source changes or disposalHook is destroyed.
    /// </summary>
    public static IReadonlySetting<TextureWithUVs> GetPreviewOfContainer(IDisposedElement disposalHook, IReadonlySetting<PaintStateData.MaterialSource> ob, PropertySetManager context = null)
    {
        if (context == null)
        {
            // With no context given, assets are looked up under the room's root property set.
            context = Singletons.SessionController().RoomSystem.PropertiesRoot;
        }

        var res = new Setting<TextureWithUVs>();
        IDisposable currPropIdPreviewManager = null;

        // On every source change the previous loader is disposed before a new one starts, so only
        // one loader at a time writes into res.
        ob.Bind(id =>
        {
            currPropIdPreviewManager?.Dispose();
            currPropIdPreviewManager = null;
            // When neither FromAsset nor FromLibrary is set, no loader is created and res keeps
            // its last texture.
            if (id?.FromAsset != null)
            {
                currPropIdPreviewManager =
                    new LinkTargetAssetManager<TextureWithUVs>(
                        id.FromAsset,
                        context,
                        true, 
                        t =>
                        {
                            res.Value = t;
                        },
                        prog =>
                        {
                        });
            }
            else if (id is {FromLibrary: not null})
            {
                var notifyObject = Singletons.NotifyController().Notify.ObjectsSystem.GetNdoIfExists(id.FromLibrary);
                
                ServerContentThumbnailLive asyncTexFromNdo = new ServerContentThumbnailLive(notifyObject, null);
                
                asyncTexFromNdo.Thumbnail.Bind(thumbnail =>
                {
                    res.Value = new TextureWithUVs(thumbnail);
                });
                
                currPropIdPreviewManager = asyncTexFromNdo;
            }

            if (currPropIdPreviewManager is { } d)
            {
                // Each loader is also tied to disposalHook, so destroying the hook stops it even
                // when no further change arrives.
                d.DisposeOnDestroy(disposalHook);
            }
        }).DisposeOnDestroy(disposalHook);

        return res;
    }
    
    public static bool IsScreenParentCanvas(this GameObject go)
    {
        // Requires a Canvas ancestor. Only ScreenSpaceOverlay counts; camera-space and world-space
        // canvases return false.
        return go.GetComponentInAllParents<Canvas>().renderMode == RenderMode.ScreenSpaceOverlay;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame. Invoking each binding attachment's disposal
    /// first, inactive ones included, shuts the menu's bindings down immediately.
    /// </summary>
    public static void DestroyAndImmediateMenuShutdown(this GameObject menu)
    {
        // Propagate references-based destruction into menu
        foreach (var mba in menu.GetComponentsInChildren<MenuBindingsAttachment>(true))
        {
            mba.InvokeDisposed();
        }
        UnityEngine.Object.Destroy(menu);
    }
    
    public static void GuestCodeFormatter(this TMPro.TMP_InputField inputField)
    {
        var rawText = inputField.text;
        // Keeps digits only, at most nine, grouped as 3-3-3. Example: "12a3456789012" becomes
        // "123456789" and then "123-456-789", while "12345" becomes "123-45".
        var cleanedText = new Regex("[^0-9]").Replace(rawText, string.Empty);
        //Code should be 9 numbers max;
        if (cleanedText.Length > 9)
        {
            cleanedText = cleanedText[..9];
        }
        if (cleanedText.Length >= 3)
        {
            if (cleanedText.Length == 3)
            {
                // With exactly three digits no hyphen is added yet; the text stays "123".
                cleanedText += "";
            }
            else if (cleanedText.Length <= 6)
            {
                cleanedText = cleanedText[..3] + "-" + cleanedText.Substring(3, cleanedText.Length - 3);
            }
            else
            {
                cleanedText = cleanedText[..3] + "-" + cleanedText.Substring(3, 3) + "-" + cleanedText.Substring(6, cleanedText.Length - 6);
            }
        }
        inputField.text = cleanedText;
        var newTextLength = cleanedText.Length;
        // Any change in length means digits were dropped or hyphens added, so the label is
        // refreshed. The caret is sent to the end only if it was at the end of the old text.
        if (newTextLength != rawText.Length)
        {
            inputField.ForceLabelUpdate();
            //We want to persist cursor position unless we're on the last character
            if (inputField.caretPosition == rawText.Length)
            {
                inputField.MoveTextEnd(false);
            }
        }
    }

    /// <summary>
    /// Returns false when the object is already placed in the session and the policy does not allow
    /// several instances; in that case the duplicate dialog is shown. Otherwise it returns true.
    /// </summary>
    public static bool ValidateDuplicateObjects(INotifyDataObject ndo)
    {
        //Prevent multiple instances if there are any already
        if (Singletons.SessionController().CreateObjectController.SearchForAssetsWithContentId(ndo.Id).Count > 0)
        {
            // Content policy checked against this specific object.
            var exemptDynamicObjects = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("content:multipleInstancesOfSingleObject", ndo);
            if (!exemptDynamicObjects)
            {
                // One dialog per display space, so that desktop and VR users each see it.
                foreach (var c in Singletons.GetOneContextForEachDisplaySpace())
                {
                    c.Get<IDialogPlacer>().AddDialog(Singletons.UiPrefabLookup().GetUiPrefabByName("Dialog Duplicate Object Variant"), ndo.Id, false, go =>
                    {
                        go.GetComponent<DialogDuplicateObject>().Setup(ndo);
                    });
                }

                return false;
            }
        }
        
        
        return true;
    }
    
    /// <summary>
    /// Runs action as soon as checker is true. The first check runs synchronously; after that it
    /// polls every 0.2 seconds on the main thread, with no timeout or cancellation.
    /// </summary>
    public static void RunWhenTrue(Func<bool> checker, Action action)
    {
        if (checker.Invoke())
        {
            action.Invoke();
        }
        else
        {
            Singletons.Scheduler().ExecInMainThreadAfterDelay(0.2f, () =>
            {
                RunWhenTrue(checker, action);
            }, nameof(RunWhenTrue));
        }
    }
    
    public static bool CheckAndWarnFileTypeUploadPermissions(string fileName)
    {
        // Same check as CheckFileTypeUploadPermissions, plus an error log naming the extension
        // when upload is denied.
        var result = CheckFileTypeUploadPermissions(fileName);
        if (!result)
        {
            DebugOutput.Error("You do not have permission to upload files of type " + Path.GetExtension(fileName));
        }

        return result;
    }
    
    public static bool CheckFileTypeUploadPermissions(string fileName)
    {
        // Each file category maps to its own client policy key; categories not listed fall back to
        // the wildcard key.
        return SupportedFileTypes.GetFileCategory(fileName) switch
        {
            SupportedFileTypes.FileTypeCategoryEnum.Image or SupportedFileTypes.FileTypeCategoryEnum.AnimatedImage =>
                RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:image"),
            SupportedFileTypes.FileTypeCategoryEnum.Artifact or SupportedFileTypes.FileTypeCategoryEnum.HoloAvatar =>
            RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:holo"),
            SupportedFileTypes.FileTypeCategoryEnum.VideoV1 => 
            RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:video"),
            SupportedFileTypes.FileTypeCategoryEnum.Pdf =>
            RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:paged"),
            SupportedFileTypes.FileTypeCategoryEnum.Script =>
            RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:script"),
            SupportedFileTypes.FileTypeCategoryEnum.Model3d =>
            RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:3d"),
            _ => RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:uploadFileType:*"),
        };
    }

    /// <summary>
    /// Scrolls the grid so the selected row is at the top, but only when that row is more than a
    /// viewport height away. It waits two frames so the layout has settled.
    /// </summary>
    public static void TryAdjustItemToTopOfViewPort(this GridLayoutGroup grid, ScrollRect scrollRect, int selectedIndex)
    {
        Singletons.Scheduler().ExecInMainThreadAfterFrames(2, () =>
        {
            if(NullOrDestroyed(grid))
                return;
            
            var spacing = grid.spacing;
            var cellSize = grid.cellSize;
            var constraintCount = grid.constraintCount;
      
            var y = cellSize.y + spacing.y;
            // selectedIndex is treated as 1-based. Example: 3 columns, cell height 100 and spacing
            // 10 give 110 per row; index 7 is row 2, at 220. Integer division rounds toward zero,
            // so index 0 also maps to row 0.
            var rowIndex = (selectedIndex - 1) / constraintCount;
            var anchoredPosY = rowIndex * y;  

            if (Math.Abs(scrollRect.content.anchoredPosition.y - anchoredPosY) > scrollRect.viewport.rect.size.y)
            {
                scrollRect.content.anchoredPosition = new Vector2(0,anchoredPosY);
            }
        }, nameof(TryAdjustItemToTopOfViewPort));
    }

    public static float GetAudioVolume()
    {
        // Muted returns 0 whatever the stored volume is.
        if (UserSettings.Instance.VolumeMuted.Value == false)
        {
            return UserSettings.Instance.Volume.Value;
        }

        return 0;
    }
    
    public static void SetImageAspectRatioFitter( UnityEngine.UI.AspectRatioFitter ratioFitter, RectTransform container, Texture tex)
    {
        // Waits one frame so container.rect reflects the current layout before it is read.
        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
        {
            if(container.NullOrDestroyed())
                return;

            if (container == null || ratioFitter == null)
            {
                return;
            }
            var parentSize = container.rect.size;
            
            // With no texture, a square (height by height) is used, so the ratio is 1. Example: a
            // 400x300 parent and an 800x400 texture give (600,300), a ratio of 2.
            var texSize = tex != null ? HelperFunctions.ForceSizeToAspectRatio(parentSize, new Vector2(tex.width,tex.height), true) : new Vector2(parentSize.y, parentSize.y);
            ratioFitter.aspectRatio = texSize.x/texSize.y;
        }, nameof(SetImageAspectRatioFitter));
    }

    /// <summary>
    /// Rebuilds an avatar photo when its visibility changes.
    /// Adjusting layout element's min and preferred heights when visible or invisible helps the photo remain visible
    /// </summary>
    /// <param name="showUser"></param>
    /// <param name="photo"></param>
    /// <param name="le"></param>
    /// <returns></returns>
    public static IDisposable RefreshPhoto(MultiWrappedSettingOr showUser, VelletraAvatarPhoto photo, LayoutElement le)
    {
        // Returns null, and binds nothing, when either component is missing.
        if (photo == null || le == null)
        {
            return null;
        }

        //These values are locked to allow the photo to refresh properly after visibility changes
        var origLayoutHeightMin = le.minHeight;
        var origLayoutHeightPref = le.preferredHeight;
        
        // Re-applies on every visibility change, one frame later. When visible, the heights
        // captured above are restored; when hidden, they collapse to 0. The photo's aspect ratio
        // is then reset. Disposing the returned value stops the binding.
        return showUser.Bind(b =>
        {
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                if (NullOrDestroyed(photo) || NullOrDestroyed(le))
                {
                    //Object's been destroyed; a scheduled event here may have fired after it was removed
                    return;
                }
                
                if (b)
                {
                    le.minHeight = origLayoutHeightMin;
                    le.preferredHeight = origLayoutHeightPref;
                }
                else
                {
                    le.minHeight = 0;
                    le.preferredHeight = 0;
                }

                photo.ResetAspectRatio();
            }, nameof(RefreshPhoto));
        });
    }

    public static string CleanupStupidTMPTextInfiniteLoopText(this string intext)
    {
        //For some reason tmp gets stuck with this sequence at the end of wrap; replacing the hyphen prevents the infinite loop
        return intext?.Replace(" -", " –");
    }

    /// <summary>
    /// Turns library selections into splattable objects, then either splats them all at the world
    /// origin or hands them to a SplatterMode for interactive placement. Outside VR, popups are
    /// closed in every case.
    /// </summary>
    public static void InsertFromLibrary(IContextAccessor c, List<ILibraryEntry> entriesToInsert, bool atOrigin, bool asTag, bool asTracker)
    {
        var splatObjects = new List<ISplattable>();
        // Entry types not matched below are skipped silently.
        foreach (var selection in entriesToInsert)
        {
            switch (selection)
            {
                //If it's uploading, we add a ui uploading item
                case ProgressLibraryEntry p:
                    var uploadingSplat =
                        new UploadingContentSplattable(p.FilePath, p.UploadTask, p.ConversionTask, p.Progress, asTracker, asTag, false);
                    splatObjects.Add(uploadingSplat);
                    break;

                //If it's a ndo entry, we add to the stack
                case NotifyDataLibraryEntry n:
                    // Duplicates rejected by ValidateDuplicateObjects are left out; that call has
                    // already shown the dialog.
                    if (ValidateDuplicateObjects(n.Ob))
                    {
                        var remoteContent = new RemoteContentSplattable(n.Ob, n.Name.Value, asTracker, asTag);
                        splatObjects.Add(remoteContent);
                    }

                    break;

                //If it's a default entry, we call splat on default
                case DefaultLibraryEntry d:
                    splatObjects.Add(new BoardsWithNoContentSplattable(d.ObType));
                    break;
            }
        }

        // When every entry was skipped, nothing is splatted, but popups are still closed below.
        if (splatObjects.Count > 0)
        {
            if (atOrigin)
            {
                // Splatting at the origin runs as a main-thread task passed zero, zero and unit
                // vectors. Failures are logged rather than thrown back to the caller.
                Singletons.Scheduler().ExecInMainThreadTask(async () =>
                {
                    try
                    {
                        await SplatterMethod.DoSplatAt(
                            splatObjects,
                            Vector3.zero,
                            Vector3.zero,
                            Vector3.one,
                            false);
                    }
                    catch (Exception e)
                    {
                        DebugOutput.Error($"Error while inserting from library at origin: {e}");
                    }
                }, nameof(InsertFromLibrary));
            }
            else
            {
                // The first object leads placement and the rest follow. Example: 3 objects become
                // one lead plus a list of 2, with a total of 2+1 = 3.
                var first = splatObjects[0];
                splatObjects.RemoveAt(0);
                c.Get<ModeController>().SetTransientMode(new SplatterMode(first, splatObjects, splatObjects.Count+1));
            }
        }

        if (!c.IsVr())
        {
            c.Get<IPopupPlacer>().CloseAllPopups();
        }
    }
}
}
