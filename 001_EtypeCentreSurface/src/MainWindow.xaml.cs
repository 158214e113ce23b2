/*
 * Main window of a surface client process, linking on-screen controls to a shared surface device
 * (CentreSurfaceDm.DM) and a pipe-based SurfaceClient. The constructor reads command-line
 * switches, restores window and console positions from the current user's registry, places the
 * windows for this machine and builds the client and its receive thread without starting it.
 * OnMainLoaded then creates and initialises the surface objects and only afterwards starts that
 * thread. The slider, toggle and combo handlers pack their values into byte arrays and pass them
 * to HardwareEventFunction. A window hook watches volume arrival and removal, keeps the USB drive
 * letter persisted and raises RaiseUsbKeyEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Galritra.Utils;
using MelriRa.Properties;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using SharedResources;

namespace Etype_CentreSurface
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window, IDisposable
	{
		/// <summary>
		/// Shared by every static helper here; it is null until StartSurfaceClient runs and again
		/// after Dispose(true).
		/// </summary>
		public static Galritra.SurfaceClient ClientThread;
		/// <summary>
		/// Created in StartSurfaceClient but started only in OnMainLoaded, after the surface
		/// objects exist and are initialised.
		/// </summary>
		public static Thread rxThreadManager;
		public CueWindow cueWindow;

		public static LogEntry _logentry = new LogEntry();

		private const int INT_DefaultBrightness = 50;

		private const string STR_AudioRack = "AudioRack";
		private const string STR_BusModes = "Bus Modes";
		private const string STR_CentreMasterSurface = "CentreMasterSurface";
		private const string STR_CentreSurface = "CentreSurface";
		private const string STR_ConsoleBottom = "ConsoleBottom";
		private const string STR_ConsoleLeft = "ConsoleLeft";
		private const string STR_ConsoleRight = "ConsoleRight";
		private const string STR_ConsoleTop = "ConsoleTop";
		private const string STR_Local = "local";
		private const string STR_MainHeight = "MainHeight";
		private const string STR_MainLeft = "MainLeft";
		private const string STR_MainTop = "MainTop";
		private const string STR_MainWidth = "MainWidth";
		private const string STR_MasterBrightness = "MasterBrightness";
		private const string STR_MetersBrightness = "MetersBrightness";
		private const string STR_ScreenBrightness = "ScreenBrightness";
		private const string STR_SurfaceBrightness = "SurfaceBrightness";
		private const string STR_USBDriveLetter = "USBDriveLetter";
		/// <summary>
		/// The last constructed window; it is used as the sender when RaiseUsbKeyEvent fires from
		/// static code.
		/// </summary>
		private static MainWindow instance;

		private static string LocalMachineName;
		private static string RunMode;

		[DllImport("user32.dll")]
		private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		private static string usbDriveLetter;

		/// <summary>
		/// Local toggle state for the three bus stereo buttons; it starts off and is never read
		/// back from the device.
		/// </summary>
		bool busAStereo = false;
		bool busBStereo = false;
		bool busCStereo = false;

		/// <summary>
		/// powerStats starts off and fanStatus starts on, so the first click of each button enables
		/// reporting and stops the fans respectively.
		/// </summary>
		bool powerStats = false;
		bool fanStatus = true;

		#region Constructors

		public string serverName;
		public string ipstring;
		public string HostName;

		public ClientControlWindow ClientControlWindow;
		public MirroringWindow MirroringWindow;
		public NetworkControlWindow NetworkControlWindow;

		public MainWindow()
		{
			InitializeComponent();

			Width = 590;

			instance = this;

			// Restores the last inserted drive letter; LoadKey returns an empty string if the key
			// or value is missing or the read fails.
			usbDriveLetter = LoadKey(STR_CentreSurface, STR_USBDriveLetter);

			LocalMachineName = Dns.GetHostName().ToLower();
			HostName = Dns.GetHostName().ToLower();

			// Get passed parameters
			ipstring = (string)App.CommandLineArgs["/Name"];

			// With no /Name switch the process acts as the master centre surface; this name also
			// becomes the pipe name and the logging process name.
			if (string.IsNullOrEmpty(ipstring))
			{
				ipstring = STR_CentreMasterSurface;
			}
			serverName = (string)App.CommandLineArgs["/Server"];

			if (string.IsNullOrEmpty(serverName))
			{
				serverName = STR_Local;
			}
			RunMode = (string)App.CommandLineArgs["/RunMode"];

			var rawSystemDataDrive = (string)App.CommandLineArgs["/SystemDataDrive"];

			if (!string.IsNullOrEmpty(rawSystemDataDrive))
			{
				if (!rawSystemDataDrive.EndsWith(":"))
				{
					rawSystemDataDrive += ":";	// Ensure drive ends with ":". Needed by C# Path class to combine paths properly.
				}
				LorroFen.Properties.Settings.Default.CentreSystemDataDrive = rawSystemDataDrive;	// Store drive, because LorroFen EcoProp.CentreSystemDataDrive requires it.
				LorroFen.Properties.Settings.Default.Save();	// Save it to working database.
			}

			// Set some properties
			ClassSettings.Default.ProcessName = ipstring;

			// Perform some 'fix-up' stuff
			if (serverName == STR_Local)
			{
				// A dot is the usual Windows name for the local machine in a pipe path, so the
				// default "local" is turned into it before it reaches the client.
				serverName = ".";
			}
			else if (serverName == "devstation1")
			{
				serverName = "devstation1.example";
			}

			// Load previous Window and console position
			ReadScreenPos();

			// Arrange to fit this machine
			ResizeWindows(ipstring);

			// Show some useful information
			DumpMetrics(ipstring);

			// Order matters: ResizeWindows has already set DeviceServerID on the shared device,
			// and the helper windows and client below use that same device.
			ClientControlWindow = ClientControlWindow.Factory(App.ScreenIndex, CentreSurfaceDm.DM);
			MirroringWindow = MirroringWindow.Factory(App.ScreenIndex, CentreSurfaceDm.DM);
			NetworkControlWindow = NetworkControlWindow.Factory(App.ScreenIndex, CentreSurfaceDm.DM);

			StartSurfaceClient(ipstring, serverName, CentreSurfaceDm.DM);
			// Set here and again in OnMainLoaded, so the device can reach this window both before
			// and after loading.
			CentreSurfaceDm.DM.MyMainWindows = this;
		}

		#endregion

		#region Destructor

		/// <summary>
		/// Passes false, so Dispose(bool) releases nothing during finalization; teardown happens
		/// only through an explicit Dispose().
		/// </summary>
		~MainWindow()
		{
			// Cleanup
			Dispose(false);
		}

		public static event EventHandler<UsbKeyEventArgs> RaiseUsbKeyEvent;

		#endregion

		#region Public Methods

		/// <summary>
		/// Setting the letter also writes it to the registry, so the next start reads it back in
		/// the constructor.
		/// </summary>
		public static string UsbDriveLetter
		{
			get
			{
				return usbDriveLetter;
			}
			set
			{
				usbDriveLetter = value;
				SharedResources.Utils.SaveKey(STR_CentreSurface, STR_USBDriveLetter, usbDriveLetter);
			}
		}

		/// <summary>
		/// Only writes each handle, object and object name to the log; it changes nothing.
		/// </summary>
		public static void attachObjects()
		{
			var surfaceDevice = ClientThread.SurfaceDM;
			foreach (KeyValuePair<ushort, BaseObject> pair in surfaceDevice.ObjectHandleMap)
			{
				BaseObject thisObject = pair.Value;
				Logger.Write(string.Format("Handle:\t\t{0} [{1}] '{2}'", pair.Key, pair.Value, thisObject.Name),
					 ClassSettings.Default.ProcessName);
			}
		}

		/// <summary>
		/// Needs ClientThread to be set, so it must run after StartSurfaceClient; OnMainLoaded
		/// calls it after attachObjects.
		/// </summary>
		public static void InitObjects()
		{
			var surfaceDevice = ClientThread.SurfaceDM;
			foreach (KeyValuePair<ushort, BaseObject> pair in surfaceDevice.ObjectHandleMap)
			{
				BaseObject thisObject = pair.Value;
				thisObject.InitObject();
			}
		}

		// Update Trim
		public static void SetTrim(float trim)
		{
			// These static setters use CentreSurfaceDm.DM directly, so they need it to be set;
			// after Dispose(true) it is null.
			CentreSurfaceDm.DM.SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs.Trim, trim);
		}

		// Update Dim Trim
		public static void SetDimTrim(float trim)
		{
			CentreSurfaceDm.DM.SetGainValue(StateVariableIDs.CentreSurfaceDeviceIDs.DimTrim, trim);
		}

		public static void SetDefaultMasterBrightness(double brightness)
		{
			// The double is narrowed to float and sent as a percentage value; no range is checked
			// here.
			CentreSurfaceDm.DM.SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs.MasterCentrePanelBrightness, (float)brightness);
		}

		public static void SetDefaultLampBrightness(double brightness)
		{
			CentreSurfaceDm.DM.SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs.LampBrightness, (float)brightness);
		}

		public static void SetDefaultMetersBrightness(double brightness)
		{
			CentreSurfaceDm.DM.SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs.MeterBrightness, (float)brightness);
		}

		public static void SetDefaultScreenBrightness(double brightness)
		{
			CentreSurfaceDm.DM.SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs.ScreenBrightness, (float)brightness);
		}

		public static void SetDefaultSurfaceBrightness(double brightness)
		{
			CentreSurfaceDm.DM.SetPercentageValue(StateVariableIDs.CentreSurfaceDeviceIDs.SurfaceBrightness, (float)brightness);
		}

		#endregion

		#region Private Methods

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Does nothing when no handler is attached; otherwise the sender is the static instance,
		/// not necessarily the window that saw the device change.
		/// </summary>
		protected static void OnRaiseUsbKeyEvent(UsbKeyEventArgs e)
		{
			if (RaiseUsbKeyEvent != null)
			{
				RaiseUsbKeyEvent(instance, e);
			}
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Each shared static is disposed and then nulled, so a second Dispose call skips
				// the already released parts.
				if (ClientThread != null)
				{
					ClientThread.Dispose();
					ClientThread = null;
				}
				if (CentreSurfaceDm.DM != null)
				{
					CentreSurfaceDm.DM.Dispose();
					CentreSurfaceDm.DM = null;
				}
				CentreSurfaceDm.DisposeThread();
			}
		}

		protected override void OnSourceInitialized(System.EventArgs e)
		{
			base.OnSourceInitialized(e);
			var source = PresentationSource.FromVisual(this) as HwndSource;
			// The hook can be added only once the window has a native handle, which is why it is
			// attached here and not in the constructor.
			source.AddHook(WndProc);
		}

		private static string LoadKey(string moduleName, string keyName)
		{
			string returnValue = string.Empty;
			RegistryKey subKey = null;
			try
			{
				subKey = Registry.CurrentUser.OpenSubKey(moduleName, true);
				if (subKey != null)
				{
					// Opened with write access, but only read here; a value stored as a non-string
					// type would make the cast throw and end up as an empty result.
					returnValue = (string)subKey.GetValue(keyName, string.Empty);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (subKey != null)
				{
					subKey.Close();
					subKey = null;
				}
			}
			return returnValue;
		}

		private static void SaveKey(string moduleName, string keyName, string value)
		{
			try
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(moduleName, true);
				if (key == null)
					key = Registry.CurrentUser.CreateSubKey(moduleName);
				key.SetValue(keyName, value, RegistryValueKind.String);
				key.Close();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Links the device and the client both ways and prepares the thread, but starts nothing,
		/// so the pipe does not run before the surface objects exist.
		/// </summary>
		private static void StartSurfaceClient(string ipstring, string ServerName, SurfaceDevice SurfaceDM)
		{
			Debug.Assert(!string.IsNullOrEmpty(ipstring), "ipstring is null or empty.");
			Debug.Assert(!string.IsNullOrEmpty(ServerName), "ServerName is null or empty.");
			Debug.Assert(SurfaceDM != null, "SurfaceDM is null.");

			ClientThread = new SurfaceClient { SurfaceDM = SurfaceDM };
			SurfaceDM.ClientServer = ClientThread;

			// Start the communication thread
			rxThreadManager = new Thread(ClientThread.RunPipeThread) { Name = "Rx Thread Manager" };

			// Wire up the message pipe
			ClientThread.PipeName = ipstring;
			ClientThread.PipeServerName = ServerName;
			// For example, with the default name the thread is called "CentreMasterSurfaceThread".
			ClientThread.ThreadName = string.Format("{0}Thread", ipstring);
		}

		/// <summary>
		/// Returns the letter of the lowest set bit of the mask. For example, 0x10 has bits 0 to 3
		/// clear, so selectedDrive reaches 4 and the result is "E". With several bits set, only the
		/// lowest letter is returned. A mask of zero counts to 32 and indexes past the table.
		/// </summary>
		private static string UnitNameOnly(int unitmask)
		{
			// Find out which drive has this unitmask
			string[] driveLetter = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
			int selectedDrive = 0;
			BitArray ba = new BitArray(BitConverter.GetBytes(unitmask));
			foreach (bool down in ba)
			{
				if (down)
					break;
				selectedDrive++;
			}
			return driveLetter[selectedDrive];
		}

		private void BusA_Stereo_Click(object sender, RoutedEventArgs e)
		{
			// The three bus handlers differ only in their flag and event id: each click flips the
			// flag, colours the button green for on or white for off, and sends one byte (1 or 0)
			// tagged with the button's Tag.
			Button button = (Button)sender;
			CentreSurfaceDm surfaceDevice = (CentreSurfaceDm)ClientThread.SurfaceDM;

			byte[] bytes = new byte[1];

			if (!busAStereo)
			{
				bytes[0] = 1;
				busAStereo = true;
				button.Background = Brushes.Green;
			}
			else
			{
				bytes[0] = 0;
				busAStereo = false;
				button.Background = Brushes.White;
			}

			surfaceDevice.HardwareEventFunction(button.Tag.ToString(), bytes,
				(BaseObject.HardwareEventIds)GalritraCommands.Event_BusAStereo);
		}

		private void BusB_Stereo_Click(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			CentreSurfaceDm surfaceDevice = (CentreSurfaceDm)ClientThread.SurfaceDM;

			byte[] bytes = new byte[1];

			if (!busBStereo)
			{
				bytes[0] = 1;
				busBStereo = true;
				button.Background = Brushes.Green;
			}
			else
			{
				bytes[0] = 0;
				busBStereo = false;
				button.Background = Brushes.White;
			}

			surfaceDevice.HardwareEventFunction(button.Tag.ToString(), bytes,
				(BaseObject.HardwareEventIds)GalritraCommands.Event_BusBStereo);
		}

		private void BusC_Stereo_Click(object sender, RoutedEventArgs e)
		{
			Button button = (Button)sender;
			CentreSurfaceDm surfaceDevice = (CentreSurfaceDm)ClientThread.SurfaceDM;

			byte[] bytes = new byte[1];

			if (!busCStereo)
			{
				bytes[0] = 1;
				busCStereo = true;
				button.Background = Brushes.Green;
			}
			else
			{
				bytes[0] = 0;
				busCStereo = false;
				button.Background = Brushes.White;
			}

			surfaceDevice.HardwareEventFunction(button.Tag.ToString(), bytes,
				(BaseObject.HardwareEventIds)GalritraCommands.Event_BusCStereo);
		}

		/// <summary>
		/// Builds one assignment set that binds the nine named controls to the audio rack's output
		/// mode and GUI stereo state variables, all reliable and normal, and then activates it.
		/// </summary>
		private void button1_Click(object sender, RoutedEventArgs e)
		{
			// Setup a bus modes
			SurfaceDevice sd = ClientThread.SurfaceDM;
			AssignmentSet assignmentSet = new AssignmentSet(STR_BusModes, sd);
			assignmentSet.AddAssignment("BusA_LMode", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.AssignOutput0Mode,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusA_RMode", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.AssignOutput1Mode,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusB_LMode", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.AssignOutput2Mode,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusB_RMode", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.AssignOutput3Mode,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusC_LMode", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.AssignOutput4Mode,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusC_RMode", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.AssignOutput5Mode,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusA_Stereo", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.BusA_GUI_Stereo,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusB_Stereo", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.BusB_GUI_Stereo,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.AddAssignment("BusC_Stereo", STR_AudioRack, (ushort)StateVariableIDs.AudioRackIDs.BusC_GUI_Stereo,
				0, 0, Message.eConnectionControlCodes.Normal,
				Message.eEventMode.Reliable);
			assignmentSet.ActivateSet();
		}

		private void button2_Click(object sender, RoutedEventArgs e)
		{
		}

		private void comboBox1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Send event to server
			ComboBox comboBox = (ComboBox)sender;
			int selectedIndex = comboBox.SelectedIndex;

			Logger.Write(string.Format("selected {0}", selectedIndex), ClassSettings.Default.ProcessName);
			// 0: Stereo; 1: Mono; 2: Combo; 
			if (selectedIndex != -1)
			{
				CentreSurfaceDm cDevice = (CentreSurfaceDm)ClientThread.SurfaceDM;
				switch (selectedIndex)
				{
					case 0:
						// STEREO
						selectedIndex = 0;
						break;
					case 1:
						// MONO
						selectedIndex = 1;
						break;
					case 2:
						// COMBO
						selectedIndex = 2;
						break;
					default:
						Debug.Assert(false, "Unhandled switch case");
						break;
				}
				byte[] b = new byte[] { (byte)selectedIndex };
				cDevice.HardwareEventFunction(comboBox.Tag.ToString(), b,
					(BaseObject.HardwareEventIds)GalritraCommands.Event_MetersToStereo);
			}
		}

		/// <summary>
		/// Puts the executing assembly version into both the console and window titles, then logs
		/// it along with the current project, show and cue settings.
		/// </summary>
		private void DumpMetrics(string ipstring)
		{
			string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();

			Console.Title = string.Format("Surface Client {0} v{1}", ipstring, version);
			Title = Console.Title;

			Logger.Write(string.Format("Starting {0} Client v{1}", ipstring, version));

			Globals.DumpInfo(Assembly.GetExecutingAssembly());
			Logger.Write(string.Format("ProjectActiveLocation  : {0}", EcoProp.ProjectActiveLocation));
			Logger.Write(string.Format("CurrentProjectName     : {0}", EcoProp.ProjectActiveName));
			Logger.Write(string.Format("ShowActiveLocation     : {0}", EcoProp.ShowActiveLocation));
			Logger.Write(string.Format("ShowActiveName         : {0}", EcoProp.ShowActiveName));
			Logger.Write(string.Format("ShowSelectedName       : {0}", EcoProp.ShowSelectedName));
			Logger.Write(string.Format("CurrentCueLocation     : {0}", EcoProp.CurrentCueLocation));
			Logger.Write(string.Format("CurrentCueNumber       : {0}", EcoProp.CurrentCueNumber));
			Logger.Write(string.Format("CurrentCueName         : {0}", EcoProp.CurrentCueName));
			Logger.Write(string.Format("CurrentRecalledCue     : {0}", EcoProp.CurrentRecalledCue));
			Logger.Write(string.Format("SaveCueEntry           : {0}", EcoProp.SaveCueEntry));
		}

		/* Generic fader action routine. Creates relevant data and
         * sends it to the server as a hardware event.
         * Does not check for jitter etc, assumes surface default operation. If any exceptions to these rules are necessary,
         * a new handler will be required.
         */
		private void FaderMoved(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			Slider s = (Slider)sender;
			var hwEventId = BaseObject.HardwareEventIds.HardwareEventID_Dummy;

			try
			{
				CentreSurfaceDm surfaceDevice = (CentreSurfaceDm)ClientThread.SurfaceDM;
				byte[] bytes = new byte[2];
				// The fractional part of the slider value is dropped, and the result is sent low
				// byte first: for example, 1000 (0x03E8) becomes { 0xE8, 0x03 }.
				ushort value = (ushort)s.Value;
				bytes[0] = (byte)(value & 0x00ff);
				bytes[1] = (byte)((value & 0xff00) >> 8);

				switch (s.Name)
				{
					case "LCR_Fader":
						hwEventId = BaseObject.HardwareEventIds.StereoSelectMasterFaderUpdate;
						break;
					case "MonitorLR_Fader":
						hwEventId = BaseObject.HardwareEventIds.MonitorMasterFaderUpdate;
						break;
					case "MonitorWedge_Fader":
						hwEventId = BaseObject.HardwareEventIds.MonitorWedgeMasterFaderUpdate;
						break;
					case "Phones_Fader":
						hwEventId = BaseObject.HardwareEventIds.PhonesMasterFaderUpdate;
						break;
					// An unrecognised slider name still sends its value, under the dummy event id.
					default:
						break;
				}
				surfaceDevice.HardwareEventFunction(s.Name, bytes, hwEventId);
			}
			catch (Exception ex)
			{
				Logger.Write("CenterSurface Error in FaderMoved");
				Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
			}
		}


		private void MainWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Save window position for next time
			try
			{
				// Saves the console rectangle and the window bounds as strings under the same key
				// that ReadScreenPos reads; errors are swallowed so closing is never blocked.
				RegistryKey key = Registry.CurrentUser.OpenSubKey(STR_CentreSurface, true);
				if (key == null)
					key = Registry.CurrentUser.CreateSubKey(STR_CentreSurface);

				ConsoleCommands.RECT rect = new ConsoleCommands.RECT();
				ConsoleCommands.NativeMethods.GetWindowRect(ConsoleCommands.NativeMethods.GetConsoleWindow(), ref rect);
				key.SetValue(STR_ConsoleLeft, rect.r1_left.ToString(), RegistryValueKind.String);
				key.SetValue(STR_ConsoleTop, rect.r2_top.ToString(), RegistryValueKind.String);
				key.SetValue(STR_ConsoleRight, rect.r3_right.ToString(), RegistryValueKind.String);
				key.SetValue(STR_ConsoleBottom, rect.r4_bottom.ToString(), RegistryValueKind.String);

				key.SetValue(STR_MainLeft, Left.ToString(), RegistryValueKind.String);
				key.SetValue(STR_MainTop, Top.ToString(), RegistryValueKind.String);
				key.SetValue(STR_MainWidth, Width.ToString(), RegistryValueKind.String);
				key.SetValue(STR_MainHeight, Height.ToString(), RegistryValueKind.String);

				key.Close();
			}
			catch (Exception)
			{
			}
		}

		// Window has been loaded. Create the objects.
		private void OnMainLoaded(object sender, RoutedEventArgs e)
		{
			// The order matters: the objects are created, logged and initialised before the
			// receive thread starts, so the client begins reading only once the objects are ready.
			CentreSurfaceDm.DM.MyMainWindows = this;
			CentreSurfaceDm.DM.CreateSurfaceObjects();
			attachObjects();
			InitObjects();
			rxThreadManager.Start();
		}

		private void ReadScreenPos()
		{
			try
			{
				RegistryKey key = Registry.CurrentUser.OpenSubKey(STR_CentreSurface, true);
				if (key == null)
					key = Registry.CurrentUser.CreateSubKey(STR_CentreSurface);

				// Defaults give a 500 by 300 console at 0,0. Any stored value that does not parse
				// as a 16-bit integer throws; the exception is swallowed, and the assignments
				// after it are skipped.
				var consoleScreenPosition = new ConsoleCommands.RECT
				{
					r1_left = Convert.ToInt16(key.GetValue(STR_ConsoleLeft, 0.ToString())),
					r2_top = Convert.ToInt16(key.GetValue(STR_ConsoleTop, 0.ToString())),
					r3_right = Convert.ToInt16(key.GetValue(STR_ConsoleRight, 500.ToString())),
					r4_bottom = Convert.ToInt16(key.GetValue(STR_ConsoleBottom, 300.ToString()))
				};

				// Last shape of the Console window.
				ConsoleCommands.NativeMethods.MoveWindow(
					ConsoleCommands.NativeMethods.GetConsoleWindow(),
					consoleScreenPosition.r1_left,
					consoleScreenPosition.r2_top,
					consoleScreenPosition.r3_right - consoleScreenPosition.r1_left,
					consoleScreenPosition.r4_bottom - consoleScreenPosition.r2_top,
					true);

				Left = Convert.ToInt16(key.GetValue(STR_MainLeft, 0.ToString()));
				Top = Convert.ToInt16(key.GetValue(STR_MainTop, 0.ToString()));
				// This overrides the width of 590 that the constructor set before it.
				Width = Convert.ToInt16(key.GetValue(STR_MainWidth, 500.ToString()));
				Height = Convert.ToInt16(key.GetValue(STR_MainHeight, 300.ToString()));

				key.Close();
			}
			catch (Exception)
			{
			}
		}

		private void ResetMasterFaderClick(object sender, RoutedEventArgs e)
		{
			byte[] bytes = new byte[3];
			bytes[0] = (byte)(GalritraCommands.SetMasterFader & 0xff);
			bytes[1] = (byte)((GalritraCommands.SetMasterFader & 0xff00) >> 8);
			bytes[2] = (byte)GalritraCommands.Event_MasterFaderLevel;
		}

		private void ResizeWindows(string ipstring)
		{
			// LocalMachineName is already lower-case, so each host literal is lower-cased before
			// comparing. Named development hosts get fixed positions, two other hosts keep their
			// stored positions, and any other host gets a default position.
			if (ipstring == STR_CentreMasterSurface)
			{
				if (LocalMachineName == "devstation1.example".ToLower())
				{
					ConsoleCommands.RePositionWindow(-1920, 700);
					Top = 710;
					Left = -1200;
				}
				else if (LocalMachineName == "devstation2.example".ToLower())
				{
					ConsoleCommands.RePositionWindow(-1920, 700);
					Top = 710;
					Left = -1200;
				}
				else if ((LocalMachineName == "devstation3.example".ToLower())
					 || (LocalMachineName == "ecomixer1".ToLower()))
				{
					// Keep the stored positions
				}
				else
				{
					ConsoleCommands.RePositionWindow(0, 200);
					Left = 400;
					Top = 400;
				}
				// Only the master records the screen origin for App.ScreenIndex; the slave branch
				// leaves it unchanged.
				App.CentralLeft = ScreenData.X(App.ScreenIndex);
				App.CentralTop = ScreenData.Y(App.ScreenIndex);
				CentreSurfaceDm.DM.DeviceServerID = Message.eServerIDs.CentreSurfaceServer;
			}
			else if (ipstring == "CentreSlaveSurface")
			{
				if (LocalMachineName == "devstation1.example")
				{
					ConsoleCommands.RePositionWindow(1000, 700);
					Top = 710;
					Left = 1300;
				}
				else
				{
					ConsoleCommands.RePositionWindow(-1920, 350);
				}
				CentreSurfaceDm.DM.DeviceServerID = Message.eServerIDs.CentreSlaveServer;
			}
		}

		private void SwitchMouseDown(object sender, MouseButtonEventArgs e)
		{
		}

		private void SwitchMouseUp(object sender, MouseButtonEventArgs e)
		{
		}

		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			switch (msg)
			{
				// WM_DEVICECHANGE
				case 537:
					{
						switch (wParam.ToInt32())
						{
							case 0x8000:  // DBT_DEVICEARRIVAL
								{
									// Check whether a drive was inserted.
									var devType = Marshal.ReadInt32(lParam, 4);
									if (devType == 2) //DBT_DEVTYP_VOLUME // Check whether it is an usb drive
									{
										var vol = (DevbroadcastVolume)Marshal.PtrToStructure(lParam, typeof(DevbroadcastVolume));
										// The setter persists the letter before the event is
										// raised, so handlers can read UsbDriveLetter and see the
										// new drive.
										UsbDriveLetter = UnitNameOnly(vol.dbcv_unitmask);
										OnRaiseUsbKeyEvent(new UsbKeyEventArgs(UsbAction.Inserted, usbDriveLetter));
										Logger.Write(string.Format("inserted drive = {0}", UsbDriveLetter));
									}
									break;
								}
							case 0x8004:  // DBT_DEVICEREMOVECOMPLETE
								{
									var devType = Marshal.ReadInt32(lParam, 4);
									if (devType == 2) //DBT_DEVTYP_VOLUME // Check whether it is an usb drive
									{
										var vol = (DevbroadcastVolume)Marshal.PtrToStructure(lParam, typeof(DevbroadcastVolume));
										string drive = UnitNameOnly(vol.dbcv_unitmask);
										OnRaiseUsbKeyEvent(new UsbKeyEventArgs(UsbAction.Removed, drive));
										Logger.Write(string.Format("removed drive = {0}", drive));
										// The stored letter is cleared only when the removed drive
										// is the one that was stored; removing any other volume
										// leaves it as it is.
										if (drive == UsbDriveLetter)
											UsbDriveLetter = string.Empty;
									}
									break;
								}
						}
						break;
					}
			}

			// handled is never set and zero is returned, so WPF and other hooks still see every
			// message.
			return IntPtr.Zero;
		}

		internal static class NativeMethods
		{
			#region Declarations

			[DllImport("user32.dll")]
			internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

			#endregion
		}

		public delegate void UsbKeyEventHandler(object sender, UsbKeyEventArgs a);

		#endregion

		/// <summary>
		/// Forwards the data only if a client control window instance exists; otherwise it is
		/// dropped.
		/// </summary>
		public void SendBCDtoControlCenter(string BridgeClientData)
		{
			if (ClientControlWindow.instance != null)
			{
				ClientControlWindow.instance.ReceiveClientData(BridgeClientData);
			}
		}

		/// <summary>
		/// Same as the method above, but for the mirroring window.
		/// </summary>
		public void SendBCDtoMirroringWindow(string BridgeClientData)
		{
			if (MirroringWindow.instance != null)
			{
				MirroringWindow.instance.ReceiveCDC8Data(BridgeClientData);
			}
		}

		private void textboxCh1Name_TextChanged(object sender, TextChangedEventArgs e)
		{
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			// Toggles between the narrow width of 590 and the wide width of 1090; any other width,
			// such as one restored from the registry, switches to 1090.
			if (Width == 1090)
			{
				Width = 590;
			}
			else
			{
				Width = 1090;
			}
		}


		private void TBLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			Slider s = (Slider)sender;
			var hwEventId = BaseObject.HardwareEventIds.HardwareEventID_Dummy;

			try
			{
				CentreSurfaceDm surfaceDevice = (CentreSurfaceDm)ClientThread.SurfaceDM;
				byte[] bytes = new byte[2];
				// Uses the same two-byte, low-byte-first encoding as FaderMoved, but for the
				// talkback sliders.
				ushort value = (ushort)s.Value;
				bytes[0] = (byte)(value & 0x00ff);
				bytes[1] = (byte)((value & 0xff00) >> 8);

				switch (s.Name)
				{
					case "Talkback_level":
						hwEventId = BaseObject.HardwareEventIds.UpdateTalkbackLevel;
						break;
					case "Ext_TB_Trim":
						hwEventId = BaseObject.HardwareEventIds.UpdateExternalTalkbackInputTrim;
						break;
					case "TB_to_Phones_Trim":
						hwEventId = BaseObject.HardwareEventIds.UpdateTalkbackToPhonesTrim;
						break;
					default:
						break;
				}
				surfaceDevice.HardwareEventFunction(s.Name, bytes, hwEventId);
			}
			catch (Exception ex)
			{
				Logger.Write("CenterSurface Error in TBlevel");
				Logger.Write(ex.ToString(), ClassSettings.Default.ProcessName);
			}
		}

		private void PowerReportButton_Click(object sender, RoutedEventArgs e)
		{
			// The flag only mirrors the last request sent; it is not read back from the power
			// control.
			if (!powerStats)
			{
				CentreSurfaceDm.DM.PowerControl.ReportPowerStats(true);
				powerStats = true;
			}
			else
			{
				CentreSurfaceDm.DM.PowerControl.ReportPowerStats(false);
				powerStats = false;
			}
		}

		private void FanOnOffButton_Click(object sender, RoutedEventArgs e)
		{
			if (fanStatus)
			{
				CentreSurfaceDm.DM.PowerControl.SetFanSpeeds(0);
				fanStatus = false;
			}
			else
			{
				// Turning the fans back on uses INT_DefaultBrightness, so the speed sent is 50.
				CentreSurfaceDm.DM.PowerControl.SetFanSpeeds(INT_DefaultBrightness);
				fanStatus = true;
			}
		}
	}
}
