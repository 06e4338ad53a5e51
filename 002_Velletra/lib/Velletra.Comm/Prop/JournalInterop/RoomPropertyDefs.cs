/*
 * Holds one shared metadata instance per room-wide setting. Each has a display name and a category
 * that files it under Environment, Post Processing or General. Most scalar, color and link
 * settings also carry an editing description. Scalar entries give a UI minimum, maximum and
 * increment, several entries are flagged Advanced, and the skybox link accepts only texture
 * content marked for skybox use. Nothing is computed; static initializers set the fields once, and
 * readonly fixes only which object each field holds.
 */
using Velletra.Comm.Content;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.Comm.Prop.JournalInterop
{
    /// <summary>The metadata of the room-wide properties (fog, post processing, skybox).</summary>
    public static class RoomPropertyDefs
    {
        /// <summary>
        /// Fog settings sit in Environment with the skybox ones, not in Post Processing.
        /// </summary>
        public static readonly BooleanPropertyMetadata Room_Fog_Meta = new BooleanPropertyMetadata { Name = "Fog", Category = WellKnownPropertyCategories.Environment };
        /// <summary>
        /// The fog color carries editing metadata while the fog switch carries none; no boolean in
        /// this class gets an Edit value.
        /// </summary>
        public static readonly ColorPropertyMetadata Room_Fog_Color_Primary_Meta = new ColorPropertyMetadata { Name = "Fog Color", Category = WellKnownPropertyCategories.Environment, Edit = new ColorEditingMetadata(false, false) };
        /// <summary>
        /// A range of 0 to 1 stepped by 0.01 gives 101 reachable values from the UI; fog density
        /// and blade curvature share this shape.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Fog_Density_Meta = new ScalarPropertyMetadata { Name = "Fog Density", Category = WellKnownPropertyCategories.Environment, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 1, UiIncrement = 0.01 } };
        public static readonly BooleanPropertyMetadata Room_Bloom_State_Meta = new BooleanPropertyMetadata { Name = "Bloom", Category = WellKnownPropertyCategories.PostProcessing };
        /// <summary>
        /// Bloom intensity spans 0 to 10 by 0.1 and threshold spans 0 to 5 by 0.05, so both offer
        /// 101 steps despite their different ranges.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Bloom_Intensity_Meta = new ScalarPropertyMetadata { Name = "Bloom Intensity", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 10, UiIncrement = 0.1 } };
        public static readonly ScalarPropertyMetadata Room_Bloom_Threshold_Meta = new ScalarPropertyMetadata { Name = "Bloom Threshold", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 5, UiIncrement = 0.05 } };
        public static readonly ColorPropertyMetadata Room_Bloom_Tint_Meta = new ColorPropertyMetadata { Name = "Bloom Tint", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ColorEditingMetadata(false, false) };
        public static readonly BooleanPropertyMetadata Room_Post_ColorAdjState_Meta = new BooleanPropertyMetadata { Name = "Color Adjustments", Category = WellKnownPropertyCategories.PostProcessing };
        /// <summary>
        /// Exposure is the only range here that is centered on zero with a fractional step: -5 to 5
        /// by 0.1 gives 101 values, with 0 in the middle.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Post_Exposure_Meta = new ScalarPropertyMetadata { Name = "Post Exposure", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = -5, UiRangeMax = 5, UiIncrement = 0.1 } };
        /// <summary>
        /// Contrast, saturation, white balance temperature and tint, and split toning balance all
        /// use -100 to 100 in whole steps, 201 values each.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Contrast_Meta = new ScalarPropertyMetadata { Name = "Contrast", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = -100, UiRangeMax = 100, UiIncrement = 1 } };
        /// <summary>
        /// Hue shift, like blade rotation, spans -180 to 180 by 1; both ends are included, which
        /// gives 361 values.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Hue_Shift_Meta = new ScalarPropertyMetadata { Name = "Hue Shift", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = -180, UiRangeMax = 180, UiIncrement = 1 } };
        public static readonly ScalarPropertyMetadata Room_Color_Saturation_Meta = new ScalarPropertyMetadata { Name = "Saturation", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = -100, UiRangeMax = 100, UiIncrement = 1 } };
        /// <summary>
        /// Color Filter is the only color here whose ColorEditingMetadata gets true as its first
        /// argument; every other color passes false twice.
        /// </summary>
        public static readonly ColorPropertyMetadata Room_Color_Filter_Meta = new ColorPropertyMetadata { Name = "Color Filter", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ColorEditingMetadata(true, false) };
        public static readonly BooleanPropertyMetadata Room_Dof_Meta = new BooleanPropertyMetadata { Name = "Depth of Field", Category = WellKnownPropertyCategories.PostProcessing };
        /// <summary>
        /// Focus distance starts at 0.1 rather than 0, so its UI range holds 500 values from 0.1 to
        /// 50.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Dof_Focus_Distance_Meta = new ScalarPropertyMetadata { Name = "Focus Distance", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = 0.1, UiRangeMax = 50, UiIncrement = 0.1 } };
        /// <summary>
        /// Focal length runs from 1 to 300 in whole steps (300 values), and aperture runs from 1 to
        /// 32 by 0.1 (311 values).
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Dof_Focal_Length_Meta = new ScalarPropertyMetadata { Name = "Focal Length", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = 1, UiRangeMax = 300, UiIncrement = 1 } };
        public static readonly ScalarPropertyMetadata Room_Dof_Aperture_Meta = new ScalarPropertyMetadata { Name = "Aperture", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = 1, UiRangeMax = 32, UiIncrement = 0.1 } };
        /// <summary>
        /// The three blade settings are the only depth-of-field entries flagged Advanced; blade
        /// count takes the 7 whole values from 3 to 9.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_Dof_Blade_Count_Meta = new ScalarPropertyMetadata { Name = "Blade Count", Category = WellKnownPropertyCategories.PostProcessing, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = 3, UiRangeMax = 9, UiIncrement = 1 } };
        public static readonly ScalarPropertyMetadata Room_Dof_Blade_Curvature_Meta = new ScalarPropertyMetadata { Name = "Blade Curvature", Category = WellKnownPropertyCategories.PostProcessing, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 1, UiIncrement = 0.01 } };
        public static readonly ScalarPropertyMetadata Room_Dof_Blade_Rotation_Meta = new ScalarPropertyMetadata { Name = "Blade Rotation", Category = WellKnownPropertyCategories.PostProcessing, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = -180, UiRangeMax = 180, UiIncrement = 1 } };
        /// <summary>
        /// Tonemapping is a bare switch: no scalar or color entry in this class carries its name.
        /// </summary>
        public static readonly BooleanPropertyMetadata Room_Tonemapping_State_Meta = new BooleanPropertyMetadata { Name = "Tonemapping", Category = WellKnownPropertyCategories.PostProcessing };
        /// <summary>
        /// White balance and split toning each pair a boolean switch with the scalar or color
        /// settings that follow it in this class.
        /// </summary>
        public static readonly BooleanPropertyMetadata Room_Post_White_Balance_State_Meta = new BooleanPropertyMetadata { Name = "White Balance", Category = WellKnownPropertyCategories.PostProcessing };
        public static readonly ScalarPropertyMetadata Room_Post_White_Balance_Temperature_Meta = new ScalarPropertyMetadata { Name = "Temperature", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = -100, UiRangeMax = 100, UiIncrement = 1 } };
        public static readonly ScalarPropertyMetadata Room_Post_White_Balance_Tint_Meta = new ScalarPropertyMetadata { Name = "Tint", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = -100, UiRangeMax = 100, UiIncrement = 1 } };
        public static readonly BooleanPropertyMetadata Room_Post_Split_Toning_State_Meta = new BooleanPropertyMetadata { Name = "Split Toning", Category = WellKnownPropertyCategories.PostProcessing };
        public static readonly ColorPropertyMetadata Room_Post_Split_Toning_Shadows_Meta = new ColorPropertyMetadata { Name = "Shadows", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ColorEditingMetadata(false, false) };
        public static readonly ColorPropertyMetadata Room_Post_Split_Toning_Highlight_Meta = new ColorPropertyMetadata { Name = "Highlights", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ColorEditingMetadata(false, false) };
        public static readonly ScalarPropertyMetadata Room_Post_Split_Toning_Balance_Meta = new ScalarPropertyMetadata { Name = "Balance", Category = WellKnownPropertyCategories.PostProcessing, Edit = new ScalarEditingMetadata { UiRangeMin = -100, UiRangeMax = 100, UiIncrement = 1 } };
        /// <summary>
        /// The link's editing metadata names the content it accepts: texture content whose Usage is
        /// Skybox.
        /// </summary>
        public static readonly LinkPropertyMetadata Room_Skybox_Meta = new LinkPropertyMetadata { Name = "Skybox", Category = WellKnownPropertyCategories.Environment, Edit = new LinkEditingMetadata(new TextureContentType { Usage = TextureContentType.TextureType.Skybox }) };
        /// <summary>
        /// Skybox intensity spans 0 to 8 by 0.1, which gives 81 values; the rotation below spans 0
        /// to 360 by 1, so both 0 and 360 are in range, 361 values.
        /// </summary>
        public static readonly ScalarPropertyMetadata Room_SkyboxIntensity_Meta = new ScalarPropertyMetadata { Name = "Skybox Intensity", Category = WellKnownPropertyCategories.Environment, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 8, UiIncrement = 0.1 } };
        public static readonly ScalarPropertyMetadata Room_SkyboxRotation_Meta = new ScalarPropertyMetadata { Name = "Skybox Rotation", Category = WellKnownPropertyCategories.Environment, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 360, UiIncrement = 1 } };
        public static readonly ColorPropertyMetadata Room_SkyboxTint_Meta = new ColorPropertyMetadata { Name = "Skybox Tint", Category = WellKnownPropertyCategories.Environment, Edit = new ColorEditingMetadata(false, false) };
        /// <summary>
        /// Although it sits among the room settings, this entry is in General and flagged Advanced;
        /// 0 to 10 by 0.1 gives 101 values.
        /// </summary>
        public static readonly ScalarPropertyMetadata Avatar_VisibilityDistanceMultiplier_Meta = new ScalarPropertyMetadata { Name = "Avatar Visibility Distance", Category = WellKnownPropertyCategories.General, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 10, UiIncrement = 0.1 } };
    }
}
