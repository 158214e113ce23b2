/*
 * Shows one full-screen window on the central screen that lists the machine's wired and wireless
 * IPv4 interfaces and lets the user pick one as the bridge connection. Factory builds the window
 * once and reuses it. Loaded starts a DispatcherTimer whose tick does three things: it reads the
 * chosen interface name from a per-user registry value, refreshes the Clients collection bound to
 * ClientList, and colours NetworkIcon by that interface's status. Selecting an entry in ClientList
 * writes its name back to the same registry value, which the next tick reads. Each Client raises
 * PropertyChanged, so the list redraws when a tick updates it in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Reflection;
using Etype_CentreSurface;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for NetworkControlWindow.xaml
    /// </summary>
    public partial class NetworkControlWindow : Window, INotifyPropertyChanged
    {
        #region Private Members

        List<string> AllowMacList = new List<string>();
        List<string> RejectMacList = new List<string>();
        XmlDocument AllowReject = new XmlDocument();
        
        #endregion

        /// <summary>
        /// Bound as ClientList's ItemsSource; the tick only adds entries or updates existing ones
        /// and never removes any, so an interface that disappears stays listed with its last
        /// values.
        /// </summary>
        public ObservableCollection<Client> Clients = new ObservableCollection<Client>();

        /// <summary>
        /// Set by the first Factory call; while it is non-null, Factory hands back this same
        /// window.
        /// </summary>
        public static NetworkControlWindow instance;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Shared by StartTimer, StartTimerlong and StopTimer; its Tick handler is
        /// ClientBlinkTimer_Tick.
        /// </summary>
        DispatcherTimer ClientBlinkTimer = new DispatcherTimer();
        CentreSurfaceDm myCdm;

        void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        /// <summary>
        /// Private so that windows are created only through Factory. Sizes the window to the
        /// central screen, and makes MetaContainer shorter by the notification bar's height while
        /// pushing it down by the same amount, so it sits below the bar. It then registers the
        /// window in cdm.CentralWindows.
        /// </summary>
        private NetworkControlWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.
            ClientList.DataContext = this;

            ClientList.ItemsSource = Clients;

            Height = (double)Galritra.Objects.BaseObject.CentralScrenHeight;
            Width = (double)Galritra.Objects.BaseObject.CentralScreenWidth;

            MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight;
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = System.Windows.WindowStyle.None;
            ResizeMode = System.Windows.ResizeMode.NoResize;
            myCdm = cdm;
            myCdm.CentralWindows.Add(this);
        }

        /// <summary>
        /// One-second refresh; window_Loaded calls this.
        /// </summary>
        public void StartTimer()
        {
            ClientBlinkTimer.Interval = TimeSpan.FromSeconds(1);
            ClientBlinkTimer.Tick += new EventHandler(ClientBlinkTimer_Tick);
            ClientBlinkTimer.Start();
        }

        /// <summary>
        /// Same as StartTimer but refreshes every ten seconds.
        /// </summary>
        public void StartTimerlong()
        {
            ClientBlinkTimer.Interval = TimeSpan.FromSeconds(10);
            ClientBlinkTimer.Tick += new EventHandler(ClientBlinkTimer_Tick);
            ClientBlinkTimer.Start();
        }

        /// <summary>
        /// Stops the timer before detaching the handler, so no further tick runs this window's
        /// refresh.
        /// </summary>
        public void StopTimer()
        {
            ClientBlinkTimer.Stop();
            ClientBlinkTimer.Tick -= ClientBlinkTimer_Tick;

        }

        void ClientBlinkTimer_Tick(object sender, EventArgs e)
        {
            // Title shows the local host name, rewritten on every tick.
            string _Host = string.Format("NetWork Setup For  [{0}]", System.Net.Dns.GetHostName());
            bool _found = false;
            // Stays empty if the registry key is missing or reading it throws; it becomes null if
            // the key exists but has no bridge value.
            string _connected = "";

            try
            {
                
                // Opened writable although this method only reads from it.
                Microsoft.Win32.RegistryKey _key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(DALRIVIK_Globals.DALRIVIK_Strings.STR_DALRIVIK_InfoKey, true);

                if (_key != null)
                {
                    _connected = (string)_key.GetValue(Galritra.Objects.BaseObject.STR_CDC_BridgeAddress);
                    // A missing value means no interface has been chosen yet, so the icon turns
                    // half-transparent yellow and the label prompts for a selection.
                    if (_connected != null)
                        ConnectionPort.Content = _connected;
                    else
                    {
                        NetworkIcon.Background = Brushes.Yellow;
                        NetworkIcon.Opacity = 0.5;
                        ConnectionPort.Content = "Select Network";
                    }
                }
                if (_key != null)
                    _key.Close();

            }
            catch (Exception exep)
            {
                // A registry failure is logged and the tick still goes on to refresh the interface
                // list below.
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(exep), exep.Message));
            }

            PageTitle.Content = _Host;

            // Scans every interface on each tick, so status changes show within one timer
            // interval.
            foreach (NetworkInterface item in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only Wi-Fi and Ethernet adapters are listed; loopback, tunnel and other types
                // are ignored.
                if (item.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 ||
                    item.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    foreach (var ip in item.GetIPProperties().UnicastAddresses)
                    {
                        // Only IPv4 addresses are considered, so an adapter with just IPv6
                        // addresses never appears.
                        if (ip.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            // Skips one fixed address; an adapter holding it can still appear
                            // through another IPv4 address.
                            if (ip.Address.ToString().ToLower() == "10.13.42.1") continue;
                            // Matches on interface name with a linear search. For example, if
                            // "Ethernet" is already listed, its status and address are
                            // overwritten; an adapter with two IPv4 addresses matches the same
                            // entry twice, so it ends up showing the later address.
                            foreach (var it in Clients)
                            {
                                if (it.CName == item.Name)
                                {
                                    it.CActive = item.OperationalStatus;
                                    it.CNameA = ip.Address.ToString();
                                    _found = true;
                                    // Only the interface named in the registry value recolours the
                                    // icon: fully opaque lime green when Up, and fully opaque red
                                    // for any other status.
                                    if (_connected == item.Name)
                                    {
                                        if (item.OperationalStatus == OperationalStatus.Up)
                                        {
                                            NetworkIcon.Background = Brushes.LimeGreen;
                                            NetworkIcon.Opacity = 1.0;

                                        }
                                        else
                                        {
                                            NetworkIcon.Background = Brushes.Red;
                                            NetworkIcon.Opacity = 1.0;

                                        }
                                    }
                                    break;
                                }
                            }
                            if (!_found)
                                Clients.Add(new Client(item.Name, ip.Address.ToString(), item.OperationalStatus));
                            // Reset for each address, so the next address starts its search fresh.
                            _found = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row model for one interface. CNameA and CIP both read and write clientIP, so setting
        /// either one changes what both getters return, but only the property that was set raises
        /// PropertyChanged.
        /// </summary>
        public class Client : INotifyPropertyChanged
        {
            string clientName;
            OperationalStatus clientType;
            string clientTypeImage;
            string clientIP;
            Brush clientPermissionBrush;

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// The address is stored twice through CNameA and CIP, which raises change
            /// notifications for both names.
            /// </summary>
            public Client(string Name, string IP,OperationalStatus Status)
            {
                CName = Name;
                CNameA = IP;
                CActive = Status;
                CIP = IP;
            }

            public string CName
            {
                get
                {
                    return clientName;
                }
                set
                {
                    clientName = value;
                    NotifyUpdate("CName");
                }
            }

            public string CNameA
            {
                get
                {
                    return clientIP;
                }
                set
                {
                    clientIP = value;
                    NotifyUpdate("CNameA");
                }
            }

            /// <summary>
            /// The getter returns Coral whatever was set; the setter stores the value and raises
            /// the notification.
            /// </summary>
            public Brush CPermissionBrush
            {
                get
                {
                    return Brushes.Coral;
                }
                set
                {
                    clientPermissionBrush = value;
                    NotifyUpdate("CPermissionBrush");
                }
            }

            /// <summary>
            /// Besides storing the status, this picks the matching image path and raises CTypeImage
            /// so a bound image reloads.
            /// </summary>
            public OperationalStatus CActive
            {
                get
                {
                    return clientType;
                }
                set
                {
                    clientType = value;
                    NotifyUpdate("CActive");

                    // Down, Up and Unknown each get their own image; any other status, such as
                    // Testing or Dormant, falls back to SAMicon.png.
                    switch (value)
                    {
                        case OperationalStatus.Down:
                            clientTypeImage = "\\images\\Bad_Network.png";
                            break;
                        case OperationalStatus.Up:
                            clientTypeImage = "\\images\\Good_Network.png";
                            break;
                        case OperationalStatus.Unknown:
                            clientTypeImage = "\\images\\UnKnownnerwork.png";
                            break;
                        default:
                            clientTypeImage = "\\images\\SAMicon.png";
                            break;
                    }

                    NotifyUpdate("CTypeImage");
                }
            }

            /// <summary>
            /// The getter recomputes the path from clientType on every read, so a path given to the
            /// setter is replaced the next time the property is read.
            /// </summary>
            public string CTypeImage
            {
                get
                {
                    switch (clientType)
                    {
                        case OperationalStatus.Down:
                            return clientTypeImage = "\\images\\Bad_Network.png";
                        case OperationalStatus.Up:
                            return clientTypeImage = "\\images\\Good_Network.png";
                        case OperationalStatus.Unknown:
                            return clientTypeImage = "\\images\\UnKnownnerwork.png";
                        default:
                            return clientTypeImage = "\\images\\SAMicon.png";
                    }
                }
                set
                {
                    clientTypeImage = value;
                    NotifyUpdate("CTypeImage");
                }
            }

            public string CIP
            {
                get
                {
                    return clientIP;
                }
                set
                {
                    clientIP = value;
                    NotifyUpdate("CIP");
                }
            }

            void NotifyUpdate(string fieldName)
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
                }
            }
        }

        /// <summary>
        /// Only the first call uses its arguments; later calls ignore them, bring the existing
        /// window forward with Activate and return it.
        /// </summary>
        public static NetworkControlWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new NetworkControlWindow(screenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }
        private void ClientList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, for example after the selection is
            // cleared, so nothing is saved.
            if (ClientList.SelectedIndex == -1) 
            {
                Console.WriteLine("");
                return;
            }

            // Works on a snapshot of the selected items. Each one writes its name to the same
            // registry value, so with several selected the last one written is kept.
            foreach (Client clientitem in ClientList.SelectedItems.Cast<Client>().ToList())
            {
                string _selected = clientitem.CName;

                ConnectionPort.Content = _selected;
                try
                {
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(DALRIVIK_Globals.DALRIVIK_Strings.STR_DALRIVIK_InfoKey, true);
                    // The value is written only if the key already exists; CreateSubKey reopens it
                    // for writing, and the next timer tick picks up the new name.
                    if (key != null)
                    {
                        string _connectTo = (string)key.GetValue(Galritra.Objects.BaseObject.STR_CDC_BridgeAddress);

                        key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(DALRIVIK_Globals.DALRIVIK_Strings.STR_DALRIVIK_InfoKey);
                        key.SetValue(Galritra.Objects.BaseObject.STR_CDC_BridgeAddress, _selected);
                    }
                    if (key != null)
                        key.Close();
                }
                catch (Exception exep)
                {
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(String.Format("Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.", MethodInfo.GetCurrentMethod().Name, SharedResources.ExceptionHelper.GetExceptionLine(exep), exep.Message));
                }
            }
        }
        /// <summary>
        /// Each activation registers the window in the main menu's back-window list, turns the menu
        /// display on and refreshes the hardware switches.
        /// </summary>
        private void window_Activated(object sender, EventArgs e)
        {

            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }
        /// <summary>
        /// Refreshing begins only once the window has loaded, so the tick can touch its named
        /// controls.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            StartTimer();
        }
        /// <summary>
        /// Marks every key press as handled, so none reaches later handlers; the switch only has a
        /// default case.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
            switch (key) 
            {

                default:
                    break;
            }
        }
    }
}
