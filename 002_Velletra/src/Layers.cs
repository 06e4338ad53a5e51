/*
 * Resolves named Unity layers to indices once and combines them into the bitmasks used for camera
 * culling, raycasts, collisions and reflection probes. The static constructor runs before the
 * first access to any member, so every field is filled in before a caller reads it, and later
 * reads return these cached values. ToLayerMask is the bridge from a camera mode to one of the
 * finished masks. Each mask is written out in full rather than built from another, so adding a
 * layer to a mode means editing every mask that should include it.
 */
using System;
using UnityEngine;

public static class Layers
{
    /// <summary>
    /// Layer indices from 0 to 31, or -1 when the project defines no layer of that name; a 1
    /// &lt;&lt; -1 term below then sets bit 31, because C# uses only the low five bits of the shift
    /// count.
    /// </summary>
    public static int Default;
    public static int TextureRenderLayer;
    public static int StaticObjects;
    public static int UI;
    public static int SessionObjects;
    public static int OnlyInSpectatorOverlay;
    public static int OnlyInSecondarySpectatorOverlay;
    public static int NotInSpectator;
    public static int OnlyInSpectator;
    public static int FocusColliders;
    public static int IgnoreRaycast;
    public static int InvisibleBallLayer;
    public static int InvisibleAvatarLayer;
    public static int HiddenInArLayer;
    public static int ExportLayer;
    public static int CurrentlyExportingLayer;
    public static int ArCalibrationTools;
    public static int TransparentFXLayer;
    public static int WaterLayer;
    public static int SecondaryOverlayLayer;
    public static int AvatarLayer;
    public static int ReflectionProbeVisible;
    public static int MenuAvatarLayer;
    public static int VrAvatarPointer;
    public static int VrUI;

    /// <summary>
    /// Inverse masks: every layer except the named one.
    /// </summary>
    public static int AvatarTransparency;
    public static int localAvatar;


    //Complete masks
    public static int ScreenLayerMask;

    public static int HoloCamLayerMask;
    public static int HoloCamLayerMaskWithSelf;

    public static int VrLayerMask;
    public static int VrLayerMaskNoPointer;
    public static int VrLayerMaskWithSelf;

    public static int ArLayerMask;
    public static int ArRaycastingLayerMask;
    public static int KinematicCollisions;
    public static int ReflectionProbeMask;
    public static int ContentIntersectionsLayerMask;

    public static int ScreenUiLayerMask;

    public static int MenuAvatarLayerCameraMask;

