/*
 * A WPF window that shows one toggle tile per output bus, lets the user pick a set of buses by
 * touch or click, and reports the pick through a static completion event. The constructor builds
 * the tiles, names them "Bus1", "Bus2" and so on, and tags each with its 1-based bus number; most
 * lookups find a tile by that name. The byte array _SelectedBuses holds a 0/1 flag per bus and is
 * kept in step with the tiles' IsSelected. ControlBtns reruns after each user toggle and after the
 * SelectedBuses setter to enable or dim the Select All and Clear All buttons. On exit the selected
 * positions are gathered into SelectedItems, the event fires, and the list is emptied.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra.Data;
using SharedResources;
using Galritra;
using Galritra.Objects;
using Microsoft.Surface.Presentation.Controls;

namespace EcoIndependentWindows
{
	/// <summary>
	/// Interaction logic for BusSelectorWnd.xaml
	/// </summary>

	public partial class BusSelectorWnd : Window, INotifyPropertyChanged
	{
        public event PropertyChangedEventHandler PropertyChanged;
		Galritra.Objects.DeviceManager myDm;
        static Style touchstyle;
        const string STR_TouchText = "TouchText";

        int currentBusControlMode = -1;
        bool currentStereoMode = false;
        int currentPrePostMode = -1;
        /// <summary>
        /// Together with busmodeswitch, decides in the CurrentBusControlMode setter whether a mode
        /// assignment pushes an update to the selected bus; it is reset to 0 whenever no selected
        /// tile is pressed or the mode is negative.
        /// </summary>
        int SameSettingsCount = 0;
        /// <summary>
        /// True when the latest assignment to CurrentBusControlMode changed its value.
        /// </summary>
        bool busmodeswitch = false;
        public BusSelectorWnd(Galritra.Objects.DeviceManager cDm)
        {
            InitializeComponent();

            myDm = cDm;

            // Name and Tag both come from ibus + 1, so slot 0 gets "Bus1" and Tag "1". UpdateBus
            // and OnPreviewMouseDown parse the Tag back with Convert.ToInt32.
            for (int ibus = 0; ibus < BaseObject.MaxOutputChannels; ibus++)
            {
                var bu = new BusSelectorBtnControl();
                bu.Name = "Bus" + (ibus + 1).ToString();
                bu.TitletextLeft = "Bus " + (ibus + 1).ToString();

                bu.Margin = new Thickness(60, 25, 0, 0);
                bu.Tag = (ibus + 1).ToString();
                bu.IsSelected = false;
                // PreviewMouseDown tunnels, so this window's toggle handler sees the press before
                // the tile's own MouseDown handling.
                bu.PreviewMouseDown += OnPreviewMouseDown;
                _BusList.Add(bu);
            }
            // ToArray hands the list a snapshot, and ControlBtns and OnClickExit cast its items
            // straight back to tiles.
            BusView.ItemsSource = _BusList.ToArray();

            BusView.UpdateLayout();

            SelectedBusControl = null;

            // STR_TouchText is among this window's own resources. The static field is overwritten
            // by every new window.
            touchstyle = (Style)this.FindResource(STR_TouchText);

            int busindx = 1;
            // Fills BusControlArray so that slot inx holds tile "Bus(inx+1)". Select All and Clear
            // All index this array directly and need every slot filled.
            for (int inx = 0; inx < _SelectedBuses.Length; inx++)
            {
                _SelectedBuses[inx] = 0;
                var searchstr = "Bus" + busindx.ToString();
                object foundUIElement = _BusList.Find(x => x.Name == searchstr);
                if (foundUIElement != null)
                {
                    BusControlArray[inx] = ((BusControl)foundUIElement);
                    BusControlArray[inx].IsSelected = false;
                }
                busindx++;
            }
            SelectedItems = new List<int>();
            CurrentPrePostMode = -1;
            ControlBtns();
        }
        public BusSelectorObjW BusesSelectorControl { get; set; }

        /// <summary>
        /// Static, so a handler hears completions from every BusSelectorWnd instance; the sender
        /// argument tells them apart.
        /// </summary>
        public static event SelectionCompletedEvent BusSelectionCompletedEvent;
        List<BusControl> _BusList = new List<BusControl>();
        byte[] _SelectedBuses = new byte[BaseObject.MaxOutputChannels];

        public byte[] SelectedBuses
        {
            get { return _SelectedBuses; }
            // The array reference is stored, not copied, so later toggles write into the caller's
            // array. It needs at least MaxOutputChannels bytes, and any nonzero byte counts as
            // selected.
            set
            {
                _SelectedBuses = value;
                for (int inx = 0; inx < BaseObject.MaxOutputChannels; inx++)
                {
                    _BusList[inx].IsSelected = _SelectedBuses[inx] > 0 ? true : false;
                }
                ControlBtns();
            }
        }
        BusControl[] BusControlArray = new BusControl[BaseObject.MaxOutputChannels];

        /// <summary>
        /// Stays false until the first tile press; until then the stereo and mode setters never
        /// call UpdateBus.
        /// </summary>
        bool FullItemUpdate = false;

        /// <summary>
        /// index is the 1-based bus number used in tile names; an unknown number is ignored. The
        /// title gets the given name and the channel label keeps "Bus n".
        /// </summary>
        public void SetBusControlName(int index, string name)
        {
            var searchstr = "Bus" + index.ToString();
            object foundUIElement = _BusList.Find(x => x.Name == searchstr);
            if (foundUIElement != null)
            {
                ((BusControl)foundUIElement).TitletextLeft = name;
                ((BusControl)foundUIElement).ChannelNumberLeft.Text = "Bus " + index.ToString();
            }
        }
        public void SetBusMode(int index, int mode)
        {
            string NameStr = "Bus";
            var searchstr = NameStr + index.ToString();
            object foundUIElement = _BusList.Find(x => x.Name == searchstr);
            if (foundUIElement != null)
            {
                ((BusControl)foundUIElement).ModeLeft = mode;
            }
        }
        public void SetBusSource(int index, int source)
        {
            string NameStr = "Bus";
            var searchstr = NameStr + index.ToString();
            object foundUIElement = _BusList.Find(x => x.Name == searchstr);
            if (foundUIElement != null)
            {
                ((BusControl)foundUIElement).PostPreLeft = source;
            }
        }
        /// <summary>
        /// left and right are 1-based bus numbers, and both tiles must exist or nothing changes.
        /// With mode &gt; 0 the left tile's button widens to 300 and the right tile is hidden, so
        /// the pair shows as one. Mode 0 restores width 113 and shows both tiles.
        /// </summary>
        public void SetBusWidth(int left, int right, int mode)
        {
            var searchstr = "Bus" + left.ToString();
            object foundUIElementLeft = _BusList.Find(x => x.Name == searchstr);
            if (foundUIElementLeft != null)
            {
                searchstr = "Bus" + right.ToString();
                object foundUIElementRight = _BusList.Find(x => x.Name == searchstr);
                if (foundUIElementRight != null)
                {
                    ((BusControl)foundUIElementLeft).WidthMode = mode;
                    ((BusControl)foundUIElementRight).WidthMode = mode;
                    if (mode > 0)
                    {
                        ((BusControl)foundUIElementLeft).IsCollapsed = false;
                        ((BusControl)foundUIElementLeft).VcaButtonLeft.Width = 300;
                        ((BusControl)foundUIElementRight).IsCollapsed = true;
                        ((BusControl)foundUIElementRight).Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        ((BusControl)foundUIElementLeft).IsCollapsed = false;
                        ((BusControl)foundUIElementLeft).VcaButtonLeft.Width = 113;
                        ((BusControl)foundUIElementRight).IsCollapsed = false;
                        ((BusControl)foundUIElementRight).Visibility = Visibility.Visible;
                    }
                }
            }
        }
        private bool CurrentStereoMode
        {
            get { return currentStereoMode; }
            // Pushes the stereo setting through UpdateBus(0) only while the last pressed tile is
            // still selected and a press has occurred.
            set
            {
                currentStereoMode = value;
                if ((SelectedBusControl != null) && (SelectedBusControl.IsSelected))
                {
                    if (FullItemUpdate) UpdateBus(0);
                }
            }
        }
        public List<int> SelectedItems { get; set; }

        private int CurrentPrePostMode
        {
            get { return currentPrePostMode; }
            set
            {
                currentPrePostMode = value;
            }
        }
        private int CurrentBusControlMode
        {
            get { return currentBusControlMode; }
            // Worked case: with a selected tile and SameSettingsCount 0, setting 2 over -1 runs
            // UpdateBus(1) and sets the count to 1. Setting 2 again still runs the update because
            // the count is 1, but leaves the count unchanged.
            set
            {
                if (currentBusControlMode == value)
                    busmodeswitch = false;
                else busmodeswitch = true;
                currentBusControlMode = value;
                if ((SelectedBusControl != null) && (SelectedBusControl.IsSelected) && (currentBusControlMode >= 0))
                {
                    if (SameSettingsCount <= 1)
                    {
                        if (FullItemUpdate) UpdateBus(1);
                        if (busmodeswitch)
                        {
                            SameSettingsCount = 1;
                        }
                    }
                    else
                    {
                        SelectedBusControl.IsSelected = false;
                        SameSettingsCount = 0;
                    }
                }
                else
                {
                    SameSettingsCount = 0;
                }
            }
        }
        private BusControl SelectedBusControl { get; set; }
        /// <summary>
        /// UpdateMode 0 sends only stereo, 1 sends only the control mode, and any other value sends
        /// the mode plus stereo when stereo is on. islower is true for odd bus numbers, so Bus3
        /// gives true and Bus4 false. BusesSelectorControl must be assigned before this runs, since
        /// it is used without a null check.
        /// </summary>
        private void UpdateBus(int UpdateMode)
        {
            if (SelectedBusControl == null) return;
            CurrentPrePostMode = -1;
            int businx = Convert.ToInt32(SelectedBusControl.Tag);
            bool islower = SharedResources.Utils.IsOdd(businx);
            if (UpdateMode == 0)
            {
                SetBusStereoMode(businx, CurrentStereoMode);
            }
            else if (UpdateMode == 1)
            {
                BusesSelectorControl.SetBusControlMode(businx, islower, CurrentBusControlMode);
            }
            else
            {
                if (CurrentStereoMode)
                {
                    SetBusStereoMode(businx, CurrentStereoMode);
                }
                BusesSelectorControl.SetBusControlMode(businx, islower, CurrentBusControlMode);
            }
        }
        /// <summary>
        /// For an even bus with stereo on, selection moves to its odd partner below, so Bus4 is
        /// deselected and Bus3 selected. With stereo off, the same tile is looked up and
        /// reselected. BusesSelectorControl always receives the original bus number, not the
        /// partner.
        /// </summary>
        private void SetBusStereoMode(int busind, bool stereoval)
        {
            if (SelectedBusControl != null)
            {
                int searchbus = busind;       // getting lowest
                bool islower = SharedResources.Utils.IsOdd(searchbus);
                if (islower == false)
                {
                    BusControl tempbusPCB;
                    if (stereoval)
                    {
                        tempbusPCB = BusControlIndexed(searchbus - 1);
                    }
                    else
                    {
                        tempbusPCB = BusControlIndexed(searchbus);
                    }
                    if (tempbusPCB != null)
                    {
                        SelectedBusControl.IsSelected = false;
                        SelectedBusControl = tempbusPCB;
                        SelectedBusControl.IsSelected = true;
                    }
                }
                BusesSelectorControl.SetBusStereoMode(searchbus, stereoval);
            }
        }
        /// <summary>
        /// Returns the tile for a 1-based bus number, or null if no tile has that name.
        /// </summary>
        private BusControl BusControlIndexed(int busindex)
        {
            string NameStr = "Bus";
            var searchstr = NameStr + busindex.ToString();
            object foundUIElement = _BusList.Find(x => x.Name == searchstr);
            if (foundUIElement != null)
            {
                return (BusControl)foundUIElement;
            }
            return null;
        }
        /// <summary>
        /// Records 0-based item positions of selected tiles. The list is appended to, not reset, so
        /// it relies on the Clear after the event. Handlers must read or copy SelectedItems during
        /// the event, because it is emptied right after.
        /// </summary>
        private void OnClickExit(object sender, RoutedEventArgs e)
        {
            for (int inx = 0; inx < BusView.Items.Count; inx++)
            {
                BusSelectorBtnControl bpc = (BusSelectorBtnControl)BusView.Items[inx];
                if (bpc.IsSelected)
                    SelectedItems.Add(inx);
            }
            OnCompleted(System.EventArgs.Empty);
			SelectedItems?.Clear();
        }
        /// <summary>
        /// Event for selection completed for displaycontrol
        /// </summary>
        public delegate void SelectionCompletedEvent(object sender, EventArgs e);
        /// <summary>
        /// protected function called when selection completed
        /// </summary>
        /// <param name="e"></param>
        protected virtual void OnCompleted(EventArgs e)
        {
            // if event completed Raise the event
			BusSelectionCompletedEvent?.Invoke(this, e);
		}
		
		/// <summary>
		/// sender is the pressed tile. Its Tag minus 1 gives the array slot, so Tag "5" toggles
		/// SelectedBuses[4]. The toggle tests for exactly 1, so a stored 2 becomes 1 and the tile
		/// stays selected.
		/// </summary>
		private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
            SelectedBusControl = (BusControl)sender;
            FullItemUpdate = true;
            if (SelectedBusControl != null)
            {
                int buspos = Convert.ToInt32(SelectedBusControl.Tag) - 1;
                // Only the upper bound is checked; the Tag is expected to be at least 1.
                if (buspos < SelectedBuses.Length)
                {
                    SelectedBuses[buspos] = (SelectedBuses[buspos] == 1) ? (byte)0 : (byte)1;
                    SelectedBusControl.IsSelected = SelectedBuses[buspos] > 0 ? true : false;
                }
                BusView.UpdateLayout();

                ControlBtns();
            }
        }

        #region ControlBtns
        /// <summary>
        /// Writes through the SelectedBuses getter, so a caller's array set through the property is
        /// filled too.
        /// </summary>
        private void SelectAllBtn_Click(object sender, RoutedEventArgs e)
        {
            for (int inx = 0; inx < SelectedBuses.Length; inx++)
            {
                SelectedBuses[inx] = 1;
                BusControlArray[inx].IsSelected = (SelectedBuses[inx] == 1) ? true : false;
            }
            ControlBtns();
        }
        private void ClearAllBtn_Click(object sender, RoutedEventArgs e)
        {
            for (int inx = 0; inx < _SelectedBuses.Length; inx++)
            {
                SelectedBuses[inx] = 0;
                BusControlArray[inx].IsSelected = (SelectedBuses[inx] == 1) ? true : false;
            }
            ControlBtns();
        }
        /// <summary>
        /// Controls visibilty and enabled status of top row ui buttons
        /// </summary>
        private void ControlBtns()
        {
            int selCount = 0;
            for (int inx = 0; inx < BusView.Items.Count; inx++)
            {
                BusControl bpc = (BusControl)BusView.Items[inx];
                if (bpc.IsSelected)
                    selCount++;
            }

            if (selCount == 0)
            {
                ClearAllBtn.IsEnabled = false;
                ClearAllBtn.Opacity = 0.5;
            }
            else
            {
                ClearAllBtn.IsEnabled = true;
                ClearAllBtn.Opacity = 1.0;
            }
            if (selCount == BusView.Items.Count)
            {
                SelectAllBtn.IsEnabled = false;
                SelectAllBtn.Opacity = 0.5;
            }
            else
            {
                SelectAllBtn.IsEnabled = true;
                SelectAllBtn.Opacity = 1.0;
            }
        }
        #endregion
    }

    /// <summary>
    /// Tile used in this window: selected tiles show at full opacity and unselected ones at 0.4,
    /// with a transparent border in both states.
    /// </summary>
    internal class BusSelectorBtnControl : BusControl
    {
        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
                brdr.BorderBrush = Brushes.Transparent;
                this.Opacity = (base.IsSelected) ? 1.0 : 0.4;
            }
        }
    }
}
