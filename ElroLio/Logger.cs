using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ElroLio
{
    /// <summary>
    /// Keeps the log of this run in memory: messages for the user and details for the full log.
    /// </summary>
    public static class Logger
    {
        public enum LogType
        {
            Info,
            Warning,
            Error
        }

        private class LogEntry
        {
            public DateTime Time { get; set; }
            public LogType Type { get; set; }
            public string Text { get; set; }
            public bool IsDetail { get; set; }
            public Exception Exception { get; set; }
        }

        private static readonly List<LogEntry> entries = new List<LogEntry>();

        public static void WriteLogMessage(string message)
        {
            WriteLogMessage(message, LogType.Info);
        }

        public static void WriteLogMessage(string message, LogType type)
        {
            WriteLogMessage(message, type, null);
        }

        public static void WriteLogMessage(string message, LogType type, Exception ex)
        {
            Add(message, type, false, ex);
        }

        public static void WriteLogDetails(string message)
        {
            WriteLogDetails(message, LogType.Info);
        }

        public static void WriteLogDetails(string message, LogType type)
        {
            Add(message, type, true, null);
        }

        /// <summary>
        /// The messages, one a line; with details the detail lines are taken in too.
        /// </summary>
        public static string GetLog(bool withDetails)
        {
            return string.Join(Environment.NewLine, entries.Where(x => withDetails || !x.IsDetail).Select(x => x.Text));
        }

        /// <summary>
        /// Every entry with its time, type and, where there is one, the exception's message.
        /// </summary>
        public static string GetLogComplete()
        {
            StringBuilder sb = new StringBuilder();

            foreach (var entry in entries)
            {
                sb.AppendFormat("{0:yyyy-MM-dd HH:mm:ss} {1} {2}", entry.Time, entry.Type, entry.Text);
                if (entry.Exception != null)
                {
                    sb.AppendFormat(" [{0}]", entry.Exception.Message);
                }

                sb.AppendLine();
            }

            return sb.ToString();
        }

        private static void Add(string message, LogType type, bool isDetail, Exception ex)
        {
            entries.Add(new LogEntry { Time = DateTime.Now, Type = type, Text = message, IsDetail = isDetail, Exception = ex });
        }
    }
}
