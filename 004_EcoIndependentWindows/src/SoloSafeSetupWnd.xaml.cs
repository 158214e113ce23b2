/*
 * Shows one selectable strip per input channel and lets the user mark channels as solo safe. The
 * strips are built once in the constructor and found later by their names, Channel1 upward, so the
 * 1-based indices passed in by SoloSafeObjW must follow that naming. Clicks and the All and Reset
 * buttons change only the strips. Nothing leaves the window until OnClickDone collects one byte
 * per strip and hands the bytes to SoloSetupControl. Incoming names, pair modes and solo safe
 * blocks arrive through SetChannelControlName, SetChannelControlMode and UpdateSoloSafe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Galritra;
using Galritra.Objects;
using Galritra.Messages;

namespace EcoIndependentWindows
{
    /// <summary>
    /// Interaction logic for SoloSafeSetupWnd.xaml
    /// </summary>
    public partial class SoloSafeSetupWnd : Window
    {
        /// <summary>
        /// Must be assigned by whoever opens the window, because OnClickDone dereferences it
        /// without a null check.
        /// </summary>
        public SoloSafeObjW SoloSetupControl { get; set; }

        DeviceManager myDm;
        /// <summary>
        /// This list is also the ItemsSource of ChannelView, so its order is both the display order
        /// and the byte order used by UpdateSoloSafe and OnClickDone.
        /// </summary>
        List<ChannelControl> DefaultChannelList = new List<ChannelControl>();
        public SoloSafeSetupWnd(DeviceManager cDm)
        {
            InitializeComponent();
            myDm = cDm;
            // On the EcoEngine5 console type the content is pushed down by the notification bar
            // height, leaving that strip at the top free.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.EcoEngine5)
            {
                MainView.Margin = new Thickness(0.0, BaseObject.NotificationbarHeight, 0.0, 0.0);
            }

            //
            // Create 128 ChannelControls 
            //
            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                // Name and Tag are 1-based while ChannelNumber is 0-based; for example, i = 0
                // yields Channel1 with ChannelNumber 0. The Set methods below search by Name.
                ChannelControl channel = new ChannelControl()
                {
                    Name = "Channel" + (i + 1).ToString(),
                    TitletextLeft = "CH " + (i + 1).ToString(),
                    Margin = new Thickness(6, 5, 0, 5),
                    Tag = (i + 1).ToString(),
                    IsSelected = false,
                    IsOFF = false,
                    ChannelNumber = (byte)i,
                    ModeforLayers = 0,
                    SoloSafeSelect = 0
                };
                //the channel.ModeforLayers above is to disable the enable and select buttons
                //it means that the user can not interact with it
                channel.PreviewMouseDown += OnPreviewMouseDown;

                DefaultChannelList.Add(channel);
            }
            // The source is set only after the list is filled, because a plain List does not
            // report later additions to the view.
            ChannelView.ItemsSource = DefaultChannelList;   //bind the items control view to the default list
            ChannelView.UpdateLayout();
        }


        #region Process events from channel controls

        /// <summary>
        /// Toggle the solo safe selection of the clicked channel
        /// </summary>
        private void OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any value other than 1 counts as unselected, so clicking a strip that holds 2 from
            // an incoming block sets it to 1.
            if (((ChannelControl)sender).SoloSafeSelect == 1)
            {
                ((ChannelControl)sender).SoloSafeSelect = 0;
            }
            else
            {
                ((ChannelControl)sender).SoloSafeSelect = 1;
            }
        }
        #endregion

        #region solo safe
        /// <summary>
        /// Sets the solo safe selection of the channel controls
        /// </summary>
        /// <param name="Data"></param>
        public void UpdateSoloSafe(byte[] Data)
        {
            // Null blocks, and blocks of 16 bytes or fewer, are ignored entirely. Longer blocks
            // are copied byte by byte from the first strip: a 20-byte block updates strips 1 to 20
            // and leaves the rest as they were. Bytes beyond the strip count are dropped by the
            // break.
            int i = 0;
            if (Data != null)
            {
                if (Data.Length > 16)
                {
                    foreach (byte b in Data)
                    {
                        DefaultChannelList[i].SoloSafeSelect = (byte)b;
                        i++;
                        if (i >= DefaultChannelList.Count)
                        {
                            break;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Selects every strip locally; like Reset, this sends nothing until Done is clicked.
        /// </summary>
        private void OnClickedAll(object sender, RoutedEventArgs e)
        {
            foreach (ChannelControl channel in DefaultChannelList)
            {
                channel.SoloSafeSelect = (byte)1;
            }
        }
        
        /// <summary>
        /// Clears every strip locally; the cleared state is only sent when Done is clicked.
        /// </summary>
        private void OnClickedReset(object sender, RoutedEventArgs e)
        {
            foreach (ChannelControl channel in DefaultChannelList)
            {
                channel.SoloSafeSelect = (byte)0;
            }
        }

        /// <summary>
        /// Write the solo safe selection to the state variables
        /// </summary>
        private void OnClickDone(object sender, RoutedEventArgs e)
        {
            // Builds one byte per strip in list order, so byte 0 belongs to channel 1 and the
            // array length equals the strip count.
            byte[] mode = DefaultChannelList.Select(x => x.SoloSafeSelect).ToArray();
            //Write solo safe states into the solo safe object, it will notify when changed
            SoloSetupControl.SoloSafeDataChanged(mode);

            //close the window
            DoubleAnimation animation = new DoubleAnimation(-3000, new Duration(TimeSpan.FromSeconds(0.2)));
            // Moves the window's top edge to -3000 over 0.2 s, sliding it off screen. This handler
            // does not call Close, so the instance and its strips keep their state.
            this.BeginAnimation(Window.TopProperty, animation);
        }

        #endregion

        #region Public Function calls
        public void SetChannelControlName(int index, string name)
        {
            // index is 1-based to match the control names, and an index with no matching strip is
            // ignored. The title, which started as CH n, now shows the channel name, and the
            // number is written to ChannelNumberLeft instead.
            string searchstr = "Channel" + index.ToString();
            Object sc = DefaultChannelList.Find((x) => x.Name == searchstr);
            if (sc != null)
            {
                ((ChannelControl)sc).TitletextLeft = name;
                ((ChannelControl)sc).ChannelNumberLeft.Text = "Ch " + index.ToString();
            }
        }
        /// <summary>
        /// This will set the graphics of a channel pair according to its Ethernet input channel mode
        /// </summary>
        /// <param name="index1"></param>
        /// <param name="index2"></param>
        /// <param name="mode"></param>
        public void SetChannelControlMode(int index1, int index2, int mode)
        {
            // Both strips of the pair must exist; otherwise nothing changes.
            string searchstr = "Channel" + index1.ToString();
            Object sc = DefaultChannelList.Find((x) => x.Name == searchstr);
            if (sc != null)
            {
                //index2 is one higher than index1
                searchstr = "Channel" + index2.ToString();
                Object sc2 = DefaultChannelList.Find((x) => x.Name == searchstr);
                if (sc2 != null)
                {
                    // Each block below restyles both strips for one group of modes. Each block
                    // resets width, visibility and both link lines, so a pair leaving stereo gets
                    // its hidden second strip back. A mode in none of the groups leaves the pair
                    // as it was.
                    if (mode == (int)StateVarsSwitch.ModeValues.OFF)
                    {
                        ((ChannelControl)sc).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingNormal1");
                        ((ChannelControl)sc2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingNormal1");
                        SolidColorBrush brush = new SolidColorBrush((Color)FindResource("RectChannelSettingNormal1"));
                        ((ChannelControl)sc).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)sc2).AssignButtonLeft.Stroke = brush;
                        ((ChannelControl)sc).WidthVal = 100;
                        ((ChannelControl)sc2).WidthVal = 100;
                        ((ChannelControl)sc).Visibility = Visibility.Visible;
                        ((ChannelControl)sc2).Visibility = Visibility.Visible;
                        ((ChannelControl)sc).topLink.Visibility = Visibility.Hidden;
                        ((ChannelControl)sc).bottomLink.Visibility = Visibility.Hidden;

                        ((ChannelControl)sc2).topLink.Visibility = Visibility.Hidden;
                        ((ChannelControl)sc2).bottomLink.Visibility = Visibility.Hidden;
                        ((ChannelControl)sc).ModeLeft = 0;
                        ((ChannelControl)sc2).ModeLeft = 0;
                    }
                    switch (mode)
                    {
                        // Linked modes share one color, and the link lines are drawn only on the
                        // second strip, in that color. ModeLeft becomes 1 for all three variants.
                        case (int)StateVarsSwitch.ModeValues.LINK:
                        case (int)StateVarsSwitch.ModeValues.B_INTO_ALINK:
                        case (int)StateVarsSwitch.ModeValues.A_INTO_BLINK:
                            ((ChannelControl)sc).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingLinked1");
                            ((ChannelControl)sc2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingLinked1");
                            SolidColorBrush brush = new SolidColorBrush((Color)FindResource("RectChannelSettingLinked1"));
                            ((ChannelControl)sc).AssignButtonLeft.Stroke = brush;
                            ((ChannelControl)sc2).AssignButtonLeft.Stroke = brush;
                            ((ChannelControl)sc).WidthVal = 100;
                            ((ChannelControl)sc2).WidthVal = 100;
                            ((ChannelControl)sc).Visibility = Visibility.Visible;
                            ((ChannelControl)sc2).Visibility = Visibility.Visible;
                            ((ChannelControl)sc).topLink.Visibility = Visibility.Hidden;
                            ((ChannelControl)sc).bottomLink.Visibility = Visibility.Hidden;

                            ((ChannelControl)sc2).topLink.Stroke = brush;
                            ((ChannelControl)sc2).bottomLink.Stroke = brush;
                            ((ChannelControl)sc2).topLink.Visibility = Visibility.Visible;
                            ((ChannelControl)sc2).bottomLink.Visibility = Visibility.Visible;
                            ((ChannelControl)sc).ModeLeft = 1;
                            ((ChannelControl)sc2).ModeLeft = 1;
                            break;
                    }
                    switch (mode)
                    {
                        // Stereo widens the first strip to 220 and hides the second, so the pair
                        // shows as one strip. ModeLeft takes the STW value itself, unlike the
                        // linked group's 1.
                        case (int)StateVarsSwitch.ModeValues.STW:
                        case (int)StateVarsSwitch.ModeValues.B_INTO_ASTW:
                        case (int)StateVarsSwitch.ModeValues.A_INTO_BSTW:
                            ((ChannelControl)sc).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingStereo1");
                            ((ChannelControl)sc2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingStereo1");
                            SolidColorBrush brush = new SolidColorBrush((Color)FindResource("RectChannelSettingStereo1"));
                            ((ChannelControl)sc).AssignButtonLeft.Stroke = brush;
                            ((ChannelControl)sc2).AssignButtonLeft.Stroke = brush;
                            ((ChannelControl)sc).WidthVal = 220;
                            ((ChannelControl)sc2).WidthVal = 100;
                          
                            ((ChannelControl)sc2).Visibility = Visibility.Hidden;

                            ((ChannelControl)sc).topLink.Visibility = Visibility.Hidden;
                            ((ChannelControl)sc).bottomLink.Visibility = Visibility.Hidden;

                            ((ChannelControl)sc2).topLink.Visibility = Visibility.Hidden;
                            ((ChannelControl)sc2).bottomLink.Visibility = Visibility.Hidden;
                                ((ChannelControl)sc).ModeLeft = (int)StateVarsSwitch.ModeValues.STW;
                            ((ChannelControl)sc2).ModeLeft = (int)StateVarsSwitch.ModeValues.STW;
                            break;
                    }
                    switch (mode)
                    {
                        // Talkback modes are drawn like linked pairs but in the talkback color.
                        // ModeLeft takes the TalkBack value for all three variants.
                        case (int)StateVarsSwitch.ModeValues.TalkBack:
                        case (int)StateVarsSwitch.ModeValues.TalkBack_from_E1B1_Cards:
                        case (int)StateVarsSwitch.ModeValues.PhonesTalkBack_from_E1B1_Cards:
                            ((ChannelControl)sc).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingTalkBack1");
                            ((ChannelControl)sc2).gradientStopLeft.Color = (Color)FindResource("RectChannelSettingTalkBack1");
                            SolidColorBrush brush = new SolidColorBrush((Color)FindResource("RectChannelSettingTalkBack1"));
                            ((ChannelControl)sc).AssignButtonLeft.Stroke = brush;
                            ((ChannelControl)sc2).AssignButtonLeft.Stroke = brush;
                            ((ChannelControl)sc).WidthVal = 100;
                            ((ChannelControl)sc2).WidthVal = 100;
                            ((ChannelControl)sc).Visibility = Visibility.Visible;
                            ((ChannelControl)sc2).Visibility = Visibility.Visible;
                            ((ChannelControl)sc).topLink.Visibility = Visibility.Hidden;
                            ((ChannelControl)sc).bottomLink.Visibility = Visibility.Hidden;

                            ((ChannelControl)sc2).topLink.Stroke = brush;
                            ((ChannelControl)sc2).bottomLink.Stroke = brush;
                            ((ChannelControl)sc2).topLink.Visibility = Visibility.Visible;
                            ((ChannelControl)sc2).bottomLink.Visibility = Visibility.Visible;
                            ((ChannelControl)sc).ModeLeft = (int)StateVarsSwitch.ModeValues.TalkBack;
                            ((ChannelControl)sc2).ModeLeft = (int)StateVarsSwitch.ModeValues.TalkBack;
                            break;
                    }
                }
            }
        }
        #endregion
    }

}
