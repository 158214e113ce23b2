// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners.CustomTraceListener
// (Enterprise Library Logging Application Block): base of the console's own trace listeners,
// a System.Diagnostics.TraceListener with an optional formatter for LogEntry data.
using System.Diagnostics;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

namespace Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners
{
    public abstract class CustomTraceListener : TraceListener
    {
        public ILogFormatter Formatter { get; set; }
    }
}
