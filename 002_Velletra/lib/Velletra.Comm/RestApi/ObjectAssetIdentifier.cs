using System;

namespace Velletra.Comm.Comm.RestApi
{
    /// <summary>
    /// Names one asset of a content object: its category and, for levels of detail, the level.
    /// Compares by value (Equals and ==) so it can key an object's asset dictionary.
    /// </summary>
    public class ObjectAssetIdentifier : IEquatable<ObjectAssetIdentifier>
    {
        public ObjectAssetCategoryEnum assetCategory;
        public string assetCategoryParameter;
        /// <summary>A file name the asset is known by, when it has one; not part of the identity.</summary>
        public string assetName;

        public ObjectAssetIdentifier()
        {
        }

        public ObjectAssetIdentifier(ObjectAssetCategoryEnum category, string categoryParameter = null, string name = null)
        {
            assetCategory = category;
            assetCategoryParameter = categoryParameter;
            assetName = name;
        }

        /// <summary>The file as uploaded (or converted to the product's own format).</summary>
        public static ObjectAssetIdentifier SimpleCanonical => new ObjectAssetIdentifier(ObjectAssetCategoryEnum.Canonical);

        public static ObjectAssetIdentifier SimpleLoD0 => new ObjectAssetIdentifier(ObjectAssetCategoryEnum.SimpleLoD, "0");

        public static ObjectAssetIdentifier SimpleLoD1 => new ObjectAssetIdentifier(ObjectAssetCategoryEnum.SimpleLoD, "1");

        /// <summary>"Canonical" or "SimpleLoD:1": the text form the server keys assets by.</summary>
        public string ToKey() => string.IsNullOrEmpty(assetCategoryParameter) ? assetCategory.ToString() : $"{assetCategory}:{assetCategoryParameter}";

        public static ObjectAssetIdentifier FromKey(string key)
        {
            var parts = (key ?? "").Split(new[] { ':' }, 2);
            Enum.TryParse(parts[0], out ObjectAssetCategoryEnum cat);
            return new ObjectAssetIdentifier(cat, parts.Length > 1 ? parts[1] : null);
        }

        public bool Equals(ObjectAssetIdentifier other) =>
            other is object && other.assetCategory == assetCategory && (other.assetCategoryParameter ?? "") == (assetCategoryParameter ?? "");

        public override bool Equals(object obj) => Equals(obj as ObjectAssetIdentifier);

        public static bool operator ==(ObjectAssetIdentifier a, ObjectAssetIdentifier b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ObjectAssetIdentifier a, ObjectAssetIdentifier b) => !(a == b);

        public override int GetHashCode() => HashCode.Combine(assetCategory, assetCategoryParameter ?? "");

        public override string ToString() => ToKey();
    }
}
