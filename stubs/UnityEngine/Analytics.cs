// Stand-in for the Unity engine (not rebuilt): RemoteSettings (answers the defaults) and UnityEngine.Analytics (records, sends nothing).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        /// <summary>Raised when remote values arrive, which never happens here, so handlers are not kept.</summary>
        public static event UpdatedEventHandler Updated { add { } remove { } }

        public static string GetString(string key, string defaultValue) => defaultValue;
    }
}

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        /// <summary>Event names in the order they were sent.</summary>
        public static readonly List<string> Events = new List<string>();

        public static AnalyticsResult CustomEvent(string customEventName)
        {
            Events.Add(customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
