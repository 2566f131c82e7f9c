/*
 * Reports app launch and shutdown as Unity Analytics custom events through a singleton, and each
 * send is skipped while m_enableAnalytics is false. Awake subscribes Initialize to
 * GameController.onLoaded. Initialize records start_time, sends the launch event and unsubscribes
 * itself. Regaining focus resets start_time. Pausing or quitting sends a shutdown event carrying
 * the minutes since start_time.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SOLRIVEL {
    public class Analytics : UnitySingleton<Analytics> {
        public long start_time;
        public bool m_enableAnalytics;

        // Interface
        public static bool enableAnalytics { get { return Instance.m_enableAnalytics; } set { Instance.m_enableAnalytics = value; } }

        // Utilities
        public override void Awake() {
            base.Awake();

            // Removing before adding keeps a repeated Awake from subscribing Initialize twice.
            GameController.onLoaded -= Initialize;
            GameController.onLoaded += Initialize;
        }

        void Start() {
        }

        void Initialize() {
            // Ticks count 100-nanosecond units; SendAnalyticsQuit subtracts this value.
            start_time = System.DateTime.Now.Ticks;
            SendAnalyticsLaunch();

            // Unsubscribing means a later onLoaded does not send a second launch event.
            GameController.onLoaded -= Initialize;
        }

        void OnApplicationFocus(bool focusState) {
            if (focusState == true) {
                // Resets the session start, so a later shutdown measures time since focus
                // returned.
                start_time = System.DateTime.Now.Ticks;
            }
        }

        void OnApplicationPause(bool pauseStatus) {
            // Unity sends this with false on resume, which ends no session.
            if (pauseStatus) { SendAnalyticsQuit(); }
        }

        void OnApplicationQuit() {
            SendAnalyticsQuit();
        }

        public static void SendAnalyticsLaunch() {
            if (Instance.m_enableAnalytics == false) { return; }

            
            var data = new Dictionary<string, object>();

            // Checks properties agent0 through agent9 and uses the first value that names a known
            // browser; break stops a second match from calling Add with duplicate keys.
            for (int i = 0; i < 10; i++) {
                string key = "agent" + i;
                string userAgentValue = GameController.properties[key];

                if (userAgentValue == null || userAgentValue == string.Empty) { continue; }

                if (userAgentValue.Contains("Chrome") || userAgentValue.Contains("Firefox") || userAgentValue.Contains("Trident") || userAgentValue.Contains("Opera")) {
                    // Splits at the first "/": "Firefox/1.2" gives browser "Firefox" and version
                    // "1.2".
                    string browser = userAgentValue.Substring(0, userAgentValue.IndexOf("/"));

                    string version = userAgentValue.Substring(userAgentValue.IndexOf("/") + 1);

                    data.Add("browser", browser);
                    data.Add("version", version);
                    break;
                }
            }
            

            // Sent even when no agent matched, in which case data is empty.
            UnityEngine.Analytics.Analytics.CustomEvent("appLaunch", data);
        }

        public static void SendAnalyticsCustom(string eventName, Dictionary<string, object> eventData) {
            if (Instance.m_enableAnalytics == false) { return; }

            UnityEngine.Analytics.Analytics.CustomEvent(eventName, eventData);
        }

        public static void SendAnalyticsQuit() {
            if (Instance.m_enableAnalytics == false) { return; }

            var data = new Dictionary<string, object>();

            long end_time = System.DateTime.Now.Ticks;
            // TotalMinutes is fractional: 90 seconds since start_time reports 1.5.
            System.TimeSpan diff = new System.TimeSpan(end_time - Instance.start_time);

            data.Add("duration", diff.TotalMinutes);
            
            UnityEngine.Analytics.Analytics.CustomEvent("appShutdown", data);
        }
    }
}
