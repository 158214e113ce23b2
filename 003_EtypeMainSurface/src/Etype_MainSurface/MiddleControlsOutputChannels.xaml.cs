/*
 * Shows the middle section of one output strip on the mixing surface and, when that section is
 * clicked, opens a floating window of matrix bus sends beside the main multi-channel window. The
 * constructor hides the matrix rows that the configured output count does not use and gathers the
 * 62 named bus controls into BusControlArray. A mouse-up goes through OnMouseUpBusesOutput to
 * BusesUp, which closes competing EQ, bus and input-gain windows. CreateMatrixBusSend then builds
 * or reuses the window, copies visibility and names from the strip, positions and labels it, and
 * hands it to the encoder controller. MainSurfDm and MiddleCtrlCl must be assigned before the
 * strip flags, BusesUp or the update methods run, because all of them read those objects.
 */
using Galritra.Objects;
using MelriRa.GUIControls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;

namespace Etype_MainSurface
{
    public partial class MiddleControlsOutputChannels : UserControl
    {
        public string busChannelName;

        // Common variables + properties
        public MiddleControlsClass middlectrlclass;
        /// <summary>
        /// Shared surface model that holds the other extended windows, the strip controller and the
        /// name tables. It is assigned through MainSurfDm, and most methods below read it without a
        /// null check.
        /// </summary>
        public MainSurfaceDm myMainSurfaceDm;

        /// <summary>
        /// Written to BusRightOutput.Offset on each BusesUp call.
        /// </summary>
        private const int leftrightwndoffset = 0;
        /// <summary>
        /// Becomes true once CreateMatrixBusSend has shown a window; no code in this class sets it
        /// back to false.
        /// </summary>
        private bool busWndExists;

        private bool isControlVisible = true;

        /// <summary>
        /// Side flag for the bus window. BusesUp sets it to false before choosing a branch, so the
        /// right-hand window is the one built there.
        /// </summary>
        private bool isLeftWnd;
        /// <summary>
        /// Each strip-role flag mirrors the visibility of a matching text label. Only MatrixStrip
        /// and MonitorStrip also forward their value to the bottom strip.
        /// </summary>
        private bool lcrStrip;
        private bool matrixStrip;
        private bool monitorlrStrip;
        private bool monitorStrip;
        private bool phonesStrip;

        // public variables for local use
        public EncoderCtrlObj EncoderCtrlObj;

        /// <summary>
        /// Backing value for StripIndex. The window code reads middlectrlclass.StripIndex instead,
        /// so the two values can differ.
        /// </summary>
        private int stripindex;
        private readonly DispatcherTimer tmrBuses = new DispatcherTimer();
        private bool wedgeStrip;
        /// <summary>
        /// Slot k holds BusContrOutput(k+1) for slots 0 to 61. Slots 62 to 71 are never filled and
        /// stay null.
        /// </summary>
        private BusControlSmallOutput[] BusControlArray;

