namespace Velletra.Comm.Content
{
    /// <summary>
    /// Content that is a texture of a given usage. The shader descriptions name usages in many
    /// spellings; spellings of the same usage share one value, so a slot and a texture match
    /// whichever spelling each was declared with.
    /// </summary>
    public class TextureContentType : ContentType
    {
        public enum TextureType
        {
            /// <summary>The texture has no particular usage.</summary>
            Default = 0,
            DEFAULT = Default,
            TextureContentType_TextureType_DEFAULT = Default,
            Unknown = Default,
            Generic = Default,
            Any = Default,
            Standard = Default,
            StandardTexture = Default,
            DefaultTexture = Default,
            Texture2d = Default,
            Texture2D = Default,
            Texture_2D = Default,
            TwoD = Default,
            D2 = Default,
            _2D = Default,
            Map2d = Default,
            Sampler2D = Default,
            Various = Default,
            FreshTexture = Default,
            PipelineInput = Default,
            Surface = Default,
            Material = Default,
            /// <summary>Colour (sRGB) data: albedo, diffuse, base colour, detail and emission maps.</summary>
            Color = 1,
            COLOR = Color,
            Albedo = Color,
            Diffuse = Color,
            DIFFUSE_MAP = Color,
            Image = Color,
            BaseMap = Color,
            MainColor = Color,
            Color8Bpc = Color,
            BaseColor = Color,
            MainTexture = Color,
            MainTex = Color,
            DiffuseTexture = Color,
            Albedo_BaseColor = Color,
            NonNormalColorMap = Color,
            AlbedoDiffuseShared = Color,
            AlbedoMap = Color,
            AlbedoColor = Color,
            TextureColor = Color,
            ColorAlpha = Color,
            ColorRawAlpha = Color,
            SRGB = Color,
            RLE_SRGB = Color,
            Details = Color,
            Illumination = Color,
            Sprite = Color,
            Gui = Color,
            TextureContentType_TextureType_BLUE = Color,
            /// <summary>Tangent-space normal (bump) maps.</summary>
            NormalMap = 2,
            Normal = NormalMap,
            NORMAL_MAP = NormalMap,
            Normals = NormalMap,
            NormalMap8Bpc = NormalMap,
            NormalMap_v1_0 = NormalMap,
            NormalMapImage = NormalMap,
            Normal2D = NormalMap,
            NormalXyznrm = NormalMap,
            TextureNormal = NormalMap,
            RgbNormalMapE = NormalMap,
            Bump = NormalMap,
            TextureContentType_TextureType_NORMAL = NormalMap,
            Material_SourceEngine_Normal_Roughness = NormalMap,
            /// <summary>Linear, non-colour data.</summary>
            Data = 3,
            Linear = Data,
            LinearMap = Data,
            DataTexture = Data,
            NonColor = Data,
            ColorAsLinearNoSrgb = Data,
            RLE_Linear = Data,
            FilterParams_v1_0 = Data,
            CompactRawMaterialShapeMap = Data,
            RgbBlock = Data,
            /// <summary>Metallic maps, possibly with gloss or occlusion in other channels.</summary>
            Metallic = 4,
            MetallicGlossMap = Metallic,
            MetallicGloss = Metallic,
            Metallic_v1_0 = Metallic,
            MetallicSmoothness = Metallic,
            MetaSmooth = Metallic,
            MetallicOcclusion = Metallic,
            /// <summary>Packed occlusion / roughness-smoothness / metallic maps.</summary>
            Ormo = 5,
            OrmNonMetallicSmoothness = Ormo,
            OcclusionMetalSmoothness = Ormo,
            SmoothnessMetallicAmbientOcclusion = Ormo,
            CombinationMap = Ormo,
            OsmMonotextureCombination = Ormo,
            /// <summary>Smoothness or gloss maps.</summary>
            Smoothness = 6,
            Gloss = Smoothness,
            GLOSS_MAP = Smoothness,
            /// <summary>Single-channel data (height, grey masks).</summary>
            SingleChannel = 7,
            TextureSingleChannelData = SingleChannel,
            Float_channel1 = SingleChannel,
            RedGrayR8 = SingleChannel,
            RedGSingleChannel = SingleChannel,
            R = SingleChannel,
            Grayscale = SingleChannel,
            TextureContentType_TextureType_GREY = SingleChannel,
            Material_DirectX_Height = SingleChannel,
            /// <summary>Environment maps.</summary>
            Skybox = 8,
            Cubemap = Skybox,
            HdrUnsigned = Skybox,
            /// <summary>Radial gradient backgrounds (picked from the skybox set).</summary>
            RadialGradient = 9,
            /// <summary>User profile pictures.</summary>
            AvatarProfileTexture = 10,
            /// <summary>Colour look-up tables.</summary>
            SrgbLut = 11,
            /// <summary>Scaled, transparent overlays.</summary>
            ScaledAndTransparent = 12,
            /// <summary>Opacity and visibility masks.</summary>
            Mask = 13,
            Opacity = Mask,
            OpacityMap = Mask,
            VisibilityMask = Mask,
        }

        public TextureType Usage { get; set; }

        public TextureContentType()
        {
        }

        public TextureContentType(TextureType usage)
        {
            Usage = usage;
        }

        public override string ToString() => $"Texture({Usage})";
    }
}
