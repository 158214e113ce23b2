/*
 * Holds a fixed table of device kinds, each pairing a group, display name and type id with routing
 * source and destination socket counts, redundancy support and an icon file. Three static lookups
 * scan that table in order and return the first entry whose name, numeric id or type matches, or
 * null when none does.
 */
using System.Linq;
using System;
using System.Windows.Controls;
using System.Windows;
using LorroFen;

namespace ConsoleLauncher
{
    //Information about the physical layout of the console from CDC_Config.XML
    public sealed class Configuration
    {
        //Physical layout defines the limit to the maximum number of routable sockets
        public static readonly uint MaxRoutedSockets = 128;

        public enum Device_Group
        {
            Console,
            Stagebox,
            AES,
            DANTE,
            MADI
        }

        /// <summary>
        /// CDC7 and CDC7s share the value 7, so the two names are interchangeable and every lookup
        /// by either resolves to the same table entry.
        /// </summary>
        public enum Device_Type
        {
            /// <summary>
            /// Unknown has no table entry, so a lookup with it or with -1 returns null.
            /// </summary>
            Unknown = -1,
            CDC5 = 5,
            CDC6 = 6,
            CDC7 = 7,
            CDC7s = 7,
            CDC8 = 8,
            MC_6448 = 100,
            MC_3216C = 102,
            MC_MADI = 103,
            MC_DANTE = 104,
            MC_AES = 105
        }

        /// <summary>
        /// Describes one device kind; every field is readonly and set once by the constructor.
        /// </summary>
        public sealed class DeviceDefinition
        {
            public readonly Device_Group Group;
            public readonly string TypeName;
            public readonly Device_Type TypeId;
            /// <summary>
            /// For example, the 6448 stagebox entry offers 64 source and 48 destination sockets.
            /// </summary>
            public readonly int RoutingSourceSockets;
            public readonly int RoutingDestinationSockets;
            public readonly bool RedundancySupported;
            public readonly string DeviceIcon;

            public DeviceDefinition(Device_Group group, string typeName, Device_Type typeId, int routingsSources, int routingDestinations, bool redundancySupported, string deviceIcon)
            {
                Group = group;
                TypeName = typeName;
                TypeId = typeId;
                RoutingSourceSockets = routingsSources;
                RoutingDestinationSockets = routingDestinations;
                RedundancySupported = redundancySupported;
                DeviceIcon = deviceIcon;
            }

            /// <summary>
            /// Only console-group devices report console connection info; stagebox, AES, Dante and
            /// MADI entries return false.
            /// </summary>
            public bool IsConsoleConnectionInfoSupported()
            {
                return Group == Device_Group.Console;
            }
        };

        //Define the connection/capabilities of device types
        private static DeviceDefinition[] _definitions = new DeviceDefinition[]
        {
            new DeviceDefinition(Device_Group.Console, "CDC five",    Device_Type.CDC5, 128, 128,  true, "cdc five.png"),
            new DeviceDefinition(Device_Group.Console, "CDC six",     Device_Type.CDC6, 128, 128,  true, "cdc six.png"),
            new DeviceDefinition(Device_Group.Console, "CDC seven",   Device_Type.CDC7, 128, 128,  true, "cdc seven.png"),
            new DeviceDefinition(Device_Group.Console, "CDC seven-s", Device_Type.CDC7, 128, 128,  true, "cdc seven-s.png"),
            new DeviceDefinition(Device_Group.Console, "CDC eight",   Device_Type.CDC8, 128, 128,  true, "cdc eight.png"),
            new DeviceDefinition(Device_Group.Stagebox,"CDC I/O 6448",Device_Type.MC_6448, 64, 48, true, "cdc io 6448.png"),
            new DeviceDefinition(Device_Group.Stagebox,"CDC I/O 3216",Device_Type.MC_3216C, 32, 16, false, "cdc io 3216.png"),
            new DeviceDefinition(Device_Group.MADI,    "CDC MC MADI", Device_Type.MC_MADI, 64, 64,  true, "cdc mc madi.png"),
            new DeviceDefinition(Device_Group.DANTE,   "CDC MC Dante",Device_Type.MC_DANTE, 64, 64, true, "cdc mc dante.png"),
            new DeviceDefinition(Device_Group.AES,     "CDC MC AES3", Device_Type.MC_AES, 36, 36,   true, "cdc mc aes3.png")
        };

        /// <summary>
        /// String == is an ordinal, case-sensitive match on the exact display name, so "cdc five"
        /// or a null name finds nothing and yields null.
        /// </summary>
        public static DeviceDefinition getDeviceByTypeName(string typeName)
        {
            foreach (DeviceDefinition d in _definitions)
            {
                if (typeName == d.TypeName)
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        /// Each TypeId is cast to int before comparing, so id 7 matches the first CDC7 entry, "CDC
        /// seven", and never reaches "CDC seven-s".
        /// </summary>
        public static DeviceDefinition getDeviceById(int id)
        {
            foreach (DeviceDefinition d in _definitions)
            {
                if(id == (int)d.TypeId)
                {
                    return d;
                }
            }

            return null;
        }

        /// <summary>
        /// Passing CDC7s returns "CDC seven", because it equals CDC7 and the scan stops at the
        /// first match.
        /// </summary>
        public static DeviceDefinition getDeviceByTypeId(Device_Type typeId)
        {
            foreach (DeviceDefinition d in _definitions)
            {
                if (typeId == d.TypeId)
                {
                    return d;
                }
            }

            return null;
        }
    }
}
