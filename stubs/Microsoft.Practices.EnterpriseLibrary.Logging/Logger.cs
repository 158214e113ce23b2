// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Logger (Enterprise Library Logging
// Application Block): the Write overloads and FlushContextItems that the console code calls.
// Each entry goes to the System.Diagnostics.Trace listeners, with its category as the trace
// source and its severity as the event type.
using System.Diagnostics;

namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    public static class Logger
    {
        private const string DefaultCategory = "General";

        public static void Write(object message)
        {
            Write(message, DefaultCategory);
        }

        public static void Write(object message, string category)
        {
            Write(message, category, LogEntry.DefaultPriority, LogEntry.DefaultEventId, LogEntry.DefaultSeverity);
        }

        public static void Write(object message, string category, int priority, int eventId, TraceEventType severity)
        {
            LogEntry entry = new LogEntry();
            entry.Message = message == null ? string.Empty : message.ToString();
            entry.Categories.Add(string.IsNullOrEmpty(category) ? DefaultCategory : category);
            entry.Priority = priority;
            entry.EventId = eventId;
            entry.Severity = severity;
            Write(entry);
        }

        public static void Write(LogEntry log)
        {
            TraceEventCache cache = new TraceEventCache();
            TraceListenerCollection listeners = Trace.Listeners;
            foreach (string category in log.Categories)
            {
                // By index, as Trace itself walks them: a listener added or removed on another
                // thread meanwhile does not fail the loop as it would fail an enumerator.
                for (int i = 0; i < listeners.Count; i++)
                {
                    TraceListener listener = listeners[i];
                    if (listener.Filter != null &&
                        !listener.Filter.ShouldTrace(cache, category, log.Severity, log.EventId, null, null, log, null))
                    {
                        continue;
                    }
                    lock (listener)
                    {
                        listener.TraceData(cache, category, log.Severity, log.EventId, log);
                        if (Trace.AutoFlush)
                        {
                            listener.Flush();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called by the programs as they exit: hands everything written so far to the listeners' outputs.
        /// </summary>
        public static void FlushContextItems()
        {
            Trace.Flush();
        }
    }
}
