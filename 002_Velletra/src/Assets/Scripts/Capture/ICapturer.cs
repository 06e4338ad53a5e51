using System.Threading.Tasks;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// A device's way of capturing an image (a photo or a screenshot). The device hands out one;
    /// callers test which kind it is: <see cref="ISingleCapturer"/> or <see cref="IMultiCapturer"/>.
    /// </summary>
    public interface ICapturer
    {
    }

    /// <summary>
    /// Captures at once, without a choice; the task gives the path of the written file.
    /// </summary>
    public interface ISingleCapturer : ICapturer
    {
        Task<string> Capture();
    }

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
