namespace Velletra.EngineConnector
{
    /// <summary>
    /// Marks an object movement strategy that follows the pointer ray; removed when the object is
    /// moved by other means.
    /// </summary>
    public interface IRayMovementStrategy
    {
    }
}
