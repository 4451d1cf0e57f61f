/*
 * Sends design events to GameAnalytics and echoes each one to DeLogger: to its log file, its debug
 * output or both, depending on two static switches. The overload taking an AnalysisEvent reduces
 * it to its colon-joined name and, when allowed, its value before reaching the string forms.
 */
using UnityEngine;
using GameAnalyticsSDK;

namespace AM
{
    public static class AnalysisManager
    {
        private static bool logAnalysisInfo;
        private static bool debugAnalysisInfo;

        private static void Report(string content)
        {
            if (LogAnalysisInfo)
            {
                // The third argument keeps each DeLogger channel from echoing this line into the
                // other, so with both switches on it appears once per channel rather than twice.
                DL.DeLogger.Log(content, "AnalysisManager", true);
            }

            if (DebugAnalysisInfo)
            {
                DL.DeLogger.Debug(content, "AnalysisManager", true);
            }
        }

        private static void Report(string content, float? value)
        {
            content = content + "| Value: " + value;
            Report(content);
        }

        private static void Report(string content, Vector3 location)
        {
            content = content + "| Location: " + location.ToString();
            Report(content);
        }

        private static void Report(string content, float? value, Vector3 location)
        {
            content = content + "| Value: " + value + "| Location: " + location.ToString();
            Report(content);
        }

        public static bool LogAnalysisInfo
        {
            get { return logAnalysisInfo; }

            set { logAnalysisInfo = value; }
        }

        public static bool DebugAnalysisInfo
        {
            get { return debugAnalysisInfo; }

            set { debugAnalysisInfo = value; }
        }

        public static void ReportDesign(string evnt)
        {
            GameAnalytics.NewDesignEvent(evnt);
            Report(evnt);
        }

        public static void ReportDesign(string evnt, float? value)
        {
            // A null value is sent as 0, while the echoed text shows the value as empty.
            GameAnalytics.NewDesignEvent(evnt, value ?? 0);
            Report(evnt, value);
        }

        public static void ReportDesign(AnalysisEvent evnt)
        {
            // A value is sent only when one was assigned and no location was; every other case
            // sends the name alone, and the location itself is not passed on.
            if (!evnt.LocationAssigned && evnt.ValueAssigned)
            {
                ReportDesign(evnt.EventName, evnt.Value);
            }
            else
            {
                ReportDesign(evnt.EventName);
            }
        }
    }
}
