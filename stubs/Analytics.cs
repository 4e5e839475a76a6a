// Stand-in for the analytics service (UnityEngine.Analytics): keeps each event and prints it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class AnalyticsEvent
    {
        /// <summary>Every event sent in this process, oldest first.</summary>
        public static readonly List<(string name, IDictionary<string, object> values)> sent = new List<(string, IDictionary<string, object>)>();

        public static AnalyticsResult Custom(string customEventName, IDictionary<string, object> eventData)
        {
            sent.Add((customEventName, eventData));
            Console.WriteLine($"Analytics: {customEventName} {string.Join(", ", eventData.Select(p => $"{p.Key}={p.Value}"))}");
            return AnalyticsResult.Ok;
        }
    }
}
