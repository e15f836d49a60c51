// Stand-in for Unity Analytics (UnityEngine.Analytics): nothing is sent; each event is recorded, with a copy of its
// parameters, and logged ("Analytics: NAME key=value ..."), so that results can be read.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok = 0 }

    public static class Analytics
    {
        /// <summary>One event as it would have been sent.</summary>
        public sealed class SentEvent
        {
            public string name;
            public Dictionary<string, object> parameters;
        }

        /// <summary>Every event sent, in order (the stand-in's record).</summary>
        public static readonly List<SentEvent> Events = new List<SentEvent>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            var sent = new SentEvent
            {
                name = customEventName,
                parameters = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData),
            };
            Events.Add(sent);
            Debug.Log("Analytics: " + customEventName + string.Concat(System.Linq.Enumerable.Select(sent.parameters, p => " " + p.Key + "=" + p.Value)));
            return AnalyticsResult.Ok;
        }
    }

    public static class AnalyticsEvent
    {
        public static AnalyticsResult LevelSkip(string levelName) { return LevelEvent("level_skip", levelName, null); }

        public static AnalyticsResult LevelComplete(string levelName, IDictionary<string, object> eventData)
        {
            return LevelEvent("level_complete", levelName, eventData);
        }

        private static AnalyticsResult LevelEvent(string name, string levelName, IDictionary<string, object> eventData)
        {
            var parameters = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData);
            parameters["level_name"] = levelName;
            return Analytics.CustomEvent(name, parameters);
        }
    }
}
