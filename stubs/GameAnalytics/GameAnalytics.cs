// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): an analytics service is not rebuilt; events are written as log lines.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void Initialize() => Debug.Log("GameAnalytics: initialized");

        public static void NewDesignEvent(string eventName) => Debug.Log("GameAnalytics: design event " + eventName);

        public static void NewDesignEvent(string eventName, float eventValue) =>
            Debug.Log("GameAnalytics: design event " + eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
    }
}

namespace GameAnalyticsSDK.Events
{
    public class GA_SpecialEvents : MonoBehaviour
    {
    }
}
