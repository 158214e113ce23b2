/*
 * Drives the bottom controls of one output strip on the main surface. It binds to a
 * BottomControlsClass as its data context. It opens and moves the shared output pan window held by
 * MainSurfaceDm, and on a double click it opens the buses setup window with the output mapped to
 * this strip already selected. MainSurfDm and BtmCtrlCl must be set before any pan or rename
 * handler runs, because those handlers dereference both directly. Shared state lives in
 * MainSurfaceDm: the pan windows, the object and state-variable maps, and the output mapping
 * object.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;

using Galritra.Objects;
using Galritra.Objects.RoledOut;
using Galritra.GUIAnimations;
using Galritra.Data;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for BottomControlsOutputChannels.xaml
    /// </summary>
    public partial class BottomControlsOutputChannels : UserControl
    {
        #region Data

        /// <summary>
        /// Signature used to queue UpdatePanLeftRightSelectedCh on the pan window's dispatcher
        /// along with its channel argument.
        /// </summary>
        private delegate void UpdatePanLeftRightToSelectedChannel(int selectedch);
        /// <summary>
        /// Bottom-control model for this strip. Its StripIndex picks the channel that pan and bus
        /// rename act on.
        /// </summary>
        public BottomControlsClass btmctrlsclas;
        public MainSurfaceDm myMainSurfaceDm;
        /// <summary>
        /// Read and written only through MatrixStrip here.
        /// </summary>
        private bool matrixStrip = false;
        private bool monitorStrip = false;
        DispatcherTimer tmrPan = new DispatcherTimer();
        #endregion
        public BottomControlsOutputChannels()
        {
            this.InitializeComponent();
            OutputPanCtrl.DisplayPanControlValue = 0x00;                                    // control left of the extended control
            OutputPanCtrl.StereoChannelModeValue = false;                                   // Show full extended control
        }

        public BottomControlsClass BtmCtrlCl
        {
            get { return btmctrlsclas; }
            // Setting the model also makes it the data context, so the XAML bindings follow the
            // new strip.
            set { btmctrlsclas = value; this.DataContext = btmctrlsclas; }
        }

        public MainSurfaceDm MainSurfDm
        {
            get { return myMainSurfaceDm; }
            set { myMainSurfaceDm = value; }
        }

        public bool MatrixStrip
        {
            get { return matrixStrip; }
            set { matrixStrip = value; }
        }

        public bool MonitorStrip
        {
            get { return monitorStrip; }
            set
            {
                monitorStrip = value;
                // A monitor strip also switches the pan control into matrix display mode, which
                // keeps the flag and the display in step.
                OutputPanCtrl.GUIDisplayMatrixMode_Value = value;
            }
        }

        /// <summary>
        /// Set true by PanUp and false by CloseOutputPanWnd, so it only tracks what this control
        /// opened or closed.
        /// </summary>
        public bool PanLeftRightWndExists { get; set; }

        /// <summary>
        /// position is an offset from the multichannel window's left edge: a window at 1920 with
        /// position 300 puts the pan window at 2220. Nothing happens while no output pan window
        /// exists.
        /// </summary>
        public void UpdateXPositionOfPanLeftRightOutput(double position)
        {
            if (myMainSurfaceDm.Outputpanwnd != null)
            {
                myMainSurfaceDm.Outputpanwnd.Left = myMainSurfaceDm.MyMultiChannelWindow.Left + position;
            }
        }

        public void CloseOutputPanWnd()
        {
            // The window's own Done handling runs before the flag is cleared. Outputpanwnd must be
            // non-null here.
            this.myMainSurfaceDm.Outputpanwnd.OnClickOutputPanDoneExtracted();
            PanLeftRightWndExists = false;
        }

        public void PanUp()
        {
            // The pan does not open while the pan control is hidden, input dynamics are shown or
            // the output dynamics window is shown. An open input pan window is closed first, and
            // the output pan window then opens in its place.
            if (!OutputPanCtrl.IsControlVisible_Value)
                return;
            if (myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels)
                return;
            if (myMainSurfaceDm.dynextoutput.IsShown)
                return;
            if (myMainSurfaceDm.InputPanWnd.IsShown)
            {
                myMainSurfaceDm.InputPanWnd.OnDonePan();
            }

            Galritra.Objects.SurfaceObject.EncoderControllerModes panMode = Galritra.Objects.SurfaceObject.EncoderControllerModes.PanLeftRightMode;

            BaseObject btemp;
            EncoderCtrlObj leftRight;                                 // pan control     

            int stripIndex = btmctrlsclas.StripIndex;

            // The encoder controller is looked up by its fixed object name. If the name is
            // missing, btemp is null and the cast also gives null.
            myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out btemp);
            leftRight = (EncoderCtrlObj)btemp;

            // The window is set up for this strip's index, name label text and custom-strip flag,
            // and is placed using the origin of the label.
            myMainSurfaceDm.Outputpanwnd.OutputWindowSetup(btmctrlsclas.StripIndex, StripeChannelNameOutput.TextValue_Value,
                 StripeChannelNameOutput.TranslatePoint(new Point(0, 0), null), BtmCtrlCl.CustomStrip);
            // The mode is assigned after setup, so the window ends up in pan left/right mode.
            myMainSurfaceDm.Outputpanwnd.CurrentEncoderMode = panMode;
            PanLeftRightWndExists = true;            
        }

        /// <summary>
        /// Called when the selection moves. If the input pan window is open, this runs PanUp
        /// synchronously, which closes that window and opens the output pan. Otherwise it queues a
        /// re-setup of the output pan window on that window's dispatcher.
        /// </summary>
        public void UpdatePanLeftRightToSelectedIndex(int selectedchannel)
        {
            if (myMainSurfaceDm.Outputpanwnd != null)
            {
                if (myMainSurfaceDm.InputPanWnd.IsShown)
                {
                    myMainSurfaceDm.Outputpanwnd.Dispatcher.Invoke(new Action(() => this.PanUp()));
                }
                else
                {
                    // open next window                        
                    myMainSurfaceDm.Outputpanwnd.Dispatcher.BeginInvoke(new UpdatePanLeftRightToSelectedChannel(this.UpdatePanLeftRightSelectedCh), selectedchannel);
                }
            }
        }

        private void UpdatePanLeftRightSelectedCh(int channel)
        {
            // Repositions and retitles the pan window from this strip's StripIndex, label and
            // custom-strip flag.
            myMainSurfaceDm.Outputpanwnd.OutputWindowSetup(btmctrlsclas.StripIndex, StripeChannelNameOutput.TextValue_Value, StripeChannelNameOutput.TranslatePoint(new Point(0, 0), null), BtmCtrlCl.CustomStrip);
        }

        public void tmr_Tick(object sender, EventArgs e)
        {
            // If the multichannel window does not allow selection, the pending pan is dropped. In
            // both cases the timer is stopped, so each start leads to at most one PanUp.
            if (!myMainSurfaceDm.MyMultiChannelWindow.AllowSelect) {  tmrPan.Stop();  return; } // stops timer
            this.PanUp();
            tmrPan.Stop();
        }

        /// <summary>
        /// Pan Left/Right of the channels
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnMouseDownPan(object sender, MouseButtonEventArgs e)
        {
            // if there is a compressor show
            if (myMainSurfaceDm.cpwnd.IsShown || myMainSurfaceDm.RecallSafeWnd.IsShown)
                return;

            // An open compressor or recall-safe window blocks the pan here; the remaining guards
            // are inside PanUp.
            PanUp();
        }

        /// <summary>
        /// See if number is odd
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public bool IsOdd(int value)
        {
            // The explicit 0 and 1 cases give the same result as the modulo test. For negative
            // input, -3 % 2 is -1, which is nonzero, so odd values of either sign return true.
            if (value == 1)
                return true;
            else if (value == 0)
                return false;
            else
                return value % 2 != 0;
        }
        /// <summary>
        /// Double click on output strip will show edit list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnDoubleClickBusRename(object sender, MouseButtonEventArgs e)
        {
            // Only output strips react: the index must lie in [MaxMixChannels, MaxMixChannels +
            // MaxOutputChannels). For example, if those were 48 and 24, indexes 48 to 71 pass.
            if (btmctrlsclas.StripIndex < BaseObject.MaxMixChannels)                // check bus strip range
                return;
            else if (btmctrlsclas.StripIndex >= BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)       // if above outputs, leave
                return;

            if (myMainSurfaceDm.IsThistheLefthandSurface)                   // tell right surface to change encoder control
            {
                StateVars sv;                                               // use state variable to notifity right surface so it changes its encoder controller to swivel mode.
                myMainSurfaceDm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.RIGHT_TOP_ROW_CONTROL, out sv);
                ((StateVarsSwitch)sv).Data = 0x03;
                // Pushes the value 0x03 to the subscribers of the right surface's top-row control
                // variable.
                sv.NotifySubscriber();
            }

            StateVars state_openbusesWindowOnThisScreen;
            myMainSurfaceDm.SvMap.TryGetValue(Galritra.Objects.StateVariablesIds.StateVariableIDs.SurfaceDeviceIDs.RecallSafeSetupButton, out state_openbusesWindowOnThisScreen);       // if not  1 or 2 piece mode
            // A missing state variable counts as 0.
            int recallsafestate = state_openbusesWindowOnThisScreen != null ? ((StateVarsSwitch)state_openbusesWindowOnThisScreen).Data : 0;
            bool isDALRIVIK8SideCarConsole = false;

            // The key is opened writable, but only the console type value is read, and the key is
            // closed afterwards. Any of the three sidecar type strings marks a sidecar console. A
            // missing key or value leaves the flag false.
            RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(DALRIVIK_Globals.DALRIVIK_Strings.STR_DALRIVIK_InfoKey, true);          // check sidecar setting in registry
            if (key != null)
            {
                // The cast yields null when the value is absent, and null matches none of the
                // comparisons.
                String ctype = (String)key.GetValue("DALRIVIK8_ConsoleType");                    // get console type in case of sidecar and if left hand console
                if (ctype == "DALRIVIK8-16 1PC Sidecar A")
                {
                    isDALRIVIK8SideCarConsole = true;
                }
                else if (ctype == "DALRIVIK8-16 1PC Sidecar B")
                {
                    isDALRIVIK8SideCarConsole = true;
                }
                else if (ctype == "DALRIVIK8-16 1PC Sidecar DEMO")
                {
                    isDALRIVIK8SideCarConsole = true;
                }
                key.Close();
            }
            ((Window)myMainSurfaceDm.busesSetupWndMain).Left = myMainSurfaceDm.LeftOfCurrentScreen;
            // On a sidecar console the recall-safe state variable is left untouched and nobody is
            // notified.
            if (!isDALRIVIK8SideCarConsole)
            {
                if (state_openbusesWindowOnThisScreen != null)                          // If only one computer ie not dual computer setup, show left pc recal safe button
                {                    
                    // Only the left-hand surface writes 0x01 before notifying; the right-hand
                    // surface notifies with the value already stored.
                    if (this.myMainSurfaceDm.IsThistheLefthandSurface)
                    {
                        ((StateVarsSwitch)state_openbusesWindowOnThisScreen).Data = 0x01;           // so the window shows on left hand screen
                        myMainSurfaceDm.busesSetupWndMain.IsOnLeftScreen = true;
                    }
                    else
                    {
                        myMainSurfaceDm.busesSetupWndMain.IsOnLeftScreen = false;                   // keep animations where they were
                    }
                    // The window keeps a reference to this switch variable before the subscribers
                    // are notified.
                    myMainSurfaceDm.busesSetupWndMain.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)state_openbusesWindowOnThisScreen;
                    state_openbusesWindowOnThisScreen.NotifySubscriber();
                }
            }
            myMainSurfaceDm.busesSetupWndMain.IsOnSideCarScreen = isDALRIVIK8SideCarConsole;

            // These two lines turn the strip index into a zero-based output number: index
            // MaxMixChannels + 5 gives 5. The earlier range check keeps the ushort subtraction
            // from going below zero.
            ushort chnum = (ushort)btmctrlsclas.StripIndex;                                         // controls all of the above   
            chnum -= (ushort)BaseObject.MaxMixChannels;
            int mappedmode = myMainSurfaceDm.O_O_MappingObj.getMappedOutputChannel(chnum);          // find what output is mapped to this ourput strip

            // Two outputs share one pair, so outputs 4 and 5 are pair 2. For a stereo pair, an odd
            // mapped output steps back to the even one: 7 becomes 6.
            ushort pair = (ushort)(chnum / 2);                                                      // is odd channel, and is a stereo, back to previous ch
            Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusWidths stereoMode = myMainSurfaceDm.O_O_MappingObj.GetStereoMode(pair);
            if (stereoMode == Galritra.Objects.StateVariablesIds.StateVariableIDs.OutputChannelBusWidths.StereoBus)
            {
                if (mappedmode % 2 != 0)
                    mappedmode--;
            }

            // Entry 0 in the list means off, so the index is shifted by one. Mapped output 6
            // selects item 7.
            myMainSurfaceDm.busesSetupWndMain.SelectAndSetItemByIndex(mappedmode + 1);//Display the Window // 0 is off, 1 to 48 are the banks strips) what it selected

            // Top is animated to 0 over 0.05 s. The window is then made topmost and activated, so
            // it takes input above the surface.
            DoubleAnimation animTop = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.05)));
            myMainSurfaceDm.busesSetupWndMain.BeginAnimation(Window.TopProperty, animTop);
            (( Window)myMainSurfaceDm.busesSetupWndMain).Topmost = true;
            (( Window)myMainSurfaceDm.busesSetupWndMain).Activate();
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marks the key event as handled, which stops it routing any further; the key is only
            // copied into a local.
            e.Handled = true;
            Key tempKey = e.Key;
        } 
    }
}
