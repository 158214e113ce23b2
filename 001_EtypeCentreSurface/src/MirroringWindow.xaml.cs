/*
 * Shows one borderless window on the central screen that lists CDC8 devices and lets the user ask
 * to connect a mirroring link to one, or drop it. Incoming messages are strings whose fields are
 * split on the U+241F character, and ReceiveCDC8Data uses them to add records, change their state
 * or remove them, matching records by IP address, or to open an incompatibility dialog. The list
 * box is bound to CDC8s, and each CDC8 raises change events so its state colour refreshes.
 * ConnectionBtn_Click builds an outgoing message in the same field format, writes it into the
 * string state variable for CDC8_MIRROR_DIALOG and notifies its subscribers. The constructor is
 * private, so Factory is the way in: it builds the window on first use and activates it on every
 * call.
 */
#region UsingDirectives

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Galritra;
using Galritra.Objects;
using Microsoft.Surface.Presentation.Controls;
using static Galritra.Objects.StateVariablesIds.StateVariableIDs;
using System.Windows.Media;
#endregion UsingDirectives

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for MirroringWindow.xaml
    /// </summary>
    public partial class MirroringWindow : Window, INotifyPropertyChanged
    {
        #region local variables
        /// <summary>
        /// Static, and Factory only assigns it while it is null, so every later Factory call
        /// returns this same window, still tied to the cdm given on the first call.
        /// </summary>
        public static MirroringWindow instance;
        private CentreSurfaceDm myCdm;

        /// <summary>
        /// Created once in the constructor and reused for every version or configuration mismatch
        /// that ReceiveCDC8Data reports.
        /// </summary>
        private IncompatibleMirroring IncompatibleWindow;
        /// <summary>
        /// Working value for CDC8List_PreviewMouseDown as it walks up the visual tree; no other
        /// method reads it.
        /// </summary>
        private DependencyObject dep;
        private ListBoxItem item;
        /// <summary>
        /// Filled by ConnectionBtn_Click from the state variable map before the outgoing message is
        /// written into it.
        /// </summary>
        private StateVars sV;
        /// <summary>
        /// Fields of the latest message: 0 MAC, 1 name, 2 type, 3 status, 4 IP, and for
        /// incompatibility reports 5 holds the two version or configuration descriptions.
        /// </summary>
        private string[] CDC8Data;


        /// <summary>
        /// Items source for CDC8List; ReceiveCDC8Data matches every update against CIP, so the IP
        /// acts as the record key.
        /// </summary>
        public ObservableCollection<CDC8> CDC8s = new ObservableCollection<CDC8>();

        #endregion local variables

        #region public properties
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion public properties

        #region private properties

        #endregion private properties

        #region MirroringWindow
        /// <summary>
        /// A structure to represent a CDC8 that can be connected to.
        /// </summary>
        public class CDC8 : INotifyPropertyChanged
        {
            /// <summary>
            /// Each state maps to a list colour: Connected lime, Pending yellow, Rejected red,
            /// NotConnected white.
            /// </summary>
            public enum ConnectedState
            {
                NotConnected,
                Pending,
                Connected,
                Rejected
            }
            private string clientMAC;
            private string clientName;
            private string clientIP;
            private ConnectedState clientConnected;
            private Brush clientConnectedBrush;
            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Type and Permission are accepted but not stored; every new record starts
            /// NotConnected with a white brush.
            /// </summary>
            public CDC8(string MAC, string Name, string Type, string Permission, string IP)
            {
                CMAC = MAC;
                CName = Name;
                CIP = IP; 
                CConnected = ConnectedState.NotConnected;
                CConnectedBrush = Brushes.White;
                
            }
            public string CMAC
            {
                get { return clientMAC; }
                set { clientMAC = value; NotifyUpdate("CMAC"); }
            }
            public string CName
            {
                get { return clientName; }
                set { clientName = value; NotifyUpdate("CName"); }
            }
            public string CIP
            {
                get { return clientIP; }
                set { clientIP = value; NotifyUpdate("CIP"); }
            }
            public ConnectedState CConnected
            {
                get { return clientConnected; }
                // Setting the state raises CConnected and then assigns CConnectedBrush, whose
                // setter raises CConnectedBrush, so a bound colour is refreshed as well.
                set { clientConnected = value;
                    NotifyUpdate("CConnected");
                    switch (clientConnected)
                    {
                        case ConnectedState.Connected:
                            CConnectedBrush = Brushes.Lime;
                            break;
                        case ConnectedState.Pending:
                            CConnectedBrush = Brushes.Yellow;
                            break;
                        case ConnectedState.Rejected:
                            CConnectedBrush = Brushes.Red;
                            break;
                        default:
                            CConnectedBrush = Brushes.White;
                            break;
                    }
                }
            }
            public Brush CConnectedBrush
            {
                // The getter derives the colour from clientConnected each time rather than
                // returning clientConnectedBrush, so the setter's effect seen through this
                // property is only its change notification.
                get { switch (clientConnected)
                    {
                        case ConnectedState.Connected:
                            return Brushes.Lime;
                        case ConnectedState.Pending:
                            return Brushes.Yellow;
                        case ConnectedState.Rejected:
                            return Brushes.Red;
                        default:
                            return Brushes.White;
                    }
                }
                set { clientConnectedBrush = value; NotifyUpdate("CConnectedBrush"); }
            }
            private void NotifyUpdate(string fieldName)
            {
                // Raising the event only when there are subscribers avoids a
                // NullReferenceException for a record that nothing is bound to yet.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
                }
            }
        }
        /// <summary>
        /// Constructor for the Window.
        /// </summary>
        /// <remarks>Note: xaml window is design size, not actually screen size.</remarks>
        private MirroringWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            // Must run first: the named elements CDC8List and MetaContainer used below exist only
            // after the XAML is loaded.
            InitializeComponent();

            IncompatibleWindow = new IncompatibleMirroring();

            // Bind the CDC8 list to the box
            CDC8List.DataContext = this;
            // Because CDC8s is an ObservableCollection, adds and removes made in ReceiveCDC8Data
            // show in the list without any further call.
            CDC8List.ItemsSource = CDC8s;

            Top = App.CentralTop;
            Left = App.CentralLeft;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;

            // Move the viewbox below the Notification bar
            MetaContainer.Margin = new Thickness(0.0, BaseObject.NotificationbarHeight, 0.0, 0.0);

            // Centresurface copies for local use
            myCdm = cdm;

            // Keep a track of windoes to bring them all forward
            myCdm.CentralWindows.Add(this);


        }
        /// <summary>
        /// Instantiator for instance of this window.
        /// </summary>
        /// <param name="screenNumber">The number of the screen that the window is to appear on.</param>
        /// <param name="cdm">Centresurfacedm copy to make assoiation with the state vars.</param>
        /// <returns>Instance of this window.</returns>
        public static MirroringWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new MirroringWindow(screenNumber, cdm);
            }

            instance.Activate();
            return instance;
        }
        #endregion MirroringWindow
        #region public methods

        /// <summary>
        /// Notify when the property has changed.
        /// </summary>
        /// <param name="PropertyName"></param>
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        /// <summary>
        /// Called when CDC8 data is received
        /// </summary>
        /// <param name="BridgeCDC8Data">CDC8 message received</param>
        public void ReceiveCDC8Data(string BridgeCDC8Data)
        {
            CDC8Data = BridgeCDC8Data.Split('\u241F');
            // Messages whose type field is anything but "CDC8" are ignored without any change.
            if(CDC8Data[2]== "CDC8")
            {
                switch (CDC8Data[3])
                {
                    case "Pending":
                        {
                            // A Pending report adds a record only if its IP is not already listed;
                            // the new record starts NotConnected, not Pending.
                            bool Newrecord = true;
                            // Go through list of known CDC8s
                            foreach (CDC8 CRecord in CDC8s)
                            {
                                // Check for matching IP address
                                if (CRecord.CIP == CDC8Data[4])
                                {
                                    // This record is known, do nothing
                                    Newrecord = false;
                                }
                            }

                            // Add new CDC8 to the list available for connection
                            if (Newrecord)
                            {
                                // Add to the list of know records
                                CDC8s.Add(new CDC8(CDC8Data[0], CDC8Data[1], CDC8Data[2], CDC8Data[3], CDC8Data[4]));
                            }
                        }
                        break;

                    // Marks every record with the reported IP as Connected; an IP not in the list
                    // is ignored.
                    case "ACCEPTED":
                        foreach (CDC8 CRecord in CDC8s)
                        {
                            // Check for matching IP address
                            if (CRecord.CIP == CDC8Data[4])
                            {
                                CRecord.CConnected = CDC8.ConnectedState.Connected;
                            }
                        }
                        break;
                    case "REJECTED":
                        foreach (CDC8 CRecord in CDC8s)
                        {
                            // Check for matching IP address
                            if (CRecord.CIP == CDC8Data[4])
                            {
                                CRecord.CConnected = CDC8.ConnectedState.Rejected;
                            }
                        }
                        break;
                    // DISCONNECT-CDC8 and Disconnected both return the matching record to
                    // NotConnected.
                    case "DISCONNECT-CDC8":
                        foreach (CDC8 CRecord in CDC8s)
                        {
                            // Check for matching IP address
                            if (CRecord.CIP == CDC8Data[4])
                            {
                                CRecord.CConnected = CDC8.ConnectedState.NotConnected;
                            }
                        }
                        break;
                    case "Disconnected":
                        foreach (CDC8 CRecord in CDC8s)
                        {
                            // Check for matching IP address
                            if (CRecord.CIP == CDC8Data[4])
                            {
                                CRecord.CConnected = CDC8.ConnectedState.NotConnected;
                            }
                        }
                        break;
                    default:
                        // The status text is matched with this exact spelling; a status containing
                        // it but neither suffix below changes nothing.
                        if (CDC8Data[3].Contains("INCOMPATABLE"))
                        {
                            if (CDC8Data[3].Contains("INCOMPATABLE-VERSION"))
                            {
                                IncompatibleWindow.SetError("software versions");
                                int index = CDC8Data[5].IndexOf("TheirV: ");
                                // Example: field 5 "MyV: 2.1 TheirV: 2.3" is cut at "TheirV: " to
                                // "MyV: 2.1 ", then read from 5 past "MyV: " (its length) to give
                                // "2.1 ". The next line reads 8 past "TheirV: " to give "2.3". The
                                // "MyV: " text must come before "TheirV: ", and if "TheirV: " is
                                // absent IndexOf returns -1 and Remove throws
                                // ArgumentOutOfRangeException.
                                IncompatibleWindow.SetMyDescription(CDC8Data[5].Remove(CDC8Data[5].IndexOf("TheirV: ")).Substring(CDC8Data[5].IndexOf("MyV: ") + 5));
                                IncompatibleWindow.SetTheirDescription(CDC8Data[5].Substring(CDC8Data[5].IndexOf("TheirV: ") + 8));
                                // ShowDialog blocks until the dialog closes, so ReturnOK is read
                                // only after the user has answered.
                                IncompatibleWindow.ShowDialog();
                                // Only when the user confirms is the device marked Rejected;
                                // otherwise its state is left as it was.
                                if (IncompatibleWindow.ReturnOK)
                                {
                                    foreach (CDC8 CRecord in CDC8s.ToList())
                                    {
                                        if (CRecord.CIP == CDC8Data[4])
                                        {
                                            CRecord.CConnected = CDC8.ConnectedState.Rejected;
                                        }
                                    }
                                }
                            }
                            else if (CDC8Data[3].Contains("INCOMPATABLE-CONFIG"))
                            {
                                IncompatibleWindow.SetError("configuration");
                                // Same slicing as the version case, with 10 and 13 being the
                                // lengths of "MyConfig: " and "TheirConfig: ".
                                IncompatibleWindow.SetMyDescription(CDC8Data[5].Remove(CDC8Data[5].IndexOf("TheirConfig: ")).Substring(CDC8Data[5].IndexOf("MyConfig: ") + 10));
                                IncompatibleWindow.SetTheirDescription(CDC8Data[5].Substring(CDC8Data[5].IndexOf("TheirConfig: ") + 13));
                                IncompatibleWindow.ShowDialog();
                                if (IncompatibleWindow.ReturnOK)
                                {
                                    foreach (CDC8 CRecord in CDC8s.ToList())
                                    {
                                        if (CRecord.CIP == CDC8Data[4])
                                        {
                                            CRecord.CConnected = CDC8.ConnectedState.Rejected;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Any other status removes every record with that IP; iterating a
                            // ToList copy is needed because removing from CDC8s inside a foreach
                            // over it would throw InvalidOperationException.
                            foreach (CDC8 CRecord in CDC8s.ToList())
                            {
                                // Check for matching IP address
                                if (CRecord.CIP == CDC8Data[4])
                                {
                                    // This record is known, remove it
                                    CDC8s.Remove(CRecord);
                                }
                            }
                        }
                        break;
                }
            }
        }
        #endregion public methods

        #region General Window Methods

        /// <summary>
        /// When the selection changes sets the button properties accordingly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CDC8List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, including after ConnectionBtn_Click
            // clears the selection; hiding the button keeps its handler from running with no
            // selected item.
            if (CDC8List.SelectedIndex == -1)
            {
                ConnectionBtn.Visibility = Visibility.Hidden;
                return;
            }
            else
            {
                // Only a Connected record offers Disconnect; Pending, Rejected and NotConnected
                // records all offer Connect.
                if(((CDC8)CDC8List.SelectedItem).CConnected==CDC8.ConnectedState.Connected)
                {
                    ConnectionBtn.Content = "Disconnect";
                    ConnectionBtn.Visibility = Visibility.Visible;
                }
                else
                {
                    ConnectionBtn.Content = "Connect";
                    ConnectionBtn.Visibility = Visibility.Visible;
                }
            }
        }

        private void ConnectionBtn_Click(object sender, RoutedEventArgs e)
        {
            // If the key is not in the map, sV is left null and the cast and NotifySubscriber
            // below throw NullReferenceException.
            CentreSurfaceDm.DM.SvMap.TryGetValue(CentreSurfaceDeviceIDs.CDC8_MIRROR_DIALOG, out sV);
            // The record is shown as Pending at once; a later ACCEPTED or REJECTED message moves
            // it on. The message carries MAC, name, "CDC8-MIRROR", REQUEST and IP, split by the
            // same U+241F character as incoming data.
            if (((CDC8)CDC8List.SelectedItem).CConnected != CDC8.ConnectedState.Connected)
            {
                ((CDC8)CDC8List.SelectedItem).CConnected = CDC8.ConnectedState.Pending;
                ((StateVarsString)sV).Data = ((CDC8)CDC8List.SelectedItem).CMAC.ToString() + '\u241F' + ((CDC8)CDC8List.SelectedItem).CName.ToString() + '\u241F' + "CDC8-MIRROR" + '\u241F' + "REQUEST" + '\u241F' + ((CDC8)CDC8List.SelectedItem).CIP.ToString();
                sV.NotifySubscriber();
            }
            else
            {
                ((CDC8)CDC8List.SelectedItem).CConnected = CDC8.ConnectedState.NotConnected;
                ((StateVarsString)sV).Data = ((CDC8)CDC8List.SelectedItem).CMAC.ToString() + '\u241F' + ((CDC8)CDC8List.SelectedItem).CName.ToString() + '\u241F' + "CDC8-MIRROR" + '\u241F' + "DISCONNECT-CDC8" + '\u241F' + ((CDC8)CDC8List.SelectedItem).CIP.ToString();
                // A disconnect marks the record NotConnected straight away without waiting for any
                // reply.
                sV.NotifySubscriber();
            }

            // De-select Button
            CDC8List.SelectedIndex = -1;

        }

        /// <summary>
        /// Stops drag operations the listbox re-ordering the contents.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CDC8List_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The original source is usually a child element of the item, so the walk below climbs
            // parents until it reaches the ListBoxItem.
            dep = (DependencyObject)e.OriginalSource;

            // iteratively traverse the visual tree
            while ((dep != null) && !(dep is ListBoxItem))
            {
                dep = VisualTreeHelper.GetParent(dep);
            }

            // A press outside any item reaches the tree root and leaves dep null, so the ListBox
            // handles it normally.
            if (dep == null)
                return;

            item = dep as ListBoxItem;
            // Pressing an already selected item deselects it and marks the event handled so the
            // ListBox does not reselect it; the selection change then hides ConnectionBtn.
            if (item.IsSelected == true)
            {
                item.IsSelected = !item.IsSelected;
                e.Handled = true;
            }           
        }
        #endregion General Window Methods

        #region General Window Handler Methods

        private void window_Activated(object sender, System.EventArgs e)
        {
            // Each activation re-registers this window with the main menu, sets the centre
            // screen's menu display on and refreshes the hardware switch buttons on the other
            // monitors.
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(this, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;

            // Bring back other monitors buttonns to front
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }
        /// <summary>
        /// Temporary method to see what key is being pressed on the test keyboai
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking the event handled stops the key from being routed any further, so this
            // window acts on no key press.
            e.Handled = true;

            Key key = e.Key;
        }

        #endregion
    }
}
