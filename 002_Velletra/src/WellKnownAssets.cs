/*
 * Holds inspector-assigned references to rigs, prefabs, visualizers, fonts, avatars, materials and
 * textures, grouped under headers. The class has no logic of its own. Every field is null until it
 * is set on the object in the scene or prefab, so each reader depends on that slot having been
 * filled.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// The assets and prefabs the code instantiates or assigns by role, set on the WellKnownPrefabs
/// object that ControllerSpawner spawns first.
/// </summary>
public class WellKnownAssets : MonoBehaviour
{
    /// <summary>
    /// Header attributes only group the fields in the Unity inspector and have no effect at
    /// runtime.
    /// </summary>
    [Header("Device rigs and controllers")]
    public GameObject CameraRigVive;
    public GameObject Tilt5CameraRig;
    public GameObject CameraRigUnityXr;
    public GameObject CinemachineRigPrefab;
    public GameObject MouseCtrlPrefab;
    public GameObject TouchCtrlPrefab;
    public GameObject MouseKeyboardInput;
    public Material ControllerMaterial;

    [Header("Controller visuals")]
    public LocalBeamVisualizer BeamVisualizer;
    public LocalPenVisualizer PenVisualizer;
    public GameObject FreeDrawModeVisualizer;
    public GameObject PointerBeam;
    public GameObject TeleportCone;
    public GameObject GizmoRoot;
    public GameObject EyedropperController;
    public GameObject SplatterUIPrefab;
    public GameObject CoPresenceBeam;

    [Header("Editing helpers")]
    public GameObject MeasuringLine;
    public GameObject MeasuringPoint;
    public GameObject SnapLine;
    public GameObject SnapPlane;
    public GameObject SnapPoint;
    public GameObject CuttingPlaneEdgePiece;
    public GameObject backfaceBoxCollider;
    public GameObject ArTrackerPrefab;
    public Velletra.UI.Content.ProgressDisplay progressDisplay;

    [Header("Text")]
    public GameObject TextPrefab;
    public GameObject Text3dPrefab;
    /// <summary>
    /// MainFont is a legacy Unity Font, while MainFontTMPro is the TextMesh Pro font asset that TMP
    /// text components take.
    /// </summary>
    public Font MainFont;
    public TMP_FontAsset MainFontTMPro;

    [Header("Avatars")]
    public Avatar Avatar;
    public Avatar RpmMale;
    public Avatar RpmFemale;
    public RuntimeAnimatorController RiggedAnimatorController;

    [Header("Materials and textures")]
    public Material DefaultRoomSkybox;
    public Material SkyboxMatTemplate;
    public Material gridMaterial;
    public Material tooltipLineMaterial;
    public Texture transparentTexture;
    public Texture2D BlankStreamImage;
    public Texture2D loadingImage;
}
