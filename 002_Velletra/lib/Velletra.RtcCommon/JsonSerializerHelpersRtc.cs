using Newtonsoft.Json;

namespace Velletra.RtcCommon
{
    /// <summary>Compact JSON of an input source ("null" for none).</summary>
    public static class JsonSerializerHelperRtcInputSource
    {
        public static string Serialize(RtcInputSource t) => JsonConvert.SerializeObject(t, Formatting.None);
    }

    /// <summary>Compact JSON of an output sink ("null" for none).</summary>
    public static class JsonSerializerHelperRtcOutputSink
    {
        public static string Serialize(RtcOutputSink t) => JsonConvert.SerializeObject(t, Formatting.None);
    }

    /// <summary>Compact JSON of the access information for an RTC channel.</summary>
    public static class JsonSerializerHelperRtcAccessInfo
    {
        public static string Serialize(RtcAccessInfo t) => JsonConvert.SerializeObject(t, Formatting.None);
    }
}
