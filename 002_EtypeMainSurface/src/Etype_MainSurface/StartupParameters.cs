using System;
using System.Windows;
using Galritra;
using Galritra.Messages;

namespace Etype_MainSurface
{
    /// <summary>
    /// The start-up parameters of one surface process: its names from the command line
    /// (/Name, /Server, /RunMode), the node and server id that the process name stands for, and
    /// where and how the multi-channel window is shown on the chosen screen.
    /// </summary>
    public class StartupParameters
    {
        public string MachineHostName { get; set; }
        public string IpProcessName { get; set; }
        public string IpServerName { get; set; }
        public string RunMode { get; set; }

        public Globals.ConcoleNode ConsoleNodeType { get; set; } = Globals.ConcoleNode.NonSET;
        public Message.eServerIDs DeviceServerID { get; set; } = Message.eServerIDs.None;

        public int ScreenIndex { get; private set; }
        public double ScreenHight { get; set; }
        public double ScreenWidth { get; set; }

        public double MultiChannelWindowLeft { get; private set; }
        public double MultiChannelWindowTop { get; private set; }
        public WindowStyle MultiChannelWindowStyle { get; private set; } = WindowStyle.None;
        public WindowState SingleChannelWindowState { get; private set; } = WindowState.Normal;

        /// <summary>
        /// Keeps the process name lower-cased, as the surface's name checks compare it with the
        /// lower-case names of Globals, sets the node type and the server id from it (the left and
        /// right, master and slave surface names) and keeps the screen index. A name that is none of
        /// these leaves both unset. With /RunMode debug the window keeps its border, so it can be
        /// moved on a desktop.
        /// </summary>
        public void ProcessForCurrentNode(int screenIndex)
        {
            ScreenIndex = screenIndex;
            IpProcessName = (IpProcessName ?? string.Empty).ToLower();
            string name = IpProcessName;

            if (name == Globals.STR_LeftMasterSurfaceName)
            {
                ConsoleNodeType = Globals.ConcoleNode.MainLeftScreen;
                DeviceServerID = Message.eServerIDs.MasterConsoleLeftServeID;
            }
            else if (name == Globals.STR_RightMasterSurfaceName)
            {
                ConsoleNodeType = Globals.ConcoleNode.MainRightScreen;
                DeviceServerID = Message.eServerIDs.MasterConsoleRightServeID;
            }
            else if (name == Globals.STR_LeftSlaveSurfaceName)
            {
                ConsoleNodeType = Globals.ConcoleNode.SlaveLeftScreen;
                DeviceServerID = Message.eServerIDs.SlaveConsoleLeftServeID;
            }
            else if (name == Globals.STR_RightSlaveSurfaceName)
            {
                ConsoleNodeType = Globals.ConcoleNode.SlaveRightScreen;
                DeviceServerID = Message.eServerIDs.SlaveConsoleRightServeID;
            }

            if (string.Equals(RunMode, "debug", StringComparison.OrdinalIgnoreCase))
            {
                MultiChannelWindowStyle = WindowStyle.SingleBorderWindow;
            }
        }

        /// <summary>
        /// The multi-channel window's top-left corner on the chosen screen.
        /// </summary>
        public void SetMultichannelWndLeftTop(double left, double top)
        {
            MultiChannelWindowLeft = left;
            MultiChannelWindowTop = top;
        }
    }
}
