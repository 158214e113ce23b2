/*
 * Runs the middle section of a channel strip: forty small bus buttons, of which the constructor
 * shows only the first half of the output-channel count, and whose mouse-up opens a bus-extended
 * window on the left or right of the multichannel window. BusesUp picks the side by comparing the
 * strip's index with the multichannel window's left strip index. It closes other windows on that
 * side, then shows, positions and animates the bus window and binds its Left to an offset on the
 * multichannel window that it also recomputes. OnMouseUpBuses stores the clicked button's Tag in
 * bustagind before calling BusesUp, which uses it to pick which group of four buses to scroll to.
 * myMainSurfaceDm and MiddleCtrlCl must be assigned before any bus handler runs.
 */
using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Windows.Data;
using CDCgui.MainSurfaceDm.Controls_Bottom;

using GridView = System.Windows.Controls.GridView;
using Galritra.Objects;

using Galritra.Base;
using Galritra.Properties;
using MelriRa;
using EcoIndependent.Three_S_ConsoleOSIndependent.UserHelp.Nostalgia_Help;
using System.Threading.Tasks;
using EcoIndependentWindows;
using EcoOSIndependent_NotCommonToWin;
using SharedEnums;
using MelriRa.GUIControls;
using Etype_MainSurface;
using System.Windows.Markup;
using SharedUserControls.ThirdParty;

using System.Windows.Shapes;
using DalrivikGlobals;

