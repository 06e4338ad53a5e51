using System.Collections.Generic;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// The things an <see cref="IMultiCapturer"/> can capture at the moment.
    /// </summary>
    public class CaptureOptions
    {
        public List<CaptureOption> Options = new List<CaptureOption>();
    }
}
