/*
 * Shows a full-screen, borderless window listing the host name, the console nickname and the IPv4
 * addresses of each Ethernet or Wi-Fi adapter. The text is built once in the constructor, which
 * also registers the window in the device manager's CentralWindows list. Factory builds a fresh
 * window on every call and keeps only the newest one in the static field.
 */
using System.Diagnostics.CodeAnalysis;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Input;
using Galritra.Objects;

namespace Etype_CentreSurface
{
        public partial class SystemInfo
    {
        private static SystemInfo instance;

	public SystemInfo(int ScreenNumber, CentreSurfaceDm myCdm)
        {
            InitializeComponent();

	    Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            Top = App.CentralTop;
            Left = App.CentralLeft;
	    WindowStyle = WindowStyle.None;
	    ResizeMode = ResizeMode.NoResize;

	    // The top margin keeps the content below the notification bar.
	    MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

	    string tmpstr = string.Format("NetWork Info For {0}\n", Dns.GetHostName());
            tmpstr += string.Format("{0}\n\n", BaseObject.ConsoleNickName);

	    // cycle through interfaces	    
            NetworkInterface[] allInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            foreach (NetworkInterface adapter in allInterfaces)
				{
					// Other adapter types, such as loopback or tunnel, are skipped, along with
					// their name.
					if ((adapter.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) ||
					    (adapter.NetworkInterfaceType == NetworkInterfaceType.Ethernet))
					{
						tmpstr += adapter.Name + "\n";
						IPInterfaceProperties adapterProperties = adapter.GetIPProperties();
						foreach (UnicastIPAddressInformation unicastIPAddressInformation in adapterProperties.UnicastAddresses)
							{
								// Only IPv4 addresses are listed, so an adapter with IPv6
								// addresses only shows its name alone.
								if (AddressFamily.InterNetwork == unicastIPAddressInformation.Address.AddressFamily)
								{
									tmpstr += unicastIPAddressInformation.Address + "\n";
								}
							}
					}
				} 
            DisplayText.Text = tmpstr;
	    myCdm.CentralWindows.Add(this);
        }

        public static SystemInfo Factory(int screenNumber, CentreSurfaceDm DM)
        {
            // The earlier window is not closed here; clearing the field only drops this class's
            // reference before a new window replaces it.
            if (instance != null)
            {
                instance = null;
            }
            instance = new SystemInfo(screenNumber, DM);
            instance.Activate();
            return instance;
        }

        private void CloseWindow(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

	/// <summary>
	/// Marking every key as handled stops key presses from travelling further through WPF event
	/// routing.
	/// </summary>
	private void DumpKey(object sender, KeyEventArgs e)
	{
	    e.Handled = true;
	    Key k = e.Key;
	}

    }
}