        /// <summary>
        /// Sizes the matrix area to MaxOutputChannels and fills BusControlArray. It runs before
        /// MainSurfDm or MiddleCtrlCl can be assigned, so it reads only static BaseObject values
        /// and its own named elements.
        /// </summary>
        public MiddleControlsOutputChannels()
        {
            InitializeComponent();
            BusControlArray = new BusControlSmallOutput[72];
            // middlectrlclass is still null at this point, so the control has no data context
            // until MiddleCtrlCl is assigned.
            DataContext = middlectrlclass;
            IsControlVisible = true;
            Cursor = Cursors.None;

            Cursor = Cursors.None;

            try
            {
                // 776 is the default height; only the 24- and 30-channel cases shrink it, to 550
                // and 580.
                MtxViewBox.Height = 776;
                // Each case collapses the matrix rows above the configured output count. For
                // example, 30 keeps rows up to Mtx_29_30 and collapses Mtx_31_32 through
                // Mtx_61_62, while 24 collapses everything from Mtx_25_26 upward.
                switch (BaseObject.MaxOutputChannels)
                {
                    case 24:
                        Mtx_25_26.Visibility = Visibility.Collapsed;
                        Mtx_27_28.Visibility = Visibility.Collapsed;
                        Mtx_29_30.Visibility = Visibility.Collapsed;
                        Mtx_31_32.Visibility = Visibility.Collapsed;
                        Mtx_33_34.Visibility = Visibility.Collapsed;
                        Mtx_35_36.Visibility = Visibility.Collapsed;
                        Mtx_37_38.Visibility = Visibility.Collapsed;
                        Mtx_39_40.Visibility = Visibility.Collapsed;
                        Mtx_41_42.Visibility = Visibility.Collapsed;
                        Mtx_43_44.Visibility = Visibility.Collapsed;
                        Mtx_45_46.Visibility = Visibility.Collapsed;
                        Mtx_47_48.Visibility = Visibility.Collapsed;
                        Mtx_49_50.Visibility = Visibility.Collapsed;
                        Mtx_51_52.Visibility = Visibility.Collapsed;
                        Mtx_53_54.Visibility = Visibility.Collapsed;
                        Mtx_55_56.Visibility = Visibility.Collapsed;
                        Mtx_57_58.Visibility = Visibility.Collapsed;
                        Mtx_59_60.Visibility = Visibility.Collapsed;
                        Mtx_61_62.Visibility = Visibility.Collapsed;
                        MtxViewBox.Height = 550;
                        break;

                    case 30:
                        Mtx_31_32.Visibility = Visibility.Collapsed;
                        Mtx_33_34.Visibility = Visibility.Collapsed;
                        Mtx_35_36.Visibility = Visibility.Collapsed;
                        Mtx_37_38.Visibility = Visibility.Collapsed;
                        Mtx_39_40.Visibility = Visibility.Collapsed;
                        Mtx_41_42.Visibility = Visibility.Collapsed;
                        Mtx_43_44.Visibility = Visibility.Collapsed;
                        Mtx_45_46.Visibility = Visibility.Collapsed;
                        Mtx_47_48.Visibility = Visibility.Collapsed;
                        Mtx_49_50.Visibility = Visibility.Collapsed;
                        Mtx_51_52.Visibility = Visibility.Collapsed;
                        Mtx_53_54.Visibility = Visibility.Collapsed;
                        Mtx_55_56.Visibility = Visibility.Collapsed;
                        Mtx_57_58.Visibility = Visibility.Collapsed;
                        Mtx_59_60.Visibility = Visibility.Collapsed;
                        Mtx_61_62.Visibility = Visibility.Collapsed;
                        MtxViewBox.Height = 580;
                        break;

                    case 48:
                        Mtx_49_50.Visibility = Visibility.Collapsed;
                        Mtx_51_52.Visibility = Visibility.Collapsed;
                        Mtx_53_54.Visibility = Visibility.Collapsed;
                        Mtx_55_56.Visibility = Visibility.Collapsed;
                        Mtx_57_58.Visibility = Visibility.Collapsed;
                        Mtx_59_60.Visibility = Visibility.Collapsed;
                        Mtx_61_62.Visibility = Visibility.Collapsed;
                        break;

                    case 54:
                        Mtx_53_54.Visibility = Visibility.Collapsed;
                        Mtx_55_56.Visibility = Visibility.Collapsed;
                        Mtx_57_58.Visibility = Visibility.Collapsed;
                        Mtx_59_60.Visibility = Visibility.Collapsed;
                        Mtx_61_62.Visibility = Visibility.Collapsed;
                        break;

                    case 56:
                        Mtx_57_58.Visibility = Visibility.Collapsed;
                        Mtx_59_60.Visibility = Visibility.Collapsed;
                        Mtx_61_62.Visibility = Visibility.Collapsed;
                        break;

                    // 62 keeps every matrix row visible and keeps the 776 height.
                    case 62:
                        break;

                    // Any count not listed falls back to the same layout as 48, showing rows up to
                    // Mtx_47_48.
                    default:
                        Mtx_49_50.Visibility = Visibility.Collapsed;
                        Mtx_51_52.Visibility = Visibility.Collapsed;
                        Mtx_53_54.Visibility = Visibility.Collapsed;
                        Mtx_55_56.Visibility = Visibility.Collapsed;
                        Mtx_57_58.Visibility = Visibility.Collapsed;
                        Mtx_59_60.Visibility = Visibility.Collapsed;
                        Mtx_61_62.Visibility = Visibility.Collapsed;
                        break;
                }

                // The array is filled after the switch. If anything above throws, the catch below
                // discards the exception and every slot stays null.
                BusControlArray[0] = BusContrOutput1;
                BusControlArray[1] = BusContrOutput2;
                BusControlArray[2] = BusContrOutput3;
                BusControlArray[3] = BusContrOutput4;
                BusControlArray[4] = BusContrOutput5;
                BusControlArray[5] = BusContrOutput6;
                BusControlArray[6] = BusContrOutput7;
                BusControlArray[7] = BusContrOutput8;
                BusControlArray[8] = BusContrOutput9;
                BusControlArray[9] = BusContrOutput10;
                BusControlArray[10] = BusContrOutput11;
                BusControlArray[11] = BusContrOutput12;
                BusControlArray[12] = BusContrOutput13;
                BusControlArray[13] = BusContrOutput14;
                BusControlArray[14] = BusContrOutput15;
                BusControlArray[15] = BusContrOutput16;
                BusControlArray[16] = BusContrOutput17;
                BusControlArray[17] = BusContrOutput18;
                BusControlArray[18] = BusContrOutput19;
                BusControlArray[19] = BusContrOutput20;
                BusControlArray[20] = BusContrOutput21;
                BusControlArray[21] = BusContrOutput22;
                BusControlArray[22] = BusContrOutput23;
                BusControlArray[23] = BusContrOutput24;
                BusControlArray[24] = BusContrOutput25;
                BusControlArray[25] = BusContrOutput26;
                BusControlArray[26] = BusContrOutput27;
                BusControlArray[27] = BusContrOutput28;
                BusControlArray[28] = BusContrOutput29;
                BusControlArray[29] = BusContrOutput30;
                BusControlArray[30] = BusContrOutput31;
                BusControlArray[31] = BusContrOutput32;
                BusControlArray[32] = BusContrOutput33;
                BusControlArray[33] = BusContrOutput34;
                BusControlArray[34] = BusContrOutput35;
                BusControlArray[35] = BusContrOutput36;
                BusControlArray[36] = BusContrOutput37;
                BusControlArray[37] = BusContrOutput38;
                BusControlArray[38] = BusContrOutput39;
                BusControlArray[39] = BusContrOutput40;
                BusControlArray[40] = BusContrOutput41;
                BusControlArray[41] = BusContrOutput42;
                BusControlArray[42] = BusContrOutput43;
                BusControlArray[43] = BusContrOutput44;
                BusControlArray[44] = BusContrOutput45;
                BusControlArray[45] = BusContrOutput46;
                BusControlArray[46] = BusContrOutput47;
                BusControlArray[47] = BusContrOutput48;
                BusControlArray[48] = BusContrOutput49;
                BusControlArray[49] = BusContrOutput50;
                BusControlArray[50] = BusContrOutput51;
                BusControlArray[51] = BusContrOutput52;
                BusControlArray[52] = BusContrOutput53;
                BusControlArray[53] = BusContrOutput54;
                BusControlArray[54] = BusContrOutput55;
                BusControlArray[55] = BusContrOutput56;
                BusControlArray[56] = BusContrOutput57;
                BusControlArray[57] = BusContrOutput58;
                BusControlArray[58] = BusContrOutput59;
                BusControlArray[59] = BusContrOutput60;
                BusControlArray[60] = BusContrOutput61;
                BusControlArray[61] = BusContrOutput62;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Uses Hidden rather than Collapsed, so the border keeps its layout space while hidden.
        /// BusesUp does nothing while this is false.
        /// </summary>
        public bool IsControlVisible
        {
            get { return isControlVisible; }
            set
            {
                isControlVisible = value;
                if (value)
                {
                    border_middlecontrols.Visibility = Visibility.Visible;
                }
                else
                {
                    border_middlecontrols.Visibility = Visibility.Hidden;
                }
            }
        }

        public bool BusWndExists
        {
            get { return busWndExists; }
            set { busWndExists = value; }
        }

        public bool IsLeftWnd
        {
            get { return isLeftWnd; }
            set { isLeftWnd = value; }
        }

        public MainSurfaceDm MainSurfDm
        {
            get { return myMainSurfaceDm; }
            set { myMainSurfaceDm = value; }
        }

        /// <summary>
        /// Besides the label, the setter writes the flag to the bottom strip at
        /// middlectrlclass.StripIndex. Both myMainSurfaceDm and middlectrlclass must already be
        /// set, or the assignment throws.
        /// </summary>
        public bool MatrixStrip
        {
            get { return matrixStrip; }
            set
            {
                matrixStrip = value;
                if (matrixStrip)
                {
                    txtMatrix.Visibility = Visibility.Visible;
                }
                else
                {
                    txtMatrix.Visibility = Visibility.Hidden;
                }

                myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(middlectrlclass.StripIndex).MatrixStrip =
                    matrixStrip;
            }
        }

        /// <summary>
        /// Same pattern as MatrixStrip: it sets the label visibility and also writes the flag to
        /// the bottom strip at the same index.
        /// </summary>
        public bool MonitorStrip
        {
            get { return monitorStrip; }
            set
            {
                monitorStrip = value;
                if (monitorStrip)
                {
                    txtMonitor.Visibility = Visibility.Visible;
                }
                else
                {
                    txtMonitor.Visibility = Visibility.Hidden;
                }

                myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleBottomControlOutput(middlectrlclass.StripIndex).MonitorStrip =
                    monitorStrip;
            }
        }

        /// <summary>
        /// Only toggles the label; unlike MatrixStrip and MonitorStrip, nothing is forwarded to
        /// other strips.
        /// </summary>
        public bool LCRStrip
        {
            get { return lcrStrip; }
            set
            {
                lcrStrip = value;
                if (lcrStrip)
                {
                    txtLCR.Visibility = Visibility.Visible;
                }
                else
                {
                    txtLCR.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Label-only flag, like LCRStrip.
        /// </summary>
        public bool MonitorLRStrip
        {
            get { return monitorlrStrip; }
            set
            {
                monitorlrStrip = value;
                if (monitorlrStrip)
                {
                    txtMonitorLR.Visibility = Visibility.Visible;
                }
                else
                {
                    txtMonitorLR.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Label-only flag, like LCRStrip.
        /// </summary>
        public bool WedgeStrip
        {
            get { return wedgeStrip; }
            set
            {
                wedgeStrip = value;
                if (wedgeStrip)
                {
                    txtWedge.Visibility = Visibility.Visible;
                }
                else
                {
                    txtWedge.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Label-only flag, like LCRStrip.
        /// </summary>
        public bool PhonesStrip
        {
            get { return phonesStrip; }
            set
            {
                phonesStrip = value;
                if (phonesStrip)
                {
                    txtPhonesLR.Visibility = Visibility.Visible;
                }
                else
                {
                    txtPhonesLR.Visibility = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Assigning this also resets DataContext, which is how the XAML bindings get their source
        /// after construction.
        /// </summary>
        public MiddleControlsClass MiddleCtrlCl
        {
            get { return middlectrlclass; }
            set
            {
                middlectrlclass = value;
                DataContext = middlectrlclass;
            }
        }

        public int StripIndex
        {
            get { return stripindex; }

            set { stripindex = value; }
        }

        /// <summary>
        /// Returns the bus control at index when index is below MaxOutputChannels plus
        /// MaxListenChannels; otherwise it logs an index error and falls back to slot 0. If that
        /// sum were 64, index 70 would log and return slot 0, while index 63 would pass the check
        /// and return an unfilled, null slot. A negative index passes the check and throws
        /// IndexOutOfRangeException.
        /// </summary>
        public BusControlSmallOutput getBusControl(int index)
        {
            if (index < BaseObject.MaxOutputChannels + BaseObject.MaxListenChannels)
            {
                return BusControlArray[index];
            }
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("BusControlSmallOutput Index Error", MelriRa.Properties.ClassSettings.Default.ProcessName);
            return BusControlArray[0];
        }

        /// <summary>
        /// Opens the matrix send window for this strip on the right side, and returns early when
        /// the control is hidden. The order matters: EQ windows are closed first, then the
        /// right-side encoder settings are made, then the right bus and input-gain windows close
        /// before CreateMatrixBusSend shows the matrix window.
        /// </summary>
        public void BusesUp()
        {
            if (!IsControlVisible)
            {
                return;
            }

            var index = BaseObject.MaxInputChannels + middlectrlclass.StripIndex;
            var stripindex = myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex;

            BaseObject baseObj;
            // TryGetValue leaves baseObj null when the name is missing. The cast below then yields
            // null, and the later setEncoderModes call in CreateMatrixBusSend throws.
            myMainSurfaceDm.ObjectNameMap.TryGetValue("Right Encoder Controller", out baseObj);

            // Closes any open EQ window whose PositionOnScreen is 1 before the matrix window is
            // shown.
            EQExist(1);

            // Set to false here, so the else branch below is the one taken.
            IsLeftWnd = false;

            myMainSurfaceDm.BusRightOutput.Offset = leftrightwndoffset;

            myMainSurfaceDm.AllowBusEncodersRight = true;

            EncoderCtrlObj = (EncoderCtrlObj)baseObj;

            if (IsLeftWnd)
            {
                // close other wnd if on
                if (myMainSurfaceDm.busextendwnd_left != null && myMainSurfaceDm.busextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.busextendwnd_left.CloseBusExtendedWnd();
                }

                if (myMainSurfaceDm.inputgainwnd_left != null && myMainSurfaceDm.inputgainwnd_left.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_left.CloseInputGainExtendedWnd();
                }

                // do we need to re-create the wnd
                myMainSurfaceDm.matrixextendwnd_left = CreateMatrixBusSend(myMainSurfaceDm.matrixextendwnd_left,
                    EncoderCtrlObj, IsLeftWnd);
            }
            else
            {
                // close other wnd if on
                if (myMainSurfaceDm.busextendwnd_right != null && myMainSurfaceDm.busextendwnd_right.IsShown)
                {
                    // The right-side bus and input-gain windows are closed before the matrix
                    // window opens, so they are not shown together with it.
                    myMainSurfaceDm.busextendwnd_right.CloseBusExtendedWnd();
                }

                if (myMainSurfaceDm.inputgainwnd_right != null && myMainSurfaceDm.inputgainwnd_right.IsShown)
                {
                    myMainSurfaceDm.inputgainwnd_right.CloseInputGainExtendedWnd();
                }
                // The returned window is stored back, so a later call reuses it rather than
                // creating another.
                myMainSurfaceDm.matrixextendwnd_right = CreateMatrixBusSend(myMainSurfaceDm.matrixextendwnd_right,
                    EncoderCtrlObj, IsLeftWnd);
            }
        }

        /// <summary>
        /// Builds or reuses the matrix send window for the strip at middlectrlclass.StripIndex,
        /// shows it, and returns it for the caller to store. The steps run in a fixed order: copy
        /// bus visibility and names, position and show the window, label the title, hand the window
        /// to the encoder controller, then number the hardware events.
        /// </summary>
        private BusExtendedWndOutput CreateMatrixBusSend(BusExtendedWndOutput MatrixWnd,
            EncoderCtrlObj Encoders, bool IsLeft)
        {
            var busCount = 0;
            if (MatrixWnd == null)
            {
                // A new window is created only when none was kept. Otherwise its previous bus
                // visibility, names and position are overwritten below.
                MatrixWnd = new BusExtendedWndOutput(this, Encoders);
            }
            myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Width = (int)MatrixWnd.Width;
            MatrixWnd.Topmost = true;

            MatrixWnd.Owner = myMainSurfaceDm.MyMultiChannelWindow;

            MatrixWnd.CurrentEncoderMode = SurfaceObject.EncoderControllerModes.ReservedEncoders;
            MatrixWnd.IsShown = true;
            MatrixWnd.IsLeftWnd = IsLeft;
            MatrixWnd.current_index = middlectrlclass.StripIndex;
            // This is the middle control of the same strip, whose BusContrOutputN children decide
            // which buses are shown in the window.
            var singleBottomControlOutput = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleMiddleControlOutput(middlectrlclass.StripIndex);
            uint n = 1;
            // Walks the window's buses in order with n counting from 1, so the n-th bus mirrors
            // BusContrOutputn. A missing name makes FindName return null, and the cast then throws
            // on Visibility, so BusList must not be longer than the 62 named controls.
            foreach (var dm in MatrixWnd.BusList)
            {
                if (((BusControlSmallOutput)singleBottomControlOutput.FindName("BusContrOutput" + n))
                    .Visibility == Visibility.Visible)
                {
                    dm.Visibility = Visibility.Visible;
                    busCount += 1;
                }
                else
                {
                    dm.Visibility = Visibility.Collapsed;
                }

                // Matrix bus names sit after the mix bus names in BusNamesArr; if MaxMixChannels
                // were 24, bus 1 would read entry 24. The name goes both to this control's own
                // BusControlArray and to the window's bus.
                BusControlArray[n - 1].BusA_LeftName_Value = MainSurfaceDm.BusNamesArr[n - 1 + BaseObject.MaxMixChannels];
                dm.BusA_LeftName_Value = MainSurfaceDm.BusNamesArr[n - 1 + BaseObject.MaxMixChannels];
                dm.BusButton_LeftName_Value = $"Bus {n}";
                n += 1;
            }

            // Only the buses made visible above are counted.
            MatrixWnd.BusCountVal = busCount;
            if (IsLeft)
            {
                // On the left, the bus window starts at the main window's left edge, and the
                // output trim offset is placed just to its right.
                MatrixWnd.Left = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left;
                myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Left_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 
                    (int)MatrixWnd.Width;
            }
            else
            {
                // On the right, the window is right-aligned within 1920 pixels of the main
                // window's left edge: with Left 0 and width 400 it starts at 1520. The trim offset
                // also subtracts outputtrimwnd_left's width, so that window must exist.
                MatrixWnd.Left = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 - (int)MatrixWnd.Width;
                myMainSurfaceDm.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 -
                                                                            (int)MatrixWnd.Width;
                myMainSurfaceDm.MyMultiChannelWindow.OutputTrim_Right_LeftOffset = (int)myMainSurfaceDm.MyMultiChannelWindow.Left + 1920 -
                    (int)MatrixWnd.Width - (int)myMainSurfaceDm.outputtrimwnd_left.Width;
            }

            // Topmost is set again after Show, and the window is activated so it comes to the
            // front.
            MatrixWnd.Show();
            MatrixWnd.Topmost = true;
            MatrixWnd.Activate();
            BusWndExists = true;

            // Any other syncing
            MatrixWnd.Top = 300;
            // Do the labelling - Attempt 2 
            var fault = middlectrlclass.StripIndex + 1;
            // fault is the one-based strip number. A value of 0 or less is only logged, and
            // labelling continues with it.
            if (fault <= 0) Logger.Write("Bad Index", MelriRa.Properties.ClassSettings.Default.ProcessName);
            // Source is set only in the default case below. When it stays unset, the binding
            // resolves against BusChannelName's DataContext.
            var bindb = new Binding();

            var dontbindthis = true;
            // Strip numbers up to MaxMixChannels are mix strips. Numbers 1 to 3 get a fixed LCR
            // title and no binding, while other mix numbers keep dontbindthis true and get the
            // source-less binding.
            switch (fault)
            {
                case var _ when fault <= BaseObject.MaxMixChannels:
                    switch (fault)
                    {
                        case 1:
                            MatrixWnd.lblIG.Content = "";
                            MatrixWnd.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[0];
                            dontbindthis = false;
                            break;
                        case 2:
                            MatrixWnd.lblIG.Content = "";
                            MatrixWnd.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[1];
                            dontbindthis = false;
                            break;
                        case 3:
                            MatrixWnd.lblIG.Content = "";
                            MatrixWnd.BusChannelName.Content = BaseObject.DislayedLCROutputBusNames[2];
                            dontbindthis = false;
                            break;
                    }
                    break;
                default:
                    {
                        // Converts the strip number to a zero-based matrix bus index. With
                        // MaxMixChannels 24 and StripIndex 26, fault is 27 and busindex is 2,
                        // labelled Bus 3. ElementAt throws if busindex is past the end of BusList.
                        var busindex = fault - BaseObject.MaxMixChannels - 1;
                        MatrixWnd.lblIG.Content = $"Bus {busindex + 1} : ";
                        bindb.Source = MatrixWnd.BusList.ElementAt(busindex);
                        // The bus that matches the selected strip is dimmed to 0.1 opacity and
                        // disabled in the window.
                        MatrixWnd.BusList.ElementAt(busindex).Opacity = 0.1;
                        MatrixWnd.BusList.ElementAt(busindex).IsEnabled = false;
                        //Assign the left name to the info box
                        MatrixWnd.BusList.ElementAt(busindex).BusA_LeftName_Value = BusControlArray[busindex].BusA_LeftName_Value;
                    }
                    break;
            }

            // The title reads BusA_LeftName_Value from the bound bus, or from the DataContext when
            // no source was set.
            if (dontbindthis)
            {
                bindb.Path = new PropertyPath("BusA_LeftName_Value");
                MatrixWnd.BusChannelName.SetBinding(ContentProperty, bindb);
            }

            // End Attempt Number 2

            EncoderCtrlObj.setEncoderModes(SurfaceObject.EncoderControllerModes.AtoDReserved, MatrixWnd,
                middlectrlclass.StripIndex, true);
            // Each bus gets a consecutive hardware event id starting at 522: the first bus 522,
            // the second 523, and so on in BusList order.
            ushort toindex = 0;
            foreach (var dm in MatrixWnd.BusList)
            {
                dm.HwEvent = (BaseObject.HardwareEventIds)(522 + toindex);
                toindex++;
            }
            return MatrixWnd;
        }

        // check to see if eq is currently on one side of the screen and close it if it is before moving current
        private void EQExist(byte position)
        {
            //close EQ first if needed
            for (var i = 0; i < BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels + BaseObject.NumberOfExtraSlots; i++)
            {
                // Scans the top controls of the output, mix and extra slots. A window is closed
                // only if it exists and the shared EQ display sits at the requested position; when
                // EQSectionDisplay is null, the comparison is false and nothing is closed.
                var topControlsInputChannels = myMainSurfaceDm.MyMultiChannelWindow.myStripController.SingleTopControlOutput(i);
                if (topControlsInputChannels.EQSectionWndExists)
                {
                    if (myMainSurfaceDm.EQSectionDisplay?.PositionOnScreen == position)
                    {
                        topControlsInputChannels.CloseSingleEQWnd();
                    }
                }
            }
        }

        /// <summary>
        /// Closes the matrix window on each side that exists and is shown; absent or hidden windows
        /// are skipped.
        /// </summary>
        public void CloseBusWnd()
        {
            if (myMainSurfaceDm.matrixextendwnd_left != null && myMainSurfaceDm.matrixextendwnd_left.IsShown)
            {
                myMainSurfaceDm.matrixextendwnd_left.CloseThisExtendWnd();
            }

            if (myMainSurfaceDm.matrixextendwnd_right != null && myMainSurfaceDm.matrixextendwnd_right.IsShown)
            {
                myMainSurfaceDm.matrixextendwnd_right.CloseThisExtendWnd();
            }
        }

        /// <summary>
        /// Picks which window to move: a channel left of LeftStripIndex prefers the left window,
        /// and any other channel prefers the right, each falling back to the opposite side. The
        /// work is posted with BeginInvoke to that window's dispatcher, so this returns true at
        /// once without waiting, and it also returns true when no window is open.
        /// </summary>
        public bool UpdateBusesToSelectedIndex(int selectedchannel)
        {
            if (selectedchannel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.matrixextendwnd_left != null && myMainSurfaceDm.matrixextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh),
                        selectedchannel, true);
                }
                else if (myMainSurfaceDm.matrixextendwnd_right != null && myMainSurfaceDm.matrixextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh),
                        selectedchannel, false);
                }
            }
            else
            {
                if (myMainSurfaceDm.matrixextendwnd_right != null && myMainSurfaceDm.matrixextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_right.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh),
                        selectedchannel, false);
                }
                else if (myMainSurfaceDm.matrixextendwnd_left != null && myMainSurfaceDm.matrixextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_left.Dispatcher.BeginInvoke(new UpdateBusesToSelectedChannel(UpdateBusesSelectedCh),
                        selectedchannel, true);
                }
            }
            return true;
        }

        /// <summary>
        /// The signature matches the two arguments passed to BeginInvoke above.
        /// </summary>
        private delegate void UpdateBusesToSelectedChannel(int selectedch, bool isleft);

        /// <summary>
        /// Runs later on the window's dispatcher and re-checks which windows are shown at that
        /// moment, so a window closed after the post is not touched.
        /// </summary>
        private void UpdateBusesSelectedCh(int channel, bool isleft)
        {
            if (channel < myMainSurfaceDm.MyMultiChannelWindow.LeftStripIndex)
            {
                if (myMainSurfaceDm.matrixextendwnd_left != null && myMainSurfaceDm.matrixextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_left.ShiftToSelectedIndex(channel, true);
                }
                else if (myMainSurfaceDm.matrixextendwnd_right != null && myMainSurfaceDm.matrixextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_right.ShiftToSelectedIndex(channel, false);
                }
            }
            else
            {
                if (myMainSurfaceDm.matrixextendwnd_right != null && myMainSurfaceDm.matrixextendwnd_right.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_right.ShiftToSelectedIndex(channel, false);
                }
                else if (myMainSurfaceDm.matrixextendwnd_left != null && myMainSurfaceDm.matrixextendwnd_left.IsShown)
                {
                    myMainSurfaceDm.matrixextendwnd_left.ShiftToSelectedIndex(channel, true);
                }
            }
        }

        /// <summary>
        /// Marking the double click handled stops it from reaching handlers further up the element
        /// tree.
        /// </summary>
        private void OnBusControlOutputDoubleClick(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void OnMouseUpBusesOutput(object sender, MouseButtonEventArgs e)
        {
            // The mouse-down state is cleared on a thread-pool task started before any of the
            // checks below. It is therefore reset even for right clicks or when BusesUp is
            // skipped, and the task is not awaited.
            var task = Task.Factory;
            task.StartNew(() =>
            {
                myMainSurfaceDm.LayerController.ProcessMouseDownState(false);
            });


            if (e.ChangedButton == MouseButton.Right)
            {
                return;
            }

            // No bus window opens while cpwnd or RecallSafeWnd is shown.
            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
            {
                return;
            }

            if (myMainSurfaceDm.MyMultiChannelWindow.AllowSelect)
            {
                BusesUp();
            }
        }

        // Key Handlers
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marks every key event routed here as handled, so keys do not reach controls further
            // up.
            e.Handled = true;
        }
    }
}
