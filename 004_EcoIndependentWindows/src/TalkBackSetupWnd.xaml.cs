/*
 * Builds a touch window of selectable bus tiles, one per output channel, and keeps a byte-per-bus
 * talkback group array in step with the tiles and with a remote device. Tapping a tile toggles
 * that bus's byte, refreshes the dimming of the set-all and clear-all buttons, and sends the whole
 * array in a SpoofBlock to the device server, addressed by TalkbackObjHandle; the set-all and
 * reset handlers send the array the same way after filling it. Group data from outside arrives
 * through setupTalkbackGroup, which runs on the UI thread and copies each byte onto a tile
 * highlight. BusesSetupControl must be assigned before any tile is tapped, because sending and the
 * stereo and mode pushes go through it. Closing slides the window off-screen and clears the
 * selection and mode state.
 */
using EcoIndependentWindows;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shell;


namespace EcoIndependentWindows {
    /// <summary>
    /// TalkBackSetupWnd
    /// </summary>
    public partial class TalkBackSetupWnd : System.Windows.Window, System.ComponentModel.INotifyPropertyChanged {
        
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        
        /// <summary>
        /// Object handle passed to SpoofBlock.SetServer each time the group array is sent.
        /// </summary>
        public ushort TalkbackObjHandle {
            get {
                return talkbackObjHandle;
            }
            set {
                talkbackObjHandle = value;
            }
        }
        
        /// <summary>
        /// -1 means no mode is chosen; the CurrentBusControlMode setter pushes an update only for
        /// values of 0 or more, and closing assigns -2.
        /// </summary>
        int currentBusControlMode = -1;
        
        /// <summary>
        /// Backing field for CurrentStereoMode; assign through the property so the selected bus can
        /// be updated.
        /// </summary>
        bool currentStereoMode = false;
        
        int currentPrePostMode = -1;
        
        /// <summary>
        /// Set to 1 after a changed bus mode is applied and back to 0 otherwise; the
        /// CurrentBusControlMode setter applies updates only while this is at most 1.
        /// </summary>
        private int SameSettingsCount = 0;
        
        /// <summary>
        /// True when the latest CurrentBusControlMode assignment changed the stored value.
        /// </summary>
        private bool busmodeswitch = false;
        
        private Galritra.Objects.DeviceManager myDm;
        
        /// <summary>
        /// Static, so it is shared by every instance; each constructor overwrites it with the
        /// "TouchText" resource.
        /// </summary>
        private static System.Windows.Style touchstyle;
        
        private bool deleteMode;
        
        private bool editMode;
        
        private ushort talkbackObjHandle;
        
        private TalkBackSetupObjIW busesSetupControl;
        
