using System;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace SharedResources
{
    /// <summary>
    /// Writes trace and log messages to the console window by using the
    /// System.Console class.
    /// </summary>
    /// <remarks>
    /// This class is a convenient way to output log messages to the console window for simple
    /// demonstration and testing.
    /// </remarks>
    [ConfigurationElementType(typeof(CustomTraceListenerData))]
    public class FormattableConsoleTraceListener : CustomTraceListener
    {
        /// <summary>
        /// When overridden in a derived class, writes trace information, a data object and event 
        /// information to the listener specific output.        
        /// </summary>
        /// <param name="eventCache">
        /// A <see cref="TraceEventCache"/> object that contains the current process ID, thread ID, 
        /// and stack trace information.
        /// </param>
        /// <param name="source">A name used to identify the output, typically the name of the 
        /// application that generated the trace event.</param>
        /// <param name="eventType">One of the <see cref="TraceEventType"/> values specifying the 
        /// type of event that has caused the trace.</param>
        /// <param name="id">A numeric identifier for the event.</param>
        /// <param name="data">The trace data to emit.</param>
        public override void TraceData(TraceEventCache eventCache, string source, 
            TraceEventType eventType, int id, object data)
        {
            // If the data is a LogEntry and a formatter is available, use the formatter
            // to translate the data to a string.            
            if (data is LogEntry && this.Formatter != null)
            {
                // The "as" cast cannot yield null here because the "is" test above has already
                // passed.
                this.WriteLine(this.Formatter.Format(data as LogEntry));
            }
            else
            {
                // Write the special message to the console
                this.WriteLine(data.ToString());
            }
        }

        /// <summary>
        /// Writes the specified message to the console window.
        /// </summary>
        /// <param name="message">The message to write.</param>
        public override void Write(string message)
        {
            // Output goes to the process console, so a Windows Forms app with no console shows
            // nothing.
            System.Console.Write(message);
        }

        /// <summary>
        /// Writes the specified message to the console window followed by a line terminator.
        /// The default line terminator is a carriage return followed by a line feed (\r\n).
        /// </summary>
        /// <param name="message">The message to write.</param>
        public override void WriteLine(string message)
        {
            System.Console.WriteLine(message);
        }
    }
}
