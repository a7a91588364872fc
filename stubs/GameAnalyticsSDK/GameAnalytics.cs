// Stand-in for the analytics SDK: logs and records the events the game sends.
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static readonly List<KeyValuePair<string, float?>> DesignEvents = new List<KeyValuePair<string, float?>>();
        public static bool Started { get; private set; }

        public static void Start()
        {
            Started = true;
            Debug.Log("GameAnalytics: started");
        }

        public static void NewDesignEvent(string eventId)
        {
            Record(eventId, null);
        }

        public static void NewDesignEvent(string eventId, float value)
        {
            Record(eventId, value);
        }

        /// <summary>
        /// This stub keeps each event in DesignEvents and logs it, while the GameAnalytics SDK
        /// sends design events to its service.
        /// </summary>
        private static void Record(string eventId, float? value)
        {
            DesignEvents.Add(new KeyValuePair<string, float?>(eventId, value));
            Debug.LogFormat("GameAnalytics: design event {0} {1}", eventId, value);
        }
    }
}
