namespace Velletra.EngineConnector
{
    /// <summary>
    /// A device's way of capturing an image (a photo or a screenshot). The device hands out one;
    /// callers test which kind it is: <see cref="ISingleCapturer"/> or <see cref="IMultiCapturer"/>.
    /// </summary>
    public interface ICapturer
    {
    }
}
