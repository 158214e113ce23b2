using System.Collections.Generic;
using Galritra.Objects;

namespace Etype_MainSurface
{
    /// <summary>
    /// Test stand-in for what TestServerRX reads of the main surface's device manager: the host
    /// and process names of its greeting, and HardwareEventFunction, whose events are kept here in
    /// the order the server injects them.
    /// </summary>
    internal sealed class MainSurfaceDm
    {
        public readonly SurfaceWindow MyMainWindows = new SurfaceWindow();
        public readonly List<KeyValuePair<BaseObject.HardwareEventIds, byte[]>> Events = new List<KeyValuePair<BaseObject.HardwareEventIds, byte[]>>();

        public void HardwareEventFunction(byte[] DataBlock, BaseObject.HardwareEventIds HardwareID)
        {
            lock (Events)
            {
                Events.Add(new KeyValuePair<BaseObject.HardwareEventIds, byte[]>(HardwareID, DataBlock));
            }
        }
    }

    internal sealed class SurfaceWindow
    {
        public readonly SurfaceProcess ProcessParameters = new SurfaceProcess();
    }

    internal sealed class SurfaceProcess
    {
        public string MachineHostName = "ecomixer01";
        public string IpProcessName = "leftmastersurface";
    }
}
