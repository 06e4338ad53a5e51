using System.IO;
using System.Threading.Tasks;
using Velletra.Base.ProcessSys;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// A board that shows content read from a stream (a PDF, a video).
    /// </summary>
    public interface IStreamContentReciever
    {
        Task SetupContent(Stream dataStream, long streamLen, IProcessFeedback pf);
    }
}
