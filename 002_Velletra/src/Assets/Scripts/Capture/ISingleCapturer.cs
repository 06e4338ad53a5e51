using System.Threading.Tasks;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Captures at once, without a choice; the task gives the path of the written file.
    /// </summary>
    public interface ISingleCapturer : ICapturer
    {
        Task<string> Capture();
    }
}
