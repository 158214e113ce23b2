/*
 * Runs a full-screen touch window for setting up input channel strips and the library of names
 * that can be given to them. At start-up it builds one ChannelControl per input channel and shares
 * those objects between a default-order array and a custom-order array, so a change to a strip
 * shows in both views. Selection, the mode toggles and naming send changes to
 * ChannelsSetupControl, while SetChannelControlName, SetChannelControlMode and SetViewCustom let
 * the setup object push state back to the strips. In reorder mode a press starts a 500 ms timer;
 * if the timer fires, the selected strips become a draggable image until a drop button inserts
 * them, replaces others or switches them off. The name library is an XDocument loaded from a user
 * settings file and browsed through the XPath held in xPath; adds, renames and deletes edit that
 * document, save it and copy it to a storage folder named by a state variable.
 */
using Galritra.Data;
using Galritra.Objects;
using MelriRa.Properties;
using LorroFen;
using CDC_Globals;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Surface.Presentation.Controls;
using SharedUserControls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;

namespace EcoIndependentWindows
{
    public partial class ChannelsSetupWndIW : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Played while the pointer is over the delete button, to preview whether the selected
        /// strips would be switched on or off; both are looked up from the window's resources in
        /// SetupMoveTimer.
        /// </summary>
        private Storyboard switchonStoryboard;
        private Storyboard switchoffStoryboard;

        /// <summary>
        /// Win32 call that moves the system cursor to screen coordinates; StopandClearMoveSelected
        /// uses it to send the cursor to 0,0 after a drag ends.
        /// </summary>
        [DllImport("user32")]
        public static extern int SetCursorPos(int x, int y);

        /// <summary>
        /// Press-and-hold timer for reorder mode: started on each press of a strip, and if it ticks
        /// before StopandClearMoveSelected stops it, MoveCallback turns the hold into a drag.
        /// </summary>
        DispatcherTimer ChannelMoveTimer = new DispatcherTimer();
        /// <summary>
        /// True once a hold has become a drag. OnMouseUp only deselects while it is false, and
        /// StopandClearMoveSelected only clears the selection while it is true, which is why the
        /// drop and delete handlers set it before calling that method.
        /// </summary>
        bool Moving = false;

        private bool m_MoveMode;

        /// <summary>
        /// Reorder mode flag. Setting it to false also ends any pending hold or drag, deselects
        /// every strip in MoveSelectedList and empties it; setting it to true changes nothing else.
        /// </summary>
        private bool MoveMode
        {
            get { return m_MoveMode; }
            set
            {
                m_MoveMode = value;

                //Remove moved buttons
                if (!m_MoveMode)
                {
                    ChannelMoveTimer.Stop();
                    // Deselect before clearing so no strip keeps its highlight after it leaves the
                    // list.
                    foreach (var cp in MoveSelectedList)
                    {
                        cp.IsSelected = false;
                    }
                    MoveSelectedList.Clear();
                    Moving = false;
                }
            }
        }

        // The key list provider named in the window's resources (the XAML compiler makes no field
        // for a resource).
        private System.Windows.Data.XmlDataProvider ShowKeys { get { return (System.Windows.Data.XmlDataProvider)this.Resources["ShowKeys"]; } }
        /// <summary>
        /// Strips picked in reorder mode, in the order they were pressed; linked and talkback pairs
        /// are added and removed as two entries, lower tag first.
        /// </summary>
        List<ChannelControl> MoveSelectedList = new List<ChannelControl>();
        List<ChannelControl> DeleteSelectedList = new List<ChannelControl>();
        /// <summary>
        /// Both arrays are replaced in SetupMoveTimer by arrays built from DefaultChannelList, so
        /// they hold the same strip objects; DefaultList keeps channel order and CustomList holds
        /// the custom layer order.
        /// </summary>
        Array DefaultList = Array.CreateInstance(typeof(ChannelControl), BaseObject.MaxInputChannels);
        Array CustomList = Array.CreateInstance(typeof(ChannelControl), BaseObject.MaxInputChannels);

        /// <summary>
        /// True while the list shows CustomList; decides whether SetViewCustom and
        /// ResetCustom_Click rebind the list and which width the first strip of a stereo pair gets
        /// in SetChannelControlMode.
        /// </summary>
        private bool ViewCustomFlag = false;

        /// <summary>
        /// Last horizontal extent and offset of the key list's scroll viewer, stored by
        /// OnScrollChanged so other handlers can redraw the edge arrows without a scroll event.
        /// </summary>
        private double TotalWidth = 0;
        private double TotalOffset = 0;
        /// <summary>
        /// Counts taps that applied the current mode to a strip; the CurrentChannelMode setter
        /// reads it to decide between applying a mode and deselecting.
        /// </summary>
        private int SameSettingsCount = 0;
        /// <summary>
        /// Set by the CurrentChannelMode setter to whether the new value differs from the old one.
        /// </summary>
        private bool channelmodeswitch = false;
        private TouchKeyboard keyb = null;
        /// <summary>
        /// Master list of strips, named Channel1 upward; every lookup by name such as "Channel" + n
        /// searches this list, so n is 1-based.
        /// </summary>
        private List<ChannelControl> DefaultChannelList = new List<ChannelControl>();

        /// <summary>
        /// Builds MaxInputChannels strips, binds them to ChannelView and sets up the naming panel.
        /// MainSurface picks which DeviceManager slot receives cDm; a window for the centre surface
        /// leaves MainSurfaceDm null and hides the reorder button.
        /// </summary>
        public ChannelsSetupWndIW(DeviceManager cDm, bool MainSurface)
        {
            InitializeComponent();

            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                ChannelControl channel = new ChannelControl();
                // Each strip carries three numbers: Name and Tag are 1-based (loop index 0 gives
                // Channel1 and tag "1") and ChannelNumber is 0-based. Pair logic elsewhere treats
                // an odd tag as the first strip of a pair, e.g. tags 3 and 4 form one pair.
                channel.Name = "Channel" + (i + 1);
                channel.TitletextLeft = "CH " + (i + 1);
                channel.Margin = new Thickness(6, 5, 0, 5);
                channel.Tag = (i + 1).ToString();
                channel.IsSelected = false;
                channel.IsOFF = false;
                channel.ChannelNumber = (byte)i;
                // Press and release on a strip both go to handlers that branch on MoveMode, so one
                // pair of handlers serves selection, mode changes and reordering.
                channel.PreviewMouseDown += (OnPreviewMouseDown);
                channel.MouseUp += (OnMouseUp);
                DefaultChannelList.Add(channel);
            }
            ChannelView.ItemsSource = DefaultChannelList;
            ChannelView.UpdateLayout();
            SelectedChannelControl = null;

            if (MainSurface)
            {
                MainSurfaceDm = cDm;
            }
            else
            {
                CentreSurfaceDm = cDm;
                ReorderChannelsbtn.Opacity = 0.5;
                ReorderChannelsbtn.Background = Brushes.DimGray;
                ReorderChannelsbtn.Visibility = Visibility.Hidden;
            }

            // Fixed to a 1920 by 1080 screen; the key list widths below, 1832 and 1680, fit inside
            // that width.
            Height = 1080;
            Width = 1920;

            // On this console type the whole view is pushed down by the notification bar height.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC_Six)
            {
                MainView.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            }

            // The cached styles are static and shared by all windows of this class;
            // OnDictionaryClick compares a button's Style to them by reference to tell a text item
            // from a folder.
            touchstyle = (Style)FindResource(STR_TouchText);
            folderstyle = (Style)FindResource(STR_TouchFolderBtn);
            addBtnStyle = (Style)FindResource(STR_AddFolderElmStyle);

            // The path into the name library starts empty; KeyList_Loaded appends the root path
            // once the list exists and the file is found.
            xPath = new StringBuilder();
            // Both setters update the mode banner and buttons; with both false the banner reads
            // Setup Mode and the add, add folder and back buttons are enabled.
            EditMode = false;
            DeleteMode = false;

            PathLabel.Content = xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
            PathLabel.Content = PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
            PathSplit = xPath.ToString().Split('/');

            // Loads the library XML into the static SourceShow; if the file is missing nothing is
            // loaded and FileSource stays empty.
            SetListSource(UserSettingsFolder.ChannelSettingsDictionary);

            PathLabel.Content = "";
            KeyList.Width = 1832;
            scollViewer.Width = 1832;
            brdrBack.Visibility = Visibility.Collapsed;
            DictionaryList.BorderBrush = Brushes.Transparent;
            ModeIndicator.Visibility = Visibility.Visible;
            ellipseLeft.Visibility = Visibility.Hidden;
            ellipseRight.Visibility = Visibility.Hidden;

