/*
 * Manages a single full-screen window that lists connecting clients and settles whether each one
 * may connect. ReceiveClientData takes one record per call, with fields split on '␟', and applies
 * the permission mode, then the MAC allow and reject lists, then any earlier acceptance of the
 * same MAC or IP. New entries go into the bound Clients collection, and each settled record is
 * published through the CLIENT_STATE state variable. Factory creates the window once and reuses it
 * after that, and the first record received starts the blink timer.
 */
namespace Etype_CentreSurface
{
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Collections.ObjectModel;
    using Microsoft.Surface.Presentation.Controls;
    using System.Xml;
    using Galritra.Objects;
    using System.Collections.Generic;
    using System.Windows.Threading;
    using System.Linq;
    using System.Windows.Controls;
    using Galritra.Objects.StateVariablesIds;

    /// <summary>Interaction logic for ClientControlWindow.xaml</summary>
    public partial class ClientControlWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Holds the one window that Factory creates; it stays null until Factory is first called.
        /// </summary>
        public static ClientControlWindow instance;
        private bool newClient;
        private StateVars sV;
        string macfilename = "C:\\Galritra\\MacList.xml";
        List<string> AllowMacList = new List<string>();
        List<string> RejectMacList = new List<string>();
        XmlDocument AllowReject = new XmlDocument();
        /// <summary>
        /// Sets the default answer for a pending client: None turns it to Rejected and Any turns it
        /// to Accepted, so the MAC lists are only checked when this holds some other value.
        /// </summary>
        PermissionStates Permission = PermissionStates.None;
        DispatcherTimer ClientBlinkTimer = new DispatcherTimer();

        private bool SAMsPending;
        private bool RemotesPending;
        private bool MirrorsPending;
        private bool SAMsConnected;
        private bool RemotesConnected;
        private bool MirrorsConnected;

        private CentreSurfaceDm myCdm;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<Client> Clients = new ObservableCollection<Client>();

        /// <summary>
        /// The constructor is private, so windows can only be made through Factory. It sizes the
        /// window to the central screen and leaves room above the content for the notification bar.
        /// </summary>
        private ClientControlWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            this.InitializeComponent();
            this.readMacList();
            this.ClientList.DataContext = this;
            this.ClientList.ItemsSource = this.Clients;
            cdm.CentralWindows.Add(this);
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            this.MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.myCdm = cdm;
            this.updatePage();
        }

        public void updatePage()
        {
        }

        /// <summary>
        /// Each call brings the window to the front, including the first call, which also creates
        /// the instance and ignores the arguments of any later call.
        /// </summary>
        public static ClientControlWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new ClientControlWindow(screenNumber, cdm);
            }

            instance.Activate();

            return instance;
        }

        private void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        /// <summary>
        /// Only the 'Pending' and 'Disconnected' states are handled; field 0 is matched against
        /// CMAC, field 4 against CIP, and field 3 holds the state. For example, with Permission
        /// Any, the record m␟a␟b␟Pending␟ip becomes Accepted, skips the MAC lists and is published
        /// as m␟a␟b␟Accepted␟ip.
        /// </summary>
        public void ReceiveClientData(string BridgeClientData)
        {
            if (!ClientBlinkTimer.IsEnabled)
            {
                StartTimer();
            }

            this.readMacList();

            string[] ClientData = BridgeClientData.Split('␟');

            if (ClientData[3] == "Pending")
            {
                if (Permission == PermissionStates.None)
                {
                    ClientData[3] = "Rejected";
                }
                else if (Permission == PermissionStates.Any)
                {
                    ClientData[3] = "Accepted";
                }

                // A list entry only applies while the state is still Pending, so an earlier
                // decision is never overwritten by it.
                foreach (string s in AllowMacList)
                {
                    if (s == ClientData[0] && ClientData[3] == "Pending")
                    {
                        ClientData[3] = "AlwaysAccept";
                    }
                }
                foreach (string s in RejectMacList)
                {
                    if (s == ClientData[0] && ClientData[3] == "Pending")
                    {
                        ClientData[3] = "AlwaysReject";
                    }
                }

                newClient = true;
                // A known client matched by either MAC or IP is never added again, and if it was
                // accepted before, this request is forced to Accepted whatever was decided above.
                foreach (Client c in Clients)
                {
                    if (c.CMAC == ClientData[0]  || c.CIP == ClientData[4])
                    {
                        newClient = false;
                        if (c.CPermission == PermissionStates.Accepted || c.CPermission == PermissionStates.AlwaysAccept)
                        {
                            ClientData[3] = "Accepted";
                        }
                    }
                }
                if (newClient)
                {
                    // Undecided clients are put at the top of the list and clients decided as
                    // accepted go at the end, while rejected ones are not shown at all.
                    if (ClientData[3] == "Pending")
                    {
                        Clients.Insert(0, new Client(ClientData[0], ClientData[1], ClientData[2], ClientData[3], ClientData[4]));
                    }
                    else if (ClientData[3] != "Rejected")
                    {
                        Clients.Add(new Client(ClientData[0], ClientData[1], ClientData[2], ClientData[3], ClientData[4]));
                    }
                }

                if (ClientData[3] != "Pending")//ensures state only sent once permission has been decided
                {
                    CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.CLIENT_STATE, out sV);
                    ((StateVarsString)sV).Data = ClientData[0] + "␟" + ClientData[1] + "␟" + ClientData[2] + "␟" + ClientData[3] + "␟" + ClientData[4];
                    sV.NotifySubscriber();
                }
            }
            else if (ClientData[3] == "Disconnected")
            {
                // Iterating over a copy lets entries be removed during the loop, and every client
                // with the matching IP is removed.
                foreach (Client c in Clients.ToList())
                {
                    if (c.CIP == ClientData[4])
                    {
                        Clients.Remove(c);
                    }
                }
            }
        }

        public void StartTimer()
        {
            // The timer fires every half second, and the Tick handler is attached each time this
            // method runs.
            ClientBlinkTimer.Interval = TimeSpan.FromSeconds(0.5);
            ClientBlinkTimer.Tick += new EventHandler(ClientBlinkTimer_Tick);
            ClientBlinkTimer.Start();
        }

        public void StopTimer()
        {
            ClientBlinkTimer.Stop();
            // Removing a new delegate with the same target and method detaches one handler that
            // StartTimer attached earlier.
            ClientBlinkTimer.Tick -= new EventHandler(ClientBlinkTimer_Tick);
        }
    }
}
