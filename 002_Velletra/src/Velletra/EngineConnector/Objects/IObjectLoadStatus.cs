using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// How far an object's content has loaded.
    /// </summary>
    public interface IObjectLoadStatus
    {
        IReadonlySetting<ObjectLoadStatusEnum> Status { get; }
    }
}