            // Runs the setter's clean-up branch so the move state starts cleared.
            MoveMode = false;
            // Must run after DefaultChannelList is filled, because it builds DefaultList and
            // CustomList from that list.
            SetupMoveTimer();
            // Turns off the press-and-hold right-click gesture for stylus and touch on this
            // window, which could otherwise fire during the 500 ms hold used to start a drag.
            Stylus.SetIsPressAndHoldEnabled(this, false);
        }

        /// <summary>
        /// The on-screen keyboard in use. Handlers set it to null when they finish with it;
        /// OnClickedRename reuses it between strips while it is not null.
        /// </summary>
        public TouchKeyboard KeyB
        {
            get { return keyb; }
            set { keyb = value; }
        }

        /// <summary>
        /// Sets the hold delay and tick handler, builds the two strip arrays, loads the delete
        /// preview storyboards and selects the default view button.
        /// </summary>
        private void SetupMoveTimer()
        {
            ChannelMoveTimer.Interval = TimeSpan.FromMilliseconds(500);
            ChannelMoveTimer.Tick += (MoveCallback);

            // ToArray makes two separate arrays over the same strip objects, so reordering
            // CustomList never reorders DefaultList, but an IsOFF, width or mode change on a strip
            // shows in both views.
            DefaultList = DefaultChannelList.ToArray();
            CustomList = DefaultChannelList.ToArray();

            switchonStoryboard = (Storyboard)FindResource("SwitchOnChannel");
            switchoffStoryboard = (Storyboard)FindResource("SwitchOffChannel");

            DefaultButton.IsChecked = true;
        }

        /// <summary>
        /// Delegate for DispatcherTimer (animation is started here)
        /// </summary>
        public void MoveCallback(object sender, EventArgs e)
        {
            // The timer is stopped on its first tick, so one hold gives one drag; Moving marks the
            // drag so OnMouseUp no longer deselects on release.
            ChannelMoveTimer.Stop();
            Moving = true;

            if (MoveSelectedList.Count != 0)
            {
                for (int i = 0; i < MoveSelectedList.Count; i++)
                {
                    // Each selected strip is painted into a 114 by 89 canvas at 70% opacity
                    // through a VisualBrush, which draws the live strip, and the canvases are
                    // stacked in ChannelReorder as the dragged image.
                    var brush = new VisualBrush(MoveSelectedList[i]);
                    var channel = new Canvas() { Height = 89, Width = 114, Visibility = Visibility.Visible, Opacity = 0.7, Background = brush };
                    ChannelReorder.Children.Add(channel);
                }
                MovingCanvas.Visibility = Visibility.Visible;
                // Drag positions come from mouse moves over TouchKBD; StopandClearMoveSelected
                // removes this handler again. With an empty selection no image is made and no
                // handler is added.
                TouchKBD.MouseMove += (movingcanvas_MouseMove);
            }
        }

        /// <summary>
        /// Set when a press lands on a strip that is already selected, so the matching release
        /// deselects it instead of keeping it.
        /// </summary>
        bool RemoveFromList = false;
        /// <summary>
        /// Keeps the drag image under the pointer while the left button is held, subtracting the
        /// grab offset so the image keeps the same spot under the finger instead of jumping its
        /// corner to the pointer.
        /// </summary>
        private void movingcanvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                Point p = e.GetPosition(this);
                Canvas.SetLeft(ChannelReorderViewer, p.X - OffsetLeft);
                Canvas.SetTop(ChannelReorderViewer, p.Y - OffsetTop);
            }
        }

        /// <summary>
        /// Distance from the grabbed strip's top-left corner to the pointer, in TouchKBD
        /// coordinates; e.g. a press at 300,420 on a strip whose corner is at 280,400 gives 20 and
        /// 20.
        /// </summary>
        double OffsetLeft = 0;
        double OffsetTop = 0;
        /// <summary>
        /// Handles one strip of a reorder-mode press and starts the hold timer. An unselected strip
        /// is selected, appended to MoveSelectedList and used to place the drag image; for a pair,
        /// the second call runs last, so the second strip decides where the image sits. An already
        /// selected strip only sets RemoveFromList.
        /// </summary>
        private void MoveChannelMouseDown(object sender, MouseButtonEventArgs e)
        {
            ChannelMoveTimer.Start();
            if (!((ChannelControl)sender).IsSelected)
            {
                ((ChannelControl)sender).IsSelected = true;
                MoveSelectedList.Add((ChannelControl)sender);
                // The pointer and the strip's corner are both measured against TouchKBD, the same
                // element the drag handler later measures against.
                Point p = e.GetPosition(TouchKBD);

                GeneralTransform gt = ((ChannelControl)sender).TransformToVisual(TouchKBD);
                Point topLeft = gt.Transform(new Point(0, 0));

                OffsetLeft = p.X - topLeft.X;
                OffsetTop = p.Y - topLeft.Y;

                Canvas.SetLeft(ChannelReorderViewer, p.X - OffsetLeft);
                Canvas.SetTop(ChannelReorderViewer, p.Y - OffsetTop);
            }
            else
            { RemoveFromList = true;}

        }
        /// <summary>
        /// A release in reorder mode before any drag: if the press hit a strip that was already
        /// selected, that strip leaves the selection. Linked (mode 1) and talkback (mode 4) strips
        /// leave as a pair: an odd tag n also drops Channel n+1 and an even tag drops Channel n-1,
        /// e.g. tag 6 drops Channel5 and Channel6. Strips in any other mode leave alone.
        /// </summary>
        private void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (MoveMode == true && Moving == false)
            {
                string searchstr;
                object d;
                string channelstr = "Channel";
                if (RemoveFromList)
                {
                    if (((ChannelControl)sender).IsSelected == true)
                    {
                        int temp = Convert.ToInt32(((ChannelControl)sender).Tag);
                        if (((ChannelControl)sender).ModeLeft == 1 || ((ChannelControl)sender).ModeLeft == 4)
                        {
                            if (IsOdd(temp))
                            {
                                ((ChannelControl)sender).IsSelected = false;
                                MoveSelectedList.Remove((ChannelControl)sender);
                                temp++;
                                searchstr = channelstr + (temp);
                                d = DefaultChannelList.Find(x => x.Name == searchstr);
                                ((ChannelControl)d).IsSelected = false;
                                MoveSelectedList.Remove((ChannelControl)d);
                            }
                            else
                            {
                                temp--;
                                searchstr = channelstr + (temp).ToString();
                                d = DefaultChannelList.Find(x => x.Name == searchstr);
                                ((ChannelControl)d).IsSelected = false;
                                MoveSelectedList.Remove((ChannelControl)d);
                                ((ChannelControl)sender).IsSelected = false;
                                MoveSelectedList.Remove((ChannelControl)sender);
                            }
                            // Clears the flag and returns so the single-strip path below does not
                            // also run for the pair.
                            RemoveFromList = false;
                            return;
                        }
                        ((ChannelControl)sender).IsSelected = false;
                        MoveSelectedList.Remove((ChannelControl)sender);
                        RemoveFromList = false; 
                    }
                }              
            }
        }

        /// <summary>
        /// A release that reaches this handler in reorder mode ends the hold. A release before the
        /// timer fired leaves the selection in place, so quick taps build up a selection of several
        /// strips.
        /// </summary>
        private void OnPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (MoveMode == false)
                return;

            StopandClearMoveSelected();
        }

        /// <summary>
        /// Stops the hold timer. Only while a drag is under way (Moving true) does it also deselect
        /// and clear MoveSelectedList, remove the drag images and mouse handler, hide MovingCanvas
        /// and reset both flags. The drop and delete handlers set Moving to true first so the
        /// selection is cleared even when no drag happened.
        /// </summary>
        private void StopandClearMoveSelected()
        {
            ChannelMoveTimer.Stop();

            if (Moving == true)
            {
                foreach (var cp in MoveSelectedList)
                {
                    cp.IsSelected = false;
                }
                if (MoveSelectedList.Count != 0)
                {
                    ChannelReorder.Children.Clear();
                }

                MoveSelectedList.Clear();
                TouchKBD.MouseMove -= (movingcanvas_MouseMove);
                MovingCanvas.Visibility = Visibility.Hidden;
                Moving = false;
                RemoveFromList = false;
                // Moves the system cursor to the top-left corner of the screen once the drag ends.
                SetCursorPos(0, 0);
            }
        }
        /// <summary>
        /// Subtracted from a drop button's Tag to turn it into a position in the custom layer; the
        /// left-screen value is used when IsOnLeftScreen is true, the right-screen value otherwise.
        /// </summary>
        public int LeftScreenOffsettforCustom = 0;
        public int RightScreenOffsettforCustom = 0;
        /// <summary>
        /// Drop target that inserts the selected strips at the button's position in the custom
        /// layer.
        /// </summary>
        private void Channel_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            StateVars sv; 
            // If this screen's multi-channel index is above MaxInputChannels minus
            // NumberOfMultiChannelSlots, the main surface is told to disable multislot link mode,
            // with payload 1, before the layout changes. The same check runs in
            // Channel_ReplaceMouseUp and when reorder mode is entered.
            channelsSetupControl.SvMap.TryGetValue(ChannelsSetupObjIW.ChannelsSvIds.SV_CS_MULTI_CHANNEL_INDEX, out sv);
            if (((StateVarsBlock)(object)sv).Data[ScreenIndex] > BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots)
            {
                byte[] read_data = { 1 };
                MainSurfaceDm.HardwareEventFunction(read_data, BaseObject.HardwareEventIds.HWE_DISABLE_MULTISLOT_LINK_MODE);
            }
            if (MoveSelectedList.Count != 0)
            {
                {
                    // Tag holds the drop position; e.g. a button tagged 20 on the right screen
                    // with RightScreenOffsettforCustom at 16 gives position 4.
                    int ButtonClicked = Convert.ToInt32(((Button)sender).Tag);
                    if (IsOnLeftScreen)
                    { ButtonClicked -= LeftScreenOffsettforCustom; }
                    else
                    { ButtonClicked -= RightScreenOffsettforCustom; }

                    // The custom order is copied into a new array before it is handed to the setup
                    // object, so the call works on that array and not on CustomList.
                    ChannelControl[] tempCustomList = new ChannelControl[BaseObject.MaxInputChannels];
                    CustomList.CopyTo(tempCustomList, 0);

                    // Offset screen index if channel set is on sidecar
                    int tempScreenId = ScreenIndex;
                    // The screen index passed on is shifted for sidecar screens according to a
                    // console type string in the current user's registry key: two of the known
                    // values add 2, one adds 3, and a missing key or any other value leaves the
                    // index unchanged.
                    if (IsOnSideCarScreen)
                    {
                        using (Microsoft.Win32.RegistryKey consoleTypeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true))
                        {
                            if (consoleTypeKey != null)
                            {
                                string consoleType = (string)consoleTypeKey.GetValue("CDC8_ConsoleType");
                                if (consoleType == "CDC8-16 1PC Sidecar A" || consoleType == "CDC8-16 1PC Sidecar DEMO")
                                {
                                    tempScreenId += 2;
                                }
                                else if (consoleType == "CDC8-16 1PC Sidecar B")
                                {
                                    tempScreenId += 3;
                                }
                                consoleTypeKey.Close();
                            }                        
                        }
                    }
                    // The setup object applies the insert and SetDefaultorCustom(true) selects the
                    // custom layer; Moving is forced true so StopandClearMoveSelected clears the
                    // selection.
                    ChannelsSetupControl.UpdateInsertCustomLayer(ButtonClicked, MoveSelectedList, tempCustomList, tempScreenId);

                    ChannelsSetupControl.SetDefaultorCustom(true);
                    Moving = true;
                    StopandClearMoveSelected();
                }
            }
        }


        /// <summary>
        /// Drop target that replaces the strips at the button's position with the selected ones,
        /// using the same link-mode check, position offset and sidecar screen shift as the insert
        /// handler.
        /// </summary>
        private void Channel_ReplaceMouseUp(object sender, MouseButtonEventArgs e)
        {
            StateVars sv;
            channelsSetupControl.SvMap.TryGetValue(ChannelsSetupObjIW.ChannelsSvIds.SV_CS_MULTI_CHANNEL_INDEX, out sv);
            if (((StateVarsBlock)(object)sv).Data[ScreenIndex] > BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots)
            {
                byte[] read_data = { 1 };
                MainSurfaceDm.HardwareEventFunction(read_data, BaseObject.HardwareEventIds.HWE_DISABLE_MULTISLOT_LINK_MODE);
            }
            if (MoveSelectedList.Count != 0)
            {
                {
                    int ButtonClicked = Convert.ToInt32(((Button)sender).Tag);
                    if (IsOnLeftScreen)
                    { ButtonClicked -= LeftScreenOffsettforCustom; }
                    else
                    { ButtonClicked -= RightScreenOffsettforCustom; }


                    ChannelControl[] tempList = new ChannelControl[BaseObject.MaxInputChannels];
                    CustomList.CopyTo(tempList, 0);
                    List<ChannelControl> tempMoveselectedlist = new List<ChannelControl>();

                    // Customs do not reflect linked and stereo...
                    if (MoveSelectedList.Exists(x => x.ModeLeft == 2)) 
                    {
                        string searchstr;
                        object d;
                        string channelstr = "Channel";
                        foreach (var cp in MoveSelectedList)
                        {
                            tempMoveselectedlist.Add(cp);
                            if (cp.ModeLeft == 2)
                            {
                                int temp = Convert.ToInt32(cp.Tag);
                                temp++;
                                searchstr = channelstr + (temp);
                                d = DefaultChannelList.Find(x => x.Name == searchstr);
                                tempMoveselectedlist.Add((ChannelControl)d);
                            }
                        }
                    }
                    else
                    {
                        tempMoveselectedlist = MoveSelectedList;
                    }

                    // Offset screen index if channel set is on sidecar
                    int tempScreenId = ScreenIndex;
                      if (IsOnSideCarScreen)
                    {
                        using (Microsoft.Win32.RegistryKey consoleTypeKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true))
                        {
                            if (consoleTypeKey != null)
                            {
                                string consoleType = (string)consoleTypeKey.GetValue("CDC8_ConsoleType");
                                if (consoleType == "CDC8-16 1PC Sidecar A" || consoleType == "CDC8-16 1PC Sidecar DEMO")
                                {
                                    tempScreenId += 2;
                                }
                                else if (consoleType == "CDC8-16 1PC Sidecar B")
                                {
                                    tempScreenId += 3;
                                }
                                consoleTypeKey.Close();
                            }
                        }
                    }
                    // The replace is sent with the shifted screen index, then the custom layer is
                    // selected and the selection cleared as in the insert handler.
                    ChannelsSetupControl.UpdateReplaceCustom(ButtonClicked, tempMoveselectedlist, tempList, tempScreenId);

                    ChannelsSetupControl.SetDefaultorCustom(true);
                    Moving = true;
                    StopandClearMoveSelected();
                }
            }
        }

        /// <summary>
        /// Only tells the setup object which layer is active; this window's list is switched by
        /// ViewDefault_Click and ViewCustom_Click.
        /// </summary>
        private void CustomButton_Click(object sender, RoutedEventArgs e)
        {
            ChannelsSetupControl.SetDefaultorCustom(true);
        }

        private void DefaultButton_Click(object sender, RoutedEventArgs e)
        {
            ChannelsSetupControl.SetDefaultorCustom(false);
        }

        /// <summary>
        /// Shows the strips in channel order. The first strip of each stereo pair (odd number) is
        /// widened to 220 so it takes the room of the collapsed second strip; the number comes from
        /// Name by dropping the seven letters of "Channel", e.g. "Channel11" gives 11.
        /// </summary>
        private void ViewDefault_Click(object sender, RoutedEventArgs e)
        {
            ChannelControl[] templist = new ChannelControl[BaseObject.MaxInputChannels];
            DefaultList.CopyTo(templist, 0);
            
            for (int f = 0; f < templist.Length; f++)
            {
                // Only strips already in stereo mode are resized; other widths are left as they
                // are.
                if (templist[f].ModeLeft == 2)
                {
                    string temp = templist[f].Name;
                    temp = temp.Remove(0, 7);
                    int num = Convert.ToInt32(temp);

                    if (IsOdd(num))
                    {
                        templist[f].WidthVal = 220;
                    }
                }
            }

            // The copy holds the same strip objects, so the widths set above also apply to those
            // strips in CustomList.
            DefaultList = templist;

            ChannelView.ItemsSource = DefaultList;
            ChannelView.UpdateLayout();
            ViewCustomFlag = false;
        }

        /// <summary>
        /// Shows the custom order, with the first strip of each stereo pair set to the narrow width
        /// of 100. The resize stops at the first empty slot.
        /// </summary>
        private void ViewCustom_Click(object sender, RoutedEventArgs e)
        {
            ChannelControl[] templist = new ChannelControl[BaseObject.MaxInputChannels];
            CustomList.CopyTo(templist, 0);

            for (int f = 0; f < templist.Length; f++)
            {
                // An empty slot ends the scan, so slots after it keep their widths.
                if (templist[f] == null)
                    break;
                if (templist[f].ModeLeft == 2)
                {
                    string temp = templist[f].Name;
                    temp = temp.Remove(0, 7);
                    int num = Convert.ToInt32(temp);

                    if (IsOdd(num))
                    {
                        templist[f].WidthVal = 100;
                    }
                }
            }

            CustomList = templist;
            ChannelView.ItemsSource = CustomList;
            ChannelView.UpdateLayout();
            ViewCustomFlag = true;
        }

        /// <summary>
        /// Rebuilds CustomList from positions sent by the setup object, where positions[i] is the
        /// 0-based channel shown in slot i. A value at or above MaxInputChannels is pushed back by
        /// moving the next in-range value forward into its slot; if that happened, the corrected
        /// order is sent back through UpdateCustomLayer.
        /// </summary>
        public void SetViewCustom(List<byte> allpositions)
        {
            ChannelControl[] templist = new ChannelControl[BaseObject.MaxInputChannels];
            DefaultList.CopyTo(templist, 0);
            List<ChannelControl> tempList = new List<ChannelControl>();
            // positions is the same list object as allpositions, so the reordering below is seen
            // through both names and by the caller.
            List<byte> positions = allpositions;


            // Flag to switch layout if values aren't in order. This may be caused due to
            // Num Inserts changing... eg: originally layout was 14 channel strips, now
            // only 8 ....
            bool sortflag = false; // To see if objects need to move internally in screen list

            // For when value positions are not ordered. Send back to console  
            int num = 0;
            bool found_or = false;
            for (int i = 0; i < templist.Length; i++)
            {
                num = i;
                found_or = false;
                // Example: positions 3, 255, 1, ... at i = 1 skips the 255, finds 1 at index 2,
                // removes it and inserts it at 1, giving 3, 1, 255, ...; slot 1 then shows
                // Channel2 and the 255 moves on to the next slot. positions must hold at least
                // MaxInputChannels entries.
                while (positions[num] >= BaseObject.MaxInputChannels)
                {
                    num++;
                    found_or = true;
                }
                if (found_or)
                {
                    byte temp = positions[num];
                    positions.RemoveAt(num);
                    positions.Insert(i, temp);
                    sortflag = true;
                }
                tempList.Add(templist[positions[i]]);

                if (allpositions[i] == 255)
                {
                    tempList[i].IsOFF = true;
                }

            }

            // The new array holds strips from DefaultList in the corrected order; the strip
            // objects are the same ones the default view shows.
            CustomList = tempList.ToArray();

            // The list is rebound only when the custom view is showing; the default view is left
            // as it is.
            if (ViewCustomFlag)
            {
                ChannelView.ItemsSource = CustomList;
                ChannelView.Items.Refresh();
            }


            if (sortflag)
            { ChannelsSetupControl.UpdateCustomLayer(positions); }
        }

        /// <summary>
        /// After confirmation, switches every strip back on, resets the custom layer in the setup
        /// object and makes CustomList the same array object as DefaultList, so both views share
        /// one order until CustomList is replaced again.
        /// </summary>
        private void ResetCustom_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWnd MessWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            MessWnd.MessageBoxWind(ScreenIndex, "Confirm", "Are You Sure You Want To Reset Back to Default?", MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.NORMAL, false);
            MessWnd.ShowDialog();

            if (MessWnd.Result == MessageBoxResult.OK)
            {
                // IsOFF is cleared through DefaultList, which reaches every strip because both
                // arrays hold the same objects.
                foreach (ChannelControl cp in DefaultList)
                {
                    cp.IsOFF = false;
                }
                ChannelsSetupControl.ResetCustomLayer();
                CustomList = DefaultList;
                if (ViewCustomFlag)
                {
                    ChannelView.ItemsSource = CustomList;
                    ChannelView.UpdateLayout();
                }
            }
        }

        /// <summary>
        /// Toggles on or off each selected strip, decided per strip: strips that are on go off and
        /// strips that are off go on. A stereo strip (mode 2) takes the strip with the next tag
        /// with it. The selection is then sent to DeleteChannelsCustomLayer and cleared; Moving is
        /// set so the clear also runs when nothing was selected.
        /// </summary>
        private void DeleteButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            string searchstr;
            object d;
            string channelstr = "Channel";
            if (MoveSelectedList.Count != 0)
            {
                foreach (var cp in MoveSelectedList)
                {
                    // The partner strip of a stereo pair takes the same new state as the selected
                    // strip, e.g. switching off Channel5 also switches off Channel6.
                    if (cp.IsOFF == true)
                    {
                        cp.IsOFF = false;

                        if (cp.ModeLeft == 2) //Stereo
                        {
                            int temp = Convert.ToInt32(cp.Tag);
                            temp++;
                            searchstr = channelstr + (temp);
                            d = DefaultChannelList.Find(x => x.Name == searchstr);
                            ((ChannelControl)d).IsOFF = false;
                        }
                    }
                    else
                    {
                        cp.IsOFF= true;

                        if (cp.ModeLeft == 2) //Stereo
                        {
                            int temp = Convert.ToInt32(cp.Tag);
                            temp++;
                            searchstr = channelstr + (temp);
                            d = DefaultChannelList.Find(x => x.Name == searchstr);
                            ((ChannelControl)d).IsOFF = true;
                        }
                    }
                }

                ChannelsSetupControl.DeleteChannelsCustomLayer(MoveSelectedList);
            }
            Moving = true;
            StopandClearMoveSelected();
        }
        /// <summary>
        /// Previews the delete action from the first selected strip only: SwitchOnChannel if it is
        /// off, SwitchOffChannel otherwise. Leaving the button stops both storyboards.
        /// </summary>
        private void DeleteButton_MouseEnter(object sender, MouseEventArgs e)
        {
            if (MoveSelectedList.Count != 0)
            {
                if (MoveSelectedList[0].IsOFF == true)
                {
                    switchonStoryboard.Begin();
                }
                else
                {
                    switchoffStoryboard.Begin();
                }
            }
        }

        private void DeleteButton_MouseLeave(object sender, MouseEventArgs e)
        {
            switchoffStoryboard.Stop();
            switchonStoryboard.Stop();
        }

        /// <summary>
        /// Gives the strip tagged right the same on/off state as the strip tagged left, both found
        /// in a copy of CustomList. The casts to byte keep only the low 8 bits, so values from 0 to
        /// 255 compare as given.
        /// </summary>
        public void CheckStereoOff(int left, int right)
        {
            ChannelControl[] tempList = new ChannelControl[BaseObject.MaxInputChannels];
            CustomList.CopyTo(tempList, 0);

            ChannelControl rightch;
            ChannelControl leftch;
            List<ChannelControl> tempcustl = tempList.ToList<ChannelControl>();
            leftch = tempcustl.Find(x => Convert.ToInt32(x.Tag) == (byte)left);
            rightch = tempcustl.Find(x => Convert.ToInt32(x.Tag) == (byte)right);

            rightch.IsOFF = leftch.IsOFF;
        }

        /// <summary>
        /// Disables reordering when this screen has a VCA popout open or its channel index,
        /// ChannelIndex[ScreenIndex], is above MaxInputChannels minus NumberOfMultiChannelSlots.
        /// Reorder mode is then left if it was on, and the reorder button is dimmed to 0.3 and
        /// disabled; otherwise the button is enabled at full opacity. Nothing happens when
        /// ChannelIndex is null.
        /// </summary>
        public void LayerOutOfBoundsCheck(byte[] ChannelIndex = null, byte[] VCALayer = null)
        {
            //Deactivate layer onscreen pop up when ChannelIndex 
            //goes OutofBounds
            if (ChannelIndex != null)
            {
                if(vcaactive[ScreenIndex]==true)
                {
                    // QuickNaming is hidden only while reorder mode is on, so this restores the
                    // normal panels and leaves reorder mode only when it was active.
                    if (QuickNaming.Visibility != Visibility.Visible)
                    {
                        ChannelButtons.Visibility = Visibility.Visible;
                        QuickNaming.Visibility = Visibility.Visible;
                        ReOrderBorder.BorderThickness = new Thickness(0);
                        MoveMode = false;
                    }
                    ReorderChannelsbtn.Opacity = 0.3;
                    ReorderChannelsbtn.IsEnabled = false;
                }
                else if (ChannelIndex[ScreenIndex] > BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots)
                {
                    if (QuickNaming.Visibility != Visibility.Visible)
                    {
                        ChannelButtons.Visibility = Visibility.Visible;
                        QuickNaming.Visibility = Visibility.Visible;
                        ReOrderBorder.BorderThickness = new Thickness(0);
                        MoveMode = false;
                    }
                    ReorderChannelsbtn.Opacity = 0.3;
                    ReorderChannelsbtn.IsEnabled = false;
                }
                else
                {
                    ReorderChannelsbtn.Opacity = 1;
                    ReorderChannelsbtn.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Records whether a VCA popout is open on the given screen; vcaactive has six entries, so
        /// screen must be from 0 to 5.
        /// </summary>
        public void VCAPopoutActive(bool VCALayer, int screen)
        {
            vcaactive[screen] = VCALayer;
        }

        bool[] vcaactive = new bool[6];
        /// <summary>
        /// Works like LayerOutOfBoundsCheck, but first stores the VCA flag from VCALayer, where
        /// byte 0 is a screen index and byte 1 is nonzero when the popout is open. Without
        /// ChannelIndex, reordering is turned off only when VCALayer names this screen and is open;
        /// VCALayer must then be non-null.
        /// </summary>
        public void VCALayerOutOfBoundsCheck(byte[] ChannelIndex = null, byte[] VCALayer = null)
        {
            // Stores the flag for whichever screen VCALayer names, so the ChannelIndex check below
            // already sees it when that screen is this one.
            if(VCALayer != null)
            { vcaactive[VCALayer[0]] = Convert.ToBoolean(VCALayer[1]);
            }
           
            //Deactivate layer onscreen pop up when ChannelIndex 
            //goes OutofBounds
            if (ChannelIndex != null)
            {
                if (vcaactive[ScreenIndex] == true)
                {
                    if (QuickNaming.Visibility != Visibility.Visible)
                    {
                        ChannelButtons.Visibility = Visibility.Visible;
                        QuickNaming.Visibility = Visibility.Visible;
                        ReOrderBorder.BorderThickness = new Thickness(0);
                        MoveMode = false;
                    }
                    ReorderChannelsbtn.Opacity = 0.3;
                    ReorderChannelsbtn.IsEnabled = false;
                }
                else if (ChannelIndex[ScreenIndex] > BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots)
                {
                    if (QuickNaming.Visibility != Visibility.Visible)
                    {
                        ChannelButtons.Visibility = Visibility.Visible;
                        QuickNaming.Visibility = Visibility.Visible;
                        ReOrderBorder.BorderThickness = new Thickness(0);
                        MoveMode = false;
                    }
                    ReorderChannelsbtn.Opacity = 0.3;
                    ReorderChannelsbtn.IsEnabled = false;
                }
                else
                {
                    ReorderChannelsbtn.Opacity = 1;
                    ReorderChannelsbtn.IsEnabled = true;
                }
            }
            else
            {
                // A closing popout (byte 1 zero) does not re-enable the reorder button here; that
                // happens through a later check with ChannelIndex.
                if (ScreenIndex == VCALayer[0])
                {
                    if (Convert.ToBoolean(VCALayer[1]))
                    {                      
                        if (QuickNaming.Visibility != Visibility.Visible)
                        {
                            ChannelButtons.Visibility = Visibility.Visible;
                            QuickNaming.Visibility = Visibility.Visible;
                            ReOrderBorder.BorderThickness = new Thickness(0);
                            MoveMode = false;
                        }
                        ReorderChannelsbtn.Opacity = 0.3;
                        ReorderChannelsbtn.IsEnabled = false;
                    }
                } 
            }
        }

        /// <summary>
        /// The constructor sets only one of these; MainSurfaceDm stays null in a window built for
        /// the centre surface.
        /// </summary>
        private DeviceManager CentreSurfaceDm { get; set;}

        private DeviceManager MainSurfaceDm { get; set;}

        /// <summary>
        /// Toggles reorder mode. Entering hides the naming panel and channel buttons, draws a
        /// 3-pixel border, deselects the current strip, disables multislot link mode if needed and
        /// clears the chosen channel mode. Leaving restores the panels. A window without a
        /// main-surface device only makes sure reorder mode is off.
        /// </summary>
        private void ReorderChannelsbtn_Click(object sender, RoutedEventArgs e)
        {
            if (MainSurfaceDm == null)
            {
                MoveMode = false;
                return;
            }
            if (QuickNaming.Visibility == Visibility.Visible)
            {
                QuickNaming.Visibility = Visibility.Collapsed;
                // The 3-pixel border marks reorder mode; leaving sets it back to 0.
                ReOrderBorder.BorderThickness = new Thickness(3);
                if (SelectedChannelControl != null) SelectedChannelControl.IsSelected = false;
                StateVars sv;
                channelsSetupControl.SvMap.TryGetValue(ChannelsSetupObjIW.ChannelsSvIds.SV_CS_MULTI_CHANNEL_INDEX, out sv);
                if (((StateVarsBlock)(object)sv).Data[ScreenIndex] > BaseObject.MaxInputChannels - BaseObject.NumberOfMultiChannelSlots)
                {
                    byte[] read_data = { 1 };
                    MainSurfaceDm.HardwareEventFunction(read_data, BaseObject.HardwareEventIds.HWE_DISABLE_MULTISLOT_LINK_MODE);
                }

                ChannelButtons.Visibility = Visibility.Hidden;

                // Set before MoveMode: with no mode chosen, the setter only resets
                // SameSettingsCount and applies nothing to a strip.
                CurrentChannelMode = -1;
                txtChannelName.Text = "Channel name";
                MoveMode = true;
            }
            else
            {
                ChannelButtons.Visibility = Visibility.Visible;
                QuickNaming.Visibility = Visibility.Visible;
                ReOrderBorder.BorderThickness = new Thickness(0);
                MoveMode = false;
            }
        }

        #region *** Touch UI logic and event handling. ***

        public event PropertyChangedEventHandler PropertyChanged;

        const string STR_RegexExpression = @"[-,\.]*\.?(([0-9])|([零])|([一])|([二])|([三])|([四])|([五])|([六])|([七])|([八])|([九])|([贰])|([叁])|([肆])|([伍])|([陆])|([柒])|([捌])|([玖])|([壹]))+$";
        const string STR_ChannelsKeyBoardEntryxml = "ChannelsKeyBoardEntry.xml";
        const string STR_KeyboardSource = "KeyboardSource";

        const string STR_KeyEntry = "KeyEntry";
        const string STR_KeyNameList = "KeyNameList";
        /// <summary>
        /// Root XPath of the name library. Element names serve as path segments, and PathLabel
        /// strips this prefix to show the folder trail.
        /// </summary>
        const string STR_KeyEntryKeyNameListKey = "/KeyEntry/KeyNameList/Key";
        /// <summary>
        /// The same root after "/" has been turned into " &gt; ", removed from PathLabel as a
        /// second pass.
        /// </summary>
        const string STR_KeyEntryKeyNameListKey1 = " > KeyEntry > KeyNameList > Key";

        const string STR_TouchFolderBtn = "TouchFolderBtn";
        const string STR_AddFolderElmStyle = "AddFolderElmStyle";
        const string STR_GlassStyle = "GlassStyle";
        const string STR_BcspBtn = "BcspBtn";
        const string STR_TouchText = "TouchText";

        const string STR_Name = "Name";
        const string STR_Type = "Type";
        const string STR_Add = "Add";
        const string STR_Text = "Text";
        const string STR_Folder = "Folder";
        /// <summary>
        /// Used by RemoveLastNode to append a segment followed by a slash.
        /// </summary>
        const string STR_Format = "{0}{1}/";

        private bool deleteMode;
        private bool editMode;

        private ChannelsSetupObjIW channelsSetupControl = null;

        /// <summary>
        /// Current XPath into the library, rooted at STR_KeyEntryKeyNameListKey once loaded;
        /// opening a folder appends "/" plus its name and going up removes the last segment.
        /// </summary>
        private readonly StringBuilder xPath;

        /// <summary>
        /// Static fields, so every window of this class shares the same styles and the same loaded
        /// library document.
        /// </summary>
        static Style addBtnStyle;
        static Style folderstyle;
        static XDocument sourceShow;
        static Style touchstyle;
                
        string[] PathSplit;
        const string STR_DeleteMode = "DeleteMode";
        const string STR_EditMode = "EditMode";
        const string STR_UpdateOnEnter = "UpdateOnEnter";
        const string STR_UpdateOnCancel = "UpdateOnCancel";



        /// <summary>
        /// Shared library document; every add, rename and delete in this window edits it in place
        /// before it is saved.
        /// </summary>
        public static XDocument SourceShow
        {
            get { return sourceShow; }
            set
            {
                Debug.Assert(value != null, "value is null.");

                sourceShow = value;
            }
        }

        public static Style Touchstyle
        {
            get { return touchstyle; }
            set
            {
                Debug.Assert(value != null, "value is null.");

                touchstyle = value;
            }
        }


        public static Style Folderstyle
        {
            get { return folderstyle; }
            set
            {
                Debug.Assert(value != null, "value is null.");

                folderstyle = value;
            }
        }

        /// <summary>
        /// Mode picked on the toggles: -1 none, 0 mono, 1 linked, 2 stereo, 4 talkback, the values
        /// the Activate methods set.
        /// </summary>
        private int currentChannelMode = -1;
        /// <summary>
        /// Setting a mode acts on the selected strip. If SameSettingsCount is at most 1, the mode
        /// is applied, and a changed value sets the count to 1. If the count is above 1, the strip
        /// is deselected and the count reset, whatever the value. Example: pick a mode with a strip
        /// selected (count 0, applied, count 1), tap another strip (applied, count 2); the next
        /// mode pick only deselects that strip. With no strip selected, or mode -1, the count goes
        /// to 0.
        /// </summary>
        private int CurrentChannelMode
        {
            get
            {
                return currentChannelMode;
            }
            set
            {
                if (currentChannelMode != value)
                {
                    channelmodeswitch = true;
                }
                else
                {
                    channelmodeswitch = false;
                }

                currentChannelMode = value;
                if (SelectedChannelControl != null && SelectedChannelControl.IsSelected && currentChannelMode >-1)
                {
                    if (SameSettingsCount <= 1)
                    {
                        UpdateChannel();
                        if (channelmodeswitch == true)
                        {
                            SameSettingsCount = 1;
                        }
                    }
                    else
                    {
                        SelectedChannelControl.IsSelected = false;
                        SameSettingsCount = 0;
                    }
                }
                else
                {
                    SameSettingsCount = 0;
                }
            }
        }

        public ChannelsSetupObjIW ChannelsSetupControl
        {
            get { return channelsSetupControl; }
            set
            {
                channelsSetupControl = value;
            }
        }

        /// <summary>
        /// Sends CurrentChannelMode to the setup object for the selected strip's pair. The pair
        /// index is (tag - 1) / 2, so tags 1 and 2 give 0 and tags 7 and 8 give 3. Stereo set from
        /// an even tag first moves the selection to the odd strip before it, e.g. tag 8 selects
        /// Channel7; both paths send the same index.
        /// </summary>
        private void UpdateChannel()
        {
            if (SelectedChannelControl == null)
                return;
            if (ChannelsSetupControl == null)
                return;

            int temp = Convert.ToInt32(SelectedChannelControl.Tag);
            int index = (temp - 1) / 2;

            // Every mode but stereo goes straight to the setup object with no change to the
            // selection.
            if (CurrentChannelMode != 2)
            {
                ChannelsSetupControl.SetChannelMode(index, CurrentChannelMode);
            }
            else
            {
                bool IsTempOdd = IsOdd(temp);
                if (!IsTempOdd) //Stereo
                {
                    SelectedChannelControl.IsSelected = false;
                    object temp2;
                    string channelstr = "Channel";
                    string searchstr = channelstr + ((temp-1));
                    temp2 = DefaultChannelList.Find(x => x.Name == searchstr);
                    if (temp2 != null)
                    {
                        SelectedChannelControl = (ChannelControl)(temp2);
                        SelectedChannelControl.IsSelected = true;
                    }
                    ChannelsSetupControl.SetChannelMode(index, CurrentChannelMode);
                }
                else // Linked Stereo
                {
                    ChannelsSetupControl.SetChannelMode(index, CurrentChannelMode);
                }
             }
        }


        /// <summary>
        /// Selects Channel{index} (1-based) as a tap outside reorder mode would, lights the toggle
        /// that matches its ModeLeft and shows its name; an index with no strip changes nothing.
        /// Lighting a toggle sets CurrentChannelMode, which can then apply that mode to the strip.
        /// </summary>
        public void SelectAndSetItemByIndex(int index)
        {
            object d;
            string channelstr = "Channel";
            string searchstr = channelstr + index;
            d = DefaultChannelList.Find(x => x.Name == searchstr);

            //If actually defined in Channels...
            if (d != null)
            {
                if (SelectedChannelControl != null)
                {
                    if (SelectedChannelControl == (ChannelControl)d)
                    {
                        SelectedChannelControl.IsSelected = true;
                    }
                    else
                    {
                        SelectedChannelControl.IsSelected = false;
                        SelectedChannelControl = (ChannelControl)(d);
                        SelectedChannelControl.IsSelected = true;
                    }
                }
                else
                {
                    SelectedChannelControl = (ChannelControl)(d);
                    SelectedChannelControl.IsSelected = true;
                }


                if (SelectedChannelControl != null && SelectedChannelControl.IsSelected)
                {
                    if (SelectedChannelControl.ModeLeft == 0) //Mono
                    {
                        ActivateMonoChecked();
                    }
                    else if (SelectedChannelControl.ModeLeft == 1) //Link
                    {
                        ActivateLinkedChecked();
                    }
                    else if (SelectedChannelControl.ModeLeft == 2) //Stereo
                    {
                        ActivateStereoChecked();
                    }
                    else if (SelectedChannelControl.ModeLeft == 4) //TalkBack
                    {
                        ActivateTalkBackChecked();
                    }
                }

                if  (SelectedChannelControl != null && SelectedChannelControl.IsSelected)
                {
                    txtChannelName.Text = SelectedChannelControl.ChannelNameTxt;
                }
                else
                {
                    txtChannelName.Text = "Channel name";
                }
            }
        }

        /// <summary>
        /// Press on a strip. In reorder mode, linked and talkback strips are picked as pairs, lower
        /// tag first, e.g. tag 6 handles Channel5 then Channel6; other strips are picked alone.
        /// Otherwise a tap selects the strip or, if it is already the selected one, deselects it
        /// and clears the toggles and the mode.
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (MoveMode == true)
            {
                string searchstr;
                object d;
                string channelstr = "Channel";

                int temp = Convert.ToInt32(((ChannelControl)sender).Tag);
                // Modes 1 and 4 are the paired modes here; a stereo strip is picked alone and its
                // partner is added later by the handler that uses the selection.
                if (((ChannelControl)sender).ModeLeft == 1 || ((ChannelControl)sender).ModeLeft == 4)
                {
                    if(IsOdd(temp))
                    { 
                        MoveChannelMouseDown(sender, e);
                        temp++;
                        searchstr = channelstr + (temp);
                        d = DefaultChannelList.Find(x => x.Name == searchstr);
                        MoveChannelMouseDown(d, e);
                    }
                    else
                    {
                        temp--;
                        searchstr = channelstr + (temp).ToString();
                        d = DefaultChannelList.Find(x => x.Name == searchstr);
                        MoveChannelMouseDown(d, e);
                        MoveChannelMouseDown(sender, e);
                    }
                }
                else
                    MoveChannelMouseDown(sender, e);
            }
            else
            {
                // Pressing the selected strip again toggles its selection; pressing another strip
                // moves the selection to it.
                if (SelectedChannelControl != null)
                {
                    if (SelectedChannelControl == (ChannelControl)sender)
                    {
                        if (SelectedChannelControl.IsSelected == true)
                        {
                            SelectedChannelControl.IsSelected = false;
                            toggleMono.IsChecked = false;
                            toggleLinked.IsChecked = false;
                            toggleStereo.IsChecked = false;
                            toggleTalkBack.IsChecked = false;
                            CurrentChannelMode = -1;
                            txtChannelName.Text = "Channel name";
                        }
                        else
                            SelectedChannelControl.IsSelected = true;
                    }
                    else
                    {
                        SelectedChannelControl.IsSelected = false;
                        SelectedChannelControl = (ChannelControl)(sender);
                        SelectedChannelControl.IsSelected = true;
                    }
                }
                else
                {
                    SelectedChannelControl = (ChannelControl)(sender);
                    SelectedChannelControl.IsSelected = true;
                }

                // The name box shows the strip's title text.
                if (SelectedChannelControl != null && SelectedChannelControl.IsSelected)
                {
                    txtChannelName.Text = SelectedChannelControl.TitleLeft.Text;
                }

                // With a mode already chosen, each tap applies it to the strip and counts the tap;
                // with none, the toggles are set from the strip's current mode, which in turn sets
                // CurrentChannelMode.
                if (CurrentChannelMode >= 0)
                {
                    if (SelectedChannelControl != null && SelectedChannelControl.IsSelected)
                    {
                        UpdateChannel();
                        SameSettingsCount++;
                    }
                }
                else
                {
                    if (SelectedChannelControl != null && SelectedChannelControl.IsSelected)
                    {
                        if (SelectedChannelControl.ModeLeft == 0) //Mono
                        {
                            ActivateMonoChecked();
                        }
                        else if (SelectedChannelControl.ModeLeft == 1) //Link
                        {
                            ActivateLinkedChecked();
                        }
                        else if (SelectedChannelControl.ModeLeft == 2) //Stereo
                        {
                            ActivateStereoChecked();
                        }
                        else if (SelectedChannelControl.ModeLeft == 4) //TalkBack
                        {
                            ActivateTalkBackChecked();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the title and the "Ch n" label of Channel{index}; an index with no strip is
        /// ignored.
        /// </summary>
        public void SetChannelControlName(int index, string name)
        {
            object d;
            string channelstr = "Channel";
            string searchstr = channelstr + index;
            d = DefaultChannelList.Find(x => x.Name == searchstr);

            //If actually defined in Channels...
            if (d != null)
            {
                ((ChannelControl)d).TitletextLeft = name;
                ((ChannelControl)d).ChannelNumberLeft.Text = "Ch " + index;
            }
        }

        /// <summary>
        /// Draws a pair of strips, index1 and index2 (both 1-based), in the given mode and sets
        /// their ModeLeft. Mode 0 gives mono (0); 1, 7 and 8 give linked (1); 2, 5 and 6 give
        /// stereo (2); 4, 9 and 10 give talkback (4). Any other value leaves the strips as they
        /// are, and nothing changes if either strip is missing.
        /// </summary>
        public void SetChannelControlMode(int index1, int index2, int mode)
        {
            object d_index1;
            object d_index2;
            string channelstr = "Channel";
            string searchstr = channelstr + index1;
            d_index1 = DefaultChannelList.Find(x => x.Name == searchstr);

            //If actually defined in Channels...
            if (d_index1 != null)
            {
                searchstr = channelstr + index2;
                d_index2 = DefaultChannelList.Find(x => x.Name == searchstr);

                //If actually defined in Channels...
                if (d_index2 != null)
                {
                    // Mono: both strips visible at width 100 in the normal colour, with no link
                    // lines.
                    if (mode == 0)
                    {
                        ((ChannelControl)d_index1).gradientStopLeft.Color
                                = (Color)FindResource("RectChannelSettingNormal1");
                        ((ChannelControl)d_index2).gradientStopLeft.Color
                                = (Color)FindResource("RectChannelSettingNormal1");

                        var b = new SolidColorBrush((Color)this.FindResource("RectChannelSettingNormal1"));
                        ((ChannelControl)d_index1).AssignButtonLeft.Stroke = b;
                        ((ChannelControl)d_index2).AssignButtonLeft.Stroke = b;

                        ((ChannelControl)d_index1).WidthVal = 100;
                        ((ChannelControl)d_index2).WidthVal = 100;
                        ((ChannelControl)d_index1).Visibility = Visibility.Visible;
                        ((ChannelControl)d_index2).Visibility = Visibility.Visible;
                        ((ChannelControl)d_index1).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index1).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index2).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index2).bottomLink.Visibility = Visibility.Collapsed;

                        ((ChannelControl)d_index1).ModeLeft = 0;
                        ((ChannelControl)d_index2).ModeLeft = 0;
                    }
                    // Linked: both strips stay visible at width 100, and the link lines are drawn
                    // on the second strip only, in the linked colour.
                    if (mode == 1 || mode == 7 || mode == 8)
                    {
                        ((ChannelControl)d_index1).gradientStopLeft.Color
                            = (Color)FindResource("RectChannelSettingLinked1");
                        ((ChannelControl)d_index2).gradientStopLeft.Color
                            = (Color)FindResource("RectChannelSettingLinked1");

                        var s = new SolidColorBrush((Color)this.FindResource("RectChannelSettingLinked1"));
                        ((ChannelControl)d_index1).AssignButtonLeft.Stroke = s;
                        ((ChannelControl)d_index2).AssignButtonLeft.Stroke = s;

                        ((ChannelControl)d_index1).WidthVal = 100;
                        ((ChannelControl)d_index2).WidthVal = 100;
                        ((ChannelControl)d_index1).Visibility = Visibility.Visible;
                        ((ChannelControl)d_index2).Visibility = Visibility.Visible;
                        ((ChannelControl)d_index1).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index1).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index2).topLink.Stroke = s;
                        ((ChannelControl)d_index2).bottomLink.Stroke = s;
                        ((ChannelControl)d_index2).topLink.Visibility = Visibility.Visible;
                        ((ChannelControl)d_index2).bottomLink.Visibility = Visibility.Visible;
                        ((ChannelControl)d_index1).ModeLeft = 1;
                        ((ChannelControl)d_index2).ModeLeft = 1;
                    }
                    // Stereo: the second strip is collapsed and both strips take the stereo
                    // colour.
                    if (mode == 2 || mode == 5 || mode == 6)
                    {
                        ((ChannelControl)d_index1).gradientStopLeft.Color
                            = (Color)FindResource("RectChannelSettingStereo1");
                        ((ChannelControl)d_index2).gradientStopLeft.Color
                                = (Color)FindResource("RectChannelSettingStereo1");

                        var s = new SolidColorBrush((Color)this.FindResource("RectChannelSettingStereo1"));
                        ((ChannelControl)d_index1).AssignButtonLeft.Stroke = s;
                        ((ChannelControl)d_index2).AssignButtonLeft.Stroke = s;

                        // In the custom view the first strip stays 100 wide; in the default view
                        // it is widened to 220, matching ViewDefault_Click.
                        if (ViewCustomFlag)
                        {
                            ((ChannelControl)d_index1).WidthVal = 100;
                            ((ChannelControl)d_index2).WidthVal = 100;
                        }
                        else
                        {
                            ((ChannelControl)d_index1).WidthVal = 220;
                            ((ChannelControl)d_index2).WidthVal = 100;
                        }

                        ((ChannelControl)d_index2).Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index1).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index1).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index2).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index2).bottomLink.Visibility = Visibility.Collapsed;

                        ((ChannelControl)d_index1).ModeLeft = 2;
                        ((ChannelControl)d_index2).ModeLeft = 2;
                    }
                    // Talkback: before this pair is drawn, each strip already in talkback that
                    // comes before index1 in DefaultList is set back to mono through the setup
                    // object. The scan stops at index1, so strips after it are not touched here.
                    if (mode == 4 || mode == 9 || mode == 10)
                    {
                        ChannelControl[] templist = new ChannelControl[BaseObject.MaxInputChannels];
                        DefaultList.CopyTo(templist, 0);
                        List<ChannelControl> AllList = templist.ToList<ChannelControl>();
                        AllList = AllList.FindAll(x => x.ModeLeft == 4);
                        foreach (var cp in AllList)
                        {
                            if (cp == (ChannelControl)d_index1)
                                break;
                            int temp = Convert.ToInt32(cp.Tag);
                            // Pair index from the tag, e.g. tag 9 gives (9 - 1) / 2 = 4.
                            temp = (temp - 1) / 2;
                            ChannelsSetupControl.SetChannelMode(temp, 0);
                        }
                        ((ChannelControl)d_index1).gradientStopLeft.Color
                            = (Color)FindResource("RectChannelSettingTalkBack1");
                        ((ChannelControl)d_index2).gradientStopLeft.Color
                                = (Color)FindResource("RectChannelSettingTalkBack1");

                        var s = new SolidColorBrush((Color)this.FindResource("RectChannelSettingTalkBack1"));
                        ((ChannelControl)d_index1).AssignButtonLeft.Stroke = s;
                        ((ChannelControl)d_index2).AssignButtonLeft.Stroke = s;
                        ((ChannelControl)d_index1).WidthVal = 100;
                        ((ChannelControl)d_index2).WidthVal = 100;
                        ((ChannelControl)d_index1).Visibility = Visibility.Visible;
                        ((ChannelControl)d_index2).Visibility = Visibility.Visible;
                        ((ChannelControl)d_index1).topLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index1).bottomLink.Visibility = Visibility.Collapsed;
                        ((ChannelControl)d_index2).topLink.Stroke = s;
                        ((ChannelControl)d_index2).bottomLink.Stroke = s;
                        ((ChannelControl)d_index2).topLink.Visibility = Visibility.Visible;
                        ((ChannelControl)d_index2).bottomLink.Visibility = Visibility.Visible;

                        ((ChannelControl)d_index1).ModeLeft = 4;
                        ((ChannelControl)d_index2).ModeLeft = 4;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Handles KeyList DictionaryEle Button Click Events
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The RoutedEventArgs.</param>
        private void OnDictionaryClick(object sender, RoutedEventArgs e)
        {
            Debug.Assert(sender != null, "sender is null.");
            Debug.Assert(sender is Button, "sender is not a Button.");
          

            // The button's Tag is an XmlAttribute from the bound item; the Add entry does nothing
            // in this handler.
            if (((XmlAttribute)((Button)sender).Tag).Value == STR_Add)
            {

            }
            else
            {
                // "{DisconnectedItem}" is the content WPF gives a container whose data item has
                // gone; the path is reset to the root and the list rebound.
                if (((Button)sender).Content.Equals("{DisconnectedItem}"))
                {
                    xPath.Length = 0;
                    xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = xPath.ToString();
                    KeyList.DataContext = ShowKeys;
                    ShowKeys.Refresh();

                    Logger.Write("AK Disconnected Item in OnDictionaryClick Channels 1");
                    return;
                }


                Style clickStyle = ((Button)sender).Style;

                // Text items and folders are told apart by the button's style.
                if (clickStyle == touchstyle)
                {
                    // Delete mode removes the first element at the current path whose Name equals
                    // the button text and whose Type is Text, then saves the library.
                    if (DeleteMode)
                    {
                        foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                        {
                            string name_pair = element.Attribute(STR_Name).Value; //get pair string e.g. name
                            string type_pair = element.Attribute(STR_Type).Value; //get pair string e.g. text or folder
                            if (name_pair == ((Button)sender).Content.ToString() && type_pair == STR_Text)
                            {
                                element.Remove();
                                SaveChannelUserSettings(FileSource);
                                break;
                            }
                        }
                        ShowKeys.Refresh();
                    }
                    else if (EditMode)
                    {
                        // Edit mode renames a text item through the touch keyboard, limited to 15
                        // characters. The pattern needs a letter first that is not one of the
                        // listed characters, then letters, digits, spaces, dashes, dots and
                        // brackets.
                        string smessage = ((Button)sender).Content.ToString();
                        string new_string = "";
                        keyb = TouchKeyboard.GetTouchKeyboard(0, "Rename", smessage, 15, "^((?=\\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\\p{L}\\p{N}\\s\\-\\.\\(\\)]*$", "", true);
                        
                        // Centres the keyboard on this window.
                        keyb.Left = Left + Width / 2 - KeyB.Width / 2;
                        keyb.Top = Top + Height / 2 - KeyB.Height / 2;
                        keyb.ShowKbd(this);
                        if (keyb.Result)
                        {
                            new_string = keyb.Text;
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {
                                string name_pair = element.Attribute(STR_Name).Value;
                                string type_pair = element.Attribute(STR_Type).Value;
                                if (name_pair == ((Button)sender).Content.ToString() && type_pair == STR_Text)
                                {
                                    xel_ToEdit = element;
                                    break;
                                }
                            }

                            if (xel_ToEdit == null)
                            {
                                KeyB = null;
                                return;
                            }
                            string old_type = xel_ToEdit.Attribute(STR_Type).Value;
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {

                                string name_pair = element.Attribute(STR_Name).Value;
                                string type_pair = element.Attribute(STR_Type).Value;

                                // A match with any item of the same type at this path, ignoring
                                // case and including the item being renamed, stops the rename with
                                // a message.
                                if (old_type == type_pair && new_string.ToLower() == name_pair.ToLower())
                                {
                                    MessageBoxWnd mw = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                                    mw.MessageBoxWind(0, name_pair, "Item already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.NORMAL, false);
                                    mw.Left = SystemParameters.PrimaryScreenWidth / 2 - mw.Width / 2;
                                    mw.Left = Left + Width / 2 - mw.Width / 2;
                                    mw.Top = Top + Height / 2 - mw.Height / 2;
                                    KeyB = null;
                                    mw.Topmost = true;
                                    mw.ShowDialog();
                                    return;
                                }
                            }
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {
                                if (element == xel_ToEdit)
                                {
                                    element.SetAttributeValue(STR_Name, new_string);
                                    SaveChannelUserSettings(FileSource);
                                    ShowKeys.Refresh();
                                }
                            }
                            KeyB = null;
                        }
                        else
                        {
                            KeyB = null;
                            return;
                        }
                    }
                    else
                    {
                        // Outside delete and edit modes a text item is used as a name: it goes to
                        // the selected strip as its channel name, with the 0-based index tag - 1.
                        if (SelectedChannelControl != null && SelectedChannelControl.IsSelected)
                        {
                            int tag = Convert.ToInt32(SelectedChannelControl.Tag);
                            bool Currentodd = IsOdd(tag);

                            //We are only changing channel Names.
                            string new_string = ((Button)sender).Content.ToString();
                            // The name box is updated here as well as by the setup object, so it
                            // shows the new name at once.
                            ChannelsSetupControl.SetChannelName(tag - 1, new_string);

                            txtChannelName.Text = new_string;
                        }
                    } 
                }
                if (clickStyle == folderstyle)
                {
                    // Delete mode removes the matching folder element; its children go with it,
                    // and the library is saved.
                    if (DeleteMode)
                    {
                        foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                        {
                            string name_pair = element.Attribute(STR_Name).Value; //get pair string e.g. name
                            string type_pair = element.Attribute(STR_Type).Value; //get pair string e.g. text or folder
                            if (name_pair == ((Button)sender).Content.ToString() && type_pair == STR_Folder)
                            {
                                element.Remove();
                                SaveChannelUserSettings(FileSource);
                                break;
                            }
                        }
                        ShowKeys.Refresh();
                    }
                    else if (EditMode)
                    {
                        string smessage = ((Button)sender).Content.ToString();
                        string new_string = "";

                        string RegExp = "^((?=\\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\\p{L}\\p{N}\\s\\-\\.\\(\\)]*$";
                        keyb = TouchKeyboard.GetTouchKeyboard(0, "Rename", smessage,15, RegExp, "",false);
                        keyb.ShowKbd(this);
                        if (keyb.Result)
                        {
                            string new_string_aposformatted = keyb.Text;
                                // Folder names keep spaces as underscores, because a folder name
                                // is also used as an XML element name in the path; PathLabel turns
                                // them back into spaces.
                                new_string = new_string_aposformatted.Replace(' ', '_');
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {
                                string name_pair = element.Attribute(STR_Name).Value;
                                string type_pair = element.Attribute(STR_Type).Value;
                                if (name_pair == ((Button)sender).Content.ToString() && type_pair == STR_Folder)
                                {
                                    xel_ToEdit = element;
                                    break;

                                }
                            }
                            if (xel_ToEdit == null)
                            {
                                KeyB = null;
                                return;
                            }
                            string old_type = xel_ToEdit.Attribute(STR_Type).Value;
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {
                                string name_pair = element.Attribute(STR_Name).Value;
                                string type_pair = element.Attribute(STR_Type).Value;

                                if (old_type == type_pair && new_string.ToLower() == name_pair.ToLower())
                                {
                                    MessageBoxWnd mw = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                                    mw.MessageBoxWind(0, name_pair, "Item already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.NORMAL, false);
                                    mw.Left = SystemParameters.PrimaryScreenWidth / 2 - mw.Width / 2;
                                    mw.Left = Left + Width / 2 - mw.Width / 2;
                                    mw.Top = Top + Height / 2 - mw.Height / 2;
                                    KeyB = null;
                                    mw.Topmost = true;
                                    mw.ShowDialog();
                                    return;
                                }
                            }
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {
                                if (element == xel_ToEdit)
                                {
                                    element.SetAttributeValue(STR_Name, new_string);
                                    // Children of a folder are elements named after it, so after
                                    // the folder's Name is changed the path steps into the old
                                    // name and each child element is renamed to the new one; the
                                    // last segment is then removed again.
                                    xPath.Append("/" + ((Button)sender).Content);
                                    foreach (XElement       element1 in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                                    {

                                        element1.Name = new_string;
                                    }
                                    SaveChannelUserSettings(FileSource);
                                    string newXPATH = RemoveLastNode(xPath.ToString());
                                    xPath.Length = 0;
                                    xPath.Append(newXPATH);
                                    ShowKeys.XPath = xPath.ToString();
                                    if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                                    {
                                        xPath.Length = 0;
                                        xPath.Append(STR_KeyEntryKeyNameListKey);
                                        ShowKeys.XPath = xPath.ToString();
                                        KeyList.DataContext = ShowKeys;
                                        ShowKeys.Refresh();
                                        KeyB = null;
                                        Logger.Write("AK Disconnected Item in XPath in OnDictionaryClick ChannelsSetupWnd A1");
                                        return;
                                    }
                                    ShowKeys.Refresh();
                                    // Turns the path into a label, e.g.
                                    // "/KeyEntry/KeyNameList/Key/Drums/Kick_Set" becomes " > Drums
                                    // > Kick Set"; the back button shows the last part, "Kick
                                    // Set", and the list narrows from 1832 to 1680 to make room
                                    // for it.
                                    PathLabel.Content = xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                                    PathLabel.Content = PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
                                    if (PathLabel.Content.ToString()== string.Empty)
                                    {
                                        brdrBack.Visibility = Visibility.Collapsed;
                                        akBackBtn.Content = "";
                                        KeyList.Width = 1832;
                                        scollViewer.Width = 1832;
                                    }
                                    else
                                    {
                                        brdrBack.Visibility = Visibility.Visible;
                                        string tempstr = PathLabel.Content.ToString();
                                        string[] splitwhole = tempstr.Split('>');
                                        akBackBtn.Content = (splitwhole[splitwhole.Length - 1].Trim());
                                        KeyList.Width = 1680;
                                        scollViewer.Width = 1680;
                                    }
                                }
                            }
                            KeyB = null;
                        }
                        else
                        {
                            KeyB = null;
                            return;
                        }
                    }
                    else
                    {
                        // Opening a folder appends its name to the path, rebinds the list, resets
                        // the stored scroll offset and scrolls back to the first item.
                        xPath.Append("/" + ((Button)sender).Content);
                        ShowKeys.XPath = xPath.ToString();
                        if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                        {
                            xPath.Length = 0;
                            xPath.Append(STR_KeyEntryKeyNameListKey);
                            ShowKeys.XPath = xPath.ToString();
                            KeyList.DataContext = ShowKeys;
                            ShowKeys.Refresh();
                            Logger.Write("AK Disconnected Item in XPath in OnDictionaryClick ChannelsSetupWnd A2");
                            return;
                        }
                        KeyList.DataContext = ShowKeys;
                        ShowKeys.Refresh();
                        KeyList.DataContext = ShowKeys;
                        TotalOffset = 0;
                        if (KeyList.Items.Count > 0) KeyList.ScrollIntoView(KeyList.Items.GetItemAt(0));
                    }
                }

            }
            // Runs after every branch that did not return, so the label, back button and edge
            // arrows match xPath after the click.
            PathLabel.Content = xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
            PathLabel.Content = PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
            ListBoxEdgeScrollIndicatorsUpdate(TotalWidth, TotalOffset);
            if (PathLabel.Content.ToString()== string.Empty)
            {
                brdrBack.Visibility = Visibility.Collapsed;
                akBackBtn.Content = "";
                KeyList.Width = 1832;
                scollViewer.Width = 1832;
            }
            else
            {
                brdrBack.Visibility = Visibility.Visible;
                string tempstr = PathLabel.Content.ToString();
                string[] splitwhole = tempstr.Split('>');
                akBackBtn.Content = (splitwhole[splitwhole.Length - 1].Trim());
                KeyList.Width = 1680;
                scollViewer.Width = 1680;
            }
            // Blocks the UI thread for 50 ms before returning.
            System.Threading.Thread.Sleep(50);
        }

        /// <summary>
        /// Handles KeyList Loaded Event.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The RoutedEventArgs.</param>
        private void KeyList_Loaded(object sender, RoutedEventArgs e)
        {
            // Binds the list to the library file at the root path; with no file, the list stays
            // unbound and xPath stays empty.
            if (File.Exists(FileSource))
            {
                ShowKeys.Source = new Uri(FileSource);
                ShowKeys.XPath = STR_KeyEntryKeyNameListKey;
                xPath.Append(STR_KeyEntryKeyNameListKey);
                KeyList.DataContext = ShowKeys;
                ShowKeys.Refresh();
            }
            KeyList.UpdateLayout();
        }


        /// <summary>
        /// Reloads the library file each time the window is activated, replacing the shared
        /// document and refreshing the list.
        /// </summary>
        private void ChannelSetupWindow_Activated(object sender, EventArgs e)
        {
            SetListSource(UserSettingsFolder.ChannelSettingsDictionary);
            KeyList.UpdateLayout();          
            ShowKeys.Refresh();
        }

        private void KeyList_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
        }

        private string FileSource = "";
        /// <summary>
        /// Loads xmlSource into the shared SourceShow and keeps its path as FileSource. A missing
        /// file leaves both as they were, and a load error is logged at Critical level.
        /// </summary>
        public void SetListSource(string xmlSource)
        {
            Debug.Assert(!string.IsNullOrEmpty(xmlSource), "xmlSource is null or empty.");

            try
            {
                if (System.IO.File.Exists(xmlSource))
                {
                    SourceShow = XDocument.Load(xmlSource);
                    FileSource = xmlSource; 
                }


            }
            catch (Exception e)
            {
                Logger.Write(string.Format("Exception {0}", e), EcoProp.ProcessName, 0, 0, TraceEventType.Critical);
            }
        }

        /// <summary>
        /// Updates binding via fieldname.
        /// </summary>
        /// <param name="fieldName">The Fieldname.</param>
        private void NotifyUpdate(string fieldName)
        {
            Debug.Assert(!string.IsNullOrEmpty(fieldName), "fieldName is null or empty.");

            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        /// <summary>
        /// Turning delete mode on first turns edit mode off and then disables the add, add folder,
        /// back and edit buttons. The order matters, because EditMode's false branch re-enables
        /// add, add folder and back. The banner shows Edit Mode while edit mode is on, then Delete
        /// Mode, else Setup Mode.
        /// </summary>
        public bool DeleteMode
        {
            set
            {
                deleteMode = value;
                NotifyUpdate(STR_DeleteMode);
                if (EditMode)
                {
                    DictionaryList.BorderBrush = new SolidColorBrush(Colors.Gold);
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = new SolidColorBrush(Colors.Gold);
                    ModeIndicator.Content = "Edit Mode";
                }
                else if (deleteMode)
                {
                    DictionaryList.BorderBrush = new SolidColorBrush(Colors.Red);
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = new SolidColorBrush(Colors.Red);
                    ModeIndicator.Content = "Delete Mode";
                }
                else
                {
                    DictionaryList.BorderBrush = new SolidColorBrush(Colors.Transparent);
                    ModeIndicator.Foreground = new SolidColorBrush(Colors.White);
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Content = "Setup Mode";
                }



                if (deleteMode == true)
                {
                    EditMode = false;
                    akAdd.IsEnabled = false;
                    akAddFolder.IsEnabled = false;
                    akBackBtn.IsEnabled = false;
                    btnEditMode.IsEnabled = false;
                    akAdd.Opacity = 0.4;
                    akAddFolder.Opacity = 0.4;
                    akBackBtn.Opacity = 0.4;
                    btnEditMode.Opacity = 0.4;
                }
                else if (deleteMode == false && EditMode == false)
                {
                    akAdd.IsEnabled = true;
                    akAddFolder.IsEnabled = true;
                    akBackBtn.IsEnabled = true;
                    btnEditMode.IsEnabled = true;
                    akAdd.Opacity = 1;
                    akAddFolder.Opacity = 1;
                    akBackBtn.Opacity = 1;
                    btnEditMode.Opacity = 1;
                }

            }

            get
            {
                return deleteMode;
            }
        }

        /// <summary>
        /// Turning edit mode on turns delete mode off and disables the delete, add, add folder and
        /// back buttons; the apply button is hidden in every case. Turning it off re-enables those
        /// buttons and the delete button whatever delete mode is, which is why DeleteMode's setter
        /// calls it before disabling its own buttons.
        /// </summary>
        public bool EditMode
        {
            set
            {
                editMode = value;
                NotifyUpdate(STR_EditMode);
                if (editMode)
                {
                    DictionaryList.BorderBrush = new SolidColorBrush(Colors.Gold);
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = new SolidColorBrush(Colors.Gold);
                    ModeIndicator.Content = "Edit Mode";
                }
                else if (DeleteMode)
                {
                    DictionaryList.BorderBrush = new SolidColorBrush(Colors.Red);
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = new SolidColorBrush(Colors.Red);
                    ModeIndicator.Content = "Delete Mode";
                }
                else
                {
                    DictionaryList.BorderBrush = new SolidColorBrush(Colors.Transparent);
                    ModeIndicator.Visibility = Visibility.Visible;
                    ModeIndicator.Foreground = new SolidColorBrush(Colors.White);
                    ModeIndicator.Content = "Setup Mode";
                }
                if (editMode == true)
                {
                    DeleteMode = false;
                    btnApply.Visibility = Visibility.Hidden;
                    btnDeleteMode.IsEnabled = false;
                    btnDeleteMode.Opacity = 0.4;
                    akAdd.IsEnabled = false;
                    akAddFolder.IsEnabled = false;
                    akBackBtn.IsEnabled = false;
                    akAdd.Opacity = 0.4;
                    akAddFolder.Opacity = 0.4;
                    akBackBtn.Opacity = 0.4;
                }
                else if (DeleteMode == false && editMode == false)
                {
                    akAdd.IsEnabled = true;
                    akAddFolder.IsEnabled = true;
                    akBackBtn.IsEnabled = true;
                    akAdd.Opacity = 1;
                    akAddFolder.Opacity = 1;
                    akBackBtn.Opacity = 1;
                    btnApply.Visibility = Visibility.Hidden;
                }
                if (editMode == false)
                {
                    btnApply.Visibility = Visibility.Hidden;
                    btnDeleteMode.IsEnabled = true;
                    btnDeleteMode.Opacity = 1;
                    akAdd.IsEnabled = true;
                    akAddFolder.IsEnabled = true;
                    akBackBtn.IsEnabled = true;
                    akAdd.Opacity = 1;
                    akAddFolder.Opacity = 1;
                    akBackBtn.Opacity = 1;
                }




            }

            get
            {
                return editMode;
            }
        }

        /// <summary>
        /// Handles Add Folder Button Click Event.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The RoutedEventArgs.</param>
        private void ClickAddFolder(object sender, RoutedEventArgs e)
        {
            // Adds a folder at the current path. The typed name is stored with underscores for
            // spaces and rejected if a folder of that name, ignoring case, already exists here.
            // The write happens while CHANNEL.LOCK exists in the user settings folder, and an
            // existing lock file stops the add with a message.
            try
            {
                string new_string = "";
                string regval_string_aposformatted = "";
                if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                {
                    xPath.Length = 0;
                     xPath.Append(STR_KeyEntryKeyNameListKey);
                     ShowKeys.XPath = xPath.ToString();
                     KeyList.DataContext = ShowKeys;
                     ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in XPath in ClickAddFolder Channels 1");
                    return;
                }

                if (((Button)sender).Content.Equals("{DisconnectedItem}"))
                {
                    xPath.Length = 0;
                    xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = xPath.ToString();
                KeyList.DataContext = ShowKeys;
                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in ClickAddFolder Channels 1");
                    return;
                }



                string RegExp = "^((?=\\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\\p{L}\\p{N}\\s\\-\\.\\(\\)]*$";
                // New folder names follow the same pattern and 15-character limit as renames.
                keyb = TouchKeyboard.GetTouchKeyboard(0, "New folder", "", 15, RegExp, "", false);
                keyb.Left = Left + Width / 2 - KeyB.Width / 2;
                keyb.Top = Top + Height / 2 - KeyB.Height / 2;
                if (!IsOnSideCarScreen)
                {
                    keyb.ShowKbd(this);
                }
                else
                    keyb.ShowKbd(this);

                if (keyb.Result)
                {
                    new_string = keyb.Text;
                    KeyB = null;
                }
                else
                {
                    KeyB = null;
                    return;
                }
                    regval_string_aposformatted = new_string.Replace(' ', '_');
                    // Appending "/Add" and removing the last node leaves xPath as it was; the last
                    // segment is then the element name the new folder gets, e.g. "Key" at the
                    // root.
                    xPath.Append("/Add");
                    string newXPATH = RemoveLastNode(xPath.ToString());
                    xPath.Length = 0;
                    xPath.Append(newXPATH);
                    string[] splitwhole = xPath.ToString().Split('/');
                    string oldstr = splitwhole[splitwhole.Length - 1];
                    if (oldstr.Equals("{DisconnectedItem}"))
                    {
                        xPath.Length = 0;
                        xPath.Append(STR_KeyEntryKeyNameListKey);
                        ShowKeys.XPath = xPath.ToString();
                        KeyList.DataContext = ShowKeys;
                        ShowKeys.Refresh();
                        Logger.Write("AK Disconnected Item in ClickAddFolder Channels 2");
                        return;
                    }
                    if (regval_string_aposformatted.Equals("{DisconnectedItem}"))
                    {
                        xPath.Length = 0;
                        xPath.Append(STR_KeyEntryKeyNameListKey);
                        ShowKeys.XPath = xPath.ToString();
                    KeyList.DataContext = ShowKeys;
                        ShowKeys.Refresh();
                        Logger.Write("AK Disconnected Item in ClickAdd Channels 3");
                        return;
                    }

                    XElement newElement = new XElement(oldstr, new XAttribute(STR_Name, regval_string_aposformatted), new XAttribute(STR_Type, STR_Folder));
                    foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                    {

                        string name_pair = element.Attribute(STR_Name).Value;
                        string type_pair = element.Attribute(STR_Type).Value;
                        // Only folders are compared, so a text item with the same name does not
                        // block the new folder.
                        if (type_pair == STR_Folder && name_pair.ToLower() == regval_string_aposformatted.ToLower())
                        {
                            MessageBoxWnd mw = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            mw.MessageBoxWind(0, regval_string_aposformatted, "Folder already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.NORMAL, false);
                            mw.Left = SystemParameters.PrimaryScreenWidth / 2 - mw.Width / 2;
                            mw.Left = Left + Width / 2 - mw.Width / 2;
                            mw.Top = Top + Height / 2 - mw.Height / 2;
                            mw.Topmost = true;
                            mw.ShowDialog();
                            return;
                        }

                    }

                    // The lock file is created before the edit and deleted in the finally block,
                    // so it is removed even when the edit throws.
                    string UpdateKeyboardLockForFile = UserSettingsFolder.UserSettingsPath + @"\CHANNEL.LOCK";

                    if (File.Exists(UpdateKeyboardLockForFile))
                    {
                        MessageBoxWnd MessWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                        MessWnd.MessageBoxWind(0, "Not allowed", "File is in use", MessageBoxButton.OK, MessageBoxWnd.MessageType.NORMAL, false);
                        MessWnd.ShowDialog();
                        return;
                    }
                    using (File.Create(UpdateKeyboardLockForFile))
                    { } 

                    try
                    {
                    string[] splitwhole1 = xPath.ToString().Split('/');
                    // With items at this path, the new folder is inserted before the first one, so
                    // it is listed first.
                    if (sourceShow.XPathSelectElements(xPath.ToString()).Count() > 0)
                    {
                        sourceShow.XPathSelectElements(xPath.ToString()).ToList().First().AddBeforeSelf(newElement);
                    }
                    else
                    {
                        // No items at this path: the path moves up a level to rebuild the parent.
                        // At the root, the first KeyNameList element is replaced by a new one
                        // holding only the folder; deeper, the first element at the parent path is
                        // replaced by a folder with the same Name that holds only the new folder.
                        // xPath is restored afterwards.
                        string tempKeyBoardSettingsxmlXpath = xPath.ToString();
                        string newXPATH2 = RemoveLastNode(xPath.ToString());
                        xPath.Length = 0;
                        xPath.Append(newXPATH2);
                        if (xPath.ToString() == "/KeyEntry/KeyNameList")
                        {
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {
                                // Built from the last two path segments, e.g. KeyNameList holding
                                // a Key element with the new Name and Type Folder.
                                XElement newElement1 = new XElement(splitwhole1[splitwhole1.Length - 2], new XElement(splitwhole1[splitwhole1.Length - 1], new XAttribute(STR_Name, regval_string_aposformatted), new XAttribute(STR_Type, STR_Folder)));
                                sourceShow.XPathSelectElements(xPath.ToString()).ToList().First().AddAfterSelf(newElement1);
                                element.Remove();
                                break;
                            }
                        }
                        else
                        {
                            foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                            {
                                XElement newElement1 = new XElement(new XElement(splitwhole1[splitwhole1.Length - 1], new XAttribute(STR_Name, regval_string_aposformatted), new XAttribute(STR_Type, STR_Folder)));
                                string tempOldName = element.Attribute(STR_Name).Value.ToString();
                                XElement newElement2 = new XElement(splitwhole1[splitwhole1.Length - 2], new XAttribute(STR_Name, tempOldName), new XAttribute(STR_Type, STR_Folder), newElement1);
                                sourceShow.XPathSelectElements(xPath.ToString()).ToList().First().AddAfterSelf(newElement2);
                                element.Remove();
                                break;
                            }
                        }

                        xPath.Length = 0;
                        xPath.Append(tempKeyBoardSettingsxmlXpath);
                    }
                    SaveChannelUserSettings(FileSource);
                    ShowKeys.XPath = xPath.ToString();
                    if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                    {
                        xPath.Length = 0;
                        xPath.Append(STR_KeyEntryKeyNameListKey);
                        ShowKeys.XPath = xPath.ToString();
                        KeyList.DataContext = ShowKeys;
                        ShowKeys.Refresh();
                        Logger.Write("AK Disconnected Item in XPath in ClickAddFolder ChannelsSetupWnd X1");
                        return;
                    }
                    ShowKeys.Refresh();
                    PathLabel.Content = xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                    PathLabel.Content = PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
                    if (PathLabel.Content.ToString()== string.Empty)
                    {
                        brdrBack.Visibility = Visibility.Collapsed;
                        akBackBtn.Content = "";
                        KeyList.Width = 1832;
                        scollViewer.Width = 1832;
                    }
                    else
                    {
                        brdrBack.Visibility = Visibility.Visible;
                        string tempstr = PathLabel.Content.ToString();
                        string[] splitwhole2 = tempstr.Split('>');
                        akBackBtn.Content = (splitwhole2[splitwhole2.Length - 1].Trim());
                        KeyList.Width = 1680;
                        scollViewer.Width = 1680;
                    }
                    }
                    finally
                    {
                        File.Delete(UpdateKeyboardLockForFile);
                    }
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Drops the last segment of a slash path: "/KeyEntry/KeyNameList/Key/Drums" splits into
        /// "", KeyEntry, KeyNameList, Key, Drums and is rebuilt as "/KeyEntry/KeyNameList/Key". A
        /// path with no slash gives an empty string.
        /// </summary>
        private static string RemoveLastNode(string xPath)
        {
            Debug.Assert(!string.IsNullOrEmpty(xPath), "xPath is null or empty.");

            string[] xPathArray = xPath.Split('/');

            string str = string.Empty;

            for (int i = 0; i < xPathArray.Length - 1; i++)
            {
                if (i == xPathArray.Length - 2)
                {
                    str = str + xPathArray[i];
                }
                else
                {
                    str = string.Format(STR_Format, str, xPathArray[i]);
                }
            }

            return str;
        }

        /// <summary>
        /// Adds a text item at the current path under the same rules and lock file as
        /// ClickAddFolder, except that the name keeps its spaces and the duplicate check looks at
        /// text items. The item goes after the last one at the path.
        /// </summary>
        private void ClickAdd(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                {
                    xPath.Length = 0;
                    xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = xPath.ToString();
                KeyList.DataContext = ShowKeys;
                    ShowKeys.Refresh();

                    Logger.Write("AK Disconnected Item in XPath in ClickAdd Channels 1");
                    return;
                }

                if (((Button)sender).Content.Equals("{DisconnectedItem}"))
                {
                    xPath.Length = 0;
                    xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = xPath.ToString();
                KeyList.DataContext = ShowKeys;
                    ShowKeys.Refresh();

                    Logger.Write("AK Disconnected Item in ClickAdd Channels 1");
                    return;
                }

                string new_string = "";
                string regval_string_aposformatted = "";
                string RegExp = "^((?=\\p{L})(?=[^零])(?=[^一])(?=[^二])(?=[^三])(?=[^四])(?=[^五])(?=[^六])(?=[^七])(?=[^八])(?=[^九])(?=[^壹])(?=[^贰])(?=[^叁])(?=[^肆])(?=[^伍])(?=[^陆])(?=[^柒])(?=[^捌])(?=[^玖]))[\\p{L}\\p{N}\\s\\-\\.\\(\\)]*$";
                keyb = TouchKeyboard.GetTouchKeyboard(0, "Add item", "", 15, RegExp , "",false);

                keyb.Left = Left + Width / 2 - KeyB.Width / 2;
                keyb.Top = Top + Height / 2 - KeyB.Height / 2;
                if (!IsOnSideCarScreen)
                {
                    keyb.ShowKbd(this);
                }
                else
                    keyb.ShowKbd(this);

                if (keyb.Result)
                {
                    new_string = keyb.Text;
                    KeyB = null;
                }
                else
                {
                    KeyB = null;
                    return;
                }
                regval_string_aposformatted = new_string;

                // Only text items are compared, ignoring case, so a folder with the same name does
                // not block the add.
                int count = sourceShow.XPathSelectElements(xPath.ToString()).ToList().Count;
                if (count > 0)
                {
                    foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                    {
                        string name_pair = element.Attribute(STR_Name).Value;
                        string type_pair = element.Attribute(STR_Type).Value;
                        if (type_pair == STR_Text && name_pair.ToLower() == regval_string_aposformatted.ToLower())
                        {
                            MessageBoxWnd mw = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                            mw.MessageBoxWind(0, name_pair, "Item already exists", MessageBoxButton.OK, MessageBoxWnd.MessageType.NORMAL, false);
                            mw.Left = SystemParameters.PrimaryScreenWidth / 2 - mw.Width / 2;
                            mw.Left = Left + Width / 2 - mw.Width / 2;
                            mw.Top = Top + Height / 2 - mw.Height / 2;
                            mw.Topmost = true;
                            mw.ShowDialog();
                            return;
                        }

                    }
                }

                string UpdateKeyboardLockForFile = UserSettingsFolder.UserSettingsPath + @"\CHANNEL.LOCK";

                if (File.Exists(UpdateKeyboardLockForFile))
                {
                    MessageBoxWnd MessWnd = MessageBoxWnd.GetMessagWnd(200, 0, 2);
                    MessWnd.MessageBoxWind(0, "Not allowed", "File is in use", MessageBoxButton.OK, MessageBoxWnd.MessageType.NORMAL, false);
                    MessWnd.ShowDialog();
                    return;
                }
                using (File.Create(UpdateKeyboardLockForFile))
                { }

                try
                {
                string[] splitwhole = xPath.ToString().Split('/');
                // The new item is named after the last path segment, so it is found by the current
                // XPath.
                XElement newElement1 = new XElement(splitwhole[splitwhole.Length - 1], new XAttribute(STR_Name, regval_string_aposformatted), new XAttribute(STR_Type, STR_Text));
                //Add item at end
                if (sourceShow.XPathSelectElements(xPath.ToString()).ToList().Any())
                {
                    sourceShow.XPathSelectElements(xPath.ToString()).ToList().Last().AddAfterSelf(newElement1);
                }
                else
                {
                    // Empty path: the first element at the parent path is replaced by a folder
                    // named after the last segment that holds the new item, e.g. adding "Vox" at
                    // .../Key/Drums gives <Key Name="Drums" Type="Folder"><Drums Name="Vox"
                    // Type="Text"/></Key>.
                    string tempKeyBoardSettingsxmlXpath = xPath.ToString();
                    string newXPATH2 = RemoveLastNode(xPath.ToString());
                    xPath.Length = 0;
                    xPath.Append(newXPATH2);
                    foreach (XElement element in sourceShow.XPathSelectElements(xPath.ToString()).ToList())
                    {
                        XElement newElement2 = new XElement(splitwhole[splitwhole.Length - 2], new XAttribute(STR_Name, splitwhole[splitwhole.Length - 1]), new XAttribute(STR_Type, STR_Folder), newElement1);
                        sourceShow.XPathSelectElements(xPath.ToString()).ToList().First().AddAfterSelf(newElement2);
                        element.Remove();
                        break;
                    }

                    xPath.Length = 0;
                    xPath.Append(tempKeyBoardSettingsxmlXpath);
                }

                SaveChannelUserSettings(FileSource);
                ShowKeys.XPath = xPath.ToString();
                if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                {
                    xPath.Length = 0;
                    xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = xPath.ToString();
                KeyList.DataContext = ShowKeys;
                    ShowKeys.Refresh();

                    Logger.Write("AK Disconnected Item in XPath in ClickAdd BusesSetupWnd X2");
                    return;
                }
                ShowKeys.Refresh();
                PathLabel.Content = xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                PathLabel.Content = PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
                if (PathLabel.Content.ToString()== string.Empty)
                {
                    brdrBack.Visibility = Visibility.Collapsed;
                    akBackBtn.Content = "";
                    KeyList.Width = 1832;
                    scollViewer.Width = 1832;
                }
                else
                {
                    brdrBack.Visibility = Visibility.Visible;
                    string tempstr = PathLabel.Content.ToString();
                    string[] splitwhole2 = tempstr.Split('>');
                    akBackBtn.Content = (splitwhole2[splitwhole2.Length - 1].Trim());
                    KeyList.Width = 1680;
                    scollViewer.Width = 1680;
                }

                ListBoxEdgeScrollIndicatorsUpdate(TotalWidth, TotalOffset);
                }
                finally
                {
                    File.Delete(UpdateKeyboardLockForFile);
                }
            }
            catch (Exception ex)
            {
                Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName, 0, 0, TraceEventType.Critical);
                BaseObject.dumpStack();
            }
        }

        /// <summary>
        /// Flips edit mode; the setter turns delete mode off when edit mode turns on.
        /// </summary>
        private void Btn_EditMode(object sender, RoutedEventArgs e)
        {
            EditMode = !EditMode;
        }

        private void Btn_Apply(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Flips delete mode; the setter turns edit mode off when delete mode turns on.
        /// </summary>
        private void BackBtn_DeleteMode(object sender, RoutedEventArgs e)
        {
            DeleteMode = !DeleteMode;
        }

        /// <summary>
        /// Moves one folder up unless the path is already the root, then updates the label, back
        /// button, scroll position and edge arrows.
        /// </summary>
        private void UpOneLevel()
        {
            if (xPath != null && !xPath.ToString().Equals(STR_KeyEntryKeyNameListKey))
            {
                string newXPATH = RemoveLastNode(xPath.ToString());
                xPath.Length = 0;
                xPath.Append(newXPATH);
                ShowKeys.XPath = xPath.ToString();
                if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
                {
                    xPath.Length = 0;
                    xPath.Append(STR_KeyEntryKeyNameListKey);
                    ShowKeys.XPath = xPath.ToString();
                    KeyList.DataContext = ShowKeys;
                    ShowKeys.Refresh();
                    Logger.Write("AK Disconnected Item in XPath in UpOneLevel ChannelsSetupWnd X3");
                    return;
                }
                ShowKeys.Refresh();
                PathLabel.Content = xPath.ToString().Replace(STR_KeyEntryKeyNameListKey, string.Empty).Replace("/", " > ").Replace('_', ' ');
                PathLabel.Content = PathLabel.Content.ToString().Replace(STR_KeyEntryKeyNameListKey1, string.Empty);
                if (PathLabel.Content.ToString() == string.Empty)
                {
                    brdrBack.Visibility = Visibility.Collapsed;
                    akBackBtn.Content = "";
                    KeyList.Width = 1832;
                    scollViewer.Width = 1832;
                }
                else
                {
                    brdrBack.Visibility = Visibility.Visible;
                    string tempstr = PathLabel.Content.ToString();
                    string[] splitwhole = tempstr.Split('>');
                    akBackBtn.Content = (splitwhole[splitwhole.Length - 1].Trim());
                    KeyList.Width = 1680;
                    scollViewer.Width = 1680;
                }
            }
            if (KeyList.Items.Count > 0) KeyList.ScrollIntoView(KeyList.Items.GetItemAt(0));
            ListBoxEdgeScrollIndicatorsUpdate(TotalWidth, TotalOffset);
        }

        /// <summary>
        /// A broken path jumps straight back to the root; otherwise the view moves one level up.
        /// </summary>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            if (ShowKeys.XPath.Contains("{DisconnectedItem}"))
            {
                xPath.Length = 0;
                xPath.Append(STR_KeyEntryKeyNameListKey);
                ShowKeys.XPath = xPath.ToString();
                KeyList.DataContext = ShowKeys;
                ShowKeys.Refresh();
                Logger.Write("AK Disconnected Item in XPath in BackBtn_Click Channels 1");
            }
            else
                UpOneLevel();
        }

        /// <summary>
        /// Strip chosen for naming and mode changes outside reorder mode; it stays referenced here
        /// even after its IsSelected is set to false.
        /// </summary>
        private ChannelControl SelectedChannelControl { get; set; }

        /// <summary>
        /// True for odd values, negatives included, since -3 % 2 is -1.
        /// </summary>
        public static bool IsOdd(int value)
        {
            return value%2 != 0;
        }
        private void DictBtn_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Saves the keyboard text as the name of the selected strip, then moves the selection to
        /// NextChannel and shows its title; when Channel and NextChannel are the same strip, the
        /// selection stays.
        /// </summary>
        private void OnClickedRenameExtracted(ChannelControl Channel,ChannelControl NextChannel)
        {
            int tag = Convert.ToInt32(SelectedChannelControl.Tag);

            string new_string = keyb.Text;
            ChannelsSetupControl.SetChannelName(tag - 1, new_string);
            if (Channel == NextChannel)
            {
                txtChannelName.Text = new_string;
            }
            else
            {
                txtChannelName.Text = NextChannel.TitletextLeft;
                SelectedChannelControl.IsSelected = false;
                NextChannel.IsSelected = true;
                SelectedChannelControl = NextChannel;
            }
        }

        /// <summary>
        /// Renames strips one after another with the touch keyboard. ChannelListlist is rebuilt
        /// from the shown items, leaving out the second strip of each stereo pair. Each pass shows
        /// the keyboard for the selected strip: Done saves and stops, cancel stops, and the arrows
        /// save and step to the next or previous listed strip. At most MaxInputChannels passes run.
        /// </summary>
        private void OnClickedRename(object sender, RoutedEventArgs e)
        {
            try
            {
                bool Loop = true;
                ChannelControl Channel = null;
                ChannelListlist.Clear();

                //remove bottom bits of stereo...

                int skippedStrips = 0;
                foreach (var item in ChannelView.Items)
                {
                    ChannelControl channel = (ChannelControl)(ChannelView.ItemContainerGenerator.ContainerFromItem(item));
                    // IsOdd(tag - 1) is true for even tags, e.g. tag 4 gives 3, so only the second
                    // strip of a stereo pair is skipped.
                    if (!(channel.ModeLeft == 2 && IsOdd(Convert.ToInt32(channel.Tag) - 1)))
                    {
                        ChannelListlist.Add(channel);
                    }
                    else
                    {
                        skippedStrips++;
                    }
                }
                int type = BaseObject.MaxInputChannels;
                do
                {
                    if (SelectedChannelControl != null && SelectedChannelControl.IsSelected && ChannelsSetupControl != null)
                    {
                        if (SelectedChannelControl.TitleLeft.Text.Contains(("{DisconnectedItem}")))
                            return;

                        // Names must start with a non-space character, followed by letters,
                        // digits, spaces and punctuation.
                        string RegExp = @"^([^\s])[\p{L}\p{Nd}\s\p{P}]*$";
                        if (KeyB == null)
                        {
                            // A keyboard is built only when none is held; later passes reuse it
                            // and just load the next strip's title.
                            keyb = TouchKeyboard.GetTouchKeyboard(0, "Rename", SelectedChannelControl.TitleLeft.Text, 15, RegExp, "", true);
                            keyb.ShowArrows = true;
                        }
                        else
                        {
                            KeyB.Text = SelectedChannelControl.TitleLeft.Text;
                        }
                        keyb.ShowArrows = true;
                        keyb.Left = Left + Width / 2 - KeyB.Width / 2;
                        keyb.Top = Top + Height / 2 - KeyB.Height / 2;
                        if (!IsOnSideCarScreen)
                        {
                            keyb.ShowKbd(this);
                        }
                        else
                            keyb.ShowKbd(this);

                        if (keyb.Result)
                        {
                            // An arrow press returns with Result true and Next or Last set; both
                            // flags are cleared before the next pass.
                            if(keyb.Next)
                            {
                                Console.WriteLine("KeyB.Next");
                                keyb.Next = false;
                                bool Valid = false;
                                foreach (var item in ChannelListlist)
                                {
                                    if (Valid)
                                    {
                                        OnClickedRenameExtracted(Channel, (ChannelControl)item);
                                        break;
                                    }
                                    else if (item == SelectedChannelControl)
                                    {
                                        Console.WriteLine("Found");
                                            // Index MaxInputChannels - 1 - skippedStrips is the
                                            // last entry when every strip is listed; renaming
                                            // there keeps the selection, and because Valid stays
                                            // false the loop ends.
                                            if ((ChannelControl)item == ChannelListlist[BaseObject.MaxInputChannels - 1 - skippedStrips])
                                            {
                                                OnClickedRenameExtracted((ChannelControl)item, (ChannelControl)item);
                                                break;
                                            }
                                        Channel = (ChannelControl)item;
                                        Valid = true;
                                    }

                                }
                                
                                // No strip after the selected one was handled, so the loop ends
                                // and the keyboard is dropped.
                                if(!Valid)
                                {
                                    keyb.Next = false;
                                    keyb.Last = false;
                                    Loop = false;
                                    KeyB = null;
                                }
                            }
                                 else if(keyb.Last)
                            {
                                Console.WriteLine("KeyB.Last");
                                keyb.Last = false;
                                // Previous is handled by reversing the list, reusing the
                                // next-strip search, and reversing it back.
                                ChannelListlist.Reverse();
                                bool Valid = false;
                                foreach (var item in ChannelListlist)
                                {        
                                    if(Valid)
                                    {
                                        OnClickedRenameExtracted(Channel, (ChannelControl)item);
                                        ChannelListlist.Reverse();
                                        break;
                                    }
                                    else if (item == SelectedChannelControl)
                                    {
                                        Valid = true;
                                            if ((ChannelControl)item == ChannelListlist[BaseObject.MaxInputChannels - 1 - skippedStrips])
                                            {
                                                OnClickedRenameExtracted((ChannelControl)item, (ChannelControl)item);
                                                ChannelListlist.Reverse();
                                                Valid = false;
                                                break;

                                            }
                                        Channel = (ChannelControl)item;

                                    }

                                }
                                if(!Valid)
                                {
                                    keyb.Next = false;
                                    keyb.Last = false;
                                    Loop = false;
                                    KeyB = null;
                                }
                            }
                                 else
                            {
                                // Done: saves the text as the selected strip's name and ends the
                                // loop.
                                Loop = false;
                                //Handle Done KeyEntry touch screen keyboard.
                                int tag = Convert.ToInt32(SelectedChannelControl.Tag);

                            string new_string = keyb.Text;
                            ChannelsSetupControl.SetChannelName(tag - 1, new_string);

                            txtChannelName.Text = new_string;
                        }
                        }
                        else
                        {
                            // Cancel ends the loop without saving and drops the keyboard.
                            keyb.Next = false;
                            keyb.Last = false;
                            Loop = false;
                            
                                KeyB = null;
                        }

                    }
                    // Counts passes so the loop ends after MaxInputChannels keyboards.
                    type--;
                    if (type == 0)
                    {
                        Loop = false;
                    }
                }
                while (Loop);

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), Array.Empty<object>()), "General", 0, 0, TraceEventType.Critical);
            }

        }

        /// <summary>
        /// Lights the mono toggle alone: it pops from scale 1 to 1.25 over 50 ms, and the other
        /// toggles go to 70% opacity with a shared scale of 1. Setting CurrentChannelMode last lets
        /// its setter apply mono to the selected strip. The other Activate methods follow the same
        /// steps for modes 1, 2 and 4.
        /// </summary>
        private void ActivateMonoChecked()
        {
          
            toggleLinked.IsChecked = false;
            toggleStereo.IsChecked = false;
            toggleMono.IsChecked = true; //Toggle image
            toggleTalkBack.IsChecked = false;

            // Unchecking the other toggles first can run their Unchecked handlers, which may set
            // the mode to -1 before it is set to 0 at the end.
            Storyboard storyBoard = new Storyboard();
            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleMono.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleMono.RenderTransform = ScaleT;
            toggleMono.Opacity = 1;

            DoubleAnimation scaleAnim2 = new DoubleAnimation();
            scaleAnim2.Duration = TimeSpan.FromMilliseconds(50);
            scaleAnim2.From = 1;
            scaleAnim2.To = 1.25;
            storyBoard.Children.Add(scaleAnim2);

            // One animation is begun on ScaleX, then retargeted to ScaleY and begun again.
            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(scaleAnim2, toggleMono);
            storyBoard.Begin();

            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(scaleAnim2, toggleMono);
            storyBoard.Begin();

            // The inactive toggles share one new transform at scale 1, which drops any earlier
            // pop.
            ScaleTransform SToneT = new ScaleTransform(1.0, 1.0);
            toggleLinked.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleLinked.RenderTransform = SToneT;
            toggleLinked.Opacity = 0.7;


            toggleStereo.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleStereo.RenderTransform = SToneT;
            toggleStereo.Opacity = 0.7;

            toggleTalkBack.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleTalkBack.RenderTransform = SToneT;
            toggleTalkBack.Opacity = 0.7;

            // The value must be set last, after all toggles are in their final state.
            CurrentChannelMode = 0;
        }

        private void OnMonoChecked(object sender, RoutedEventArgs e)
        {
            ActivateMonoChecked();
        }

    
        /// <summary>
        /// Clears and resets the mono toggle; the mode becomes -1 only when no mode toggle is left
        /// checked. The other Unchecked handlers do the same for their own toggle.
        /// </summary>
        private void OnMonoUnchecked(object sender, RoutedEventArgs e)
        {
            toggleMono.IsChecked = false; //Toggle image
            toggleMono.Opacity = 0.7;

            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleMono.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleMono.RenderTransform = ScaleT;

            // All four toggles are tested so that unchecking one while another is lit keeps the
            // current mode.
            if (toggleMono.IsChecked == false && toggleTalkBack.IsChecked == false && toggleLinked.IsChecked == false && toggleStereo.IsChecked == false)
            {
                CurrentChannelMode = -1;
            }
        }

        private void ActivateLinkedChecked()
        {
            toggleMono.IsChecked = false;
            toggleStereo.IsChecked = false;
            toggleLinked.IsChecked = true; //Toggle image
            toggleTalkBack.IsChecked = false;

            Storyboard storyBoard = new Storyboard();
            ScaleTransform SToneT = new ScaleTransform(1.0, 1.0);
            toggleLinked.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleLinked.RenderTransform = SToneT;
            toggleLinked.Opacity = 1;

            DoubleAnimation scaleAnim2 = new DoubleAnimation();
            scaleAnim2.Duration = TimeSpan.FromMilliseconds(50);
            scaleAnim2.From = 1;
            scaleAnim2.To = 1.25;
            storyBoard.Children.Add(scaleAnim2);

            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(scaleAnim2, toggleLinked);
            storyBoard.Begin();

            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(scaleAnim2, toggleLinked);
            storyBoard.Begin();

            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleMono.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleMono.RenderTransform = ScaleT;
            toggleMono.Opacity = 0.7;


            toggleStereo.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleStereo.RenderTransform = ScaleT;
            toggleStereo.Opacity = 0.7;

            toggleTalkBack.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleTalkBack.RenderTransform = ScaleT;
            toggleTalkBack.Opacity = 0.7;

            CurrentChannelMode = 1;
        }

        private void OnLinkedChecked(object sender, RoutedEventArgs e)
        {
            ActivateLinkedChecked();
        }


        private void OnLinkedUnchecked(object sender, RoutedEventArgs e)
        {

            toggleLinked.IsChecked = false; //Toggle image
            toggleLinked.Opacity = 0.7;

            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleLinked.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleLinked.RenderTransform = ScaleT;

            if (toggleMono.IsChecked == false && toggleTalkBack.IsChecked == false && toggleLinked.IsChecked == false && toggleStereo.IsChecked == false)
            {
                CurrentChannelMode = -1;
            }
        }

        private void ActivateStereoChecked()
        {
            toggleMono.IsChecked = false;
            toggleLinked.IsChecked = false;
            toggleStereo.IsChecked = true; //Toggle image
            toggleTalkBack.IsChecked = false;

            Storyboard storyBoard = new Storyboard();
            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleStereo.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleStereo.RenderTransform = ScaleT;
            toggleStereo.Opacity = 1;

            DoubleAnimation scaleAnim2 = new DoubleAnimation();
            scaleAnim2.Duration = TimeSpan.FromMilliseconds(50);
            scaleAnim2.From = 1;
            scaleAnim2.To = 1.25;
            storyBoard.Children.Add(scaleAnim2);

            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(scaleAnim2, toggleStereo);
            storyBoard.Begin();

            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(scaleAnim2, toggleStereo);
            storyBoard.Begin();

            ScaleTransform SToneT = new ScaleTransform(1.0, 1.0);
            toggleMono.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleMono.RenderTransform = SToneT;
            toggleMono.Opacity = 0.7;

            toggleLinked.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleLinked.RenderTransform = SToneT;
            toggleLinked.Opacity = 0.7;

            toggleTalkBack.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleTalkBack.RenderTransform = SToneT;
            toggleTalkBack.Opacity = 0.7;

            CurrentChannelMode = 2;
        }
        private void ActivateTalkBackChecked()
        {
            toggleMono.IsChecked = false;
            toggleStereo.IsChecked = false;
            toggleLinked.IsChecked = false;
            toggleTalkBack.IsChecked = true; //Toggle image

            Storyboard storyBoard = new Storyboard();
            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleTalkBack.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleTalkBack.RenderTransform = ScaleT;
            toggleTalkBack.Opacity = 1;

            DoubleAnimation scaleAnim2 = new DoubleAnimation();
            scaleAnim2.Duration = TimeSpan.FromMilliseconds(50);
            scaleAnim2.From = 1;
            scaleAnim2.To = 1.25;
            storyBoard.Children.Add(scaleAnim2);

            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleX"));
            Storyboard.SetTarget(scaleAnim2, toggleTalkBack);
            storyBoard.Begin();

            Storyboard.SetTargetProperty(scaleAnim2, new PropertyPath("RenderTransform.ScaleY"));
            Storyboard.SetTarget(scaleAnim2, toggleTalkBack);
            storyBoard.Begin();

            ScaleTransform SToneT = new ScaleTransform(1.0, 1.0);
            toggleMono.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleMono.RenderTransform = SToneT;
            toggleMono.Opacity = 0.7;

            toggleStereo.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleStereo.RenderTransform = SToneT;
            toggleStereo.Opacity = 0.7;


            toggleLinked.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleLinked.RenderTransform = SToneT;
            toggleLinked.Opacity = 0.7;

            CurrentChannelMode = 4;
        }
        private void OnTalkBackChecked(object sender, RoutedEventArgs e)
        {
            ActivateTalkBackChecked();
        }
        private void OnTalkBackUnchecked(object sender, RoutedEventArgs e)
        {

            toggleTalkBack.IsChecked = false; //Toggle image
            toggleTalkBack.Opacity = 0.7;

            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleTalkBack.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleTalkBack.RenderTransform = ScaleT;

            if (toggleMono.IsChecked == false && toggleTalkBack.IsChecked == false && toggleLinked.IsChecked == false && toggleStereo.IsChecked == false)
            {
                CurrentChannelMode = -1;
            }
        }

        private void OnStereoChecked(object sender, RoutedEventArgs e)
        {
            ActivateStereoChecked();
        }



        private void OnStereoUnchecked(object sender, RoutedEventArgs e)
        {

            toggleStereo.IsChecked = false; //Toggle image
            toggleStereo.Opacity = 0.7;

            ScaleTransform ScaleT = new ScaleTransform(1.0, 1.0);
            toggleStereo.RenderTransformOrigin = new Point(0.5, 0.5);
            toggleStereo.RenderTransform = ScaleT;

            if (toggleMono.IsChecked == false && toggleTalkBack.IsChecked == false && toggleLinked.IsChecked == false&& toggleStereo.IsChecked == false)
            {
                CurrentChannelMode = -1;
            }
        }

        /// <summary>
        /// Shows the edge arrows of the key list. With extent 3000 and width 1832: offset 100 hides
        /// the left arrow and shows the right; offset 1100 leaves 68 px to the right, under 120, so
        /// only the left shows; offset 500 leaves 668, so both show. An extent narrower than the
        /// list hides both.
        /// </summary>
        private void ListBoxEdgeScrollIndicatorsUpdate(double totalwidthval,double totaloffsetval)
        {
            double temp = totalwidthval;
            double temp3 = temp - KeyList.Width - totaloffsetval;

            if (totalwidthval < KeyList.Width)
            {
                ellipseLeft.Visibility = Visibility.Hidden;
                ellipseRight.Visibility = Visibility.Hidden;
            }
            else
            {
                if (totaloffsetval <= 120)
                {
                    ellipseLeft.Visibility = Visibility.Hidden;
                    ellipseRight.Visibility = Visibility.Visible;
                }
                else if (temp3 < 120)
                {
                    ellipseLeft.Visibility = Visibility.Visible;
                    ellipseRight.Visibility = Visibility.Hidden;
                }
                else
                {
                    ellipseLeft.Visibility = Visibility.Visible;
                    ellipseRight.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Stores the scroll extent and offset for later redraws and updates the arrows.
        /// </summary>
        private void OnScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            TotalWidth = e.ExtentWidth;
            TotalOffset = e.HorizontalOffset;
            ListBoxEdgeScrollIndicatorsUpdate(TotalWidth,TotalOffset);
        }

        #region *** Upadte ***
        /// <summary>
        /// Slides the window off the top of the screen (Top to -3000 over 0.2 s) instead of closing
        /// it, leaves edit and delete modes, marks it hidden and closes any open keyboard.
        /// </summary>
        public void CloseChannelSettingsWnd()
        {
            Top = -5;
            // The animation holds Top at -3000 after it ends, so the window stays off-screen.
            DoubleAnimation animation = new DoubleAnimation(
              -3000,   // To value
              new Duration(TimeSpan.FromSeconds(0.2)));  // Duration
            this.BeginAnimation(Window.TopProperty, animation);
            EditMode = false;
            DeleteMode = false;
            IsShown = false;
            if(KeyB != null)
            {
                KeyB.CloseKeyboard(false);               
            }
        }

        private void OnClickDone(object sender, RoutedEventArgs e)
        {
            CloseChannelSettingsWnd();
        }

        /// <summary>
        /// Right-button presses and releases on TouchKBD are marked handled, so they go no further.
        /// </summary>
        private void TouchKBD_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void TouchKBD_PreviewMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
        #endregion
       
        /// <summary>
        /// Set from outside: the window's screen is used to pick the drop offset, to index
        /// per-screen state arrays and to shift sidecar screen ids.
        /// </summary>
        public bool IsOnLeftScreen { get; set; }
        public int ScreenIndex { get; set; }

        public bool IsOnSideCarScreen { get; set; }

        public bool IsShown { get; set; }

        /// <summary>
        /// Fills ChannelListlist with the strip containers once the window has loaded;
        /// OnClickedRename rebuilds it before use.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            foreach (var item in ChannelView.Items)
            {
                ChannelControl channel = (ChannelControl)(ChannelView.ItemContainerGenerator.ContainerFromItem(item));
                ChannelListlist.Add(channel);
            }
        }

        List<ChannelControl> ChannelListlist = new List<ChannelControl>();

        /// <summary>
        /// Element chosen for renaming in OnDictionaryClick.
        /// </summary>
        XElement xel_ToEdit = null;

        /// <summary>
        /// Saves the shared library document to UserFile, then copies it, overwriting any existing
        /// copy, to the same file name in the folder held by the channel name storage state
        /// variable.
        /// </summary>
        private void SaveChannelUserSettings(string UserFile)
        {
            sourceShow.Save(UserFile);

            //COPY TO STORAGE LOCATION...
            StateVars sv;
            ChannelsSetupControl.SvMap.TryGetValue(ChannelsSetupObjIW.ChannelsSvIds.SV_CS_CHANNEL_NAME_STORAGE_PATH, out sv);
            string StorageLocation = ((StateVarsString)(object)sv).Data;
            //Copy to it
            string StorageLocationUserFile = Path.Combine(StorageLocation, Path.GetFileName(UserFile));
            File.Copy(UserFile, StorageLocationUserFile, true);
        }
    }
}
