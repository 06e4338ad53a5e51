namespace Velletra.Comm.Comm.LiveTypes
{
    /// <summary>
    /// The hand-written half of the generated VectorEditingMetadata message: the interpretation
    /// enum, whose member spellings (taken from the generated shader descriptions) protoc cannot
    /// produce, and a typed view of the number the message carries. Spellings of the same
    /// interpretation share one value.
    /// </summary>
    public sealed partial class VectorEditingMetadata
    {
        public Types.VectorInterpretationEnum Usage
        {
            get => (Types.VectorInterpretationEnum)UsageValue;
            set => UsageValue = (int)value;
        }

        public static partial class Types
        {
            public enum VectorInterpretationEnum
            {
                /// <summary>A general four-component vector; editors show every component.</summary>
                Float4 = 0,
                Generic = Float4,
                Standard = Float4,
                Unknown = Float4,
                RawVec4 = Float4,
                Vector4 = Float4,
                XyzwDimensions = Float4,
                Vector = Float4,
                VECTOR = Float4,
                Untyped = Float4,
                GenericVector = Float4,
                GenericVectors = Float4,
                GenericXyzw = Float4,
                Raw = Float4,
                Unnormalized = Float4,
                PureFloat4 = Float4,
                General = Float4,
                Number = Float4,
                RegularVector = Float4,
                VectorEdit = Float4,
                ValueUnknown = Float4,
                Default = Float4,
                NONE = Float4,
                Unset = Float4,
                StandardLinear = Float4,
                FourD = Float4,
                CountOrQuantity = Float4,
                Color = Float4,
                Default_ARGB = Float4,
                /// <summary>Texture coordinates: tiling in XY and offset in ZW; editors show the UV editor.</summary>
                Uvs = 1,
                Uv = Uvs,
                UvChannel0 = Uvs,
                Offset = Uvs,
                Uv01Xy01ZwTilingOffset = Uvs,
                ConstantOffset = Uvs,
                Rect = Uvs,
                UvTransformViewer = Uvs,
                TextureUVOffsetTiling = Uvs,
                TilloffsetRect = Uvs,
                Uvst = Uvs,
                TilingOffset = Uvs,
                TextureScaleTranslate = Uvs,
                TextureUvOffsetScale = Uvs,
                TextureScaleOffset = Uvs,
                VectorOffsetScale = Uvs,
                UvOffset = Uvs,
                OffsetAmount = Uvs,
                TextureOffset = Uvs,
                UvRect = Uvs,
                /// <summary>A point or direction in space (XYZ).</summary>
                Position = 2,
                Coordinate = Position,
                Direction = Position,
                VectorEditingMetadata_VectorInterpretation_NORMAL = Position,
                /// <summary>A per-axis scale (XYZ).</summary>
                Scale = 3,
                /// <summary>Euler angles in degrees (XYZ).</summary>
                Euler = 4,
                /// <summary>A rotation quaternion (XYZW).</summary>
                Quaternion = 5,
                /// <summary>A general three-component vector.</summary>
                Float3 = 6,
                /// <summary>A two-component vector.</summary>
                Len2 = 7,
                /// <summary>Not shown in editors.</summary>
                Hidden = 8,
            }
        }
    }
}
