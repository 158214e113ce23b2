/*
 * Window with one toggle button per input channel, so the user can pick channels and report the
 * picks. The constructor makes the buttons named "Channel1", "Channel2" and so on, in channel
 * order, and name and mode updates find a button by that name. Each change to selection, name or
 * mode ends in ControlBtns, which keeps the Clear All and Select All buttons in step with the
 * current selection. OnClickExit turns the selection into zero-based indices in SelectedItems and
 * then raises the static completion event.
 */
namespace EcoIndependentWindows
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Collections.Generic;
    using Galritra.Objects;
    using System.Windows.Input;
    using Galritra;

    /// <summary>
    /// Interaction logic for ChannelsSelectorWnd.xaml
    /// </summary>
    public partial class ChannelsSelectorWnd : System.Windows.Window
    {
        /// <summary>
        /// One byte per channel in list order, where any nonzero value means selected.
        /// </summary>
        private byte[] _SelectedChannels;

        public ChannelSelectorObjW ChannelSelectorControl { get; set; }

        /// <summary>
        /// Serves as the ItemsSource, so list position i is button "Channel(i+1)".
        /// </summary>
        private List<ChannelSelectionButtonControl> _ChannelList = new List<ChannelSelectionButtonControl>();

        public ChannelsSelectorWnd(DeviceManager cDm)
        {
            InitializeComponent();
            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                // Name and Tag are 1-based, and Name is the key used by SetChannelControlName and
                // SetChannelControlMode. ChannelNumber is 0-based.
                ChannelSelectionButtonControl r = new ChannelSelectionButtonControl()
                {
                    Name = "Channel" + (i + 1).ToString(),
                    TitletextLeft = "CH " + (i + 1).ToString(),
                    Margin = new Thickness(6, 5, 0, 5),
                    Tag = (i + 1).ToString(),
                    IsSelected = false,
                    IsOFF = false,
                    ChannelNumber = (byte)i,
                    ModeforLayers = (byte)0,
                    SoloSafeSelect = (byte)(0)
                };
                // Every button toggles through the same handler, which also refreshes the Clear
                // All and Select All state.
                r.PreviewMouseDown += OnPreviewMouseDown;

                _ChannelList.Add(r);
            }
            // Created here so OnClickExit can add to it without a null check.
            SelectedItems = new List<int>();
            ChannelView.ItemsSource = _ChannelList;
            // Forces a layout pass right after the items are set.
            ChannelView.UpdateLayout();
            // Turns off the stylus press-and-hold gesture for the window, so a held touch on a
            // button does not bring up right-click feedback.
            Stylus.SetIsPressAndHoldEnabled(this, false);
        }

        public byte[] SelectedChannels
        {
            get { return this._SelectedChannels; }
            // Applies the array to the buttons by position: {1,0,2} selects channels 1 and 3. A
            // shorter array leaves the remaining buttons as they were, a longer one throws
            // ArgumentOutOfRangeException, and null throws on Length.
            set
            {
                _SelectedChannels = value;
                for (int i = 0; i < _SelectedChannels.Length; i++)
                {
                    _ChannelList[i].IsSelected = _SelectedChannels[i] > 0 ? true : false;
                }
                ControlBtns();
            }
        }
        /// <summary>
        /// Preview runs before the button's own handlers, and any mouse button toggles the
        /// selection.
        /// </summary>
        void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            ChannelSelectionButtonControl r = sender as ChannelSelectionButtonControl;
            if (r != null) r.IsSelected = !r.IsSelected;
            ControlBtns();
        }

        /// <summary>
        /// index is the 1-based channel number. The title takes the name and the small label is set
        /// back to "Ch index". An unknown index changes nothing but still refreshes the buttons.
        /// </summary>
        public void SetChannelControlName(int index, string name)
        {
            string searchstr = "Channel" + (index).ToString();
            ChannelSelectionButtonControl r = _ChannelList.Find(x => x.Name == searchstr);
            if (r != null)
            {
                r.TitletextLeft = name;
                r.ChannelNumberLeft.Text = "Ch " + (index).ToString();
            }
            ControlBtns();
        }

        /// <summary>
        /// Styles a channel pair only if both buttons exist. Raw modes fall into four groups: 0
        /// mono, 1/7/8 linked, 2/5/6 stereo, 4/9/10 talkback. Any other value, such as 3, leaves
        /// both buttons unchanged. ModeLeft gets the group's value rather than the raw mode, so
        /// mode 7 stores 1.
        /// </summary>
        public void SetChannelControlMode(int index1, int index2, int mode)
        {
            string searchstr = "Channel" + (index1).ToString();
            ChannelSelectionButtonControl r1 = _ChannelList.Find(x => x.Name == searchstr);
            if (r1 != null)
            {
                searchstr = "Channel" + (index2).ToString();
                ChannelSelectionButtonControl r2 = _ChannelList.Find(x => x.Name == searchstr);
                if (r2 != null)
                {

                    if (mode == 0)  // mono
                    {
                        r1.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingNormal1");
                        r2.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingNormal1");
                        // One brush is shared by both buttons' strokes.
                        SolidColorBrush colorbrush = new SolidColorBrush((Color)this.FindResource("RectChannelSettingNormal1"));
                        r1.AssignButtonLeft.Stroke = colorbrush;
                        r2.AssignButtonLeft.Stroke = colorbrush;

                        // Resetting both widths and showing both buttons undoes an earlier stereo
                        // layout.
                        r1.WidthVal = 100;
                        r2.WidthVal = 100;
                        r1.Visibility = System.Windows.Visibility.Visible;
                        r2.Visibility = System.Windows.Visibility.Visible;

                        r1.topLink.Visibility = System.Windows.Visibility.Hidden;
                        r1.bottomLink.Visibility = System.Windows.Visibility.Hidden;
                        r2.topLink.Visibility = System.Windows.Visibility.Hidden;
                        r2.bottomLink.Visibility = System.Windows.Visibility.Hidden;
                        r1.ModeLeft = 0;
                        r2.ModeLeft = 0;
                    }
                    // This group does not set WidthVal, so after stereo the first button stays 220
                    // wide, although the second is shown again.
                    if (mode == 1 || mode == 7 || mode == 8) //linked
                    {
                        r1.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingLinked1");
                        r2.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingLinked1");
                        SolidColorBrush colorbrush = new SolidColorBrush((Color)this.FindResource("RectChannelSettingLinked1"));
                        r1.AssignButtonLeft.Stroke = colorbrush;
                        r2.AssignButtonLeft.Stroke = colorbrush;

                        r1.Visibility = System.Windows.Visibility.Visible;
                        r2.Visibility = System.Windows.Visibility.Visible;

                        r1.topLink.Visibility = System.Windows.Visibility.Hidden;
                        r1.bottomLink.Visibility = System.Windows.Visibility.Hidden;
                        // The link lines are drawn only on the second button of the pair, in the
                        // group colour.
                        r2.topLink.Stroke = colorbrush;
                        r2.bottomLink.Stroke = colorbrush;
                        r2.topLink.Visibility = System.Windows.Visibility.Visible;
                        r2.bottomLink.Visibility = System.Windows.Visibility.Visible;

                        r1.ModeLeft = 1;
                        r2.ModeLeft = 1;
                    }
                    if (mode == 2 || mode == 5 || mode == 6)  // stereopair
                    {
                        r1.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingStereo1");
                        r2.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingStereo1");
                        SolidColorBrush colorbrush = new SolidColorBrush((Color)this.FindResource("RectChannelSettingStereo1"));
                        r1.AssignButtonLeft.Stroke = colorbrush;
                        r2.AssignButtonLeft.Stroke = colorbrush;

                        // The pair shows as one wide first button, and the second is hidden.
                        r1.WidthVal = 220;
                        r2.WidthVal = 100;
                        r2.Visibility = System.Windows.Visibility.Hidden;

                        r1.topLink.Visibility = System.Windows.Visibility.Hidden;
                        r1.bottomLink.Visibility = System.Windows.Visibility.Hidden;
                        r2.topLink.Visibility = System.Windows.Visibility.Hidden;
                        r2.bottomLink.Visibility = System.Windows.Visibility.Hidden;

                        r1.ModeLeft = 2;
                        r2.ModeLeft = 2;
                    }
                    // Same layout as linked, but with both widths reset to 100.
                    if (mode == 4 || mode == 9 || mode == 10)  // TALKBACK
                    {
                        r1.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingTalkBack1");
                        r2.gradientStopLeft.Color = (Color)this.FindResource("RectChannelSettingTalkBack1");
                        SolidColorBrush colorbrush = new SolidColorBrush((Color)this.FindResource("RectChannelSettingTalkBack1"));
                        r1.AssignButtonLeft.Stroke = colorbrush;
                        r2.AssignButtonLeft.Stroke = colorbrush;

                        r1.WidthVal = 100;
                        r2.WidthVal = 100;
                        r1.Visibility = System.Windows.Visibility.Visible;
                        r2.Visibility = System.Windows.Visibility.Visible;

                        r1.topLink.Visibility = System.Windows.Visibility.Hidden;
                        r1.bottomLink.Visibility = System.Windows.Visibility.Hidden;
                        r2.topLink.Stroke = colorbrush;
                        r2.bottomLink.Stroke = colorbrush;
                        r2.topLink.Visibility = System.Windows.Visibility.Visible;
                        r2.bottomLink.Visibility = System.Windows.Visibility.Visible;

                        r1.ModeLeft = 4;
                        r2.ModeLeft = 4;
                    }
                }
            }
            ControlBtns();
        }

        /// <summary>
        /// Zero-based positions of the selected buttons, filled by OnClickExit. Channel 3 appears
        /// as 2.
        /// </summary>
        public List<int> SelectedItems { get; set; }
        /// <summary>
        /// Rebuilds SelectedItems from the current button states, then tells listeners the
        /// selection is done.
        /// </summary>
        void OnClickExit(object sender, RoutedEventArgs e)
        {
            this.SelectedItems?.Clear();
            for (int i = 0; i < ChannelView.Items.Count; i++)
            {
                ChannelSelectionButtonControl r = (ChannelSelectionButtonControl)ChannelView.Items[i];
                if (r.IsSelected)
                    this.SelectedItems.Add(i);
            }
            this.OnCompleted(new EventArgs());  // raise event
        }

        /// <summary>
        /// Listeners get the window as sender and read its SelectedItems.
        /// </summary>
        public delegate void SelectionCompletedEvent(object sender, EventArgs e);

        // Using a stadard delegate instead of raising Eventhandler, a custom event arg must be defined, so we currently don't need to.
        public static event SelectionCompletedEvent ChannelSelectionCompletedEvent = null;

        /// <summary>
        /// The event is static, so handlers hear completion from every instance of this window and
        /// must tell windows apart by sender.
        /// </summary>
        protected virtual void OnCompleted(EventArgs e)
        {
            // Raise the event by using the () operator.
            if (ChannelSelectionCompletedEvent != null) ChannelSelectionCompletedEvent(this, e);
        }

        /// <summary>
        /// Deselects every item, then refreshes the button state. ControlBtns then disables Clear
        /// All, since nothing is selected.
        /// </summary>
        private void ClearAllBtn_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < ChannelView.Items.Count; i++)
            {
                ChannelSelectionButtonControl r = (ChannelSelectionButtonControl)ChannelView.Items[i];
                r.IsSelected = false;
            }
            ControlBtns();
        }

        /// <summary>
        /// Selects every item, after which ControlBtns disables Select All.
        /// </summary>
        private void SelectAllBtn_Click(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < ChannelView.Items.Count; i++)
            {
                ChannelSelectionButtonControl r = (ChannelSelectionButtonControl)ChannelView.Items[i];
                r.IsSelected = true;
            }
            ControlBtns();
        }

        /// <summary>
        /// Counts the selected items. Clear All is disabled when none are selected and Select All
        /// when all are. With 4 items and 2 selected, both stay enabled. With no items, both are
        /// disabled because the count is 0 and equals the item count.
        /// </summary>
        private void ControlBtns()
        {
            int c = 0;
            for (int i = 0; i < ChannelView.Items.Count; i++)
            {
                ChannelSelectionButtonControl r = (ChannelSelectionButtonControl)ChannelView.Items[i];
                if (r.IsSelected) c++;
            }
            if (c == 0)
            {
                this.ClearAllBtn.IsEnabled = false;
                this.ClearAllBtn.Opacity = 0.5;
            }
            else
            {
                this.ClearAllBtn.IsEnabled = true;
                this.ClearAllBtn.Opacity = 1;
            }
            if (c == ChannelView.Items.Count)
            {
                this.SelectAllBtn.IsEnabled = false;
                this.SelectAllBtn.Opacity = 0.5;
            }
            else
            {
                this.SelectAllBtn.IsEnabled = true;
                this.SelectAllBtn.Opacity = 1;
            }
        }
    }
}
