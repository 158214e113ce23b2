/*
 * Turns a console-info XML document into a NetworkDevice. The TypeShort text under Root/Data
 * selects a Configuration.DeviceDefinition. Every child of Data is then copied into
 * NetworkDeviceInfo as a name/value pair, and a few element names are swapped for spaced labels. A
 * document with no Data element, or with a type that maps to no definition, gives null instead of
 * a device.
 */
using System.Collections.Generic;
using System.Xml.Linq;

namespace ConsoleLauncher
{
    public class NetworkDevice
    {
        public readonly Configuration.DeviceDefinition DeviceDefinition;
        /// <summary>
        /// Keys are the element names, or their relabelled forms such as "Type Short" and "Busses".
        /// ServerSelectWindow looks values up by those labels.
        /// </summary>
        public Dictionary<string, string> NetworkDeviceInfo;
        /// <summary>
        /// HostName is not set by ParseXmlDoc. The caller assigns it after a successful parse.
        /// </summary>
        public string HostName;

        public NetworkDevice(Configuration.DeviceDefinition deviceType)
        {
            DeviceDefinition = deviceType;
            NetworkDeviceInfo = new Dictionary<string, string>();
        }

        public static NetworkDevice ParseXmlDoc(XDocument consoleInfoDoc)
        {
            var data = consoleInfoDoc.Root?.Element("Data");
            if (data == null)
            {
                return null;
            }
            Configuration.DeviceDefinition thisDevice = null;
            // A missing TypeShort gives null, which matches no case, so the method returns null.
            string deviceType = data.Element("TypeShort")?.Value;
            switch (deviceType)
            {
                case "CDC5" :
                    thisDevice = Configuration.getDeviceByTypeId(Configuration.Device_Type.CDC5);
                    break;
                case "CDC6":
                    thisDevice = Configuration.getDeviceByTypeId(Configuration.Device_Type.CDC6);
                    break;
                case "CDC7":
                    thisDevice = Configuration.getDeviceByTypeId(Configuration.Device_Type.CDC7);
                    break;
                // "CDC7s" shares the CDC7 definition. The original short name still reaches the
                // dictionary under "Type Short".
                case "CDC7s":
                    thisDevice = Configuration.getDeviceByTypeId(Configuration.Device_Type.CDC7);
                    break;
                case "CDC8":
                    thisDevice = Configuration.getDeviceByTypeId(Configuration.Device_Type.CDC8);
                    break;
            }
            // Covers both an unlisted TypeShort and getDeviceByTypeId returning null for a listed
            // one.
            if (thisDevice == null)
            {
                return null;
            }
            var dev = new NetworkDevice(thisDevice);
            // Every child is copied, including TypeShort itself, so the dictionary always holds
            // the type string.
            foreach (var element in data.Elements())
            {
                string elementName = element.Name.ToString();
                switch (elementName)
                {
                    case "ConsoleName":
                        elementName = "Console Name";
                        break;
                    case "ConsoleNickname":
                        elementName = "User Definable Name";
                        break;
                    case "TypeLong":
                        elementName = "Type Long";
                        break;
                    case "TypeShort":
                        elementName = "Type Short";
                        break;
                    case "Buses":
                        elementName = "Busses";
                        break;
                }
                // Dictionary.Add throws ArgumentException on a repeated key. For example, two
                // Channels elements under Data make ParseXmlDoc throw instead of returning a
                // device.
                dev.NetworkDeviceInfo.Add(elementName, element.Value.ToString());
            }
            return dev;
        }
    }
}
