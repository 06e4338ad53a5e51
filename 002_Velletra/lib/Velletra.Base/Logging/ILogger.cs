namespace Velletra.Base.Logging
{
    /// <summary>
    /// A sink for categorized log messages (see <see cref="Velletra.Base.Core.DebugOutput"/> for the categories).
    /// </summary>
    public interface ILogger
    {
    }
}