        /// <summary>
        /// Creates the tiles, binds them to BusView and links tile i+1 to slot i of the group and
        /// tile arrays. The names "Bus1".."BusN" and the one-based Tags are the keys that every
        /// later lookup relies on.
        /// </summary>
        public TalkBackSetupWnd(Galritra.Objects.DeviceManager cDm) {
            string searchstr;
            this.InitializeComponent();
            if ((Galritra.Objects.BaseObject.DALRIVIK_Consoletype == Galritra.Objects.BaseObject.eDALRIVIK_ConsoleType.INDEPENDENT_20IN)) {
                this.MainView.Margin = new System.Windows.Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);
            }
            // For i = 0 the tile is named "Bus1" with Tag "1"; the press handler turns that Tag
            // back into TalkBackgroup[0].
            for (int i = 0; (i < Galritra.Objects.BaseObject.MaxOutputChannels); i = (i + 1)) {
                BusControl talklisttemplate = new BusControl();
                talklisttemplate.Name = ("Bus" + (i + 1).ToString());
                talklisttemplate.TitletextLeft = ("Bus " + (i + 1).ToString());
                talklisttemplate.Margin = new System.Windows.Thickness(60, 25, 0, 0);
                talklisttemplate.Tag = ((i + 1).ToString());
                talklisttemplate.IsSelected = false;
                talklisttemplate.PreviewMouseDown += new MouseButtonEventHandler(this.OnPreviewMouseDown);
                DefaultTalkList.Add(talklisttemplate);
            }
            // ItemsSource gets an array copy of the list, but it holds the same tile instances, so
            // the Set* methods that change tiles found in DefaultTalkList change the tiles on
            // screen.
            this.BusView.ItemsSource = DefaultTalkList.ToArray();
            this.BusView.UpdateLayout();
            this.SelectedBusControl = null;
            myDm = cDm;
            // FindResource throws when no resource has this key, so the XAML must define
            // "TouchText".
            touchstyle = ((System.Windows.Style)(this.FindResource("TouchText")));
            EditMode = false;
            DeleteMode = false;
            int queryid = 1;
            // Slot i gets tile "Bus{i+1}", so setupTalkbackGroup can reach tiles by index; every
            // group byte and highlight starts cleared.
            for (int i = 0; (i < TalkBackgroup.Length); i = (i + 1)) {
                TalkBackgroup[i] = 0;
                searchstr = ("Bus" + queryid.ToString());
                object busresult = DefaultTalkList.Find(delegate(BusControl x) {
                    return (x.Name == searchstr);
                });
                if ((busresult != null)) {
                    BusControlArray[i] = ((BusControl)(busresult));
                    BusControlArray[i].IsSelectedType1 = false;
                }
                queryid = (queryid + 1);
            }
            this.CurrentPrePostMode = -1;
            // All bytes are zero here, so set-all shows at full opacity and clear-all is dimmed.
            updateAllResetButtons();
        }
        
        private void BusSetupWindow_Activated(object sender, System.EventArgs e) {
        }
        
        /// <summary>
        /// Index is one-based; an index with no matching tile is ignored. The title shows the
        /// custom name while the number label keeps "Bus n".
        /// </summary>
        public void SetBusControlName(int index, string name) {
            string searchstr = ("Bus" + index.ToString());
            object busresult = DefaultTalkList.Find(delegate(BusControl x) {
                return (x.Name == searchstr);
            });
            if ((busresult != null)) {
                ((BusControl)(busresult)).TitletextLeft = name;
                ((BusControl)(busresult)).ChannelNumberLeft.Text = ("Bus " + index.ToString());
            }
        }
        
        /// <summary>
        /// Sets ModeLeft on the tile with this one-based index; does nothing when no tile matches.
        /// </summary>
        public void SetBusMode(int index, int mode) {
            string group = "Bus";
            string searchstr = (group + index.ToString());
            object busresult = DefaultTalkList.Find(delegate(BusControl x) {
                return (x.Name == searchstr);
            });
            if ((busresult != null)) {
                ((BusControl)(busresult)).ModeLeft = mode;
            }
        }
        
        /// <summary>
        /// Sets PostPreLeft on the tile with this one-based index; does nothing when no tile
        /// matches.
        /// </summary>
        public void SetBusSource(int index, int source) {
            string group = "Bus";
            string searchstr = (group + index.ToString());
            object busresult = DefaultTalkList.Find(delegate(BusControl x) {
                return (x.Name == searchstr);
            });
            if ((busresult != null)) {
                ((BusControl)(busresult)).PostPreLeft = source;
            }
        }
        
