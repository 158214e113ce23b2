// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Formatters.ILogFormatter
// (Enterprise Library Logging Application Block): turns a LogEntry into text for a trace listener.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Formatters
{
    public interface ILogFormatter
    {
        string Format(LogEntry log);
    }
}
