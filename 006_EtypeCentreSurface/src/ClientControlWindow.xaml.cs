/*
 * Keeps a single borderless window sized to the central screen that lists network clients and
 * decides their access. ReceiveClientData parses a separator-delimited record, settles a pending
 * client's state from the window-wide Permission setting, the allow and reject MAC lists and any
 * client already listed, then updates the Clients collection bound to ClientList. Each settled
 * state is published through the ClientPermissions state variable. The first record received
 * starts a half-second blink timer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using Microsoft.Surface.Presentation.Controls;
using System.Xml;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for ClientControlWindow
    /// </summary>
    public partial class ClientControlWindow : Window, INotifyPropertyChanged
    {
        public static ClientControlWindow instance;
        public event PropertyChangedEventHandler PropertyChanged;

        private bool newClient;

        private String macfilename = "C:\\Galritra\\MacList.xml";
        private List<string> AllowMacList = new List<string>();
        private List<string> RejectMacList = new List<string>();

        private XmlDocument AllowReject = new XmlDocument();

        private bool SAMsPending;
        private bool RemotesPending;
        private bool MirrorsPending;
        private bool SAMsConnected;
        private bool RemotesConnected;
        private bool MirrorsConnected;

        PermissionStates Permission = PermissionStates.None;
        DispatcherTimer ClientBlinkTimer = new DispatcherTimer();
        public ObservableCollection<Client> Clients = new ObservableCollection<Client>();

        /// <summary>
        /// Private so that every window is created through Factory, which keeps one shared
        /// instance.
        /// </summary>
        private ClientControlWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            readMacList();
            // Clients is bound here, so any insert or removal in ReceiveClientData shows in the
            // list at once.
            ClientList.DataContext = this;
            ClientList.ItemsSource = Clients;
            cdm.CentralWindows.Add(this);
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            // The container is shortened by the notification bar height and pushed down by the
            // same amount through its top margin, so it fills the screen below the bar.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new System.Windows.Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = System.Windows.WindowStyle.None;
            ResizeMode = System.Windows.ResizeMode.NoResize;
            myCdm = cdm;
            updatePage();
        }

        private CentreSurfaceDm myCdm;

        public void updatePage()
        {
        }

        public static ClientControlWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // The first call creates the window with these arguments; later calls reuse it and
            // ignore their arguments, only bringing it to the front.
            if (instance == null)
            {
                instance = new ClientControlWindow(screenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }

        // Create the OnPropertyChanged method to raise the event
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        public void ReceiveClientData(string BridgeClientData)
        {
            if (ClientBlinkTimer.IsEnabled != true)
            {
                StartTimer();
            }
            // The MAC lists are read again for every record, so edits to the list file apply to
            // the next client.
            readMacList();

            // Fields by use: 0 is matched against client MACs, 3 is the state and 4 is matched
            // against client IPs. Records with fewer than five fields are dropped.
            string[] ClientData = BridgeClientData.Split('␟');
            if (ClientData.Length < 5)
            {
                return;
            }
            if (ClientData[3] == "Pending")
            { 

                // None turns a pending client into Rejected and Accepted into Accepted; only under
                // other settings do the MAC lists apply. The allow list is checked first, so a MAC
                // on both lists becomes AlwaysAccept.
                if (Permission == PermissionStates.None)
                {
                    ClientData[3] = "Rejected";
                }
                else if (Permission == PermissionStates.Accepted)
                {
                    ClientData[3] = "Accepted";
                }
                foreach (string allowMac in AllowMacList)
                {
                    if (allowMac == ClientData[0] && ClientData[3] == "Pending")
                    {
                        ClientData[3] = "AlwaysAccept";
                    }
                }
                foreach (string rejectMac in RejectMacList)
                {
                    if (rejectMac == ClientData[0] && ClientData[3] == "Pending")
                    {
                        ClientData[3] = "AlwaysReject";
                    }
                }
                newClient = true;
                foreach (Client c in Clients)
                {
                    // A record matches an existing client by MAC or by IP. A matching client
                    // already accepted or always accepted forces this record to Accepted.
                    if (c.CMAC == ClientData[0] | c.CIP == ClientData[4])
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
                    // Still-pending new clients go to the top of the list, settled ones to the
                    // end, and Rejected ones are never listed.
                    if (ClientData[3] == "Pending")
                    {
                        Clients.Insert(0, new Client(ClientData[0], ClientData[1], ClientData[2], ClientData[3], ClientData[4]));
                    }
                    else if (ClientData[3] != "Rejected")
                    {
                        Clients.Add(new Client(ClientData[0], ClientData[1], ClientData[2], ClientData[3], ClientData[4]));
                    }
                }
                if (ClientData[3] != "Pending")
                {
                    CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.ClientPermissions, out sV);
                    ((StateVarsString)sV).Data = ClientData[0] + "␟" + ClientData[1] + "␟" + ClientData[2] + "␟" + ClientData[3] + "␟" + ClientData[4];
                    sV.NotifySubscriber();
                }
            }
            else if (ClientData[3] == "Disconnected")
            {
                // Enumerates a copy so that removing clients does not break the loop. Every client
                // with the record's IP is removed.
                foreach (Client c in Clients.ToList())
                {
                    if (c.CIP == ClientData[4])
                    {
                        Clients.Remove(c);
                    }
                }
            }
        }
        Galritra.Objects.StateVars sV;


        public void StartTimer()
        {
            ClientBlinkTimer.Interval = TimeSpan.FromSeconds(0.5);
            // Each call adds one Tick handler and StopTimer removes one, so the two calls are
            // meant to be used in pairs.
            ClientBlinkTimer.Tick += ClientBlinkTimer_Tick;
            ClientBlinkTimer.Start();
        }

        public void StopTimer()
        {
            ClientBlinkTimer.Stop();
            ClientBlinkTimer.Tick -= ClientBlinkTimer_Tick;
        }
    }
}