        /// <summary>
        /// Both tiles must exist or nothing changes. With mode above 0 the left tile widens to 300
        /// and the right one collapses; otherwise both are visible and the left width is 113. For
        /// example SetBusWidth(1, 2, 1) shows a wide Bus1 and hides Bus2.
        /// </summary>
        public void SetBusWidth(int left, int right, int mode) {
            string group = "Bus";
            string searchstr = (group + left.ToString());
            object leftresult = DefaultTalkList.Find(delegate(BusControl x) {
                return (x.Name == searchstr);
            });
            if ((leftresult != null)) {
                searchstr = (group + right.ToString());
                object rightresult = DefaultTalkList.Find(delegate(BusControl x) {
                    return (x.Name == searchstr);
                });
                if ((rightresult != null)) {
                    ((BusControl)(leftresult)).WidthMode = mode;
                    ((BusControl)(rightresult)).WidthMode = mode;
                    if ((mode > 0)) {
                        ((BusControl)(leftresult)).IsCollapsed = false;
                        ((BusControl)(leftresult)).VcaButtonLeft.Width = 300;
                        ((BusControl)(rightresult)).IsCollapsed = true;
                        ((BusControl)(rightresult)).Visibility = System.Windows.Visibility.Collapsed;
                    }
                    else {
                        ((BusControl)(leftresult)).IsCollapsed = false;
                        ((BusControl)(leftresult)).VcaButtonLeft.Width = 113;
                        ((BusControl)(rightresult)).IsCollapsed = false;
                        ((BusControl)(rightresult)).Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
        }
        
        /// <summary>
        /// Returns at once when no tile is selected. Mode 0 pushes stereo only, mode 1 pushes the
        /// control mode only, and any other value pushes stereo (only while stereo is on) and then
        /// the control mode, for the bus number read from the selected tile's Tag.
        /// </summary>
        private void UpdateBus(int UpdateMode) {
            if ((this.SelectedBusControl == null)) {
                return;
            }
            this.CurrentPrePostMode = -1;
            int Busindex = System.Convert.ToInt32(this.SelectedBusControl.Tag);
            bool IsOddBus = IsOdd(Busindex);
            if ((UpdateMode == 0)) {
                this.SetBusStereoMode(Busindex, this.CurrentStereoMode);
            }
            else {
                if ((UpdateMode == 1)) {
                    this.BusesSetupControl.SetBusControlMode(Busindex, IsOddBus, this.CurrentBusControlMode);
                }
                else {
                    if (this.CurrentStereoMode) {
                        this.SetBusStereoMode(Busindex, this.CurrentStereoMode);
                    }
                    this.BusesSetupControl.SetBusControlMode(Busindex, IsOddBus, this.CurrentBusControlMode);
                }
            }
        }
        
        /// <summary>
        /// For an even bus the selection moves: with stereo on it goes to the odd partner (bus 4
        /// selects Bus3), with stereo off to the tile of busind itself. Odd buses keep their
        /// selection. BusesSetupControl always receives the busind passed in, not the partner.
        /// </summary>
        private void SetBusStereoMode(int busind, bool stereoval) {
            if ((this.SelectedBusControl != null)) {
                int Busindex = busind;
                bool IsOddBus = IsOdd(Busindex);
                if (!IsOddBus) {
                    BusControl busctrl;
                    if (stereoval) {
                        busctrl = this.BusControlIndexed((Busindex - 1));
                    }
                    else {
                        busctrl = this.BusControlIndexed(Busindex);
                    }
                    if ((busctrl != null)) {
                        this.SelectedBusControl.IsSelectedType1 = false;
                        this.SelectedBusControl = busctrl;
                        this.SelectedBusControl.IsSelectedType1 = true;
                    }
                }
                this.BusesSetupControl.SetBusStereoMode(Busindex, stereoval);
            }
        }
        
        /// <summary>
        /// Returns null when no tile has that name, for example index 0 or an index above the
        /// channel count.
        /// </summary>
        private BusControl BusControlIndexed(int busindex) {
            string group = "Bus";
            string searchstr = (group + busindex.ToString());
            object busresult = DefaultTalkList.Find(delegate(BusControl x) {
                return (x.Name == searchstr);
            });
            if ((busresult != null)) {
                return ((BusControl)(busresult));
            }
            return null;
        }
        
        /// <summary>
        /// Stores the value, then pushes it through UpdateBus(0) only when the selected tile is
        /// highlighted and FullItemUpdate is set.
        /// </summary>
        private bool CurrentStereoMode {
            get {
                return currentStereoMode;
            }
            set {
                this.currentStereoMode = value;
                if (((this.SelectedBusControl != null) 
                            && this.SelectedBusControl.IsSelectedType1)) {
                    if (this.FullItemUpdate) {
                        this.UpdateBus(0);
                    }
                }
            }
        }
        
        public TalkBackSetupObjIW BusesSetupControl {
            get {
                return busesSetupControl;
            }
            set {
                busesSetupControl = value;
            }
        }
        
        /// <summary>
        /// C# remainder keeps the sign, so -3 % 2 is -1; that is still non-zero, and negative odd
        /// values count as odd.
        /// </summary>
        public static bool IsOdd(int value) {
            return ((value % 2) != 0);
        }
        
        /// <summary>
        /// Gate that lets the stereo and mode setters push to the selected bus; a tile press sets
        /// it to true.
        /// </summary>
        bool FullItemUpdate = false;
        
        /// <summary>
        /// The gate is set first so that the stereo assignment on the next line can, or cannot,
        /// send its update as the caller asked.
        /// </summary>
        private void ActivateStereoUnchecked(bool FullUpdate) {
            System.Windows.Media.ScaleTransform itemstransform = new System.Windows.Media.ScaleTransform(1.0, 1.0);
            this.FullItemUpdate = FullUpdate;
            this.CurrentStereoMode = false;
        }
        
        private int CurrentPrePostMode {
            get {
                return currentPrePostMode;
            }
            set {
                this.currentPrePostMode = value;
            }
        }
        
        /// <summary>
        /// Records whether the value changed, stores it, then acts only for a highlighted selection
        /// and a value of 0 or more. Closing assigns -2 with no selection, so nothing is sent and
        /// the counter returns to 0.
        /// </summary>
        private int CurrentBusControlMode {
            get {
                return currentBusControlMode;
            }
            set {
                if ((this.currentBusControlMode == value)) {
                    this.busmodeswitch = false;
                }
                else {
                    this.busmodeswitch = true;
                }
                this.currentBusControlMode = value;
                if ((((this.SelectedBusControl != null) 
                            && this.SelectedBusControl.IsSelectedType1) 
                            && (this.currentBusControlMode >= 0))) {
                    if ((this.SameSettingsCount <= 1)) {
                        if (this.FullItemUpdate) {
                            this.UpdateBus(1);
                        }
                        if (this.busmodeswitch) {
                            this.SameSettingsCount = 1;
                        }
                    }
                    else {
                        this.SelectedBusControl.IsSelectedType1 = false;
                        this.SameSettingsCount = 0;
                    }
                }
                else {
                    this.SameSettingsCount = 0;
                }
            }
        }
        
        public bool DeleteMode {
            get {
                return deleteMode;
            }
            set {
                deleteMode = value;
            }
        }
        
        /// <summary>
        /// Raises PropertyChanged for the given name; the check for an empty name runs only in
        /// debug builds.
        /// </summary>
        private void NotifyUpdate(string fieldName) {
            System.Diagnostics.Debug.Assert((string.IsNullOrEmpty(fieldName) == false), "fieldName is null or empty.");
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(fieldName));
            }
        }
        
        public bool EditMode {
            get {
                return editMode;
            }
            set {
                editMode = value;
            }
        }
        
        /// <summary>
        /// Tile from the latest press; null before the first press and after closing.
        /// </summary>
        private BusControl SelectedBusControl {
            get;
            set;
        }
        
        public bool IsOnLeftScreen {
            get;
            set;
        }
        
        public bool IsOnSideCarScreen {
            get;
            set;
        }
        
        /// <summary>
        /// Switch that is reset and notified on close; it must be assigned before closing a window
        /// that is on the left screen and not on the side car screen.
        /// </summary>
        Galritra.Objects.StateVarsSwitch stateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = null;
        
        public Galritra.Objects.StateVarsSwitch StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard {
            get {
                return stateVarsSwitchDisable_ReEnableButtonsWhileKeyboard;
            }
            set {
                stateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = value;
            }
        }

        /// <summary>
        /// The null check in the setter runs only in debug builds.
        /// </summary>
        public static System.Windows.Style Touchstyle {
            get {
                return touchstyle;
            }
            set {
                System.Diagnostics.Debug.Assert((value != null), "value is null.");
                touchstyle = value;
            }
        }

        /// <summary>
        /// Moves Top to -3000 over 0.2 s instead of hiding the window. The selection is cleared
        /// before the mode resets, so those setters send nothing to the device.
        /// </summary>
        public void CloseTalkBackSettingsWnd() {
            System.Windows.Media.Animation.DoubleAnimation animateTopOff = new System.Windows.Media.Animation.DoubleAnimation(-3000, new System.Windows.Duration(System.TimeSpan.FromSeconds(0.2)));
            this.BeginAnimation(TalkBackSetupWnd.TopProperty, animateTopOff);
            this.EditMode = false;
            this.DeleteMode = false;
            this.SelectedBusControl = null;
            this.CurrentBusControlMode = -2;
            this.CurrentPrePostMode = -1;
            this.CurrentStereoMode = false;
            // Only a window on the left screen that is not on the side car screen sets the shared
            // switch to 0 and tells its subscribers.
            if ((IsOnSideCarScreen == false)) {
                if ((IsOnLeftScreen == true)) {
                    this.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.Data = 0;
                    this.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard.NotifySubscriber();
                }
            }
        }
        
        private void OnClickDone(object sender, RoutedEventArgs e) {
            CloseTalkBackSettingsWnd();
        }
        
        /// <summary>
        /// The sender is taken as the pressed tile. Its Tag minus one picks the byte: tile "Bus3"
        /// toggles TalkBackgroup[2], 1 becomes 0 and any other value becomes 1. The whole array is
        /// then sent.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e) {
            this.SelectedBusControl = ((BusControl)(sender));
            this.FullItemUpdate = true;
            if ((this.SelectedBusControl != null)) {
                int receiveindex = (System.Convert.ToInt32(((string)(this.SelectedBusControl.Tag))) - 1);
                // Skips the toggle for a Tag beyond the array, but the array is still sent.
                if ((receiveindex < TalkBackgroup.Length)) {
                    if ((this.TalkBackgroup[receiveindex] == 1)) {
                        this.TalkBackgroup[receiveindex] = 0;
                    }
                    else {
                        this.TalkBackgroup[receiveindex] = 1;
                    }
                }
                updateAllResetButtons();
                // The message goes through the device manager of BusesSetupControl to that
                // manager's device server, targeting TalkbackObjHandle, with the whole array as
                // its data.
                Galritra.Objects.SpoofBlock spoof = new Galritra.Objects.SpoofBlock(BusesSetupControl.MyDeviceManager);
                spoof.SetServer(TalkbackObjHandle, 25, BusesSetupControl.MyDeviceManager.Handle);
                spoof.DestServerID = BusesSetupControl.MyDeviceManager.DeviceServerID;
                spoof.Data = TalkBackgroup;
                spoof.SpoofData();
                spoof.SendSpoof();
            }
        }
        
