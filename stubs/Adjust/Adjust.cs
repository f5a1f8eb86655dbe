// Stand-in for the Adjust SDK (com.adjust.sdk): start with a config and track events. Nothing is sent;
// the started config and the tracked events are kept.
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }

    public class AdjustConfig
    {
        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            AppToken = appToken;
            Environment = environment;
        }

        public string AppToken { get; private set; }

        public AdjustEnvironment Environment { get; private set; }
    }

    public class AdjustEvent
    {
        public AdjustEvent(string eventToken)
        {
            EventToken = eventToken;
        }

        public string EventToken { get; private set; }

        public double? Revenue { get; private set; }

        public string Currency { get; private set; }

        public void setRevenue(double amount, string currency)
        {
            Revenue = amount;
            Currency = currency;
        }
    }

    public static class Adjust
    {
        private static readonly List<AdjustEvent> trackedEvents = new List<AdjustEvent>();

        static Adjust()
        {
            Engine.Resetting += () =>
            {
                Config = null;
                trackedEvents.Clear();
            };
        }

        public static AdjustConfig Config { get; private set; }

        public static List<AdjustEvent> TrackedEvents
        {
            get { return trackedEvents; }
        }

        public static void start(AdjustConfig adjustConfig)
        {
            Config = adjustConfig;
        }

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            // This stub records the event only after start and sends nothing; the Adjust SDK sends
            // events to its servers.
            if (Config != null)
            {
                trackedEvents.Add(adjustEvent);
            }
        }
    }
}