    /// <summary>
    /// Runs once, on first access to Layers; the masks are computed from the indices read just
    /// above them, so the index assignments must stay before the mask expressions.
    /// </summary>
    static Layers()
    {
        Default = LayerMask.NameToLayer("Default");
        TextureRenderLayer = LayerMask.NameToLayer("TextureRender1");
        StaticObjects = LayerMask.NameToLayer("StaticObjects");
        UI = LayerMask.NameToLayer("UI");
        SessionObjects = LayerMask.NameToLayer("SessionObjects");
        OnlyInSpectatorOverlay = LayerMask.NameToLayer("OnlyInSpectatorOverlay");
        OnlyInSecondarySpectatorOverlay = LayerMask.NameToLayer("OnlyInSecondarySpectatorOverlay");
        NotInSpectator = LayerMask.NameToLayer("NotInSpectator");
        OnlyInSpectator = LayerMask.NameToLayer("OnlyInSpectator");
        FocusColliders = LayerMask.NameToLayer("FocusColliders");
        IgnoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
        InvisibleBallLayer = LayerMask.NameToLayer("InvisibleBallLayer");
        InvisibleAvatarLayer = LayerMask.NameToLayer("InvisibleAvatarLayer");
        HiddenInArLayer = LayerMask.NameToLayer("HiddenInAr");
        ExportLayer = LayerMask.NameToLayer("ExportLayer");
        CurrentlyExportingLayer = LayerMask.NameToLayer("CurrentlyExporting");
        ArCalibrationTools = LayerMask.NameToLayer("ArCalibrationTools");
        TransparentFXLayer = LayerMask.NameToLayer("TransparentFX");
        WaterLayer = LayerMask.NameToLayer("Water");
        // Resolves the same layer name as OnlyInSecondarySpectatorOverlay, so both fields hold the
        // same index.
        SecondaryOverlayLayer = LayerMask.NameToLayer("OnlyInSecondarySpectatorOverlay");
        AvatarLayer = LayerMask.NameToLayer("Avatar");
        ReflectionProbeVisible = LayerMask.NameToLayer("ReflectionProbeVisible");
        MenuAvatarLayer = LayerMask.NameToLayer("MenuAvatarLayer");
        VrAvatarPointer = LayerMask.NameToLayer("VrAvatarPointer");
        VrUI = LayerMask.NameToLayer("VrUI");


        // GetMask returns the single bit for the layer and ~ flips it, giving a mask with every
        // other layer set; with OnlyInSpectator at layer 8, the result is all bits except 0x100.
        AvatarTransparency = ~LayerMask.GetMask("OnlyInSpectator");

        localAvatar = ~LayerMask.GetMask("Avatar");


        // Shift binds tighter than |, so each term is one bit and the OR gathers them; for
        // instance Default at 0 and Ignore Raycast at 2 contribute 1 | 4 = 5. This spectator mask
        // is the HoloCam set plus OnlyInSpectatorOverlay.
        ScreenLayerMask = 1 << Default |
                          1 << IgnoreRaycast |
                          1 << TextureRenderLayer |
                          1 << StaticObjects |
                          1 << SessionObjects |
                          1 << OnlyInSpectator |
                          1 << ExportLayer |
                          1 << HiddenInArLayer |
                          1 << AvatarLayer |
                          1 << OnlyInSpectatorOverlay |
                          1 << ReflectionProbeVisible;

        // Same layers as ScreenLayerMask without OnlyInSpectatorOverlay.
        HoloCamLayerMask = 1 << Default |
                           1 << IgnoreRaycast |
                           1 << TextureRenderLayer |
                           1 << StaticObjects |
                           1 << SessionObjects |
                           1 << OnlyInSpectator |
                           1 << ExportLayer |
                           1 << AvatarLayer |
                           1 << HiddenInArLayer |
                           1 << ReflectionProbeVisible;

        // HoloCamLayerMask plus InvisibleAvatarLayer, the only difference between the two.
        HoloCamLayerMaskWithSelf = 1 << Default |
                                   1 << IgnoreRaycast |
                                   1 << TextureRenderLayer |
                                   1 << StaticObjects |
                                   1 << SessionObjects |
                                   1 << OnlyInSpectator |
                                   1 << ExportLayer |
                                   1 << AvatarLayer |
                                   1 << HiddenInArLayer |
                                   1 << InvisibleAvatarLayer |
                                   1 << ReflectionProbeVisible;


        // Unlike the screen masks, VR drops TextureRenderLayer and OnlyInSpectator and adds
        // NotInSpectator, VrAvatarPointer and VrUI.
        VrLayerMask = 1 << Default |
                      1 << IgnoreRaycast |
                      1 << StaticObjects |
                      1 << SessionObjects |
                      1 << NotInSpectator |
                      1 << VrAvatarPointer|
                      1<<ExportLayer|
                      1 << AvatarLayer |
                      1 << HiddenInArLayer |
                      1 << VrUI |
                      1 << ReflectionProbeVisible;

        // Identical to VrLayerMask except that VrAvatarPointer is left out.
        VrLayerMaskNoPointer = 1 << Default |
                      1 << IgnoreRaycast |
                      1 << StaticObjects |
                      1 << SessionObjects |
                      1 << NotInSpectator |
                      1 << ExportLayer |
                      1 << AvatarLayer |
                      1 << HiddenInArLayer |
                      1 << VrUI |
                      1 << ReflectionProbeVisible;

        // Adds InvisibleAvatarLayer to show the user's own avatar.
        VrLayerMaskWithSelf = 1 << Default |
                              1 << IgnoreRaycast |
                              1 << StaticObjects |
                              1 << SessionObjects |
                              1 << NotInSpectator |
                              1 << VrAvatarPointer|
                              1 << ExportLayer |
                              1 << AvatarLayer |
                              1 << HiddenInArLayer |
                              1 << InvisibleAvatarLayer |
                              1 << VrUI |
                      1 << ReflectionProbeVisible;


        // Like VrLayerMask but without HiddenInArLayer and VrUI, so those layers are culled; both
        // ScreenArMask and HMDArMask resolve to this mask.
        ArLayerMask = 1 << Default |
                      1 << IgnoreRaycast |
                      1 << StaticObjects |
                      1 << SessionObjects |
                      1 << NotInSpectator |
                      1 << AvatarLayer |
                      1 << VrAvatarPointer|
                      1 << ExportLayer |
                      1 << ReflectionProbeVisible;


        // Unlike ArLayerMask, this leaves out AvatarLayer and VrAvatarPointer, so rays pass
        // through avatars and the pointer, and it adds HiddenInArLayer.
        ArRaycastingLayerMask = 1 << Default |
                                1 << IgnoreRaycast |
                                1 << StaticObjects |
                                1 << SessionObjects |
                                1 << NotInSpectator |
                                1 << ExportLayer |
                                1 <<
                                HiddenInArLayer | //Can't have things intersect in unhidden areaso need to raycast hidden layers as well
                                1 << ReflectionProbeVisible;

        // Leaves out IgnoreRaycast and every avatar and UI layer that appears in the camera masks.
        KinematicCollisions = 1 << StaticObjects |
                              1 << SessionObjects |
                              1 << Default |
                              1 << NotInSpectator |
                              1 << ExportLayer |
                              1 << HiddenInArLayer|//Don't allow things to rest in hidden areas, we don't want people breaking their holograms they can't see
                              1 << ReflectionProbeVisible;

        // Only four layers, with no session objects or avatars.
        ReflectionProbeMask = 1 << Default | 1 << ReflectionProbeVisible | 1 << HiddenInArLayer | 1 << StaticObjects;

        //Completely EXCLUDES avatars meant for non-VR full intersections
        ContentIntersectionsLayerMask = 1 << Default | 1 << StaticObjects | 1 << SessionObjects | 1 << HiddenInArLayer | 1 << ReflectionProbeVisible;
        // Single-bit masks: just the UI layer here and just MenuAvatarLayer below.
        ScreenUiLayerMask = 1 << UI;

        MenuAvatarLayerCameraMask = 1 << MenuAvatarLayer;
    }
    /// <summary>
    /// Camera modes; Unknown is the enum's default value 0, so a field left unset lands in
    /// ToLayerMask's throwing branch.
    /// </summary>
    public enum CameraLayerMask{
        Unknown,
        VrMask,
        VrMaskWithSelf,
        ScreenArMask,
        HMDArMask,
        SpectatorMask,
        HoloCamMask,
        HoloCamMaskAndSelf
    }

    /// <summary>
    /// Extension that selects one of the cached masks; ScreenArMask and HMDArMask share
    /// ArLayerMask, SpectatorMask maps to ScreenLayerMask, and no member yields
    /// VrLayerMaskNoPointer or the raycast, collision or probe masks.
    /// </summary>
    public static int ToLayerMask(this CameraLayerMask mask)
    {
        switch (mask)
        {
            case CameraLayerMask.VrMask:

                return VrLayerMask;
            case CameraLayerMask.VrMaskWithSelf:

                return VrLayerMaskWithSelf;

            case CameraLayerMask.ScreenArMask:

                return ArLayerMask;
            case CameraLayerMask.SpectatorMask:

                return ScreenLayerMask;
            case CameraLayerMask.HMDArMask:

                return ArLayerMask;
            case CameraLayerMask.HoloCamMask:

                return HoloCamLayerMask;
            case CameraLayerMask.HoloCamMaskAndSelf:

                return HoloCamLayerMaskWithSelf;

            default:

                // Reached for Unknown and for any integer cast to the enum outside its named
                // members.
                throw new ArgumentOutOfRangeException(nameof(mask), mask, @"Please set the proper camera mask for your device.");
        }
    }
}
