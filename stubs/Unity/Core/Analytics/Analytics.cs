// Stand-in for UnityEngine.Analytics.Analytics (Unity Analytics service): no service is reached;
// events are logged when enabled.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok = 0,
        NotInitialized = 1,
        AnalyticsDisabled = 2,
    }

    public static class Analytics
    {
        public static bool enabled { get; set; } = true;

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            return CustomEvent(customEventName, null);
        }

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            // Only logs the name, dropping eventData; Unity sends both to its Analytics service.
            if (!enabled) return AnalyticsResult.AnalyticsDisabled;
            Debug.Log("Analytics event: " + customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
