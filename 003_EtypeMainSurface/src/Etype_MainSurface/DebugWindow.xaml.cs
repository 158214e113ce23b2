/*
 * A WPF debug window that lets the main surface's data model be driven by hand instead of from the
 * console hardware. The constructor shows or hides layer and master panels according to the
 * console type read from BaseObject, and collects sixteen OLED image controls into an array that
 * getImageDisplay hands out. Button handlers inject synthetic hardware events into the client
 * thread's surface data model, write three-byte USB messages, set static meter and brightness
 * values, and open calibration or selection-frame windows. A DispatcherTimer feeds a random
 * hardware event every three seconds until it is toggled off or the window closes. Several toggle
 * flags are static, so their state is shared by every DebugWindow instance and outlives any one of
 * them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galritra.Objects;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Panel = System.Windows.Controls.Panel;
using System.Windows.Threading;
using Button = System.Windows.Controls.Button;
using static Galritra.Objects.BaseObject;
using Microsoft.Surface.Presentation.Controls;
using System.Windows.Input;
using TouchEventArgs = System.Windows.Input.TouchEventArgs;
using Etype_MainSurface;
using SharedResources;
using Galritra;
using System.Xml.Schema;
using System.Resources;

namespace Etype_MainSurface
{
    /// <summary>
    /// Debug panel for "E" mainframe
    /// </summary>
	public partial class DebugWindow : Window
	{
		#region Member variables
		/// <summary>
		/// Holds the latest fader calibration window from Zero_Cal_Click; each click creates a new
		/// window and overwrites this reference.
		/// </summary>
		FaderCalibWindow Zero_Cal;
		
		/// <summary>
		/// Static, so it is shared by all DebugWindow instances; Button_Click flips it and passes
		/// the new value to ShowFxWindow.
		/// </summary>
		static bool showit = false;
		/// <summary>
		/// Static toggle states for the Assign and ISO buttons; each decides whether the next click
		/// sends data 1 or data 0 and which colour the button shows.
		/// </summary>
		static bool AssignState = false;
		static bool ISOState = false;
		/// <summary>
		/// Per-window toggle flags, flipped on each click of the VCA pop and OLED test buttons.
		/// </summary>
		bool VcaPopState = false;
		bool OledPopState = false;
		const string STR_MainSurface = "MainSurface";
		const string STR_ConsoleBottom = "ConsoleBottom";
		const string STR_ConsoleLeft = "ConsoleLeft";
		const string STR_ConsoleRight = "ConsoleRight";
		const string STR_ConsoleTop = "ConsoleTop";
		const string STR_DebugWidth = "DebugWidth";
		const string STR_DebugLeft = "DebugLeft";
		const string STR_DebugHeight = "DebugHeight";
		const string STR_DebugTop = "DebugTop";

		/// <summary>
		/// Its Interval and Tick handler are set each time RandoTest_Click starts it.
		/// </summary>
		DispatcherTimer RandoTestTimer = new DispatcherTimer();
		DispatcherTimer OledTimer = new DispatcherTimer();
		/// <summary>
		/// Sixteen OLED image slots, filled in order by the constructor and read through
		/// getImageDisplay.
		/// </summary>
		System.Windows.Controls.Image[] oLedArray = new System.Windows.Controls.Image[16];

		#endregion

		#region Constructor
		/// <summary>
		/// Standard MainWindow constructor to initialise common controls 
		/// and pass references needed by the local controls
		/// </summary>
		public DebugWindow()
		{
			// Must run first so that the named XAML elements used below, such as OledDisplay1,
			// exist before they are referenced.
			InitializeComponent();

			BaseObject.GetConsoleSize();

            // Index n holds OledDisplay(n+1), so index 0 is OledDisplay1 and index 15 is
            // OledDisplay16; getImageDisplay depends on this order.
            oLedArray[0] = OledDisplay1;
            oLedArray[1] = OledDisplay2;
            oLedArray[2] = OledDisplay3;
            oLedArray[3] = OledDisplay4;
            oLedArray[4] = OledDisplay5;
            oLedArray[5] = OledDisplay6;
            oLedArray[6] = OledDisplay7;
            oLedArray[7] = OledDisplay8;
            oLedArray[8] = OledDisplay9;
            oLedArray[9] = OledDisplay10;
            oLedArray[10] = OledDisplay11;
            oLedArray[11] = OledDisplay12;
            oLedArray[12] = OledDisplay13;
            oLedArray[13] = OledDisplay14;
            oLedArray[14] = OledDisplay15;
            oLedArray[15] = OledDisplay16;

            // Collapsed by default; only the CDC5_12 branch below makes it visible again. A
            // console type matching no branch keeps the XAML defaults for every other panel.
            CDC5.Visibility = Visibility.Collapsed;

            if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Console_Tef_8)
            {
                // Tef_8 shows only the 65–80 input layer panel; the three panels above it are
                // Hidden, which keeps their layout space, while Collapsed would remove it.
                IpLayer65_80.Visibility = Visibility.Visible;
                IpLayer81_96.Visibility = Visibility.Hidden;
                IpLayer97_112.Visibility = Visibility.Hidden;
                IpLayer113_128.Visibility = Visibility.Hidden;
            }
                
            else if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.Console_Tef_10)
            {
                // Tef_10 shows the 65–80 and 81–96 panels and hides the two upper ones.
                IpLayer65_80.Visibility = Visibility.Visible;
                IpLayer81_96.Visibility = Visibility.Visible;
                IpLayer97_112.Visibility = Visibility.Hidden;
                IpLayer113_128.Visibility = Visibility.Hidden;
             }
            else if (BaseObject.CDC_Consoletype == eCDC_ConsoleType.Console_Tef_12 || BaseObject.CDC_Consoletype == eCDC_ConsoleType.Console_Tef_14)
            {
                // Tef_12 and Tef_14 show all four upper input layer panels.
                IpLayer65_80.Visibility = Visibility.Visible;
                IpLayer81_96.Visibility = Visibility.Visible;
                IpLayer97_112.Visibility = Visibility.Visible;
                IpLayer113_128.Visibility = Visibility.Visible;
            }

            else if (BaseObject.CDC_Consoletype == eCDC_ConsoleType.Console_CDC5_12)
            {
                // CDC5_12 shows the CDC5 panel, collapses the centre master faders and hides all
                // four upper input layers plus the 49–64 input and 33–48 output layers.
                CDC5.Visibility = Visibility.Visible;
                CentreMasterFaders.Visibility = Visibility.Collapsed;
                IpLayer65_80.Visibility = Visibility.Hidden;
                IpLayer81_96.Visibility = Visibility.Hidden;
                IpLayer97_112.Visibility = Visibility.Hidden;
                IpLayer113_128.Visibility = Visibility.Hidden;

                IpLayer49_64.Visibility = Visibility.Hidden;
                OpLayer33_48.Visibility = Visibility.Hidden;
            }
        }
		//END DebugWindow
		#endregion
        
		public System.Windows.Controls.Image getImageDisplay(int index)
        {
            // The remainder wraps larger indices, so index 17 gives 1 and returns OledDisplay2; in
            // C# a negative index gives a negative remainder, for example -1 stays -1, which is
            // outside the array.
            return oLedArray[index % 16];
        }

        #region Debug window events

        #region Debug Timer Related
        public void RandoTestTimer_Tick(object sender, EventArgs e)
        {
			// The as cast gives null when SurfaceDM is not a MainSurfaceDm, and the call below
			// then has no object to run on.
			MainSurfaceDm surface = MainWindow.ClientThread.SurfaceDM as MainSurfaceDm;
			// A new Random is created on every tick, seeded from the system clock.
			Random rando = new Random();

			// The upper bound is exclusive, so the event id is 0 to 766 and the data value below
			// is -1000 to 999.
			int surfaceEvent = rando.Next(0, 767);
			int data = rando.Next(-1000,1000);
			byte[] data_byte = new byte[2];
			// Splits the value little-endian into its low two bytes of two's complement: 300 is
			// 0x012C and gives 0x2C then 0x01, while -2 gives 0xFE then 0xFF.
			data_byte[0] = (byte)(data & 0xff);
			data_byte[1] = (byte)((data & 0xff00) >> 8);

			surface.HardwareEventFunction(data_byte, (HardwareEventIds)surfaceEvent);

			// An id with no named member in HardwareEventIds is logged as its number.
			Logger.Write($"Rando Tick HardwareEvent [{(HardwareEventIds)surfaceEvent}] Data {data}");
		}

        #endregion

        #region Calibration and RQ filling
        private void Centre_Cal_Click(object sender, RoutedEventArgs e)
        {
			// Each click opens a further calibration window at 800,500; Topmost is set and
			// Activate is called after Show to bring it in front.
			CentreCalibrationWindow Centre_Cal = new CentreCalibrationWindow();
			Centre_Cal.Left = 800;
			Centre_Cal.Top = 500;
			Centre_Cal.Show();
			Centre_Cal.Topmost = true;
			Centre_Cal.Activate();
		}

        private void EncoderSwDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void EncoderSwUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void EncUMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
		}

        private void EncUMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
        }

        private void EQ_Button_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion

        #region Faders
        private void FaderMoved(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

		private void Fader_Cal_Click(object sender, RoutedEventArgs e)
		{
            // Two fader drivers are built over the same data model with second arguments 0 and 1,
            // and each is calibrated with argument 0.
            MainSurfaceDm clientDataModel = MainWindow.ClientThread.SurfaceDM as MainSurfaceDm;
			FaderDrv fader1 = new FaderDrv(clientDataModel, 0, 0);
			FaderDrv fader2 = new FaderDrv(clientDataModel, 1, 0);
			fader1.UpdateCalibration(0); //calibrate fader now
			fader2.UpdateCalibration(0); //calibrate fader now
		}
        #endregion

        #region Meters
        /// <summary>
        /// The meter buttons set the static MainSurfaceDm.meterMods: A to F give 0 to 5 and AG
        /// gives 6.
        /// </summary>
        private void MetersAG_Click(object sender, RoutedEventArgs e)
        {
			MainSurfaceDm.meterMods = 6;
		}

        private void MetersA_Click(object sender, RoutedEventArgs e)
        {
			MainSurfaceDm.meterMods = 0;
		}

		private void MetersB_Click(object sender, RoutedEventArgs e)
		{
			MainSurfaceDm.meterMods = 1;
		}

		private void MetersC_Click(object sender, RoutedEventArgs e)
		{
			MainSurfaceDm.meterMods = 2;
		}

		private void MetersD_Click(object sender, RoutedEventArgs e)
		{
			MainSurfaceDm.meterMods = 3;
		}
		private void MetersE_Click(object sender, RoutedEventArgs e)
		{
			MainSurfaceDm.meterMods = 4;
		}
		private void MetersF_Click(object sender, RoutedEventArgs e)
		{
			MainSurfaceDm.meterMods = 5;
		}

		#endregion
		private void OnMainLoaded(object sender, RoutedEventArgs e)
        {
        }

		#region OLED mimicking
		public void OledTimer_Tick(object sender, EventArgs e)
		{
		}
		#endregion
		private void OurMuteControl_Loaded(object sender, RoutedEventArgs e)
		{
		}

        private void RandoTest_Click(object sender, RoutedEventArgs e)
        {
            // A second click on a running timer stops it and returns without touching its
            // settings.
            if (RandoTestTimer.IsEnabled)
            {
                RandoTestTimer.Stop();
                return;
            }
			RandoTestTimer.Start();

			// The interval is set on every start, so each run ticks every 3000 ms.
			RandoTestTimer.Interval = TimeSpan.FromMilliseconds(3000);
			// Removing before adding keeps repeated starts from attaching the handler more than
			// once; removing a handler that is not attached does nothing.
			RandoTestTimer.Tick -= RandoTestTimer_Tick;
			RandoTestTimer.Tick += RandoTestTimer_Tick;
		}

		private void ResetEncoderClick(object sender, RoutedEventArgs e)
		{
			byte[] msg = new byte[] { 82, 3, 0 };
			msg[2] = 69;
		}

		private void ResetFader1Click(object sender, RoutedEventArgs e)
        {
			// Builds the three-byte message and writes it to USB device 0; ResetFader2Click sends
			// the same bytes to device 1.
			byte[] msg = new byte[3];
			msg[0] = 82;
			msg[1] = 3;
			msg[2] = 70;
			MainWindow.LargeScreenSurface.CallUsbWriteFunction(0, msg);
		}

		private void ResetFader2Click(object sender, RoutedEventArgs e)
		{
			byte[] msg = new byte[3];
			msg[0] = 82;
			msg[1] = 3;
			msg[2] = 70;
			MainWindow.LargeScreenSurface.CallUsbWriteFunction(1, msg);
		}

		private void SwitchMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}

		private void SwitchMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
		}


		private void TouchSelectActivate(object sender, RoutedEventArgs e)
        {
        }

        private void Zero_Cal_Click(object sender, RoutedEventArgs e)
        {
            Zero_Cal = new FaderCalibWindow();
            Zero_Cal.Left = 800;
            Zero_Cal.Top = 500;
            Zero_Cal.Show();
            Zero_Cal.Topmost = true;
            Zero_Cal.Activate();
        }

        private void UpdateLedBright(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider's double value is narrowed to float and passed to the static brightness
            // setter.
            MainSurfaceDm.SetMetersBrightness((float)LedBrightFader.Value);
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the random-event timer so that it no longer injects events once the window is
            // closing.
            RandoTestTimer.Stop();
        }
        #endregion

        private void CopyClose_Click(object sender, RoutedEventArgs e)
        {
            // The press-and-hold flag is cleared before select mode is deactivated with argument
            // true.
            MainWindow.LargeScreenSurface.LayerController.PressandHoldSelectActive = false;
            MainWindow.LargeScreenSurface.LayerController.SelectModeDeactivation(true);
		}

        private void CopyOpen_Click(object sender, RoutedEventArgs e)
        {
			// Opens select mode with argument 0 and a Copy frame; SafeOpen_Click does the same
			// with argument 5 and a Safe frame.
			MainWindow.LargeScreenSurface.LayerController.SelectModeActivation(0, SelectionFrameWnd.FrameType.Copy);
		}

        private void SafeOpen_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.LargeScreenSurface.LayerController.SelectModeActivation(5, SelectionFrameWnd.FrameType.Safe);
		}

        private void Compressor_Fader_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The int cast truncates toward zero, so 3.9 gives 3 and -3.9 gives -3.
            MainSurfaceDm.SetCompValue((int)Compressor_Fader.Value);
        }

        //new Fx editing
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Same as showit = !showit; the first click on a fresh process shows the FX window and
            // the next hides it.
            if (showit)
            {
                showit = false;
            }
            else
            {
                showit = true;
            }
            MainWindow.LargeScreenSurface.SingleFXUnit.ShowFxWindow(showit);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            byte[] data_byte = new byte[] { 1 };
            ushort surfaceEvent = 631;
            // Sends event 631 with data 1 straight through SurfaceDM, with no cast to
            // MainSurfaceDm.
            MainWindow.ClientThread.SurfaceDM.HardwareEventFunction(data_byte, (HardwareEventIds)surfaceEvent);
        }

        private void AsssignClicked(object sender, RoutedEventArgs e)
        {
            byte[] data_byte = new byte[] { 1 };
            ushort surfaceEvent = 474; //new ushort(ClientRequestEvents) 448 + ClientRequestEvents.RqAndAssignDrivers (26)
            // A direct cast, so this handler throws InvalidCastException if it is wired to a
            // control that is not a Button.
            Button b = (Button)sender;
            // The data set above is always replaced: turning off shows red and sends 0, turning on
            // shows green and sends 1.
            if (AssignState)
            {
                AssignState = false;
                b.Background = Brushes.Red;
                data_byte = new byte[] { 0 };
            }
            else
            {
                AssignState = true;
                b.Background = Brushes.Green;
                data_byte = new byte[] { 1 };
            }
            MainWindow.ClientThread.SurfaceDM.HardwareEventFunction(data_byte, (HardwareEventIds)surfaceEvent);
        }

        private void ISOButton_Click(object sender, RoutedEventArgs e)
        {
            // Same toggle pattern as AsssignClicked but for event 473, driven by the static
            // ISOState.
            byte[] data_byte = new byte[] { 1 };
            ushort surfaceEvent = 473;
            Button b = (Button)sender;
            if (ISOState)
            {
                ISOState = false;
                b.Background = Brushes.Red;
                data_byte = new byte[] { 0 };
            }
            else
            {
                ISOState = true;
                b.Background = Brushes.Green;
                data_byte = new byte[] { 1 };
            }
            MainWindow.ClientThread.SurfaceDM.HardwareEventFunction(data_byte, (HardwareEventIds)surfaceEvent);
        }

        private void VcaPop_Click(object sender, RoutedEventArgs e)
        {
            MainSurfaceDm clientDataModel = MainWindow.ClientThread.SurfaceDM as MainSurfaceDm;
            if (VcaPopState == false)
            {
                VcaPopState = true;
            }
            else
            {
                VcaPopState = false;
            }
        }
        private void OledTestMode_Click(object sender, RoutedEventArgs e)
        {
            // The flag is flipped before the call, so the first click passes true and the next
            // passes false.
            MainSurfaceDm clientDataModel = MainWindow.ClientThread.SurfaceDM as MainSurfaceDm;
            if (OledPopState == false)
            {
                OledPopState = true;
            }
            else
            {
                OledPopState = false;
            }

            clientDataModel.ProcessOledTest(0, OledPopState);
        }

		private void FrameOpen_Click(object sender, RoutedEventArgs e)
		{
			// The direct cast throws if SurfaceDM is not a MainSurfaceDm, whereas the as casts
			// elsewhere give null. The left value of -1560 places the window to the left of the
			// primary screen's origin.
			SelectionFrameWnd sfwnd = new SelectionFrameWnd((MainSurfaceDm)MainWindow.ClientThread.SurfaceDM, SelectionFrameWnd.FrameType.Copy);
			sfwnd.Activate();
			sfwnd.Left = -1560;
			sfwnd.Top = 0;
			sfwnd.Topmost = true;
			sfwnd.Show();
        }

        private void comboBox_DropDownClosed(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;
        }

		#region Delegates
		private delegate void UpdateTextFunction(object sender, RoutedEventArgs e);
		#endregion
    }
    //END class DebugWindow
    //END namespace Etype_MainSurface
}
