using System.Collections.Generic;
using Newtonsoft.Json;
using Velletra.Base.Graphics;
using Velletra.Comm.Comm.RestApi;
using Velletra.RtcCommon;

namespace Velletra.SystemProxy
{
    /// <summary>Asks the system proxy for the screens and windows it can capture.</summary>
    public class CCapturerRequestOptions
    {
        public string UniqueRequestIdentifier;
    }

    /// <summary>Asks the system proxy to capture one screen or window into an image file.</summary>
    public class CCapturerRequestCapture
    {
        public string UniqueRequestIdentifier;
        /// <summary>The <see cref="SCaptureOption.Id"/> to capture.</summary>
        public string Id;
    }

    /// <summary>One capturable screen or window, with a small thumbnail (RGBA, 4 bytes a pixel).</summary>
    public class SCaptureOption
    {
        public string Id;
        public ECaptureAvailability Availability;
        public Image2D Thumbnail;
    }

    public class SCapturerOptionsResponseSuccess
    {
        public string UniqueRequestIdentifier;
        public List<SCaptureOption> CaptureOptions = new List<SCaptureOption>();
    }

    public class SCapturerOptionsResponseFailure
    {
        public string UniqueRequestIdentifier;
        public string ErrorMessage;

        [JsonIgnore]
        public ErrorInfo Error => new ErrorInfo(ErrorMessage);
    }

    public class SCapturerCaptureResponseSuccess
    {
        public string UniqueRequestIdentifier;
        /// <summary>The full path of the image file the proxy wrote.</summary>
        public string WrittenFilename;
    }

    public class SCapturerCaptureResponseFailure
    {
        public string UniqueRequestIdentifier;
        public string ErrorMessage;

        [JsonIgnore]
        public ErrorInfo Error => new ErrorInfo(ErrorMessage);
    }
}
