using System.Collections.Generic;

namespace ConsoleLauncher
{
    /// <summary>
    /// A console found on the network. NetworkDeviceInfo holds its info document under the display
    /// keys set in ParseXmlDoc.
    /// </summary>
    public class NetworkDevice
    {
        public readonly Configuration.DeviceDefinition DeviceDefinition;
        public Dictionary<string, string> NetworkDeviceInfo;
        public string HostName;

        public NetworkDevice(Configuration.DeviceDefinition deviceType)
        {
            DeviceDefinition = deviceType;
            NetworkDeviceInfo = new Dictionary<string, string>();
        }
    }
}
