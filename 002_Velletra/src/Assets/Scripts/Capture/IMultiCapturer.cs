using System.Threading.Tasks;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Offers several things to capture (screens, windows); the user picks one by its id.
    /// </summary>
    public interface IMultiCapturer : ICapturer
    {
        Task<CaptureOptions> GetCaptureOptions();

        /// <summary>Captures the option with this id; the task gives the path of the written file.</summary>
        Task<string> Capture(string id);
    }
}
