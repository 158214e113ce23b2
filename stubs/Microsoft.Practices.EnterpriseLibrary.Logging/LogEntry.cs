// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry (Enterprise Library
// Logging Application Block): one log message with its categories, priority, event id and severity.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public class LogEntry
    {
        internal const int DefaultPriority = -1;
        internal const int DefaultEventId = 0;
        internal const TraceEventType DefaultSeverity = TraceEventType.Information;

        public LogEntry()
        {
            Message = string.Empty;
            Categories = new List<string>();
            Priority = DefaultPriority;
            EventId = DefaultEventId;
            Severity = DefaultSeverity;
            TimeStamp = DateTime.UtcNow;
        }

        public string Message { get; set; }

        public ICollection<string> Categories { get; set; }

        public int Priority { get; set; }

        public int EventId { get; set; }

        public TraceEventType Severity { get; set; }

        public DateTime TimeStamp { get; set; }

        /// <summary>
        /// One fixed line; the library's LogEntry formats via its text formatter template.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss.fff} {1} [{2}] {3}",
                TimeStamp.ToLocalTime(), Severity, string.Join(", ", Categories), Message);
        }
    }
}
