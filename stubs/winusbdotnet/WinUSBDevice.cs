// Stand-in for winusbdotnet.WinUSBDevice (winusbdotnet WinUSB wrapper): a device opened through
// WinUSB. The surface's USB boards are hardware that is not here: no device is ever found, and
// opening one fails, so the callers wait and retry as they do when a board is unplugged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace winusbdotnet
{
    public class WinUSBDevice
    {
        private const string NoDevice = "No WinUSB device is attached.";

        /// <summary>The devices with the given interface: none here.</summary>
        public static IEnumerable<WinUSBEnumeratedDevice> EnumerateDevices(Guid deviceInterfaceGuid)
        {
            return Enumerable.Empty<WinUSBEnumeratedDevice>();
        }

        public WinUSBDevice(WinUSBEnumeratedDevice deviceInfo)
        {
            throw new IOException(NoDevice);
        }

        public void SetPipePolicy(byte pipeId, WinUsbPipePolicy policyType, uint value)
        {
            throw new IOException(NoDevice);
        }

        public byte[] ReadPipe(byte pipeId, int byteCount)
        {
            throw new IOException(NoDevice);
        }

        public void WritePipe(byte pipeId, byte[] pipeData)
        {
            throw new IOException(NoDevice);
        }

        public void Close()
        {
        }
    }
}