        /// <summary>
        /// Counts bytes equal to 1; other values count as unset. None set: set-all full and
        /// clear-all dimmed; all set: the reverse; a mix, such as 3 of 16: both at full opacity.
        /// </summary>
        private void updateAllResetButtons() {
            ushort countTalkBackGroups = 0;
            for (int i = 0; (i < TalkBackgroup.Length); i = (i + 1)) {
                if ((TalkBackgroup[i] == 1)) {
                    countTalkBackGroups = (ushort)((countTalkBackGroups + 1));
                }
            }
            if ((countTalkBackGroups == 0)) {
                this.btnSetAll.Opacity = 1;
                this.btnClearAll.Opacity = 0.3;
            }
            else {
                if ((countTalkBackGroups == TalkBackgroup.Length)) {
                    this.btnSetAll.Opacity = 0.3;
                    this.btnClearAll.Opacity = 1;
                }
                else {
                    this.btnSetAll.Opacity = 1;
                    this.btnClearAll.Opacity = 1;
                }
            }
        }
        
        /// <summary>
        /// Invoke blocks the calling thread until the UI thread has copied the data. The input
        /// needs at least TalkBackgroup.Length entries; a byte of 1 highlights its tile and any
        /// other value clears it.
        /// </summary>
        public void setupTalkbackGroup(byte[] TalkbackGroupArray) {
            this.Dispatcher.Invoke(new System.Action(() =>
            {
                for (int i = 0; i < TalkBackgroup.Length; i = i + 1)
                {
                    TalkBackgroup[i] = TalkbackGroupArray[i];
                    if ((TalkBackgroup[i] == 1))
                    {
                        BusControlArray[i].IsSelectedType1 = true;
                    }
                    else
                    {
                        BusControlArray[i].IsSelectedType1 = false;
                    }
                }
                updateAllResetButtons();
            }));
        }
        
