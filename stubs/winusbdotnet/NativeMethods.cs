// Stand-in for winusbdotnet.NativeMethods (winusbdotnet WinUSB wrapper): the device interface
// look-up. The surface's USB boards are not here, so no interface has a device.
using System;

namespace winusbdotnet
{
    public static class NativeMethods
    {
        public static EnumeratedDevice[] EnumerateDevicesByInterface(Guid interfaceGuid)
        {
            return new EnumeratedDevice[0];
        }
    }
}
