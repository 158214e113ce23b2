/*
 * Opens a window on the central screen that shows the host name, the console nickname and the IPv4
 * addresses of each Ethernet and Wi-Fi adapter. The text is built once in the constructor, so it
 * shows the network state at the moment Factory is called. For that reason Factory creates a new
 * window on every call. A mouse-button handler closes the window.
 */
using System;
using System.Net;
using Galritra.Properties;
using System.Windows;
using GalritraDatabaseLib;
using System.Windows.Input;
using Galritra.DataVariables;
using System.Net.NetworkInformation;
using System.Net.Sockets;


namespace Etype_CentreSurface
{
    public partial class SystemInfo : System.Windows.Window
    {
        private static SystemInfo instance;
      

        public SystemInfo(int ScreenNumber, CentreSurfaceDm myCdm)
        {
            this.InitializeComponent();

            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            // The text starts with the host name line and the nickname followed by a blank line.
            // Then comes one block per adapter: its name, then one IPv4 address per line.
            string itemInfo = String.Format("NetWork Info For {0}\n", Dns.GetHostName());
            itemInfo += String.Format("{0}\n\n", Galritra.Objects.BaseObject.ConsoleNickName);
            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                // Only Ethernet and Wi-Fi adapters are listed, and loopback, tunnel and other
                // types are skipped. Whether an adapter is up or down is not checked.
                if (networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    itemInfo += networkInterface.Name + "\n";
                    var interfaceProperties = networkInterface.GetIPProperties();
                   
                    foreach (UnicastIPAddressInformation ip in interfaceProperties.UnicastAddresses)
                    {
                        // Only IPv4 (InterNetwork) addresses are kept; IPv6 addresses are left
                        // out.
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            itemInfo += ip.Address?.ToString() + "\n";
                        }
                    }

                }
            }
            this.DisplayText.Text = itemInfo;

            myCdm.CentralWindows.Add(this);
        }

        /// <summary>
        /// Unlike the other windows' factories, this one replaces the stored instance on every
        /// call; the earlier window is not closed by this method.
        /// </summary>
        public static SystemInfo Factory(int screenNumber, CentreSurfaceDm DM)
        {
            if (SystemInfo.instance != null)
            {
                SystemInfo.instance = null;
            }

            SystemInfo.instance = new SystemInfo(screenNumber, DM);
            SystemInfo.instance.Activate();

            return (SystemInfo.instance);
        }

        /// <summary>
        /// Mouse-button handler that closes this window.
        /// </summary>
        private void CloseWindow(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
      #region DisplayVars

        /// <summary>
        /// Swallows every key press by marking it handled.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;

            switch (e.Key)
            {
                default:
                    break;
            }
        }
        #endregion
    }
}
