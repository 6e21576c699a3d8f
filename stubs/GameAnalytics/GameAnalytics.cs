// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): an analytics service is not rebuilt; events are written as log lines.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>The SDK's scene component; Initialize needs one in the scene.</summary>
    public class GameAnalytics : MonoBehaviour
    {
        public static void Initialize()
        {
            if (FindObjectOfType<GameAnalytics>() == null)
            {
                Debug.LogError("GameAnalytics: no GameAnalytics object in the scene");
                return;
            }
            Debug.Log("GameAnalytics: initialized");
        }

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
