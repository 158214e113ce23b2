// Stand-in for winusbdotnet.WinUsbPipePolicy (winusbdotnet WinUSB wrapper): the WinUSB pipe
// policies that the callers set, with the policy codes of the WinUSB API.
namespace winusbdotnet
{
    public enum WinUsbPipePolicy
    {
        AUTO_CLEAR_STALL = 2,
        PIPE_TRANSFER_TIMEOUT = 3,
        IGNORE_SHORT_PACKETS = 4
    }
}
