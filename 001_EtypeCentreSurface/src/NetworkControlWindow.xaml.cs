/*
 * Presents a full-screen window listing this machine's Wi-Fi and Ethernet adapters with their IPv4
 * addresses and link status, and lets the user pick one as the bridge connection stored under a
 * current-user registry key. The single window is obtained through Factory. Loading it starts a
 * DispatcherTimer whose tick reads the stored bridge name, rescans the adapters, and updates or
 * adds Client rows in the bound Clients collection. Selecting rows writes the chosen adapter name
 * back to the same registry value, which the next tick reads to colour the status icon. Client
 * objects raise PropertyChanged so the list refreshes as their fields change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Galritra.Objects;
using System.ComponentModel;
using System.Xml;
using System.Net;
using System.Net.Sockets;
using Microsoft.Win32;
using SharedResources;
using Microsoft.Practices.EnterpriseLibrary.Logging;

[assembly: System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Style", "CA1021:AvoidOutParameters")]

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for NetworkControlWindow.xaml
    /// </summary>
    public partial class NetworkControlWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by Factory on its first call and reused afterwards; the constructor is private, so
        /// Factory is the way to obtain the window.
        /// </summary>
        public static NetworkControlWindow instance;

        public event PropertyChangedEventHandler PropertyChanged;

        CentreSurfaceDm myCdm;

        readonly List<String> AllowMacList = new List<string>();
        readonly List<String> RejectMacList = new List<string>();
        XmlDocument AllowReject = new XmlDocument();

        /// <summary>
        /// Drives the periodic rescan in ClientBlinkTimer_Tick; its interval is set by StartTimer
        /// (one second) or StartTimerlong (ten seconds).
        /// </summary>
        readonly DispatcherTimer ClientBlinkTimer = new DispatcherTimer();
        /// <summary>
        /// Bound as ClientList's ItemsSource in the constructor, so adding a Client here shows a
        /// new row; the tick only adds or updates entries and never removes one.
        /// </summary>
        public ObservableCollection<Client> Clients = new ObservableCollection<Client>();

        /// <summary>
        /// Private instance of NetworkControlWindow class.
        /// A static factory method is required if you want to pass parameters to constructor.
        /// </summary>
        /// <param name="cdm">CentreSurfaceDm object</param>
        /// 
        private NetworkControlWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            // Sizes the window to the central screen and registers it in cdm.CentralWindows so the
            // device manager knows about it.
            this.InitializeComponent();
            this.ClientList.DataContext = this;
            this.ClientList.ItemsSource = Clients;
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            // The content area is shortened and pushed down by NotificationbarHeight so it sits
            // below the NotificationBar window, which is placed at the same top-left corner.
            this.MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            myCdm = cdm;
            myCdm.CentralWindows.Add(this);
        }

        /// <summary>
        /// Factory method for the NetworkControlWindow.
        /// Factory method ensures that only one instance of NetworkControlWindow
        /// is ever in existance.
        /// This permits the use of passing parameters to the Constructor.
        /// </summary>
        /// <param name="cdm">CentreSurfaceDm object</param>
        /// <returns>Instance of NetworkControlWindow</returns>
        /// 
        public static NetworkControlWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new NetworkControlWindow(screenNumber, cdm);
            }
            // Activate runs on every call, so asking for the window again brings the existing one
            // to the front instead of building a second one; once the instance exists, later
            // screenNumber and cdm arguments have no effect.
            instance.Activate();
            return instance;
        }

        void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        /// <summary>
        /// Called from window_Loaded; StopTimer is the counterpart that stops the timer and
        /// detaches the tick handler.
        /// </summary>
        public void StartTimer()
        {
            // Setup timer to refresh the network list
            ClientBlinkTimer.Interval = TimeSpan.FromSeconds(1);
            ClientBlinkTimer.Tick += new EventHandler(ClientBlinkTimer_Tick);
            ClientBlinkTimer.Start();
        }

        /// <summary>
        /// Same as StartTimer but rescans every ten seconds; both share one timer, so whichever was
        /// called last sets the interval.
        /// </summary>
        public void StartTimerlong()
        {
            // Setup timer to refresh the network list
            ClientBlinkTimer.Interval = TimeSpan.FromSeconds(10);
            ClientBlinkTimer.Tick += new EventHandler(ClientBlinkTimer_Tick);
            ClientBlinkTimer.Start();
        }

        public void StopTimer()
        {
            ClientBlinkTimer.Stop();
            ClientBlinkTimer.Tick -= new EventHandler(ClientBlinkTimer_Tick);
        }

        /// <summary>
        /// Every tick refreshes the title with the host name and reads the stored bridge adapter
        /// name from the registry. It then walks each IPv4 address of each Wi-Fi or Ethernet
        /// adapter, updating the row with the same adapter name or adding a new one.
        /// </summary>
        void ClientBlinkTimer_Tick(object sender, System.EventArgs e)
        {
            string Name = string.Format("NetWork Setup For  [{0}]", System.Net.Dns.GetHostName());
            bool Found = false; // if knownnet adaptor is also in clients list
            String Connection = "";

            // Show the current bridge connection
            try
            {
                // The bridge value is read only if the key already exists; any exception here is
                // logged and the adapter scan still runs.
                RegistryKey key;
                if ((key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
                {

                    Connection = (string)key.GetValue(Galritra.Objects.BaseObject.STR_CDC_BridgeAddress);
                    if (Connection != null)
                    {
                        ConnectionPort.Content = Connection;
                    }
                    else
                    {
                        // A key without the value means no bridge has been chosen yet, shown as a
                        // half-transparent yellow icon and a prompt.
                        NetworkIcon.Background = Brushes.Yellow;
                        NetworkIcon.Opacity = .5;
                        ConnectionPort.Content = "Select Network";
                    }
                    key.Close();
                }
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(
                                     "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                     MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.Message));
            }


            // Show the hostname of this machine
            PageTitle.Content = Name;

            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only Wi-Fi and Ethernet adapters are listed; loopback, tunnel and other
                // interface types are skipped.
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211 || nic.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                {
                    foreach (UnicastIPAddressInformation ip in nic.GetIPProperties().UnicastAddresses)
                    {
                        // Only IPv4 addresses are considered, and one fixed address literal is
                        // left out of the list.
                        if (ip.Address.AddressFamily == AddressFamily.InterNetwork && ip.Address.ToString().ToLower() != "10.13.42.1")
                        {
                            // Search its in the list view
                            foreach (Client c in Clients)
                            {
                                // yes
                                if (c.CName == nic.Name)
                                {
                                    // Rows are matched by adapter name, not by address. For an
                                    // adapter with two IPv4 addresses, the first adds a row and
                                    // the second finds it and overwrites its address, so the row
                                    // shows the last one enumerated.
                                    c.CActive = nic.OperationalStatus;   // Update status
                                    c.CNameA = ip.Address.ToString();  // Ip address
                                    Found = true;
                                    // The icon reflects only the adapter whose name equals the
                                    // stored bridge value: green when its status is Up, red for
                                    // any other status.
                                    if (Connection == nic.Name)
                                    {
                                        if (nic.OperationalStatus == OperationalStatus.Up)
                                        {
                                            NetworkIcon.Background = Brushes.LimeGreen;
                                            NetworkIcon.Opacity = 1;
                                        }
                                        else
                                        {
                                            NetworkIcon.Background = Brushes.Red;
                                            NetworkIcon.Opacity = 1;
                                        }
                                    }
                                    break;
                                }
                            }
                            if (!Found)
                            {
                                // Add to list
                                Clients.Add(new Client(nic.Name, ip.Address.ToString(), nic.OperationalStatus));
                            }
                            // Reset for each address so the next address starts a fresh search of
                            // the list.
                            Found = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Row model for ClientList; each setter stores its value and raises PropertyChanged with
        /// the property's name so bindings refresh.
        /// </summary>
        public class Client : INotifyPropertyChanged
        {
            private string clientName;
            private OperationalStatus clientType;
            private string clientTypeImage;
            private string clientIP;
            private Brush clientPermissionBrush;

            /// <summary>
            /// CNameA and IpAddress both write clientIP, so the address is stored once although two
            /// properties expose it; each setter notifies only its own property name.
            /// </summary>
            public Client(string Name, string IP, OperationalStatus Status)
            {
                this.CName = Name;
                this.CNameA = IP;
                this.CActive = Status;
                this.IpAddress = IP;
            }

            public string CName
            {
                get { return clientName; }
                set
                {
                    clientName = value;
                    this.NotifyUpdate("CName");
                }
            }

            public string CNameA
            {
                get { return clientIP; }
                set
                {
                    clientIP = value;
                    this.NotifyUpdate("CNameA");
                }
            }

            public Brush CPermissionBrush
            {
                get { return Brushes.Coral; }
                set
                {
                    clientPermissionBrush = value;
                    this.NotifyUpdate("CPermissionBrush");
                }
            }

            public OperationalStatus CActive
            {
                get { return clientType; }
                set
                {
                    clientType = value;
                    this.NotifyUpdate("CActive");
                    // After storing the status, the matching image path is chosen and a CTypeImage
                    // change is raised so the icon binding re-reads it; statuses other than Down,
                    // Up and Unknown map to one default image.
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
                    this.NotifyUpdate("CTypeImage");
                }
            }

            public string CTypeImage
            {
                // The path is derived from clientType on every read and stored back, so a path
                // given to the setter is replaced the next time the property is read.
                get
                {
                    switch (clientType)
                    {
                        case OperationalStatus.Down:
                            return (clientTypeImage = "\\images\\Bad_Network.png");

                        case OperationalStatus.Up:
                            return (clientTypeImage = "\\images\\Good_Network.png");

                        case OperationalStatus.Unknown:
                            return (clientTypeImage = "\\images\\UnKnownnerwork.png");

                        default:
                            return (clientTypeImage = "\\images\\SAMicon.png");
                    }
                }

                set
                {
                    clientTypeImage = value;
                    this.NotifyUpdate("CTypeImage");
                }
            }

            public string IpAddress
            {
                get { return clientIP; }
                set
                {
                    clientIP = value;
                    this.NotifyUpdate("IpAddress");
                }
            }

            // Create the OnPropertyChanged method to raise the event 
            private void NotifyUpdate(string fieldName)
            {
                if (this.PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
                }
            }

            public event PropertyChangedEventHandler PropertyChanged;
        }

        /// <summary>
        /// With nothing selected (index -1) nothing is stored. Otherwise each selected Client
        /// writes its adapter name to the label and to the bridge registry value in turn, so with
        /// rows A then B selected, B ends up both shown and stored. The write happens only when the
        /// key already exists, and exceptions are logged.
        /// </summary>
        private void ClientList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ClientList.SelectedIndex == -1)
            {
                System.Console.WriteLine("");
            }
            else
            {
                // Get the selected items list
                IList items = ClientList.SelectedItems;
                IEnumerable<Client> SelectedClients = items.Cast<Client>();
                List<Client> SelectedClient = SelectedClients.ToList();

                // Set the port with the selection
                foreach (Client c in SelectedClient)
                {
                    string DeviceName = c.CName;
                    // Show the text
                    ConnectionPort.Content = DeviceName;
                    // And set the registry
                    try
                    {
                        RegistryKey key;
                        if ((key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
                        {
                            string _Connection = (string)key.GetValue(Galritra.Objects.BaseObject.STR_CDC_BridgeAddress);

                            // Set the subkey
                            key = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);

                            key.SetValue(Galritra.Objects.BaseObject.STR_CDC_BridgeAddress, DeviceName);

                            key.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(string.Format(
                                                   "Unexpected exception in method: '{0}', Line: {1}, message: '{2}'.",
                                                   MethodBase.GetCurrentMethod().Name, ExceptionHelper.GetExceptionLine(ex), ex.Message));
                    }
                }
            }
        }

        #region Event Handlers

        /// <summary>
        /// Each activation records this window in the main menu's back list, turns on the menu
        /// display flag and refreshes the hardware switches.
        /// </summary>
        private void window_Activated(object sender, System.EventArgs e)
        {
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();

        }

        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            // The one-second rescan starts only once the window is loaded, because the tick writes
            // to controls defined in the XAML.
            this.StartTimer();
        }

        /// <summary>
        /// Marks every key press routed to this handler as handled.
        /// </summary>
        void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true; // This stops other controls from accepting keystrokes if UI has keyboard focus

            Key tKey = e.Key;
        }

        #endregion
    }
}
