/*
 * Builds the list of assets an object can load and the facts the LOD controller weighs for each
 * object. ToLoDCapabilities maps a notify object's assets to capabilities keyed by asset
 * identifier: one per non-LevelOfDetail asset, plus at most one LevelOfDetail asset chosen for
 * this device. LoDDecisionMakingInfo carries bounds, bias and visibility reported by an object
 * manager.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using UnityEngine;

namespace Assets.Scripts.ObjectsSystem
{
    public class LoDCapability
    {
        public ObjectAssetIdentifier AssetCategory { get; set; }
        public int SourceCost { get; set; }

        public string SourceKey { get; set; }
        public int InstanceCost { get; set; }
        /// <summary>
        /// A LevelOfDetail asset gives 0. Any other category gives its parsed parameter plus one,
        /// so "2" gives 3 and a parse with no value gives 1.
        /// </summary>
        public int LodPropertyValue => AssetCategory.assetCategory != ObjectAssetCategoryEnum.LevelOfDetail ? AssetCategory.assetCategoryParameter.ParseInt().GetValueOrDefault() + 1 : 0;


    }

    public static class LoDCapabilitiesExtensions
    {
        public static Dictionary<ObjectAssetIdentifier, LoDCapability> ToLoDCapabilities(this INotifyDataObject ndo, int instanceCost)
        {
            var buildtarget = DeviceInfo.Info.DeviceInfo.DeviceId;
            // The device id is matched as a substring of the parameter, so any parameter
            // containing it qualifies.
            var caps = ndo.Assets.Where(a => a.Key.assetCategory == ObjectAssetCategoryEnum.LevelOfDetail && a.Key.assetCategoryParameter != null && a.Key.assetCategoryParameter.Contains(buildtarget)).ToList();

            if (caps.Count == 0)
            {
                //Users might upload files with specified qualities, even if no specific "LOD XXX" string is found. 
                //In this case, the asset still exists. To use it, disregard quality string by taking 1st asset w/o a specified quality
                caps = ndo.Assets.Where(a => a.Key.assetCategory == ObjectAssetCategoryEnum.LevelOfDetail && string.IsNullOrWhiteSpace(a.Key.assetCategoryParameter)).ToList();
            }

            // When caps is empty, the ternary passes null and never indexes caps[0]. Otherwise the
            // first chosen LevelOfDetail capability is placed ahead of the others, and the rest of
            // that category is dropped.
            return ndo.Assets
                .Where(a => a.Key.assetCategory != ObjectAssetCategoryEnum.LevelOfDetail)
                .Select(a => LoDCapFromAsset(ndo, instanceCost, a))
                .PrependIf(caps.Count > 0, caps.Count > 0 ? LoDCapFromAsset(ndo, instanceCost, caps[0]) : null)
                .ToDictionary(cap => cap.AssetCategory);
        }

        private static LoDCapability LoDCapFromAsset(INotifyDataObject ndo, int instanceCost, KeyValuePair<ObjectAssetIdentifier, ObjectAssetDataInfo> a)
        {
            return new LoDCapability()
            {
                AssetCategory = a.Key,
                SourceCost = (int)a.Value.length,
                SourceKey = $"{ndo.Id}_{a.Key}",
                InstanceCost = instanceCost,
            };
        }
    }

    public class LoDDecisionMakingInfo
    {

        public BoundingSphere currentBounds;

        public float lodBias;
        public bool everBeenVisible;
        public bool visible;

    }
}
