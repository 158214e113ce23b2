// Stand-in for Microsoft.Practices.EnterpriseLibrary.Common.Configuration.ConfigurationElementTypeAttribute
// (Enterprise Library Common): marks a provider class with the type of its configuration data.
using System;

namespace Microsoft.Practices.EnterpriseLibrary.Common.Configuration
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public sealed class ConfigurationElementTypeAttribute : Attribute
    {
        public ConfigurationElementTypeAttribute(Type configurationType)
        {
            ConfigurationType = configurationType;
        }

        public Type ConfigurationType { get; private set; }
    }
}
