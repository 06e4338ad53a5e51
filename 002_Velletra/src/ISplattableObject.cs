using System.Threading.Tasks;
using Velletra.Comm.Comm.LocalTypes;

/// <summary>
/// A splattable that becomes a room object; implemented by ASplattableObject.
/// </summary>
public interface ISplattableObject : ISplattable
{
    ISplatObjectProcessData ObjectProcessData { get; }

    /// <summary>
    /// Creates the content and returns its content type.
    /// </summary>
    Task<ContentTypeLive> DoSplatAsync();
}