        /// <summary>
        /// One byte per output channel, index = bus number - 1; this array is sent as the spoof
        /// data.
        /// </summary>
        byte[] TalkBackgroup = new byte[Galritra.Objects.BaseObject.MaxOutputChannels];
        
        /// <summary>
        /// Tiles by zero-based slot, filled in the constructor from DefaultTalkList.
        /// </summary>
        BusControl[] BusControlArray = new BusControl[Galritra.Objects.BaseObject.MaxOutputChannels];
        
        private void KeyList_ContextMenuOpening(object sender, System.Windows.Controls.ContextMenuEventArgs e) {
        }
        
        /// <summary>
        /// Marks every bus as a member and sends the full array to the device.
        /// </summary>
        private void OnClickedAll(object sender, System.Windows.RoutedEventArgs e) {
            for (int i = 0; (i < TalkBackgroup.Length); i = (i + 1)) {
                TalkBackgroup[i] = 1;
            }
            Galritra.Objects.SpoofBlock spoof = new Galritra.Objects.SpoofBlock(BusesSetupControl.MyDeviceManager);
            spoof.SetServer(TalkbackObjHandle, 25, BusesSetupControl.MyDeviceManager.Handle);
            spoof.DestServerID = BusesSetupControl.MyDeviceManager.DeviceServerID;
            spoof.Data = TalkBackgroup;
            spoof.SpoofData();
            spoof.SendSpoof();
        }
        
        /// <summary>
        /// Clears every bus and sends the full array to the device.
        /// </summary>
        private void OnClickedReset(object sender, System.Windows.RoutedEventArgs e) {
            for (int i = 0; (i < TalkBackgroup.Length); i = (i + 1)) {
                TalkBackgroup[i] = 0;
            }
            Galritra.Objects.SpoofBlock spoof = new Galritra.Objects.SpoofBlock(BusesSetupControl.MyDeviceManager);
            spoof.SetServer(TalkbackObjHandle, 25, BusesSetupControl.MyDeviceManager.Handle);
            spoof.DestServerID = BusesSetupControl.MyDeviceManager.DeviceServerID;
            spoof.Data = TalkBackgroup;
            spoof.SpoofData();
            spoof.SendSpoof();
        }
        
        /// <summary>
        /// Field initializers run before the constructor body, so this list already exists when the
        /// constructor adds tiles to it.
        /// </summary>
        System.Collections.Generic.List<BusControl> DefaultTalkList = new System.Collections.Generic.List<BusControl>();
    }
}
