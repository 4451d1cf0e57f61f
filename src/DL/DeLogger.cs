/*
 * Provides static logging with two channels. Debug prints to the Unity console and, optionally, to
 * an on-screen text buffer, while Log appends timestamped lines to text files under the persistent
 * data path. A scene component copies its inspector settings into static fields in Awake; until
 * that runs, both channels are off and LogPath is empty, so every call is ignored. Each channel
 * can echo into the other, with tag checks that keep a message from bouncing back. Tags can be
 * filtered for Debug by a sensor list and given their own log file by a separation list.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;


namespace DL
{
    /// <summary>
    /// ReadMe
    /// DeLogger中Log用途与Debug相似，分离开来是为了考虑只记录Debug时不出现Log的错误
    /// </summary>

    public class DeLogger : MonoBehaviour
    {
        public const string DEBUG = "DEBUG";
        public const string LOG = "LOG";
        public const string LOG_EXTENSION = ".txt";

        public bool _DisplayDebugBox;
        public bool _LogDebug = false;
        public bool _DebugLog = false;
        public LoggingInterval _interval;
        public bool _UseSensoredDebugList;
        public string[] _SensoredDebugList;
        public string[] _SeparationLogList;

        private static bool enableDebug = false;
        private static string name;
        private static bool enableLog = false;
        private static bool logDebug = false;
        private static bool debugLog = false;
        private static bool useSpecialLogList = false;
        private static bool useSensoredDebugList = false;
        private static bool sensoredDebugList = false;
        private static bool enableUntaggedDebugInfo;

        /// <summary>
        /// Accumulates every printed Debug line, followed by a newline, while DisplayDebugBox is
        /// on.
        /// </summary>
        public static string content = string.Empty;
        private static string logPath = String.Empty;

        public string _Name = "JellyJails";
        //debug
        public bool _EnableDebug = true;
        //log
        public bool _EnableLog = true;
        //sensor list
        private bool _OnlyAllowSensoredList = true;
        public bool _EnableUntaggedDebugInfo = true;

        /// <summary>
        /// Both sets use the struct's default value equality, which compares name and allow
        /// together; the IEqualityComparer members are used only where the item is passed
        /// explicitly as a comparer, as in Debug.
        /// </summary>
        private static HashSet<DeLoggerListItem> sensorList = new HashSet<DeLoggerListItem>();
        private static HashSet<DeLoggerListItem> separationLogList = new HashSet<DeLoggerListItem>();

        /***********************************/

        private struct DeLoggerListItem : IEqualityComparer<DeLoggerListItem>
        {
            private string name;
            private bool allow;

            public DeLoggerListItem(string name, bool allow)
            {
                this.name = name;
                this.allow = allow;
            }

            public string Name
            {
                get
                {
                    return name;
                }
                set
                {
                    name = value;
                }
            }

            public bool Allow
            {
                get
                {
                    return allow;
                }
                set
                {
                    allow = value;
                }
            }

            /// <summary>
            /// Name-only comparison, ignoring Allow.
            /// </summary>
            public bool Equals(DeLoggerListItem x, DeLoggerListItem y)
            {
                return x.Name == y.Name;
            }

            public int GetHashCode(DeLoggerListItem obj)
            {
                return obj.name.GetHashCode();
            }
        }

        private void Awake()
        {
            // Assigned before the banner below so the banner prints the real path; Log writes into
            // this folder.
            logPath = Application.persistentDataPath + "/LOG";

            StringBuilder start = new StringBuilder();
            start.AppendLine("-----------------DeLogger INITIATED-----------------");
            start.AppendLine("Version 1.0b");
            start.Append("Log Root Path: ");
            start.AppendLine(DeLogger.LogPath);
            start.AppendLine("-----------------DeLogger INITIATED-----------------");

            UnityEngine.Debug.Log(start.ToString());

            // The static settings take effect only here, so Debug or Log calls made before this
            // Awake are ignored.
            EnableDebug = _EnableDebug;
            EnableLog = _EnableLog;
            LogDebug = this._LogDebug;
            DebugLog = this._DebugLog;
            UseSensoredDebugList = _UseSensoredDebugList;
            // Every configured tag is added with allow true, since the private
            // _OnlyAllowSensoredList is only set by its initializer; a null array would throw in
            // AddDebugList's foreach.
            AddDebugList(_SensoredDebugList, _OnlyAllowSensoredList);
            EnableUntaggedDebugInfo = _EnableUntaggedDebugInfo;
            Interval = _interval;
            Name = _Name;
            AddSeparationLogList(_SeparationLogList);
            DisplayDebugBox = _DisplayDebugBox;
        }

        /*************************************/

        //for debug
        public static bool DisplayDebugBox { get; set; }

        //for log
        public static string LogPath { get { return logPath; } }

        //for log
        public static LoggingInterval Interval { get; set; }

        //for debug
        public static bool EnableDebug { get { return enableDebug; } set { enableDebug = value; } }

        //for debug
        public static string Name { get { return name; } set { name = value; } }

        //for log
        public static bool EnableLog { get { return enableLog; } set { enableLog = value; } }

        //for log
        public static bool LogDebug { get { return logDebug; } set { logDebug = value; } }

        //for debug
        public static bool DebugLog { get { return debugLog; } set { debugLog = value; } }

        public static bool UseSpecialLogList { get { return useSpecialLogList; } set { useSpecialLogList = value; } }

        // true for sensored debug log list, false for not
        public static bool UseSensoredDebugList { get { return useSensoredDebugList; } set { useSensoredDebugList = value; } }

        public static bool SensoredDebugList { get { return sensoredDebugList; } set { sensoredDebugList = value; } }

        // whether untagged debug info will be printed
        public static bool EnableUntaggedDebugInfo { get { return enableUntaggedDebugInfo; } set { enableUntaggedDebugInfo = value; } }

        /*************************************/
        /// <summary>
        /// 写入对应tag的log文件
        /// </summary>
        /// <param name="msg">Log内容</param>
        /// <param name="tag">Tag标记</param>
        public static void Log(string msg = null, string tag = null, bool neverDebug = false)
        {
            if (EnableLog)
            {
                string path = DeLogger.LogPath;
                string name = "Log";

                // A tag in the separation list gets its own file; for example, tag Net makes the
                // base name LogNet, while other tags share Log.
                if (separationLogList.Contains(new DeLoggerListItem(tag, true)))
                {
                    name += tag;
                }

                // Appends the period to the name, so a new file starts each year, month, day or
                // hour; any other interval value adds nothing and keeps one file. MMMM is the full
                // month name in the current culture.
                switch (Interval)
                {
                    case LoggingInterval.Yearly:
                        name += DateTime.Now.ToString("yyyy");
                        break;
                    case LoggingInterval.Monthly:
                        name += DateTime.Now.ToString("yyyyMMMM");
                        break;
                    case LoggingInterval.Daily:
                        name += DateTime.Now.ToString("yyyyMMMMdd");
                        break;
                    case LoggingInterval.Hourly:
                        name += DateTime.Now.ToString("yyyyMMMMddHH");
                        break;
                }

                // Creates the folder when it is missing and returns without error when it exists,
                // so calling it on every write costs only a check.
                Directory.CreateDirectory(path);

                path = path + "/" + name + LOG_EXTENSION;

                // Opened in append mode and closed after this one line, so each call pays for a
                // file open.
                StreamWriter sw = new StreamWriter(path, true);

                string final = DateTime.Now.ToString("yyyyMMMMdd-HH:mm:ss| ") + (string.IsNullOrEmpty(tag) ? string.Empty : tag + ": ") + msg;

                // The tag check stops a line that came from Debug from being printed again, and
                // Debug in turn will not log a LOG-tagged line, so the two never loop.
                if (DebugLog && tag != DEBUG && !neverDebug)
                {
                    // The echo carries tag LOG, so with the sensor list on it shows only if LOG is
                    // listed as allowed.
                    Debug(final, DeLogger.LOG);
                }

                sw.WriteLine(final);
                sw.Flush();
                sw.Close();
            }
        }

        /// <summary>
        /// 输出debug信息到界面
        /// </summary>
        /// <param name="msg">Log内容</param>
        /// <param name="tag">Tag标记</param>
        public static void Debug(string msg = null, string tag = null, bool neverLog = false)
        {
            if (EnableDebug)
            {
                // An empty message is replaced by the current time so the call still prints
                // something.
                if (string.IsNullOrEmpty(msg))
                {
                    msg = DateTime.Now.ToString();
                }

                if (string.IsNullOrEmpty(tag))
                {
                    // Untagged messages skip the sensor list entirely and depend only on this
                    // switch.
                    if (!DeLogger.enableUntaggedDebugInfo)
                    {
                        return;
                    }
                }
                else if (UseSensoredDebugList)
                {
                    DeLoggerListItem item = new DeLoggerListItem(tag, true);

                    // This Contains matches by name only, using item as the comparer.
                    if (sensorList.Contains<DeLoggerListItem>(item, item))
                    {
                        List<DeLoggerListItem> list = new List<DeLoggerListItem>(sensorList);
                        // Find uses the struct's value equality, so it matches only an entry with
                        // this name and Allow true. When only a false entry exists, it returns the
                        // default item, whose Allow is false, and the message is dropped.
                        item = list.Find((DeLoggerListItem target) =>
                        {
                            return target.Equals(item);
                        });

                        if (!item.Allow)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // With the sensor list on, a tag absent from it is never printed.
                        return;
                    }
                }

                string final = (string.IsNullOrEmpty(tag) ? string.Empty : tag + ": ") + msg;

                UnityEngine.Debug.Log(final);

                if (DisplayDebugBox)
                {
                    content += final + '\n';
                }

                // Mirrors the check in Log: a line that came from Log is not logged again.
                if (LogDebug && tag != DeLogger.LOG && !neverLog)
                {
                    Log(final, DeLogger.DEBUG);
                }
            }
        }

        /**************************************/

        #region ADD TO DEBUG LOG LISTS
        /// <summary>
        /// 加入某个tag到debug log忽略名单里或者记录名单里
        /// </summary>
        /// <param name="list">Tag名称</param>
        /// <param name="allowAll">true（默认） 加入记录名单 false 加入忽略名单</param>
        public static bool AddDebugList(ICollection<string> list, bool allowAll = true)
        {
            // This returns false if any entry was null or a duplicate name; every other entry is
            // still added.
            bool allAdd = true;

            foreach (string s in list)
            {
                if (s == null)
                {
                    allAdd = false;
                }
                else
                {
                    // Because the set's equality includes Allow, the same tag with the opposite
                    // flag is added as a second entry and counts as a success.
                    allAdd = sensorList.Add(new DeLoggerListItem(s, allowAll)) && allAdd;
                }
            }

            return allAdd;
        }

        /// <summary>
        /// 加入某个tag到debug log忽略名单里或者记录名单里
        /// </summary>
        /// <param name="item">Tag名称</param>
        /// <param name="allow">true（默认） 加入记录名单 false 加入忽略名单</param>
        public static bool AddDebugList(string item, bool allow = true)
        {
            // A null tag is rejected without touching the set; otherwise the result is that of
            // HashSet.Add, false for an existing name and allow pair.
            if (item == null)
            {
                return false;
            }

            bool allAdd = sensorList.Add(new DeLoggerListItem(item, allow));

            return allAdd;
        }
        #endregion

        /***********************************/

        public static bool AddSeparationLogList(ICollection<string> list)
        {
            bool allAdd = true;

            // Entries always carry Allow true, matching the probe Log builds, so its lookup by tag
            // finds them.
            foreach (string t in list)
            {
                if (t == null)
                {
                    allAdd = false;
                }
                else
                {
                    // Added first, so a null or duplicate before it does not keep it out.
                    allAdd = separationLogList.Add(new DeLoggerListItem(t, true)) && allAdd;
                }
            }

            return allAdd;
        }

        public static bool AddSeparationLogList(string item)
        {
            if (item == null)
            {
                return false;
            }

            // False when the tag is already present, in which case the set is unchanged.
            bool allAdd = separationLogList.Add(new DeLoggerListItem(item, true));

            return allAdd;
        }
    }
}
