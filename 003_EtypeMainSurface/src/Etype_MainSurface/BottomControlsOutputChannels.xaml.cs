using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Microsoft.Win32;
using System;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace Etype_MainSurface
{
	/// <summary>
	/// Interaction logic for BottomControls.xaml
	/// </summary>
	public partial class BottomControlsOutputChannels : UserControl
	{
		public BottomControlsClass btmctrlsclas;

		public BottomControlsClass BtmCtrlCl
		{
			get { return btmctrlsclas; }
			set
			{
				btmctrlsclas = value;
				// Setting the strip data also becomes the DataContext, so the XAML bindings follow
				// whichever object is assigned here.
				this.DataContext = btmctrlsclas;
			}
		}

		public MainSurfaceDm myMainSurfaceDm;

		public MainSurfaceDm MainSurfDm
		{
			get { return myMainSurfaceDm; }
			set { myMainSurfaceDm = value; }
		}

		private bool matrixStrip = false;
		public bool MatrixStrip
		{
			get { return matrixStrip; }
			set { matrixStrip = value; }
		}

		private bool monitorStrip = false;
		public bool MonitorStrip
		{
			get { return monitorStrip; }
			set
			{
				monitorStrip = value;
				OutputPanCtrl.GUIDisplayMatrixMode_Value = value;
			}
		}

		public BottomControlsOutputChannels()
		{
			InitializeComponent();

			// The strip is driven by touch, so the mouse cursor stays hidden over it.
			Cursor = Cursors.None;
			this.Cursor = Cursors.None;

            // initialise
            this.OutputPanCtrl.DisplayPanControlValue = 0x00;
            this.OutputPanCtrl.StereoChannelModeValue = false;
		}

        private void OnMouseDownPan(object sender, MouseButtonEventArgs e)
        {
            // only works if not AUX/BUS mode
            if ((myMainSurfaceDm.cpwnd.IsShown == true) || (myMainSurfaceDm.RecallSafeWnd.IsShown == true))
            {
                return; // do not pan if CPWin is open (eg. recall safe) as conflicts with encoder ring changes
            }

            PanUp();
        }

        // keep LR window updated when sel button used to select strip
        public bool PanLeftRightWndExists { get; set; }
        public void UpdateXPositionOfPanLeftRightOutput(double position)
        {
            if (myMainSurfaceDm.Outputpanwnd != null)
            {
                // The pan window's left edge is measured from the multichannel window, so the
                // position is an offset within that window.
                myMainSurfaceDm.Outputpanwnd.Left = myMainSurfaceDm.MyMultiChannelWindow.Left + position;
            }
        }

        private delegate void UpdatePanLeftRightToSelectedChannel(int selectedch);
		public void UpdatePanLeftRightToSelectedIndex(int selectedchannel)
		{
			// called when an SEL key is switched, and the encoders are set to LR for the other strip
			// this updates encoder LED's etc (10 June 2013 - added because of encoder bug when sel button pressed)
			if (myMainSurfaceDm.Outputpanwnd != null)
			{
				if (myMainSurfaceDm.InputPanWnd.IsShown)
				{
					// Invoke waits until PanUp has run on the pan window's thread. The other
					// branch only queues its update with BeginInvoke.
					myMainSurfaceDm.Outputpanwnd.Dispatcher.Invoke(new Action(() =>
					{
						// Pop open the window as both OutPut and Input channels Panning windows use the 'Outputpanwnd by default
						PanUp();
					}));
				}
				else
				{
					// make sure the window is moved to correct position etc - but only re-do encoders if input is not shown!!!!
					myMainSurfaceDm.Outputpanwnd.Dispatcher.BeginInvoke(new UpdatePanLeftRightToSelectedChannel(UpdatePanLeftRightSelectedCh), selectedchannel);
				}
			}
		}
		
		private void UpdatePanLeftRightSelectedCh(int channel)
        {
			myMainSurfaceDm.Outputpanwnd.OutputWindowSetup(btmctrlsclas.StripIndex, StripeChannelNameOutput.TextValue_Value, this.StripeChannelNameOutput.TranslatePoint(new Point(0, 0), null),BtmCtrlCl.CustomStrip);
		}
		
        /// <summary>
        /// Does nothing while the pan control is hidden or a dynamics view is open. Closing the
        /// input pan window first lets this strip reuse the shared window.
        /// </summary>
        public void PanUp()
        {
            // *************
            // Pan Mode Mouse There
            if (this.OutputPanCtrl.IsControlVisible_Value == false)
            {
                return;
            }

            if ((myMainSurfaceDm.LayerController.DynamicsIsShown_InputChannels) || (myMainSurfaceDm.dynextoutput.IsShown))
            {
                return;
            }

            if (myMainSurfaceDm.InputPanWnd.IsShown)
            {
                myMainSurfaceDm.InputPanWnd.OnDonePan();
            }

            SurfaceObject.EncoderControllerModes usedencmode = SurfaceObject.EncoderControllerModes.LeftRight;

            BaseObject b;
            myMainSurfaceDm.ObjectNameMap.TryGetValue("Bottom Encoder Controller", out b);
            EncoderCtrlObj myEncd = (EncoderCtrlObj)b;

            // The name label's top-left corner, translated with a null target, sets where the pan
            // window opens for this strip.
            myMainSurfaceDm.Outputpanwnd.OutputWindowSetup(btmctrlsclas.StripIndex, this.StripeChannelNameOutput.TextValue_Value, this.StripeChannelNameOutput.TranslatePoint(new Point(0, 0), null), BtmCtrlCl.CustomStrip);
            myMainSurfaceDm.Outputpanwnd.CurrentEncoderMode = usedencmode;

            PanLeftRightWndExists = true;
        }

        public void CloseOutputPanWnd()
        {
			myMainSurfaceDm.Outputpanwnd.OnClickOutputPanDoneExtracted();
            PanLeftRightWndExists = false;
        }

        DispatcherTimer tmrPan = new DispatcherTimer();

        /// <summary>
        /// The timer is stopped on both paths, so each start gives at most one PanUp.
        /// </summary>
        public void tmr_Tick(object sender, EventArgs e)
        {
            if (this.myMainSurfaceDm.MyMultiChannelWindow.AllowSelect == false)
            {
                tmrPan.Stop(); // stop the timer

				return;
            }

            PanUp();
            tmrPan.Stop();	// stop the timer
        }

		/// <summary>
		/// A negative odd value has remainder -1, which is still non-zero and so still counts as
		/// odd.
		/// </summary>
		public bool IsOdd(int value)
		{
			if (value == 1)
			{
				return true;
			}

			if (value == 0)
			{
				return false;
			}

			return value % 2 != 0;
		}

		/// <summary>
		/// Only strips whose index is from MaxMixChannels up to, but not including, MaxMixChannels
		/// + MaxOutputChannels are buses. Every other strip returns before any state changes.
		/// </summary>
		private void OnDoubleClickBusRename(object sender, MouseButtonEventArgs e)
		{
			// this isn't a BUS, so return
			if (btmctrlsclas.StripIndex <  BaseObject.MaxMixChannels)
			{
				return;
			}

			if (btmctrlsclas.StripIndex >= BaseObject.MaxOutputChannels + BaseObject.MaxMixChannels)
			{
				return;
			}

			// do this for LH surface
			if (myMainSurfaceDm.IsThistheLefthandSurface)
			{
				StateVars sv_touchscreen;
				myMainSurfaceDm.SvMap.TryGetValue(StateVariableIDs.SurfaceDeviceIDs.TouchScreenToUse, out sv_touchscreen);
				((StateVarsSwitch)sv_touchscreen).Data = (byte)CdcTouchscreenMode.Sidecar_B;
				sv_touchscreen.NotifySubscriber();
				// we should cause blank screen on Left Surface IOPC
			}


			StateVars svmaster;
			myMainSurfaceDm.SvMap.TryGetValue(StateVariableIDs.SurfaceDeviceIDs.MasterModeSurface, out svmaster);
			byte masterMode = ((StateVarsSwitch)svmaster).Data;

			bool safeToBlank = false;

			RegistryKey scKey;
			// Any of the three one-PC sidecar console types counts as a sidecar screen. In that
			// case the master mode is left untouched. A missing key or any other type leaves
			// safeToBlank false.
			scKey = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true);
			if (scKey != null)
			{
				string consoleType = (string)scKey.GetValue("CDC8_ConsoleType");
				if (consoleType == "CDC8-16 1PC Sidecar A")
				{
					safeToBlank = true;
				}
				else if (consoleType == "CDC8-16 1PC Sidecar B")
				{
					safeToBlank = true;
				}
				else if (consoleType == "CDC8-16 1PC Sidecar DEMO")
				{
					safeToBlank = true;
				}
				scKey.Close();
			}
				
			// Left is set before Top is animated, so the window opens on the current screen.
			myMainSurfaceDm.busesSetupWndMain.Left = myMainSurfaceDm.LeftOfCurrentScreen;

			if ((safeToBlank == false) && (svmaster != null))
			{
				// set this to OFF / BLANK if we are the Right Surface
				if (myMainSurfaceDm.IsThistheLefthandSurface == true)
				{
					((StateVarsSwitch)svmaster).Data = (byte)MasterModes.OffBlank;
					myMainSurfaceDm.busesSetupWndMain.IsOnLeftScreen = true;
				}
				else
				{
					myMainSurfaceDm.busesSetupWndMain.IsOnLeftScreen = false;
				}

				myMainSurfaceDm.busesSetupWndMain.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)svmaster;
				svmaster.NotifySubscriber();
			}

			myMainSurfaceDm.busesSetupWndMain.IsOnSideCarScreen = safeToBlank;


			// The range check above keeps this value non-negative, so the ushort cast never wraps.
			ushort obj_channel = (ushort)((btmctrlsclas.StripIndex - BaseObject.MaxMixChannels));
			int busMap = myMainSurfaceDm.O_O_MappingObj.getMappedOutputChannel(obj_channel);

			// Output channels pair up, so offsets 6 and 7 both give pair 3.
			ushort busNo = (ushort)(obj_channel / 2);
			StateVariableIDs.OutputChannelBusWidths busMode = myMainSurfaceDm.O_O_MappingObj.GetStereoMode(busNo);

			if (busMode == StateVariableIDs.OutputChannelBusWidths.StereoBus)
			{
				// if odd in stereo mode then make it -1 from actual - this is because we only maintain the left half of the stereo bus in the NXN and KEY controls
				if (IsOdd(busMap))
				{
					// Example: a stereo bus mapped to 5 selects 4, its left half.
					busMap -= 1;
				}
			}
			myMainSurfaceDm.busesSetupWndMain.SelectAndSetItemByIndex(busMap+1); // +1 for DM, which has Off next to BUS1


			// The animation moves Top to 0 over 50 ms and keeps holding that value, so later Top
			// assignments have no visible effect.
			DoubleAnimation anim = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.05)));
			myMainSurfaceDm.busesSetupWndMain.BeginAnimation(Window.TopProperty, anim);
			myMainSurfaceDm.busesSetupWndMain.Topmost = true;
			myMainSurfaceDm.busesSetupWndMain.Activate();
		}

		private void DumpKey(object sender, KeyEventArgs e)
		{
			// Every key that reaches this strip is marked handled here, so no key input gets
			// through to its controls.
			e.Handled = true;
		}
	}
}
