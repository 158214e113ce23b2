// Stand-in for winusbdotnet.WinUSBEnumeratedDevice (winusbdotnet WinUSB wrapper): one device
// found by WinUSBDevice.EnumerateDevices. The stand-in finds none, so none is ever made.
namespace winusbdotnet
{
    public class WinUSBEnumeratedDevice
    {
    }
}
