using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;

namespace Assets.Scripts.ObjectsSystem
{
    /// <summary>
    /// An object manager whose content has levels of detail; LODController decides which level
    /// each one loads.
    /// </summary>
    public interface ILoDCapableObjectTypeManager
    {
        /// <summary>
        /// The levels the content offers, by asset.
        /// </summary>
        Dictionary<ObjectAssetIdentifier, LoDCapability> QueryLoDCapabilities();

        /// <summary>
        /// What the controller weighs for this object now (distance, size, ...).
        /// </summary>
        LoDDecisionMakingInfo QueryLoDDecisionInfo();

        /// <summary>
        /// Loads the given level and switches to it; false when it did not switch.
        /// </summary>
        Task<bool> SwitchToAndLoad(LoDCapability cap, IProcessFeedback pf);
    }
}