using ColorConverter = System.Windows.Media.ColorConverter;
using MessageBox = EcoOSIndependent_NotCommonToWin.MsgBox.MessageBox;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for MiddleControls.xaml
    /// </summary>
    public partial class MiddleControls : UserControl
    {
        /// <summary>
        /// Starting Left for both bus windows; the binding set later in BusesUp replaces this value
        /// with the window offset property.
        /// </summary>
        private const int leftrightwndoffset = 0;
        /// <summary>
        /// Top for both bus windows, used both as the direct Top value and as the target of the
        /// slide animation in BusesUp.
        /// </summary>
        private const int busextendedwndtop = 235;
        private double busextendedwndtopm = -850;
        public EncoderCtrlObj		EncoderCtrlObj;
        public MiddleControlsClass  middlectrlclass;
        public MainSurfaceDm        myMainSurfaceDm;
        /// <summary>
        /// Backing field for IsControlVisible; BusesUp does nothing while it is false.
        /// </summary>
        private bool                isControlVisible = true;
        private int                 stripindex;
        /// <summary>
        /// Tag of the last bus button released with a non-right mouse button, -1 until the first
        /// such click; values outside 1..28 leave the bus window's scroll position unchanged
        /// because no Move call matches.
        /// </summary>
        private int bustagind       = -1;
        
        /// <summary>
        /// Set to true at the end of a completed BusesUp; nothing in this class sets it back to
        /// false.
        /// </summary>
        private bool                busWndExists = false;

        DispatcherTimer tmrBuses = new DispatcherTimer();
        /// <summary>
        /// middlectrlclass has no value yet at this point, so the real DataContext comes from the
        /// MiddleCtrlCl setter or OnLoaded.
        /// </summary>
        public MiddleControls()
        {
            InitializeComponent();
            IsControlVisible = true;
            DataContext = middlectrlclass;
            // BusContrN goes into slot N-1, so the array index matches the button's position for
            // the visibility loop, getBusControl and UpdateLevelDisplay.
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

            // Shows only the first MaxOutputChannels/2 buttons; for example, with 48 output
            // channels, indices 0..23 stay visible and 24..39 collapse, and with 80 or more all
            // forty stay visible.
            for (int i = 0; i < BusControlArray.Length; i++)
            {
                if (i >= BaseObject.MaxOutputChannels/2)
                    BusControlArray[i].Visibility = Visibility.Collapsed;
                else
                    BusControlArray[i].Visibility = Visibility.Visible;
            }
            
            // Only console type D gets the 200-unit spacer shown; other types keep the spacer's
            // XAML settings.
            if (BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.D)
            {
                Input_Spacer.Visibility = Visibility.Visible;
                Input_Spacer.Height = 200.00;
            }
        }
        /// <summary>
        /// Returns the button at index, or logs and falls back to the first button when index is at
        /// or past the array length (40).
        /// </summary>
        public BusControlSmall getBusControl(int index)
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
        /// <summary>
        /// Hiding uses Hidden rather than Collapsed, so the border keeps its layout space while
        /// invisible.
        /// </summary>
        public bool IsControlVisible
        {
            get
            {
                return isControlVisible;
            }
            set
            {
                isControlVisible = value;
                if (value == true)
                {
                    border_middlecontrols.Visibility = System.Windows.Visibility.Visible;
                }
                else
                {
                    border_middlecontrols.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }
        public bool BusWndExists
        {
            get
            {
                return busWndExists;
            }
            set
            {
                busWndExists = value;
            }
        }
        public MainSurfaceDm MainSurfDm
        {
            get
            {
                return myMainSurfaceDm;
            }
            set
            {
                myMainSurfaceDm = value;
            }
        }
        /// <summary>
        /// The setter also refreshes DataContext so bindings follow the newly assigned object.
        /// </summary>
        public MiddleControlsClass MiddleCtrlCl
        {
            get
            {
                return middlectrlclass;
            }
            set
            {
                middlectrlclass = value;
                DataContext = middlectrlclass;
            }
        }
        public int StripIndex
        {
            get
            {
                return stripindex;
            }
            set
            {
                stripindex = value;
            }
        }

        #region Event Handlers

        /// <summary>
        /// Opens the bus-extended window for this strip on the left or right side, with the work
        /// mirrored per side, and finally marks BusWndExists.
        /// </summary>
        public void BusesUp()
        {
            if (!IsControlVisible)
                return;
            
            EncoderCtrlObj encoder;
            BaseObject encCtrlObj;
            bool bIsLeftWindowSelected;
            // Indices above MaxInputChannels are pulled back by inputs plus mixes before the
            // compare; for example, with 64 inputs, 24 mixes and a left index of 100, the compare
            // uses 12.
            int currentLeftIndex = myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex;
            if (currentLeftIndex > BaseObject.MaxInputChannels)
                currentLeftIndex -= (BaseObject.MaxInputChannels + BaseObject.MaxMixChannels);
            // A strip before the left strip index opens the left window; every other strip,
            // including an equal index, opens the right one.
            if (MiddleCtrlCl.StripIndex < currentLeftIndex)
            {
                
                // The controller found by name is kept in encCtrlObj and cast at the end; a
                // missing key leaves it null and the cast then yields null.
                myMainSurfaceDm.ObjectNameMap.TryGetValue("Left Encoder Controller", out encCtrlObj);
                // Closes open EQ windows whose display position is 2 before the left bus window
                // opens; the right branch passes 1.
                EQExist(2);
                bIsLeftWindowSelected = true;
                // When both this side's input gain window and the socket assign window are shown,
                // the method stops here and BusWndExists is left unchanged.
                if (myMainSurfaceDm.inputgainwnd_left?.IsShown == true && myMainSurfaceDm.SocketAssignController?.SocketAssignWnd.IsShown == true)
                    return;
                // The left bus window is created before any busextendwnd_left member is used; the
                // matrix and output trim windows on the same side are then closed if shown.
                myMainSurfaceDm.CreateExBusWindowLeft();
                if (myMainSurfaceDm.matrixextendwnd_left?.IsShown == true)
                {
                    myMainSurfaceDm.matrixextendwnd_left.CloseThisExtendWnd();
                }
                if (myMainSurfaceDm.outputtrimwnd_left?.IsShown == true)
                {
                    
                    myMainSurfaceDm.outputtrimwnd_left.CloseOutputTrimExtendedWnd();
                }
            }
            else
            {
                myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out encCtrlObj);
                EQExist(1);
                bIsLeftWindowSelected = false;
                if (myMainSurfaceDm.inputgainwnd_right?.IsShown == true && myMainSurfaceDm.SocketAssignController?.SocketAssignWnd.IsShown == true)
                    return;
                myMainSurfaceDm.CreateExBusWindowRight();
                if (myMainSurfaceDm.matrixextendwnd_right?.IsShown == true)
                {
                    myMainSurfaceDm.matrixextendwnd_right.CloseThisExtendWnd();
                }
                if (myMainSurfaceDm.outputtrimwnd_right?.IsShown == true)
                {                
                    myMainSurfaceDm.outputtrimwnd_right.CloseOutputTrimExtendedWnd();
                }
            }

            encoder = (EncoderCtrlObj)encCtrlObj;
            // The window index normally goes through the I/O mapping; a custom strip uses its raw
            // StripIndex instead.
            var strip_index = myMainSurfaceDm.I_O_MappingObj.getMappedInputChannel((ushort)MiddleCtrlCl.StripIndex);
            if (MiddleCtrlCl.CustomStrip == true)
            {
                strip_index = MiddleCtrlCl.StripIndex;
            }           
            if (bIsLeftWindowSelected == false) // if its the right window
            {
                // Top and Left are set and the window is shown and activated before the binding
                // replaces Left, so later changes to RightWndBusOffset move the window.
                myMainSurfaceDm.busextendwnd_right.IsShown = true;
                myMainSurfaceDm.busextendwnd_right.current_index = (ushort)strip_index;
                myMainSurfaceDm.busextendwnd_right.Topmost = true;
                
                myMainSurfaceDm.busextendwnd_right.Top = busextendedwndtop;
                myMainSurfaceDm.busextendwnd_right.Left = leftrightwndoffset;
                myMainSurfaceDm.busextendwnd_right.Show();
                myMainSurfaceDm.busextendwnd_right.Activate();
                myMainSurfaceDm.busextendwnd_right.m_activated = true;
                myMainSurfaceDm.AllowBusEncodersRight = true;

                Binding b = new Binding();
                b.Source = myMainSurfaceDm.MyMultiChannelWindow;
                b.Path = new PropertyPath("RightWndBusOffset");
                myMainSurfaceDm.busextendwnd_right.SetBinding(Window.LeftProperty, b);
                
                // Each range of four tags picks one scroll group; for example, tag 6 calls
                // Move_5_TO_8 and tag 25 calls Move_25_TO_28.
                if (bustagind >= 1 && bustagind <= 4) myMainSurfaceDm.busextendwnd_right.Move_1_TO_4();
                else if (bustagind >= 5 && bustagind <= 8) myMainSurfaceDm.busextendwnd_right.Move_5_TO_8();
                else if (bustagind >= 9 && bustagind <= 12) myMainSurfaceDm.busextendwnd_right.Move_9_TO_12();
                else if (bustagind >= 13 && bustagind <= 16) myMainSurfaceDm.busextendwnd_right.Move_13_TO_16();
                else if (bustagind >= 17 && bustagind <= 20) myMainSurfaceDm.busextendwnd_right.Move_17_TO_20();
                else if (bustagind >= 21 && bustagind <= 24) myMainSurfaceDm.busextendwnd_right.Move_21_TO_24();
                else if (bustagind >= 25 && bustagind <= 28) myMainSurfaceDm.busextendwnd_right.Move_25_TO_28();

                // The right bus window sits at the multichannel window's Left plus 1920 minus its
                // own width, and the input gain offset is placed a further input-gain width to the
                // left; for example, with Left 0, a 400 bus width and a 300 gain width, the bus
                // offset is 1520 and the gain offset 1220. The gain offset is only recomputed
                // while that window is shown.
                if (myMainSurfaceDm.inputgainwnd_right != null)
                {
                    if (myMainSurfaceDm.inputgainwnd_right.IsShown)
                    {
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

                // Stores the bus window width on the multichannel window alongside the offset.
                myMainSurfaceDm.MyMultiChannelWindow.RightBusWndWidth = (int)myMainSurfaceDm.busextendwnd_right.Width;

                // A From-less animation runs from the current Top to the target; with the default
                // HoldEnd fill it keeps holding Top afterwards, so later direct Top assignments
                // have no visible effect while it holds.
                DoubleAnimation topAnimation = new DoubleAnimation(busextendedwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainSurfaceDm.busextendwnd_right.BeginAnimation(Window.TopProperty, topAnimation);
				myMainSurfaceDm.busextendwnd_right.IsLeftWnd = false;
                // Gives each bus control a hardware event id seven apart, starting at 158: the
                // first gets 158, the second 165, the third 172, in BusList order.
                ushort inc = 7;
                ushort hwInc = 0;
                foreach (BusControl busControl in myMainSurfaceDm.busextendwnd_right.BusList)
                {

                    busControl.HwEvent = (BaseObject.HardwareEventIds)(158 + hwInc);
                    hwInc += inc;
                }

            }
            else
            {
                // Left-side mirror of the right branch: the window is shown, activated and then
                // bound to LeftWndBusOffset.
                myMainSurfaceDm.busextendwnd_left.IsShown = true;
                myMainSurfaceDm.busextendwnd_left.current_index = (ushort)strip_index;
                myMainSurfaceDm.busextendwnd_left.Topmost = true;
                
                myMainSurfaceDm.busextendwnd_left.Top = busextendedwndtop;
                myMainSurfaceDm.busextendwnd_left.Left = leftrightwndoffset;
                myMainSurfaceDm.busextendwnd_left.Show();
                myMainSurfaceDm.busextendwnd_left.Activate();
                myMainSurfaceDm.busextendwnd_left.m_activated = true;
                myMainSurfaceDm.AllowBusEncodersLeft = true;

                Binding b = new Binding();
                b.Source = myMainSurfaceDm.MyMultiChannelWindow;
                b.Path = new PropertyPath("LeftWndBusOffset");
                myMainSurfaceDm.busextendwnd_left.SetBinding(Window.LeftProperty, b);
                
                if (bustagind >= 1 && bustagind <= 4) myMainSurfaceDm.busextendwnd_left.Move_1_TO_4();
                else if (bustagind >= 5 && bustagind <= 8) myMainSurfaceDm.busextendwnd_left.Move_5_TO_8();
                else if (bustagind >= 9 && bustagind <= 12) myMainSurfaceDm.busextendwnd_left.Move_9_TO_12();
                else if (bustagind >= 13 && bustagind <= 16) myMainSurfaceDm.busextendwnd_left.Move_13_TO_16();
                else if (bustagind >= 17 && bustagind <= 20) myMainSurfaceDm.busextendwnd_left.Move_17_TO_20();
                else if (bustagind >= 21 && bustagind <= 24) myMainSurfaceDm.busextendwnd_left.Move_21_TO_24();
                else if (bustagind >= 25 && bustagind <= 28) myMainSurfaceDm.busextendwnd_left.Move_25_TO_28();

                if (myMainSurfaceDm.inputgainwnd_left != null)
                {
                    if (myMainSurfaceDm.inputgainwnd_left.IsShown)
                    {
                        // On the left the bus window sits at the multichannel window's Left, and
                        // the input gain window sits just past it; for example, with Left 0 and a
                        // 400 bus width the bus offset is 0 and the gain offset 400.
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndInputGainOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + (int)myMainSurfaceDm.busextendwnd_left.Width;
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                    }
                    else
                    {
                        myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                    }
                }
                else
                {
                    myMainSurfaceDm.MyMultiChannelWindow.LeftWndBusOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                }

                myMainSurfaceDm.MyMultiChannelWindow.LeftBusWndWidth = (int)myMainSurfaceDm.busextendwnd_left.Width;

                DoubleAnimation topAnimation = new DoubleAnimation(busextendedwndtop, new Duration(TimeSpan.FromSeconds(0.2)));
                myMainSurfaceDm.busextendwnd_left.BeginAnimation(Window.TopProperty, topAnimation);
                myMainSurfaceDm.busextendwnd_left.IsLeftWnd = true;
                ushort inc = 7;
                ushort hwInc = 0;
                foreach (BusControl busControl in myMainSurfaceDm.busextendwnd_left.BusList)
                {

                    busControl.HwEvent = (BaseObject.HardwareEventIds)(158 + hwInc);
                    hwInc += inc;
                }
            }
            
            // Reached only when neither early return fired.
            BusWndExists = true;
            
        }

        /// <summary>
        /// Walks the top controls of every input strip and closes each open single EQ window, but
        /// only when the shared EQ display's PositionOnScreen equals position; a null display
        /// compares unequal, so nothing closes.
        /// </summary>
        void EQExist(byte position)
        {
            for (int i = 0; i < BaseObject.MaxInputChannels; i++)
            {
                TopControls singletopctrl = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControl(i);
                if (singletopctrl.EQSectionWndExists)
                {
                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                    {
                        singletopctrl.CloseSingleEQWnd();
                    }
                }
            }
        } 

        /// <summary>
        /// Closes whichever bus windows are shown, possibly both, and always clears the
        /// multichannel window's middle-mouse-down flag.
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

        public void OnBusControlDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Stopping the timer first makes each start produce a single tick; the bus window opens
        /// only when selection is allowed.
        /// </summary>
        public void tmr_TickBuses(object sender, EventArgs e)
        {
            tmrBuses.Stop();
            if (!myMainSurfaceDm.MyMultiChannelWindow.AllowSelect)
                return;

            BusesUp();
        }
        /// <summary>
        /// Queues the shift asynchronously on the dispatcher of the window on the channel's side,
        /// falling back to the other side's window when that one is hidden; nothing happens when
        /// neither is shown.
        /// </summary>
        public void UpdateBusesToSelectedIndex(int selectedchannel,int channelindex)
        {
            if (selectedchannel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.busextendwnd_left.IsShown)
                    myMainSurfaceDm.busextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
                else if (myMainSurfaceDm.busextendwnd_right.IsShown)
                    myMainSurfaceDm.busextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
            }
            else
            {
                if (myMainSurfaceDm.busextendwnd_right.IsShown)
                    myMainSurfaceDm.busextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
                else if (myMainSurfaceDm.busextendwnd_left.IsShown)
                    myMainSurfaceDm.busextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh), selectedchannel, channelindex);
            }           
        }

        #endregion        

        #region Middle Controls Events

        private void MiddleControls_Canvas_MouseMove(object sender, MouseEventArgs e)
        {
        }        

        /// <summary>
        /// Signature matches UpdateBusesSelectedCh so it can be queued through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        delegate void UpdateBusesToSelectedChannel(int selectedch, int index);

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
        private void OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }
        private void OnMouseDownBuses(object sender, MouseButtonEventArgs e)
        {
        }
        /// <summary>
        /// The mouse-down state reset runs on a thread-pool task that is not awaited, so it can run
        /// alongside the rest of this handler.
        /// </summary>
        private void OnMouseUpBuses(object sender, MouseButtonEventArgs e)
        {
            Task.Factory.StartNew(() => myMainSurfaceDm.LayerController.ProcessMouseDownState(false));
            if (e.ChangedButton == MouseButton.Right)
            {
                Console.WriteLine("BusUp Right Click");
            }
            else
            {
                // The bus window is not opened while either of these two windows is shown.
                if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown) return;
                if (myMainSurfaceDm.MyMultiChannelWindow.AllowSelect)
                {
                    // The sender's Tag must convert to an int; it is stored before BusesUp because
                    // BusesUp reads it to choose the scroll group.
                    bustagind = Convert.ToInt32(((BusControlSmall)sender).Tag);
                    BusesUp();
                }
            }
        }

        #endregion

        #region ....Private Member Functions....

        private void BusContr1_Loaded(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Marks every key event handled, so it goes no further along its route.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
        }
        /// <summary>
        /// Initialization on loading
        /// </summary>
        /// <param name="sender">Not used</param>
        /// <param name="e">Not used</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Reapplies MiddleCtrlCl, which may have been set after the constructor ran.
            DataContext = MiddleCtrlCl;
        }
        /// <summary>
        /// Runs on the bus window's dispatcher after UpdateBusesToSelectedIndex queues it, using
        /// the same side choice; the boolean tells ShiftToSelectedIndex whether the left window is
        /// the one shifting.
        /// </summary>
        private void UpdateBusesSelectedCh(int channel, int index)
        {
            if (channel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.busextendwnd_left.IsShown)
                    myMainSurfaceDm.busextendwnd_left.ShiftToSelectedIndex(channel, true, index);
                else if (myMainSurfaceDm.busextendwnd_right.IsShown)
                    myMainSurfaceDm.busextendwnd_right.ShiftToSelectedIndex(channel, false, index);
            }
            else
            {
                if (myMainSurfaceDm.busextendwnd_right.IsShown)
                    myMainSurfaceDm.busextendwnd_right.ShiftToSelectedIndex(channel, false, index);
                else if (myMainSurfaceDm.busextendwnd_left.IsShown)
                    myMainSurfaceDm.busextendwnd_left.ShiftToSelectedIndex(channel, true, index);
            }

        }

        /// <summary>
        /// Enabling level display sets all forty buttons, collapsed ones included, to height 39;
        /// disabling shrinks them to 19, except on console type D, where the buttons are left as
        /// they are.
        /// </summary>
        public void UpdateLevelDisplay(bool enableLevelDisplay)
        {
            if (enableLevelDisplay)
            {
                for (int i = 0; i < BusControlArray.Length; i++)
                {
                    BusControlArray[i].EnableLevelDisplay_Value = true;
                    BusControlArray[i].Height = 39.0;
                }
            }
            else
            {
                if (BaseObject.DALRIVIK_Consoletype != BaseObject.eDALRIVIK_ConsoleType.D)
                {
                    for (int i = 0; i < BusControlArray.Length; i++)
                    {
                        BusControlArray[i].EnableLevelDisplay_Value = false;
                        BusControlArray[i].Height = 19.0;
                    }
                }
            }
        }

#endregion

        #region ....Member Variables....

        /// <summary>
        /// Fixed at forty entries to match the forty BusContr controls the constructor assigns.
        /// </summary>
        BusControlSmall[] BusControlArray = new BusControlSmall[40];

        #endregion

    }
}
