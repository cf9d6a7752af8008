// Stands in for the GameAnalytics SDK (GameAnalyticsSDK): design events are printed, tagged
// "analytics", instead of being sent.
using System.Globalization;
using UnityEngine;

namespace GameAnalyticsSDK
{
    public static class GameAnalytics
    {
        public static void NewDesignEvent(string eventName)
        {
            Player.Print("analytics", eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Player.Print("analytics", eventName + " " + eventValue.ToString(CultureInfo.InvariantCulture));
        }
    }

    public class Game
    {
        public string Name { get; set; }
    }
}
