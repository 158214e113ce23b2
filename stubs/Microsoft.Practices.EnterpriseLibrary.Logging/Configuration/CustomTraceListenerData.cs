// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging.Configuration.CustomTraceListenerData
// (Enterprise Library Logging Application Block): the configuration type that a custom trace
// listener names in its ConfigurationElementType attribute. It holds no settings here.
namespace Microsoft.Practices.EnterpriseLibrary.Logging.Configuration
{
    public class CustomTraceListenerData
    {
    }
}
