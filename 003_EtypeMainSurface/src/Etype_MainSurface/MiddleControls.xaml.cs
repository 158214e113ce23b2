/*
 * Hosts a row of 40 small bus controls for a mixing surface strip and, when a bus is clicked,
 * opens and positions the right-hand bus extension window for this strip's channel. A mouse-up on
 * a bus control records its Tag in bustagind and calls BusesUp. BusesUp closes conflicting EQ,
 * matrix and output-trim windows, shows the extension window, binds its Left to an offset it
 * computes on the multichannel window, scrolls it to the bus group, slides it to its top position
 * and assigns hardware event ids to its buses. Almost every method reads myMainSurfaceDm, so that
 * field must be set before any handler fires. UpdateBusesToSelectedIndex later queues
 * UpdateBusesSelectedCh on whichever extension window is open.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using MelriRa.GUIControls;
using Galritra.Objects;
using System.Windows.Threading;
using MelriRa;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Markup;


namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for MiddleControls.xaml
    /// </summary>
    public partial class MiddleControls : UserControl
    {
        /// <summary>
        /// Its signature matches UpdateBusesSelectedCh, so UpdateBusesToSelectedIndex can pass that
        /// method to Dispatcher.BeginInvoke with two int arguments.
        /// </summary>
        private delegate void UpdateBusesToSelectedChannel(int selectedch,int index);
        const int leftrightwndoffset = 0;
        /// <summary>
        /// Target Top, in pixels, for the slide animation that BusesUp starts on the bus extension
        /// window.
        /// </summary>
        const int busextendedwndtop = 235;

        public EncoderCtrlObj EncoderCtrlObj;
        /// <summary>
        /// Filled in the constructor with BusContr1 to BusContr40 in order, so index k holds
        /// BusContr(k+1); its length of 40 bounds every loop over the bus controls.
        /// </summary>
        private BusControlSmall[] BusControlArray = new BusControlSmall[40];
        /// <summary>
        /// Returns the control at index. An index of 40 or more logs an error and returns the first
        /// control instead of throwing.
        /// </summary>
        public BusControlSmall getBusControl( Int32 index)
        {
            if (index < BusControlArray.Length)
            {
                return BusControlArray[index];
            }
            else
            {
                Console.WriteLine("Error getBusControl");
                return BusControlArray[0];
            }
        }

        double busextendedwndtopm = -850;

        bool isControlVisible = true;
        /// <summary>
        /// Tag of the last bus control released with a non-right button; it starts at -1, so
        /// BusesUp calls no Move_* method until a bus has been clicked.
        /// </summary>
        int bustagind = -1;

        #region Dispatch timers

        /// <summary>
        /// A one-shot timer: tmr_TickBuses stops it before doing anything else.
        /// </summary>
        DispatcherTimer tmrBuses = new DispatcherTimer();

        #endregion Dispatch timers

        #region construction and setup

        public MiddleControls()
        {
            // Must run first, because it creates the named BusContr elements, Input_Spacer and
            // border_middlecontrols that the rest of the constructor uses.
            InitializeComponent();

            IsControlVisible = true;

            // middlectrlclass has no initializer and is still null here; the MiddleCtrlCl setter
            // and OnLoaded assign the DataContext again once it is set.
            this.DataContext = middlectrlclass;

            #region mouse cursor for touch screen

            #region Bus Controllers

            // Hides the mouse pointer over each bus control for touch-screen use; OnLoaded repeats
            // this for the first 24.
            BusContr1.Cursor = Cursors.None;
            BusContr2.Cursor = Cursors.None;
            BusContr3.Cursor = Cursors.None;
            BusContr4.Cursor = Cursors.None;
            BusContr5.Cursor = Cursors.None;
            BusContr6.Cursor = Cursors.None;
            BusContr7.Cursor = Cursors.None;
            BusContr8.Cursor = Cursors.None;
            BusContr9.Cursor = Cursors.None;
            BusContr10.Cursor = Cursors.None;
            BusContr11.Cursor = Cursors.None;
            BusContr12.Cursor = Cursors.None;
            BusContr13.Cursor = Cursors.None;
            BusContr14.Cursor = Cursors.None;
            BusContr15.Cursor = Cursors.None;
            BusContr16.Cursor = Cursors.None;
            BusContr17.Cursor = Cursors.None;
            BusContr18.Cursor = Cursors.None;
            BusContr19.Cursor = Cursors.None;
            BusContr20.Cursor = Cursors.None;
            BusContr21.Cursor = Cursors.None;
            BusContr22.Cursor = Cursors.None;
            BusContr23.Cursor = Cursors.None;
            BusContr24.Cursor = Cursors.None;
            BusContr25.Cursor = Cursors.None;
            BusContr26.Cursor = Cursors.None;
            BusContr27.Cursor = Cursors.None;
            BusContr28.Cursor = Cursors.None;
            BusContr29.Cursor = Cursors.None;
            BusContr30.Cursor = Cursors.None;
            BusContr31.Cursor = Cursors.None;
            BusContr32.Cursor = Cursors.None;
            BusContr33.Cursor = Cursors.None;
            BusContr34.Cursor = Cursors.None;
            BusContr35.Cursor = Cursors.None;
            BusContr36.Cursor = Cursors.None;
            BusContr37.Cursor = Cursors.None;
            BusContr38.Cursor = Cursors.None;
            BusContr39.Cursor = Cursors.None;
            BusContr40.Cursor = Cursors.None;
            #endregion Bus Controllers

            #endregion


            BusControlArray[0] = BusContr1;
            BusControlArray[1] = BusContr2;
            BusControlArray[2] = BusContr3;
            BusControlArray[3] = BusContr4;
            BusControlArray[4] = BusContr5;
            BusControlArray[5] = BusContr6;
            BusControlArray[6] = BusContr7;
            BusControlArray[7] = BusContr8;
            BusControlArray[8] = BusContr9;
            BusControlArray[9] = BusContr10;
            BusControlArray[10] = BusContr11;
            BusControlArray[11] = BusContr12;
            BusControlArray[12] = BusContr13;
            BusControlArray[13] = BusContr14;
            BusControlArray[14] = BusContr15;
            BusControlArray[15] = BusContr16;
            BusControlArray[16] = BusContr17;
            BusControlArray[17] = BusContr18;
            BusControlArray[18] = BusContr19;
            BusControlArray[19] = BusContr20;
            BusControlArray[20] = BusContr21;
            BusControlArray[21] = BusContr22;
            BusControlArray[22] = BusContr23;
            BusControlArray[23] = BusContr24;
            BusControlArray[24] = BusContr25;
            BusControlArray[25] = BusContr26;
            BusControlArray[26] = BusContr27;
            BusControlArray[27] = BusContr28;
            BusControlArray[28] = BusContr29;
            BusControlArray[29] = BusContr30;
            BusControlArray[30] = BusContr31;
            BusControlArray[31] = BusContr32;
            BusControlArray[32] = BusContr33;
            BusControlArray[33] = BusContr34;
            BusControlArray[34] = BusContr35;
            BusControlArray[35] = BusContr36;
            BusControlArray[36] = BusContr37;
            BusControlArray[37] = BusContr38;
            BusControlArray[38] = BusContr39;
            BusControlArray[39] = BusContr40;

            // Shows only the first MaxOutputChannels / 2 controls and collapses the rest, so they
            // take no layout space; for example, with 32 output channels indices 0 to 15 are
            // visible and 16 to 39 collapsed.
            for (int i = 0; i < BusControlArray.Length; i++)
            {
                if (i < BaseObject.MaxOutputChannels / 2)
                {
                    BusControlArray[i].Visibility = Visibility.Visible;
                }
                else
                {
                    BusControlArray[i].Visibility = Visibility.Collapsed;
                }
            }
            // On the 40-channel surface type, a 200-pixel spacer is shown as well.
            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.eCDC_SURFACE_40)
            {
                this.Input_Spacer.Visibility = Visibility.Visible;
                this.Input_Spacer.Height = 200; 
            }
        }
        #endregion construction and setup

        #region properties

        /// <summary>
        /// Hidden rather than Collapsed keeps the border's layout space when it is turned off;
        /// BusesUp does nothing while this is false.
        /// </summary>
        public bool IsControlVisible
        {
            get { return isControlVisible; }
            set
            {
                isControlVisible = value;

                if (value == true)
                    this.border_middlecontrols.Visibility = System.Windows.Visibility.Visible;
                else
                    this.border_middlecontrols.Visibility = System.Windows.Visibility.Hidden;
            }
        }
        bool busWndExists = false;
        /// <summary>
        /// Set to true at the end of a BusesUp call that did not return early; nothing in this
        /// class sets it back to false.
        /// </summary>
        public bool BusWndExists
        {
            get { return busWndExists; }
            set { busWndExists = value; }
        }



        /// <summary>
        /// The surface model that holds the extension windows, the multichannel window and the
        /// object map; it must be assigned before BusesUp, CloseBusWnd, the timer or any mouse
        /// handler runs, or they throw on a null reference.
        /// </summary>
        public MainSurfaceDm myMainSurfaceDm;
        public MainSurfaceDm MainSurfDm
        {
            get { return myMainSurfaceDm; }
            set { myMainSurfaceDm = value; }
        }

        public MiddleControlsClass middlectrlclass;
        /// <summary>
        /// Also the DataContext for bindings. Setting it through this property rebinds the
        /// DataContext immediately, while assigning the public field directly only takes effect
        /// when OnLoaded runs.
        /// </summary>
        public MiddleControlsClass MiddleCtrlCl
        {
            get { return middlectrlclass; }
            set
            {
                middlectrlclass = value;
                this.DataContext = middlectrlclass;
            }
        }

        int stripindex;
        /// <summary>
        /// BusesUp reads MiddleCtrlCl.StripIndex, not this property.
        /// </summary>
        public int StripIndex
        {
            get { return stripindex; }
            set { stripindex = value; }
        }
        #endregion properties

        #region methods
        /// <summary>
        /// Opens the bus extension window for this strip. It returns early when the control is
        /// hidden, and also when the right input-gain window and the socket-assign window are both
        /// shown.
        /// </summary>
        public void BusesUp()
        {
            if (!IsControlVisible)
                return;

            // Hide the EQs section

            myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out BaseObject OE_RightEncObj);

            // Closes any open strip EQ window when the EQ section display sits at screen position
            // 1, so it does not overlap the bus window.
            EQExist(position: 1);


            bool exit = false;

            if (myMainSurfaceDm.inputgainwnd_right?.IsShown ?? false)
            {
                if (myMainSurfaceDm.SocketAssignController?.SocketAssignWnd.IsShown ?? false)
                {
                    return;
                }
            }

            // The window is created before the matrix and output-trim extension windows on the
            // same side are closed, and before its properties are set below.
            myMainSurfaceDm.CreateExBusWindowRight();
            if (myMainSurfaceDm.matrixextendwnd_right?.IsShown ?? false)
            {
                myMainSurfaceDm.matrixextendwnd_right.CloseThisExtendWnd();
            }
            if (myMainSurfaceDm.outputtrimwnd_right?.IsShown ?? false)
            {
                myMainSurfaceDm.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
            }

            var EncObj_6 = (EncoderCtrlObj)OE_RightEncObj;

            // The channel passed to the window is the input channel mapped from the strip index;
            // custom strips bypass the mapping and use the strip index as it is.
            int locIndex1 = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)MiddleCtrlCl.StripIndex);
            if (MiddleCtrlCl.CustomStrip)
                locIndex1 = MiddleCtrlCl.StripIndex;
            
            

            if (exit == false)
            {
                myMainSurfaceDm.busextendwnd_right.IsShown = true;
                myMainSurfaceDm.busextendwnd_right.current_index = (ushort)locIndex1;
                myMainSurfaceDm.busextendwnd_right.Topmost = true;
                // Left is set to 0 here, but the binding set up below then drives Left from
                // RightWndBusOffset.
                myMainSurfaceDm.busextendwnd_right.Top = 235;
                myMainSurfaceDm.busextendwnd_right.Left = 0;
                myMainSurfaceDm.busextendwnd_right.Show();
                myMainSurfaceDm.busextendwnd_right.Activate();
                myMainSurfaceDm.busextendwnd_right.m_activated = true;
                myMainSurfaceDm.AllowBusEncodersRight = true;

                Binding binding1 = new Binding();
                binding1.Source = myMainSurfaceDm.MyMultiChannelWindow;
                binding1.Path = new PropertyPath("RightWndBusOffset");
                // Binds the window's Left to the multichannel window's RightWndBusOffset, so
                // assigning that offset below moves the window without setting Left directly.
                myMainSurfaceDm.busextendwnd_right.SetBinding(Window.LeftProperty, binding1);

                // Scrolls the window to the group of four buses holding the clicked tag: for
                // example, tag 6 calls Move_5_TO_8. Tags outside 1 to 28, including the initial
                // -1, leave the window where it is.
                if (bustagind >= 1 && bustagind <= 4)
                {
                    myMainSurfaceDm.busextendwnd_right.Move_1_TO_4();
                }
                else if (bustagind >= 5 && bustagind <= 8)
                {
                    myMainSurfaceDm.busextendwnd_right.Move_5_TO_8();
                }
                else if (bustagind >= 9 && bustagind <= 12)
                {
                    myMainSurfaceDm.busextendwnd_right.Move_9_TO_12();
                }
                else if (bustagind >= 13 && bustagind <= 16)
                {
                    myMainSurfaceDm.busextendwnd_right.Move_13_TO_16();
                }
                else if (bustagind >= 17 && bustagind <= 20)
                {
                    myMainSurfaceDm.busextendwnd_right.Move_17_TO_20();
                }
                else if (bustagind >= 21 && bustagind <= 24)
                {
                    myMainSurfaceDm.busextendwnd_right.Move_21_TO_24();
                }
                else if (bustagind >= 25 && bustagind <= 28)
                {
                    myMainSurfaceDm.busextendwnd_right.Move_25_TO_28();
                }

                if (myMainSurfaceDm.inputgainwnd_right != null)
                {
                    if (myMainSurfaceDm.inputgainwnd_right.IsShown)
                    {
                        // Right-aligns the bus window within a 1920-pixel span starting at the
                        // multichannel window's Left, and puts the input-gain window just to its
                        // left. For example, with Left 0, bus width 600 and gain width 300, the
                        // bus offset is 1320 and the gain offset is 1020.
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.busextendwnd_right.Width - myMainSurfaceDm.MyMultiChannelWindow.RightInputGainWndWidth;
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.busextendwnd_right.Width;
                    }
                    else
                        myMainSurfaceDm.MyMultiChannelWindow.RightWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.busextendwnd_right.Width;
                }
                else
                {
                    myMainSurfaceDm.MyMultiChannelWindow.RightWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)myMainSurfaceDm.busextendwnd_right.Width;
                }
                // Stores the width so that code using the multichannel window can account for the
                // space the bus window occupies.
                myMainSurfaceDm.MyMultiChannelWindow.RightBusWndWidth = (int)myMainSurfaceDm.busextendwnd_right.Width;


                // Animates Top to 235 over 0.2 seconds. With the default fill behaviour the
                // animation keeps holding Top after it ends, so later direct assignments to Top
                // have no visible effect until the animation is removed.
                DoubleAnimation daOpacity = new DoubleAnimation(busextendedwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainSurfaceDm.busextendwnd_right.BeginAnimation(Window.TopProperty, daOpacity);

                myMainSurfaceDm.busextendwnd_right.IsLeftWnd = false;

                // Each bus in BusList gets a hardware event id 7 above the previous one: the first
                // gets 158, the second 165, the third 172, and so on, cast to HardwareEventIds.
                ushort addr_delta = 7, addr = 0x0000;

                foreach (var c in myMainSurfaceDm.busextendwnd_right.BusList)
                {
                    c.HwEvent = (BaseObject.HardwareEventIds)(158 + addr);
                    addr += addr_delta;
                }
            }

            else
            {
                myMainSurfaceDm.busextendwnd_left.IsShown = true;
                myMainSurfaceDm.busextendwnd_left.current_index = (ushort)locIndex1;
                myMainSurfaceDm.busextendwnd_left.Topmost = true;
                myMainSurfaceDm.busextendwnd_left.Top = 235;
                myMainSurfaceDm.busextendwnd_left.Left = 0;
                myMainSurfaceDm.busextendwnd_left.Show();
                myMainSurfaceDm.busextendwnd_left.Activate();
                myMainSurfaceDm.busextendwnd_left.m_activated = true;
                myMainSurfaceDm.AllowBusEncodersLeft = true;

                Binding binding1 = new Binding();
                binding1.Source = myMainSurfaceDm.MyMultiChannelWindow;
                binding1.Path = new PropertyPath("LeftWndBusOffset");
                myMainSurfaceDm.busextendwnd_left.SetBinding(Window.LeftProperty, binding1);

                if (bustagind >= 1 && bustagind <= 4)
                {
                    myMainSurfaceDm.busextendwnd_left.Move_1_TO_4();
                }
                else if (bustagind >= 5 && bustagind <= 8)
                {
                    myMainSurfaceDm.busextendwnd_left.Move_5_TO_8();
                }
                else if (bustagind >= 9 && bustagind <= 12)
                {
                    myMainSurfaceDm.busextendwnd_left.Move_9_TO_12();
                }
                else if (bustagind >= 13 && bustagind <= 16)
                {
                    myMainSurfaceDm.busextendwnd_left.Move_13_TO_16();
                }
                else if (bustagind >= 17 && bustagind <= 20)
                {
                    myMainSurfaceDm.busextendwnd_left.Move_17_TO_20();
                }
                else if (bustagind >= 21 && bustagind <= 24)
                {
                    myMainSurfaceDm.busextendwnd_left.Move_21_TO_24();
                }
                else if (bustagind >= 25 && bustagind <= 28)
                {
                    myMainSurfaceDm.busextendwnd_left.Move_25_TO_28();
                }

                if (myMainSurfaceDm.inputgainwnd_left != null)
                {
                    if (myMainSurfaceDm.inputgainwnd_left.IsShown)
                    {
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + (int)myMainSurfaceDm.busextendwnd_left.Width;
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                    }
                    else
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                }
                else
                {
                    myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                }
                myMainSurfaceDm.MyMultiChannelWindow.LeftBusWndWidth = (int)myMainSurfaceDm.busextendwnd_left.Width;

                DoubleAnimation daOpacity = new DoubleAnimation(busextendedwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainSurfaceDm.busextendwnd_left.BeginAnimation(Window.TopProperty, daOpacity);

                myMainSurfaceDm.busextendwnd_left.IsLeftWnd = true;

                ushort addr_delta = 7, addr = 0x0000;

                foreach (var c in myMainSurfaceDm.busextendwnd_left.BusList)
                {
                    c.HwEvent = (BaseObject.HardwareEventIds)(158 + addr);
                    addr += addr_delta;
                }
            }
            // Not reached when the method returns early above.
            busWndExists = true;
        }

        /// <summary>
        /// Closes the EQ window of every input strip that has one open, but only when the shared EQ
        /// section display's PositionOnScreen equals position. That test does not depend on the
        /// strip, so either all open EQ windows close or none do. If EQSectionDisplay is null, the
        /// lifted comparison is false and nothing closes.
        /// </summary>
        void EQExist(byte position)
        {
            TopControls topCtrl;
            for (int stripctr = 0; stripctr < BaseObject.MaxInputChannels; ++stripctr)
            {
                // Iterates over MaxInputChannels strips and asks the strip controller for each
                // strip's top control.
                topCtrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl(stripctr);
                if (topCtrl.EQSectionWndExists)
                {
                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                    {
                        topCtrl.CloseSingleEQWnd();
                    }
                }
            }
        }

        /// <summary>
        /// Closes whichever bus extension windows are shown, left, right or both, then clears the
        /// multichannel window's middlemousedown flag even when neither window was open.
        /// </summary>
        public void CloseBusWnd()
        {
            if (myMainSurfaceDm.busextendwnd_left.IsShown)
            {
                myMainSurfaceDm.busextendwnd_left.CloseBusExtendedWnd();
            }
            if (myMainSurfaceDm.busextendwnd_right.IsShown)
            {
                myMainSurfaceDm.busextendwnd_right.CloseBusExtendedWnd();
            }
            myMainSurfaceDm.MyMultiChannelWindow.middlemousedown = false;
        }

        #endregion methods

        #region event handlers

        public void OnBusControlDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        public void tmr_TickBuses(object sender, EventArgs e)
        {
            // Stopping first makes each Start produce a single tick; if AllowSelect is false the
            // tick is dropped and BusesUp is not called.
            tmrBuses.Stop();

            if (!myMainSurfaceDm.MyMultiChannelWindow.AllowSelect)
                return;

            BusesUp();
        }

        /// <summary>
        /// Picks the extension window to update: a channel below LeftStripIndex prefers the left
        /// window, any other channel prefers the right one, and each case falls back to the other
        /// window if only that one is shown. The update is queued with BeginInvoke on that window's
        /// dispatcher, so it runs later on the window's thread and this method returns at once.
        /// </summary>
        public void UpdateBusesToSelectedIndex(int selectedchannel, int channelindex)
        {
            if (selectedchannel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.busextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
                }
                else if (myMainSurfaceDm.busextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
                }
            }
            else
            {
                if (myMainSurfaceDm.busextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
                }
                else if (myMainSurfaceDm.busextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
                }
            }
        }






        private void MiddleControls_Canvas_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Both button handlers call BusesUp with whatever bustagind was last recorded by a bus
        /// mouse-up.
        /// </summary>
        private void OnClickBtn1(object sender, RoutedEventArgs e)
        {
            BusesUp();
        }

        private void OnClickBuses(object sender, RoutedEventArgs e)
        {
            BusesUp();
        }

        private void OnClickTest(object sender, RoutedEventArgs e)
        {

        }

        private void OnMiddleControlsMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {

        }

        void OnMouseDownBuses(object sender, MouseButtonEventArgs e)
        {
        }


        /// <summary>
        /// Handler for mouse-up on a bus control; sender must be a BusControlSmall, because its Tag
        /// is read below.
        /// </summary>
        void OnMouseUpBuses(object sender, MouseButtonEventArgs e)
        {
            // Tells the layer controller the mouse is no longer down on a thread-pool task that is
            // not awaited, so it can run concurrently with the rest of this handler.
            Task.Factory.StartNew(new Action(() => { myMainSurfaceDm.LayerController.ProcessMouseDownState (false); }));

            // A right-button release only logs a line and does not open the bus window.
            if (e.ChangedButton == MouseButton.Right)
            {
                Console.WriteLine("BusUp Right Click");
            }
            else
            {


                // Bus selection is ignored while either the cpwnd or the recall-safe window is
                // open.
                if( myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
                    return;

                if (myMainSurfaceDm.MyMultiChannelWindow.AllowSelect)
                {
                    // Convert.ToInt32 turns the Tag, typically a numeric string such as "6", into
                    // the bus number BusesUp uses to pick a group; a null Tag gives 0, which
                    // selects no group.
                    bustagind = Convert.ToInt32(((BusControlSmall)sender).Tag);

                    BusesUp();
                }
            }
        }
        /// <summary>
        /// Runs on the dispatcher queued by UpdateBusesToSelectedIndex and repeats its
        /// left-or-right choice using the IsShown state at the time it runs, so a window closed in
        /// the meantime is skipped. The bool argument tells ShiftToSelectedIndex whether it is the
        /// left window (true) or the right one (false).
        /// </summary>
        private void UpdateBusesSelectedCh(int channel,int index)
        {
            if (channel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.busextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_left.ShiftToSelectedIndex(channel, true, index);
                }
                else if (myMainSurfaceDm.busextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_right.ShiftToSelectedIndex(channel, false, index);
                }
            }
            else
            {
                if (myMainSurfaceDm.busextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_right.ShiftToSelectedIndex(channel,false, index);
                }
                else if (myMainSurfaceDm.busextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_left.ShiftToSelectedIndex(channel, true, index);
                }
            }
        }

        /// <summary>
        /// Enabling sets every bus control's level display on and its height to 39. Because the
        /// else binds to the following if, disabling sets it off and the height to 19 only on
        /// consoles other than the 40-channel surface; on that surface, disabling leaves the
        /// controls unchanged.
        /// </summary>
        public void UpdateLevelDisplay(bool enableLevelDisplay)
        {
            if (enableLevelDisplay)
            { 
                for (int i = 0; i < BusControlArray.Length; i++)
                {
                    BusControlArray[i].EnableLevelDisplay_Value = true;
                    BusControlArray[i].Height = 39;
                }
            }
            else

            if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.eCDC_SURFACE_40)
            { 
                for (int i = 0; i < BusControlArray.Length; i++)
                {
                    BusControlArray[i].EnableLevelDisplay_Value = false;
                    BusControlArray[i].Height = 19;
                }
            }
        }
        #endregion event handlers

        private void BusContr1_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Marking key events as handled stops them routing any further, so keystrokes do not reach
        /// other handlers.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Reassigns the DataContext so that a middlectrlclass assigned to the public field after
        /// construction is picked up, and hides the pointer again over the first 24 bus controls.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.DataContext = middlectrlclass;
            BusContr1.Cursor = Cursors.None;
            BusContr2.Cursor = Cursors.None;
            BusContr3.Cursor = Cursors.None;
            BusContr4.Cursor = Cursors.None;
            BusContr5.Cursor = Cursors.None;
            BusContr6.Cursor = Cursors.None;
            BusContr7.Cursor = Cursors.None;
            BusContr8.Cursor = Cursors.None;
            BusContr9.Cursor = Cursors.None;
            BusContr10.Cursor = Cursors.None;
            BusContr11.Cursor = Cursors.None;
            BusContr12.Cursor = Cursors.None;
            BusContr13.Cursor = Cursors.None;
            BusContr14.Cursor = Cursors.None;
            BusContr15.Cursor = Cursors.None;
            BusContr16.Cursor = Cursors.None;
            BusContr17.Cursor = Cursors.None;
            BusContr18.Cursor = Cursors.None;
            BusContr19.Cursor = Cursors.None;
            BusContr20.Cursor = Cursors.None;
            BusContr21.Cursor = Cursors.None;
            BusContr22.Cursor = Cursors.None;
            BusContr23.Cursor = Cursors.None;
            BusContr24.Cursor = Cursors.None;

        }

    }
}
