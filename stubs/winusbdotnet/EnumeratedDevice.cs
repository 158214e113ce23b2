// Stand-in for winusbdotnet.EnumeratedDevice (winusbdotnet WinUSB wrapper): one device found on a
// device interface by NativeMethods.EnumerateDevicesByInterface.
using System;

namespace winusbdotnet
{
    public class EnumeratedDevice
    {
        public Guid InterfaceGuid { get; private set; }
    }
}
