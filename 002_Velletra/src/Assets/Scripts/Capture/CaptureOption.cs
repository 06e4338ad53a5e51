using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.EngineConnector
{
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
