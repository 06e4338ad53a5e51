using System.Collections.Generic;
using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// The things an <see cref="IMultiCapturer"/> can capture at the moment.
    /// </summary>
    public class CaptureOptions
    {
        public List<CaptureOption> Options = new List<CaptureOption>();
    }

    /// <summary>
    /// One capturable screen or window: its id, a thumbnail and whether it can be captured now.
    /// </summary>
    public class CaptureOption
    {
        public string Id;
        public Sprite Thumbnail;
        public ECaptureAvailability Availability;
    }
}
