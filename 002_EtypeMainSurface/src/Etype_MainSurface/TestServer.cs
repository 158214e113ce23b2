/*
 * Picks a receive port from the process's surface name, builds a TestServerRX on it, and runs that
 * server's receive loop on its own thread.
 */
using System.Net.Sockets;
using System.Threading;
using System.Collections.Concurrent;
using System.Windows;
using Galritra;
using Galritra.Objects;

namespace Etype_MainSurface
{
    class TestServer
    {
        public TestServerRX SurfaceRxServer;
        public Thread SurfaceRxThread;
        public MainSurfaceDm  Dm; 
        

        /// <summary>
        /// Construction alone starts the receive thread, so callers need no separate start call.
        /// </summary>
        public TestServer(MainSurfaceDm DM)
        {
            Dm = DM;
            // The left master and left slave surfaces share port 6666, and the right master and
            // right slave share port 6668.
            if (Dm.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftMasterSurfaceName)
            {
                SurfaceRxServer = new TestServerRX(DM, 6666);
            }
            else if (Dm.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightMasterSurfaceName)
            {
                SurfaceRxServer = new TestServerRX(DM, 6668);
            }
            else if (Dm.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_LeftSlaveSurfaceName)
            {
                SurfaceRxServer = new TestServerRX(DM, 6666);
            }
            else if (Dm.MyMainWindows.ProcessParameters.IpProcessName == Globals.STR_RightSlaveSurfaceName)
            {
                SurfaceRxServer = new TestServerRX(DM, 6668);
            }
            SurfaceRxThread = new Thread(SurfaceRxServer.GoRecieveThread);
            SurfaceRxThread.Priority = ThreadPriority.Normal;
            // As a background thread, it does not keep the process running once the foreground
            // threads end.
            SurfaceRxThread.IsBackground = true;
            SurfaceRxThread.Start();
        }

    }
}
