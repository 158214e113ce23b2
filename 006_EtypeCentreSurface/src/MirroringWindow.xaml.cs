/*
 * Lists client devices that announce themselves to the centre surface and lets the user ask to
 * mirror to one of them or drop a mirror. Server messages enter through ReceiveDALRIVIK8Data,
 * which adds, updates or removes DALRIVIK8 entries in an observable collection, matched by IP
 * address. The list is bound to that collection, so entry changes appear in the ListBox through
 * change notifications. Choosing an entry shows a Connect or Disconnect button, and a click writes
 * a request string to a shared string state variable and notifies its subscribers. Incompatible
 * version or configuration reports are shown in a reused IncompatibleMirroring dialog.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.ComponentModel;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using System.Linq;

namespace Etype_CentreSurface
{
    public partial class MirroringWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Public and static, so code holding no reference to the window can reach the single
        /// instance that Factory creates.
        /// </summary>
        public static MirroringWindow instance;

        private CentreSurfaceDm myCdm;

        /// <summary>
        /// The ListBox is bound to this collection, so any add, remove, or property change on an
        /// entry is shown in the list with no manual refresh.
        /// </summary>
        public ObservableCollection<DALRIVIK8> DALRIVIK8s = new ObservableCollection<DALRIVIK8>();

        /// <summary>
        /// Built once in the constructor and reused for every incompatibility message, with its
        /// error and description texts reset before each ShowDialog.
        /// </summary>
        private IncompatibleMirroring IncompatibleWindow;
        /// <summary>
        /// Scratch fields for DALRIVIK8List_PreviewMouseDown, overwritten on each mouse press.
        /// </summary>
        private DependencyObject dep;
        private ListBoxItem item;
        private StateVars sV;
        private String[] DALRIVIK8Data;

        /// <summary>
        /// One listed client; each setter raises PropertyChanged with the property's name, so
        /// bindings to these names refresh the row.
        /// </summary>
        public class DALRIVIK8 : INotifyPropertyChanged
        {
            public enum ConnectedState : int
            {
                NotConnected = 0,
                Pending = 1,
                Connected = 2,
                Rejected = 3
            }

            private string clientMAC;
            private string clientName;
            private string clientIP;
            private ConnectedState clientConnected;
            private Brush clientConnectedBrush;

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Type and Permission are accepted but not stored; each new entry starts as
            /// NotConnected with a white brush.
            /// </summary>
            public DALRIVIK8(string MAC, string Name, string Type, string Permission, string IP)
            {
                this.CMAC = MAC;
                this.CName = Name;
                this.CIP = IP;
                this.CConnected = ConnectedState.NotConnected;
                this.CConnectedBrush = Brushes.White;
            }

            #region DALRIVIK8 Properties

            public string CMAC
            {
                get
                {
                    return this.clientMAC;
                }
                set
                {
                    this.clientMAC = value;
                    this.NotifyUpdate("CMAC");
                }
            }

            public string CName
            {
                get
                {
                    return this.clientName;
                }
                set
                {
                    this.clientName = value;
                    this.NotifyUpdate("CName");
                }
            }

            public string CIP
            {
                get
                {
                    return this.clientIP;
                }
                set
                {
                    this.clientIP = value;
                    this.NotifyUpdate("CIP");
                }
            }

            /// <summary>
            /// Setting the state also assigns CConnectedBrush, which raises a second notification,
            /// so a binding to the brush recolours the row along with the state change.
            /// </summary>
            public ConnectedState CConnected
            {
                get
                {
                    return this.clientConnected;
                }
                set
                {
                    this.clientConnected = value;
                    this.NotifyUpdate("CConnected");
                    switch (clientConnected)
                    {
                        case ConnectedState.NotConnected:
                            CConnectedBrush = Brushes.White;
                            break;
                        case ConnectedState.Pending:
                            CConnectedBrush = Brushes.Yellow;
                            break;
                        case ConnectedState.Connected:
                            CConnectedBrush = Brushes.Lime;
                            break;
                        case ConnectedState.Rejected:
                            CConnectedBrush = Brushes.Red;
                            break;
                    }
                }
            }

            public Brush CConnectedBrush
            {
                get
                {
                    // The brush is derived from the state each time it is read, so the stored
                    // clientConnectedBrush value is never returned; for example Pending always
                    // reads as yellow.
                    switch (clientConnected)
                    {
                        case ConnectedState.NotConnected:
                            return Brushes.White;
                        case ConnectedState.Pending:
                            return Brushes.Yellow;
                        case ConnectedState.Connected:
                            return Brushes.Lime;
                        case ConnectedState.Rejected:
                            return Brushes.Red;
                    }
                    return Brushes.White;
                }
                set
                {
                    this.clientConnectedBrush = value;
                    this.NotifyUpdate("CConnectedBrush");
                }
            }

            private void NotifyUpdate(string fieldName)
            {
                if (this.PropertyChanged != null)
                {
                    this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
                }
            }

            #endregion
        }

        //----------------------------------------------------------------
        //                    M i r r o r i n g Window
        //----------------------------------------------------------------
        private MirroringWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();

            IncompatibleWindow = new IncompatibleMirroring();

            // DataContext is the window itself, so bindings in the list template can resolve
            // against window members as well as the items.
            this.DALRIVIK8List.DataContext = this;
            this.DALRIVIK8List.ItemsSource = DALRIVIK8s;

            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = System.Windows.WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            //----------------------------------------------------------------
            // Setting the container size
            //----------------------------------------------------------------
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            myCdm = cdm;
            // The window adds itself to CentralWindows only at construction, which happens once
            // per process through Factory.
            myCdm.CentralWindows.Add(this);
            return;
        }

        /// <summary>
        /// Later calls reuse the first window and the CentreSurfaceDm it was given; screenNumber is
        /// not read by the constructor.
        /// </summary>
        public static MirroringWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new MirroringWindow(screenNumber, cdm);
            }

            instance.Activate();
            return (instance);
        }
        //--------------------------------------
        //       NotifyPropertyChanged
        //--------------------------------------
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Receive dalrivik8 client requests from the server
        /// </summary>
        public void ReceiveDALRIVIK8Data(String BridgeDALRIVIK8Data)
        {
            // Fields are MAC, name, type, status, IP and an optional detail, separated by '␟'. A
            // message needs at least five fields and the type "DALRIVIK8", or it is ignored. It
            // must be called on the UI thread, because it changes the collection bound to the list
            // and may open a modal dialog.
            DALRIVIK8Data = BridgeDALRIVIK8Data.Split('␟');
            // Index 4 (the IP) is the largest index read outside the incompatibility branches, so
            // five fields are the least that can be handled.
            if (DALRIVIK8Data.Length > 4 && DALRIVIK8Data[2] == "DALRIVIK8")
            {
                bool newDALRIVIK8 = false;
                switch (DALRIVIK8Data[3])
                {
                    // Duplicates are found by IP alone: a second Pending message from an IP
                    // already listed adds nothing, even if its MAC or name differ.
                    case "Pending":
                        newDALRIVIK8 = true;
                        foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s)
                        {
                            if (dalrivik8.CIP == DALRIVIK8Data[4]) newDALRIVIK8 = false;
                        }
                        if (newDALRIVIK8) DALRIVIK8s.Add(new DALRIVIK8(DALRIVIK8Data[0], DALRIVIK8Data[1], DALRIVIK8Data[2], DALRIVIK8Data[3], DALRIVIK8Data[4]));
                        break;
                    // Status updates change every listed entry whose IP matches; a message for an
                    // IP not in the list changes nothing.
                    case "ACCEPTED":
                        foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s)
                        {
                            if (dalrivik8.CIP == DALRIVIK8Data[4]) dalrivik8.CConnected = DALRIVIK8.ConnectedState.Connected;
                        }
                        break;
                    case "REJECTED":
                        foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s)
                        {
                            if (dalrivik8.CIP == DALRIVIK8Data[4]) dalrivik8.CConnected = DALRIVIK8.ConnectedState.Rejected;
                        }
                        break;
                    case "DISCONNECT-DALRIVIK8":
                        foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s)
                        {
                            if (dalrivik8.CIP == DALRIVIK8Data[4]) dalrivik8.CConnected = DALRIVIK8.ConnectedState.NotConnected;
                        }
                        break;
                    case "Disconnected":
                        foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s)
                        {
                            if (dalrivik8.CIP == DALRIVIK8Data[4])
                            {
                                dalrivik8.CConnected = DALRIVIK8.ConnectedState.NotConnected;
                            }
                        }
                        break;
                    default:
                        // Any status not matched above is either an incompatibility report or is
                        // treated as a removal; a status that contains INCOMPATABLE but neither
                        // subtype, or that comes with fewer than six fields, changes nothing.
                        if (DALRIVIK8Data[3].Contains("INCOMPATABLE"))
                        {
                            // The VERSION test comes first, so a status containing both subtype
                            // texts is handled as a version mismatch.
                            if (DALRIVIK8Data.Length > 5 && DALRIVIK8Data[3].Contains("INCOMPATABLE-VERSION"))
                            {
                                //SetMyDescription
                                int indexOfTheirV = DALRIVIK8Data[5].IndexOf("TheirV: ");
                                int indexOfMyV = DALRIVIK8Data[5].IndexOf("MyV: ");
                                // The message is skipped unless "TheirV: " is present and the
                                // "MyV: " label ends no later than it starts. Example: detail
                                // "MyV: 1.2 TheirV: 1.3" gives indexOfMyV 0 and indexOfTheirV 9;
                                // Remove(9) leaves "MyV: 1.2 ", Substring(5) gives "1.2 ", and
                                // Substring(17) gives "1.3".
                                if (indexOfTheirV < 0 || indexOfMyV + 5 > indexOfTheirV) break;
                                IncompatibleWindow.SetError("software versions");
                                string myVersion = DALRIVIK8Data[5].Remove(indexOfTheirV);
                                myVersion = myVersion.Substring(indexOfMyV + 5);
                                IncompatibleWindow.SetMyDescription(myVersion);
                                //SetTheirDescription
                                string theirVersion = DALRIVIK8Data[5].Substring(indexOfTheirV + 8);
                                IncompatibleWindow.SetTheirDescription(theirVersion);
                                // ShowDialog blocks until the dialog closes; only when ReturnOK is
                                // true are entries with the message's IP marked Rejected.
                                IncompatibleWindow.ShowDialog();
                                if (IncompatibleWindow.ReturnOK)
                                {
                                    foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s.ToList())
                                    {
                                        if (dalrivik8.CIP == DALRIVIK8Data[4]) dalrivik8.CConnected = DALRIVIK8.ConnectedState.Rejected;
                                    }
                                }
                            }
                            else if (DALRIVIK8Data.Length > 5 && DALRIVIK8Data[3].Contains("INCOMPATABLE-CONFIG"))
                            {
                                //SetMyDescription
                                int indexOfMyConfig = DALRIVIK8Data[5].IndexOf("TheirConfig: ");
                                int indexOfTheirConfig = DALRIVIK8Data[5].IndexOf("MyConfig: ");
                                // indexOfMyConfig holds the position of "TheirConfig: " and
                                // indexOfTheirConfig that of "MyConfig: ". Example: "MyConfig: A
                                // TheirConfig: B" gives 0 and 12; Remove(12) then Substring(10)
                                // yields "A " as my description, and Substring(25) yields "B" as
                                // theirs.
                                if (indexOfMyConfig < 0 || indexOfTheirConfig + 10 > indexOfMyConfig) break;
                                IncompatibleWindow.SetError("configuration");
                                string myDescription = DALRIVIK8Data[5].Remove(indexOfMyConfig);
                                myDescription = myDescription.Substring(indexOfTheirConfig + 10);
                                IncompatibleWindow.SetMyDescription(myDescription);
                                //SetTheirDescription
                                string theirDescription = DALRIVIK8Data[5].Substring(DALRIVIK8Data[5].IndexOf("TheirConfig: ") + 13);
                                IncompatibleWindow.SetTheirDescription(theirDescription);
                                IncompatibleWindow.ShowDialog();
                                if (IncompatibleWindow.ReturnOK)
                                {
                                    foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s.ToList())
                                    {
                                        if (dalrivik8.CIP == DALRIVIK8Data[4]) dalrivik8.CConnected = DALRIVIK8.ConnectedState.Rejected;
                                    }

                                }
                            }
                        }
                        else
                        {
                            // A snapshot with ToList is iterated because removing from the
                            // collection being enumerated would throw; every entry whose IP
                            // matches is removed.
                            foreach (DALRIVIK8 dalrivik8 in DALRIVIK8s.ToList())
                            {
                                if (dalrivik8.CIP == DALRIVIK8Data[4]) DALRIVIK8s.Remove(dalrivik8);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Connect or disconnect from the selected client
        /// </summary>
        private void DALRIVIK8List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            /******
             * WHEN CLIENT IS CONNECTED - DISPLAY DISCONNECT BUTTON
             * WHEN CLIENT IS NOT CONNECTED - DISPLAY CONNECT BUTTON
            *******/
            if (DALRIVIK8List.SelectedIndex == -1)
            {
                this.ConnectionBtn.Visibility = Visibility.Hidden;
            }
            else
            {
                // The button text follows the selected entry's state: Connected offers Disconnect,
                // and every other state, including Pending and Rejected, offers Connect.
                if (((DALRIVIK8)DALRIVIK8List.SelectedItem).CConnected == DALRIVIK8.ConnectedState.Connected)
                {
                    this.ConnectionBtn.Content = "Disconnect";
                    this.ConnectionBtn.Visibility = Visibility.Visible;
                }
                else
                {
                    this.ConnectionBtn.Content = "Connect";
                    this.ConnectionBtn.Visibility = Visibility.Visible;
                }
            }
        }

        private void ConnectionBtn_Click(object sender, RoutedEventArgs e)
        {
            // The outgoing string uses the same field order as incoming messages: MAC, name, type,
            // status and IP, joined by '␟'. The entry is marked Pending or NotConnected locally
            // before any reply arrives. SelectedItem is read with no check of its own, and
            // SelectionChanged hides the button when nothing is selected.
            CentreSurfaceDm.DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.DALRIVIK8ToServerConfig, out sV);
            if (((DALRIVIK8)DALRIVIK8List.SelectedItem).CConnected != DALRIVIK8.ConnectedState.Connected)
            {
                ((DALRIVIK8)DALRIVIK8List.SelectedItem).CConnected = DALRIVIK8.ConnectedState.Pending;
                ((StateVarsString)sV).Data = ((DALRIVIK8)DALRIVIK8List.SelectedItem).CMAC.ToString() +
                                            '␟' + ((DALRIVIK8)DALRIVIK8List.SelectedItem).CName.ToString() +
                                            '␟' + "DALRIVIK8-MIRROR" +
                                            '␟' + "REQUEST" +
                                            '␟' + ((DALRIVIK8)DALRIVIK8List.SelectedItem).CIP.ToString();
            }
            else /*DISCONNECT*/
            {
                ((DALRIVIK8)DALRIVIK8List.SelectedItem).CConnected = DALRIVIK8.ConnectedState.NotConnected;
                ((StateVarsString)sV).Data = ((DALRIVIK8)DALRIVIK8List.SelectedItem).CMAC.ToString() +
                                            '␟' + ((DALRIVIK8)DALRIVIK8List.SelectedItem).CName.ToString() +
                                            '␟' + "DALRIVIK8-MIRROR" +
                                            '␟' + "DISCONNECT-DALRIVIK8" +
                                            '␟' + ((DALRIVIK8)DALRIVIK8List.SelectedItem).CIP.ToString();
            }
            // Writing Data alone does not send anything; NotifySubscriber publishes the new value.
            // Clearing the selection afterwards triggers SelectionChanged, which hides the button.
            sV.NotifySubscriber();
            DALRIVIK8List.SelectedIndex = -1;
        }

        /// <summary>
        /// Reset selction box on touch of selected item
        /// </summary>
        private void DALRIVIK8List_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The press may land on any element inside a row template, so the code walks up the
            // visual tree until it reaches the enclosing ListBoxItem; a press outside any item
            // ends at null and is ignored.
            dep = (DependencyObject)e.OriginalSource;
        
            // iteratively traverse the visual tree
            while ((dep != null) && !(dep is ListBoxItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }
        
            if (dep == null)
                return;
        
            item = (ListBoxItem)dep;
            // Tapping a row that is already selected deselects it, and marking the event handled
            // stops the ListBox from selecting it again, so the button is hidden.
            if (item.IsSelected)
            {
                item.IsSelected = !item.IsSelected;
                e.Handled = true;
            }
        }

        private void window_Activated(object sender, EventArgs e)
        {
            // Each activation adds the window to the main menu's back-window list with 0, turns on
            // the menu display and refreshes the hardware switches.
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }

        //----------------------------------
        // Begin of DumpKey Event Handler
        //----------------------------------
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking every key as handled keeps key presses in this window from reaching any
            // other handler.
            e.Handled = true;
            string KeyPressed = e.Key.ToString();
        } //----------------------------------
          // End of DumpKey  Event Handler
          //----------------------------------
    }
}
