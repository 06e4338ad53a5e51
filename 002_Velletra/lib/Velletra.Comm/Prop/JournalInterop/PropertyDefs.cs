/*
 * Central table of where the room's nodes sit in the property tree, how per-object property names
 * are built, and the metadata for the properties objects define. The path helpers join fixed names
 * with sanitised caller text. The _Meta members are either shared static instances or methods that
 * build a new instance on each call, used where the name, category or editing hints depend on an
 * argument. The metadata controls what editors show: display name, category, order, the Advanced
 * and Readonly flags, the sync method and per-type editing hints such as slider ranges.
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
    /// <summary>
    /// Where things live in the room's property tree, and the metadata of the properties every object
    /// defines. Metadata instances are shared: treat them as read-only.
    /// </summary>
    public static class PropertyDefs
    {
        /// <summary>The room's objects, one node per object id.</summary>
        public static readonly PropertyId ObjectsContainer = new PropertyId("/objects");

        /// <summary>Assets the room's objects link to (materials, textures, meshes).</summary>
        public static readonly PropertyId AssetsContainer = new PropertyId("/assets");

        /// <summary>Drawings and other annotations.</summary>
        public static readonly PropertyId AnnotationContainer = new PropertyId("/annotations");

        /// <summary>Chat and transcription entries.</summary>
        public static readonly PropertyId ChatContainer = new PropertyId("/chat");

        /// <summary>Per-user nodes (controllers, view, avatar).</summary>
        public static readonly PropertyId UsersContainer = new PropertyId("/users");

        /// <summary>The room-wide properties (environment, post processing).</summary>
        public static readonly PropertyId RoomGlobals = new PropertyId("/room");

        /// <summary>The name of the link property holding a part's mesh.</summary>
        public const string Objects_Geometry = "geometry";

        /// <summary>The names of the JSON fields of a translation property.</summary>
        public const string Objects_TextLanguageSrc = "src";
        public const string Objects_TextLanguageTranslation = "translation";

        /// <summary>The name of the link property holding material slot <paramref name="index"/>.</summary>
        public static string Objects_Material(int index = 0)
        {
            // Slot 0 keeps the plain name and other slots append their index: 0 gives material and
            // 2 gives material_2.
            return index == 0 ? "material" : "material_" + index;
        }

        /// <summary>
        /// Builds a new instance on each call, so each slot's metadata is separate.
        /// </summary>
        public static LinkPropertyMetadata Objects_Material_Meta(int index)
        {
            // The display name counts from one while the property name counts from zero, so index
            // 2 gives property material_2 shown as Material 3. Order follows the index, and every
            // slot links material content.
            return new LinkPropertyMetadata
            {
                Name = index == 0 ? "Material" : $"Material {index + 1}",
                Category = WellKnownPropertyCategories.Material,
                Order = index,
                Edit = new LinkEditingMetadata(new MaterialContentType()),
            };
        }

        /// <summary>The name of the scalar property holding blend shape <paramref name="shapeName"/>'s weight.</summary>
        public static string Objects_BlendShape(string shapeName)
        {
            // The shape name is sanitised for the path, while Objects_BlendShape_Meta shows the
            // unsanitised shapeName as the display name.
            return "blendshape_" + PropertyId.SanitizePropertyPathName(shapeName);
        }

        public static ScalarPropertyMetadata Objects_BlendShape_Meta(string shapeName)
        {
            // Weights are edited from 0 to 100 in whole steps, as an Advanced property in the
            // General category.
            return new ScalarPropertyMetadata
            {
                Name = shapeName,
                Category = WellKnownPropertyCategories.General,
                Advanced = true,
                Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 100, UiIncrement = 1 },
            };
        }

        /// <summary>The name of the JSON property holding a text's translation into <paramref name="language"/>.</summary>
        public static string Objects_TextLanguage(string language)
        {
            // A null language becomes an empty string before sanitising, so the name still starts
            // with text_.
            return "text_" + PropertyId.SanitizePropertyPathName(language ?? "");
        }

        /// <summary>
        /// The caller chooses the category, so the same playback metadata can appear under
        /// different categories.
        /// </summary>
        public static ScalarPropertyMetadata Objects_PlaybackTime_Meta_Cat(PropertyCategory category)
        {
            // PlaybackLengthRef holds the property name playbackLength instead of a fixed maximum;
            // only the minimum of 0 is set here. ShowOnRoot is also set.
            return new ScalarPropertyMetadata
            {
                Name = "Playback",
                Category = category,
                ShowOnRoot = true,
                Edit = new ScalarEditingMetadata { UiRangeMin = 0, PlaybackLengthRef = "playbackLength" },
            };
        }

        /// <summary>
        /// Builds a new instance on each call with two enumeration options, None and Loop, in that
        /// order.
        /// </summary>
        public static StringPropertyMetadata Objects_PlaybackLoop_Meta_Cat(PropertyCategory category)
        {
            // Edit and its option list are not assigned here, so this relies on
            // StringPropertyMetadata creating them.
            var meta = new StringPropertyMetadata { Name = "Loop", Category = category };
            meta.Edit.EnumerationOptions.Add(new StringEnumerationOption("None", "Play Once"));
            meta.Edit.EnumerationOptions.Add(new StringEnumerationOption("Loop", "Loop"));
            return meta;
        }

        /// <summary>The node of user <paramref name="connectionId"/>'s <paramref name="part"/> (for instance "control").</summary>
        public static PropertyId UserProperty(string connectionId, string part)
        {
            // Each Push adds one level: the users container, then the connection id, then the
            // part, for example one user's control node.
            return UsersContainer.Push(connectionId).Push(part);
        }

        /// <summary>
        /// These type descriptors are all Hidden, Readonly and LocalOnly; they differ only in name.
        /// </summary>
        public static readonly StringPropertyMetadata PropertyContext_Type_Meta = new StringPropertyMetadata { Name = "Type", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        public static readonly StringPropertyMetadata PropertyContext_PartType_Meta = new StringPropertyMetadata { Name = "Part Type", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        public static readonly StringPropertyMetadata PropertyContext_ObjectType_Meta = new StringPropertyMetadata { Name = "Object Type", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        public static readonly StringPropertyMetadata PropertyContext_AssetType_Meta = new StringPropertyMetadata { Name = "Asset Type", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        /// <summary>
        /// Usage and content id follow the same Hidden, Readonly, LocalOnly pattern.
        /// </summary>
        public static readonly StringPropertyMetadata Assets_SourceUsage_Meta = new StringPropertyMetadata { Name = "Usage", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        public static readonly StringPropertyMetadata Objects_ContentId_Meta = new StringPropertyMetadata { Name = "Content Id", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        /// <summary>
        /// Level of detail follows that pattern too, as a scalar.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_LodStatus_Meta = new ScalarPropertyMetadata { Name = "Level of Detail", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        /// <summary>
        /// Bounds is JSON and is also Hidden, Readonly and LocalOnly.
        /// </summary>
        public static readonly JsonPropertyMetadata Object_BoundsShape_Meta = new JsonPropertyMetadata { Name = "Bounds", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        /// <summary>
        /// The only metadata here with SharedViaFileStaticOrAnimated sync; it is read-only but
        /// shown under General as Advanced.
        /// </summary>
        public static readonly JsonPropertyMetadata Objects_Metadata_Meta = new JsonPropertyMetadata { Name = "Metadata", Category = WellKnownPropertyCategories.General, Readonly = true, Advanced = true, SyncMethod = PropertyMetadata.Types.PropertySync.SharedViaFileStaticOrAnimated };
        /// <summary>
        /// Name and Visible carry explicit Order values in General, 0 and 10.
        /// </summary>
        public static readonly StringPropertyMetadata Objects_Name_Meta = new StringPropertyMetadata { Name = "Name", Category = WellKnownPropertyCategories.General, Order = 0 };
        public static readonly BooleanPropertyMetadata Objects_Visibility_Meta = new BooleanPropertyMetadata { Name = "Visible", Category = WellKnownPropertyCategories.General, Order = 10 };
        /// <summary>
        /// Parent is a link with no editing hints, unlike the material links.
        /// </summary>
        public static readonly LinkPropertyMetadata Objects_Parent_Meta = new LinkPropertyMetadata { Name = "Parent", Category = WellKnownPropertyCategories.Transform, Advanced = true };
        /// <summary>
        /// Transform and Focus Point share the Transform category; only Focus Point sets
        /// AllowSetFromUserTransform.
        /// </summary>
        public static readonly TransformPropertyMetadata Objects_Transform_Meta = new TransformPropertyMetadata { Name = "Transform", Category = WellKnownPropertyCategories.Transform, Order = 0 };
        public static readonly TransformPropertyMetadata Objects_FocusPoint_Meta = new TransformPropertyMetadata { Name = "Focus Point", Category = WellKnownPropertyCategories.Transform, Advanced = true, Edit = new TransformEditingMetadata { AllowSetFromUserTransform = true } };
        public static readonly StringPropertyMetadata Objects_GrabBehavior_Meta = new StringPropertyMetadata { Name = "Grab Behavior", Category = WellKnownPropertyCategories.Interaction };
        public static readonly BooleanPropertyMetadata Objects_LockedState_Meta = new BooleanPropertyMetadata { Name = "Locked", Category = WellKnownPropertyCategories.Interaction };
        public static readonly ScalarPropertyMetadata Objects_Importance_Meta = new ScalarPropertyMetadata { Name = "Importance", Category = WellKnownPropertyCategories.General, Advanced = true };
        public static readonly BooleanPropertyMetadata Objects_ReflectionProbeVisible_Meta = new BooleanPropertyMetadata { Name = "Visible In Reflections", Category = WellKnownPropertyCategories.General, Advanced = true };
        /// <summary>
        /// Stream owner is Hidden but, unlike the descriptors above, not Readonly and left at the
        /// default sync method.
        /// </summary>
        public static readonly StringPropertyMetadata Objects_StreamState_Meta = new StringPropertyMetadata { Name = "Stream Owner", Category = WellKnownPropertyCategories.Hidden };
        public static readonly BooleanPropertyMetadata Objects_StreamSurface_Meta = new BooleanPropertyMetadata { Name = "Stream Surface", Category = WellKnownPropertyCategories.General, Advanced = true };
        public static readonly BooleanPropertyMetadata Objects_VisibleInAR_Meta = new BooleanPropertyMetadata { Name = "Visible In AR", Category = WellKnownPropertyCategories.General, Advanced = true };
        public static readonly BooleanPropertyMetadata Objects_ReceiveRaycasts_Meta = new BooleanPropertyMetadata { Name = "Pointable", Category = WellKnownPropertyCategories.Interaction, Advanced = true };
        public static readonly BooleanPropertyMetadata Objects_CastShadows_Meta = new BooleanPropertyMetadata { Name = "Casts Shadows", Category = WellKnownPropertyCategories.Material };
        public static readonly BooleanPropertyMetadata Objects_SolidSurface_Meta = new BooleanPropertyMetadata { Name = "Solid Surface", Category = WellKnownPropertyCategories.Interaction, Advanced = true };
        public static readonly BooleanPropertyMetadata Objects_TeleportSurface_Meta = new BooleanPropertyMetadata { Name = "Teleport Surface", Category = WellKnownPropertyCategories.Interaction, Advanced = true };
        /// <summary>
        /// Teleport scale has a lower bound of 0.01 and steps of 0.1, with no upper bound.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_TeleportSurfaceScale_Meta = new ScalarPropertyMetadata { Name = "Teleport Scale", Category = WellKnownPropertyCategories.Interaction, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = 0.01, UiIncrement = 0.1 } };
        /// <summary>
        /// Geometry is a Hidden, Advanced link with no editing hints.
        /// </summary>
        public static readonly LinkPropertyMetadata Objects_Geometry_Meta = new LinkPropertyMetadata { Name = "Geometry", Category = WellKnownPropertyCategories.Hidden, Advanced = true };
        /// <summary>
        /// A single particle material link in the Particles category, with the same material
        /// content type as the slot links.
        /// </summary>
        public static readonly LinkPropertyMetadata Objects_Material_ParticleMeta = new LinkPropertyMetadata { Name = "Material", Category = WellKnownPropertyCategories.Particles, Edit = new LinkEditingMetadata(new MaterialContentType()) };
        public static readonly StringPropertyMetadata Objects_Text_Meta = new StringPropertyMetadata { Name = "Text", Category = WellKnownPropertyCategories.General };
        /// <summary>
        /// Text colour passes false as the first ColorEditingMetadata argument, while the particle
        /// start colours pass true; all three pass true as the second.
        /// </summary>
        public static readonly ColorPropertyMetadata Objects_TextColor_Meta = new ColorPropertyMetadata { Name = "Text Color", Category = WellKnownPropertyCategories.General, Edit = new ColorEditingMetadata(false, true) };
        /// <summary>
        /// Page is edited as a Number from 0 in whole steps, with no upper bound.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_Page_Meta = new ScalarPropertyMetadata { Name = "Page", Category = WellKnownPropertyCategories.General, Edit = new ScalarEditingMetadata { ScalarType = ScalarEditingMetadata.ScalarInterpretationEnum.Number, UiRangeMin = 0, UiIncrement = 1 } };
        /// <summary>
        /// Script text sets IsScript and sits in the Script category.
        /// </summary>
        public static readonly StringPropertyMetadata Objects_Script_Meta = new StringPropertyMetadata { Name = "Script", Category = WellKnownPropertyCategories.Script, Edit = new StringEditingMetadata { IsScript = true } };
        /// <summary>
        /// The stopped-script copy is Hidden and Readonly.
        /// </summary>
        public static readonly StringPropertyMetadata Objects_ScriptDead_Meta = new StringPropertyMetadata { Name = "Script (stopped)", Category = WellKnownPropertyCategories.Hidden, Readonly = true };
        /// <summary>
        /// Length is Hidden, Readonly and LocalOnly; the playback metadata above refers to the
        /// property named playbackLength.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_PlaybackLength_Meta = new ScalarPropertyMetadata { Name = "Length", Category = WellKnownPropertyCategories.Hidden, Readonly = true, SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly };
        /// <summary>
        /// Playback layer is Hidden yet also marked Advanced.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_PlaybackLayer_Meta = new ScalarPropertyMetadata { Name = "Playback Layer", Category = WellKnownPropertyCategories.Hidden, Advanced = true };
        /// <summary>
        /// Volume runs from 0 to 1 in steps of 0.05, the same for video and audio.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_VideoPlaybackVolume_Meta = new ScalarPropertyMetadata { Name = "Volume", Category = WellKnownPropertyCategories.Video, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 1, UiIncrement = 0.05 } };
        public static readonly BooleanPropertyMetadata Objects_VideoPlaybackMuted_Meta = new BooleanPropertyMetadata { Name = "Muted", Category = WellKnownPropertyCategories.Video };
        /// <summary>
        /// The audio clip is Readonly.
        /// </summary>
        public static readonly StringPropertyMetadata Objects_AudioClip_Meta = new StringPropertyMetadata { Name = "Clip", Category = WellKnownPropertyCategories.Audio, Readonly = true };
        public static readonly ScalarPropertyMetadata Objects_AudioVolume_Meta = new ScalarPropertyMetadata { Name = "Volume", Category = WellKnownPropertyCategories.Audio, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 1, UiIncrement = 0.05 } };
        /// <summary>
        /// Pan runs from -1 to 1 in steps of 0.05, so 0 sits in the middle of the range.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_AudioPan_Meta = new ScalarPropertyMetadata { Name = "Stereo Pan", Category = WellKnownPropertyCategories.Audio, Edit = new ScalarEditingMetadata { UiRangeMin = -1, UiRangeMax = 1, UiIncrement = 0.05 } };
        public static readonly BooleanPropertyMetadata Objects_AudioSpatial_Meta = new BooleanPropertyMetadata { Name = "Spatial", Category = WellKnownPropertyCategories.Audio };
        /// <summary>
        /// Spread is edited from 0 to 360 in steps of 1.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_SpatialSpread_Meta = new ScalarPropertyMetadata { Name = "Spread", Category = WellKnownPropertyCategories.Audio, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiRangeMax = 360, UiIncrement = 1 } };
        /// <summary>
        /// Both distances have only a lower bound of 0.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_AudioSpatialMin_Meta = new ScalarPropertyMetadata { Name = "Minimum Distance", Category = WellKnownPropertyCategories.Audio, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = 0 } };
        public static readonly ScalarPropertyMetadata Objects_AudioSpatialMax_Meta = new ScalarPropertyMetadata { Name = "Maximum Distance", Category = WellKnownPropertyCategories.Audio, Advanced = true, Edit = new ScalarEditingMetadata { UiRangeMin = 0 } };
        /// <summary>
        /// Emission rate has a lower bound of 0; max particles also uses whole steps.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemEmissionRate_Meta = new ScalarPropertyMetadata { Name = "Emission Rate", Category = WellKnownPropertyCategories.Particles, Edit = new ScalarEditingMetadata { UiRangeMin = 0 } };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemMaxParticles_Meta = new ScalarPropertyMetadata { Name = "Max Particles", Category = WellKnownPropertyCategories.Particles, Edit = new ScalarEditingMetadata { UiRangeMin = 0, UiIncrement = 1 } };
        /// <summary>
        /// Start Color and Start Color Max use the same editing flags; only the maximum is
        /// Advanced.
        /// </summary>
        public static readonly ColorPropertyMetadata Objects_ParticleSystemStartColor_Meta = new ColorPropertyMetadata { Name = "Start Color", Category = WellKnownPropertyCategories.Particles, Edit = new ColorEditingMetadata(true, true) };
        public static readonly ColorPropertyMetadata Objects_ParticleSystemStartColorMax_Meta = new ColorPropertyMetadata { Name = "Start Color Max", Category = WellKnownPropertyCategories.Particles, Advanced = true, Edit = new ColorEditingMetadata(true, true) };
        /// <summary>
        /// Start Size 3D is a flag. The plain min and max sizes below are not Advanced, and the
        /// per-axis sizes after them are.
        /// </summary>
        public static readonly BooleanPropertyMetadata Objects_ParticleSystemStartSize3D_Meta = new BooleanPropertyMetadata { Name = "Start Size 3D", Category = WellKnownPropertyCategories.Particles, Advanced = true };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMin_Meta = new ScalarPropertyMetadata { Name = "Start Size Min", Category = WellKnownPropertyCategories.Particles };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMax_Meta = new ScalarPropertyMetadata { Name = "Start Size Max", Category = WellKnownPropertyCategories.Particles };
        /// <summary>
        /// The per-axis start sizes are all Advanced and have no editing hints.
        /// </summary>
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMinX_Meta = new ScalarPropertyMetadata { Name = "Start Size Min X", Category = WellKnownPropertyCategories.Particles, Advanced = true };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMinY_Meta = new ScalarPropertyMetadata { Name = "Start Size Min Y", Category = WellKnownPropertyCategories.Particles, Advanced = true };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMinZ_Meta = new ScalarPropertyMetadata { Name = "Start Size Min Z", Category = WellKnownPropertyCategories.Particles, Advanced = true };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMaxX_Meta = new ScalarPropertyMetadata { Name = "Start Size Max X", Category = WellKnownPropertyCategories.Particles, Advanced = true };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMaxY_Meta = new ScalarPropertyMetadata { Name = "Start Size Max Y", Category = WellKnownPropertyCategories.Particles, Advanced = true };
        public static readonly ScalarPropertyMetadata Objects_ParticleSystemStartSizeMaxZ_Meta = new ScalarPropertyMetadata { Name = "Start Size Max Z", Category = WellKnownPropertyCategories.Particles, Advanced = true };
    }
}
