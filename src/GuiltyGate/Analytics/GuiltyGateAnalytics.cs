/*
 * Sends game events to GameAnalytics as design events whose ids are colon-separated strings built
 * from the constant templates. Every method formats one template with its keys and then sends it.
 */
using GameAnalyticsSDK;
using System;

namespace GuiltyGate.Analytics
{
    public class GuiltyGateAnalytics
    {
        /// <summary>
        /// The level key fills {0}, so "L1" gives "Level:L1:Start".
        /// </summary>
        private const string LevelStartEvent = @"Level:{0}:Start";
        private const string LevelEndEvent = @"Level:{0}:End";
        private const string LevelTimeEvent = @"Level:{0}:Time";
        /// <summary>
        /// The level key comes first and the dialog or option key second, e.g. "Dialog:L1:D2".
        /// </summary>
        private const string DialogTriggerEvent = @"Dialog:{0}:{1}";
        private const string OptionTriggerEvent = @"Option:{0}:{1}";

        public GuiltyGateAnalytics()
        {
        }

        public void SendLevelStartEvent(string levelKey)
        {
			GameAnalytics.NewDesignEvent(String.Format(LevelStartEvent,levelKey));
        }

        public void SendLevelEndEvent(string levelKey)
        {
			GameAnalytics.NewDesignEvent(String.Format(LevelEndEvent,levelKey));
        }

        /// <summary>
        /// Uses the same id scheme, with the elapsed time attached as the event's numeric value.
        /// </summary>
        public void SendLevelTimeEvent(string levelKey, float time)
        {
			GameAnalytics.NewDesignEvent(String.Format(LevelTimeEvent,levelKey), time);
        }
        
        public void SendDialogTriggerEvent(string levelKey, string dialogKey)
        {
            GameAnalytics.NewDesignEvent(String.Format(DialogTriggerEvent,levelKey,dialogKey));
        }

        public void SendOptionTriggerEvent(string levelKey, string optionKey)
        {
            GameAnalytics.NewDesignEvent(String.Format(OptionTriggerEvent,levelKey,optionKey));
        }
    }
}
