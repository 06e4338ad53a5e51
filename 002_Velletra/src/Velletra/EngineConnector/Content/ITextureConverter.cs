using System.IO;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.Base.ProcessSys;

namespace Velletra.EngineConnector.Content
{
    /// <summary>
    /// Turns encoded image data (PNG, JPEG, ...) into a texture.
    /// </summary>
    public interface ITextureConverter
    {
        Task<Texture> ConvertTextureFromData(string extension, string name, Stream data, long dataLength, FilterMode filter,
            IUnityScheduler sched, bool isLinear, bool compress, bool checkRotationMetadata, IProcessFeedback pf = null);
    }
}
