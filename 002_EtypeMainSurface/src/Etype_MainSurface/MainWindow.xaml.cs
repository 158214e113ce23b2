/*
 * Builds and starts the main surface client: the constructor reads the command-line switches,
 * allows one instance per process name through a named mutex, applies the layout constants for the
 * detected console type, and works out which monitor and position the multichannel window gets.
 * When the window loads, OnMainLoaded creates the MainSurfaceDm, a debug window on its own thread,
 * the pipe client, and the multichannel window with its owned child windows. It then initialises
 * every surface object and only after that starts the receive thread, moving the splash bar on
 * between steps. A window-message hook watches for USB volumes, runs tools found on them and
 * ejects the drive once a tool exits. Most state is held in static fields, so one process hosts
 * one surface.
 */
namespace Etype_MainSurface
{
	using System;
	using System.Collections;
	using System.Data;
	using System.Diagnostics;
	using System.IO;
	using System.Net;
	using System.Reflection;
	using System.Runtime.InteropServices;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows;
	using System.Windows.Interop;
	using System.Windows.Threading;

	using LorroFen;

	using Galritra;
	using Galritra.Objects;

	using Microsoft.Practices.EnterpriseLibrary.Logging;

	using Microsoft.Win32;

	using SharedResources;

	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		private const string STR_LeftFader = $"Left Fader";

		/// <summary>
		/// Pipe client created by StartSurfaceClient; its SurfaceDM is later cast back to
		/// MainSurfaceDm in OnMainLoaded, so it must hold the LargeScreenSurface instance.
		/// </summary>
		public static SurfaceClient ClientThread;
		/// <summary>
		/// Zero-based USB CPU index taken from the one-based "/PC" switch, 0 when the switch is
		/// absent.
		/// </summary>
		public static int CPUIndex;
		public static bool DebugCard = false;
		public static MainSurfaceDm LargeScreenSurface;
		public static string LocalMachineName;
		public static DebugWindow MyDebugWindow;
		/// <summary>
		/// Receive thread built by StartSurfaceClient but left unstarted; OnMainLoaded starts it as
		/// its final step.
		/// </summary>
		public static Thread rxThreadManager;
		/// <summary>
		/// Zero-based screen index from "/ScreenNumber", checked against maxScreenCount only by
		/// Debug.Assert, so release builds do not check it.
		/// </summary>
		public static int screenIndex;
		public static Splash SplashScreen;

		/// <summary>
		/// Filled in by the constructor and read by OnMainLoaded for the window title, server ID
		/// and multichannel window placement.
		/// </summary>
		public StartupParameters ProcessParameters;

		public static MultiChannelView MultiChannelWindow;

		/// <summary>
		/// Upper bound used only by the debug assertion on screenIndex.
		/// </summary>
		static int maxScreenCount = 16;

		/// <summary>
		/// Held in a static field so the owned mutex stays alive for the life of the process and
		/// keeps blocking a second instance.
		/// </summary>
		private static Mutex mutex;

		/// <summary>
		/// Win32 values passed to CreateFile and DeviceIoControl by EjectDrive to open a volume for
		/// read/write and ask it to eject its media.
		/// </summary>
		private const int OPEN_EXISTING = 3;
		private const uint GENERIC_READ = 0x80000000;
		private const uint GENERIC_WRITE = 0x40000000;
		private const uint IOCTL_STORAGE_EJECT_MEDIA = 0x2D4808;

		/// <summary>
		/// Holds only the most recently started USB tool; each launch in WndProc overwrites it, and
		/// device removal kills whatever it points at.
		/// </summary>
		public static Process CdcUpGrader = null;

		[DllImport("user32.dll", SetLastError = true)]
		public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

		[DllImport("user32.dll", SetLastError = true)]
		static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		[DllImport("kernel32", SetLastError = true)]
		static extern int CloseHandle(IntPtr handle);

		[DllImport("kernel32", SetLastError = true)]
		static extern int DeviceIoControl(
				IntPtr deviceHandle,       // handle to file
				uint ioControlCode,        // operation
				IntPtr inBuffer,           // input data buffer
				int inBufferSize,          // size of input data buffer
				IntPtr outBuffer,          // output data buffer
				int outBufferSize,         // size of output data buffer
				ref int bytesReturned,            // byte count
				IntPtr overlapped          // overlapped information
		);
		[DllImport("kernel32", SetLastError = true)]
		static extern IntPtr CreateFile(
				string filename,                // file name
				uint desiredAccess,             // access mode
				uint shareMode,                 // share mode
				IntPtr securityAttributes,      // SD
				int creationDisposition,        // how to create
				int flagsAndAttributes,         // file attributes
				IntPtr templateFile             // handle to template file
		);

		public MainWindow(Splash SC)
		{
			// Any exception in the steps below is only written to the console, so a bad switch
			// value, such as a non-numeric "/PC", ends construction early and leaves later fields
			// unset.
			try
			{
				// Need to save the basic startup parameters for later, not easily available, but need before we start the process
				this.ProcessParameters = new StartupParameters
				{
					MachineHostName = Dns.GetHostName().ToLower(),
					IpProcessName = (string)App.CommandLineArgs["/Name"],
					IpServerName = (string)App.CommandLineArgs["/Server"],
					RunMode = (string)App.CommandLineArgs["/RunMode"]
				};

				var orCreated = false;
				// The mutex name is the "/Name" value, so two processes with the same name cannot
				// run together; the second sees orCreated false and exits with code 1 before any
				// UI is built.
				mutex = new Mutex(true, $"{this.ProcessParameters.IpProcessName}", out orCreated);
				if (!orCreated)
				{
					Environment.Exit(1);
				}

				SplashScreen = SC;
				
				// The console size has to be known before the switch below, because the switch
				// branches on BaseObject.CDC_Consoletype.
				InitializeComponent();
				BaseObject.GetConsoleSize();
				// These spacer values are set for every console type before the switch, which sets
				// the remaining type-specific offsets.
				MainScreen.MultiBusInfoBarMiddleSpacer24 = 200f;
				MainScreen.MultiBusInfoBarMiddleSpacer30 = 200f; // CDC6
				MainScreen.MultiBusInfoBarMiddleSpacer48 = 250f;
				MainScreen.MultiBusInfoBarMiddleSpacer56 = 285f;
				MainScreen.MultiBusInfoBarMiddleSpacer54 = 275f;
				MainScreen.MultiBusInfoBarMiddleSpacer62 = 450f;

				// A console type with no case here, such as one added later, gets no offset setup
				// and keeps whatever MainScreen already holds.
				switch (BaseObject.CDC_Consoletype)
				{
					case BaseObject.eCDC_ConsoleType.CDC5:
						SetupScreenOffsetsCDC5();
						break;

					case BaseObject.eCDC_ConsoleType.CDC6:
						SetupScreenOffsetsCDC6();
						break;

					case BaseObject.eCDC_ConsoleType.CDC6s:
						SetupScreenOffsetsCDC6s();
						break;

					case BaseObject.eCDC_ConsoleType.CDC7:
						SetupScreenOffsetsCDC7();
						break;

					case BaseObject.eCDC_ConsoleType.CDC7s:
						SetupScreenOffsetsCDC7s();
						break;
					case BaseObject.eCDC_ConsoleType.CDC8:
						SetupScreenOffsetsCDC8();
						break;
				}

				SystemEvents.SessionEnding += SessionEndingEvtHandler;

				var t = (string)App.CommandLineArgs["/PC"];
				// The switch value is one-based; for example "/PC 2" gives CPUIndex 1, which is
				// then handed to UsbComms.
				CPUIndex = string.IsNullOrEmpty(t) ? 0 : Convert.ToInt16(t) - 1;

				var u = (string)App.CommandLineArgs["/cards"];
				// Any non-empty "/cards" value turns DebugCard on; the value itself is not read.
				DebugCard = string.IsNullOrEmpty(u) ? false : true;


				UsbComms.SetCPUNumber(CPUIndex);
				
				var screenIndexString = (string)App.CommandLineArgs["/ScreenNumber"];
				// "/ScreenNumber 3" gives screenIndex 2; with no switch it is 0.
				screenIndex = string.IsNullOrEmpty(screenIndexString) ? 0 : Convert.ToInt16(screenIndexString) - 1;
				Debug.Assert(screenIndex >= 0);
				Debug.Assert(screenIndex < maxScreenCount);

				this.ProcessParameters.ProcessForCurrentNode(screenIndex);

				// Before we connect need to read from the command line the screen number, format the screens and sizes
				// Its used to fill in the App Data.. Display screens if debugging a single screen setup.
				screenIndexString = (string)App.CommandLineArgs["/ScreenNumber"];
				// With no "/ScreenNumber" switch, App.ScreenIndex becomes 1 while screenIndex
				// above becomes 0, so the two can differ.
				if (string.IsNullOrEmpty(screenIndexString))
				{
					App.ScreenIndex = 1;
				}
				else
				{
					// Clamped into 0 .. NumberofMonitors-1; for example "/ScreenNumber 3" on two
					// monitors gives 2, which is logged and lowered to 1.
					App.ScreenIndex = Convert.ToInt16(screenIndexString) - 1;
					if (App.ScreenIndex < 0)
					{
						Logger.Write("Warning - ScreenIndex value too low! Setting to first screen", EcoProp.ProcessName);
						App.ScreenIndex = 0;
					}

					if (App.ScreenIndex > (SharedResources.WindowPositions.NumberofMonitors - 1))
					{
						Logger.Write("Warning - ScreenIndex value too high! Setting to last screen", EcoProp.ProcessName);
						App.ScreenIndex = SharedResources.WindowPositions.NumberofMonitors - 1;
					}
				}

				// The multichannel window is placed at the left X of the chosen monitor and at Y
				// 0; OnMainLoaded later applies these values through ProcessParameters.
				var wndMultiXPoint = WindowPositions.LeftScreenX(App.ScreenIndex);
				var wndMultiYPoint = (double)(0);

				this.ProcessParameters.ScreenHight = SharedResources.WindowPositions.LeftScreenHeight(App.ScreenIndex);
				this.ProcessParameters.ScreenWidth = SharedResources.WindowPositions.LeftScreenWidth(App.ScreenIndex);
				this.ProcessParameters.SetMultichannelWndLeftTop(wndMultiXPoint, wndMultiYPoint);

				// startup diags, show what we got
				Logger.Write(string.Format("Program Name {0}", (string)App.CommandLineArgs["/Name"]));
				Logger.Write(string.Format("Program Server {0}", (string)App.CommandLineArgs["/Server"]));
				Logger.Write(string.Format("Program RunMode {0}", (string)App.CommandLineArgs["/RunMode"]));
				Logger.Write(string.Format("Program USB type {0}", (string)App.CommandLineArgs["/PC"]));
				Logger.Write(string.Format("Program Screen Number {0}", (string)App.CommandLineArgs["/ScreenNumber"]));
				// Invoke runs synchronously on the splash screen's dispatcher, so each call moves
				// the progress bar one step before construction continues.
				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			Logger.Write("OnClosing Function MainSurface Exited.");
			// Logs, dumps the stack and flushes logger context before the base class runs the
			// Closing handlers, so the trace is written even if closing is cancelled.
			Galritra.Objects.BaseObject.dumpStack();
			Logger.FlushContextItems();
			base.OnClosing(e);
		}
		public void attachObjects()
		{
			var s = ClientThread.SurfaceDM;
		}
		/// <summary>
		/// Calls InitObject once on every entry of the client's ObjectHandleMap; it must run after
		/// StartSurfaceClient, because ClientThread is set there.
		/// </summary>
		public void InitObjects()
		{
			var s = ClientThread.SurfaceDM;

			foreach (var keyValuePair in s.ObjectHandleMap)
			{
				var c = keyValuePair.Value;
				c.InitObject();
			}
		}

		/// <summary>
		/// The hook can only be added once the native window handle exists, which is the point at
		/// which OnSourceInitialized runs; WndProc sees no messages before this.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			var source = PresentationSource.FromVisual(this) as HwndSource;
			source.AddHook(WndProc);
		}

		/// <summary>
		/// Builds the client and its receive thread and links the device model and client to each
		/// other, but does not start the thread; pipe name and thread name both come from ipstring.
		/// </summary>
		static void StartSurfaceClient(string ipstring, string ServerName, SurfaceDevice SurfaceDM)
		{
			try
			{
				ClientThread = new SurfaceClient { SurfaceDM = SurfaceDM };
				SurfaceDM.ClientServer = ClientThread;
				rxThreadManager = new Thread(ClientThread.RunPipeThread) { Name = "Rx Thread Manager" };

				ClientThread.PipeName = ipstring;
				ClientThread.PipeServerName = ServerName;
				ClientThread.ThreadName = ipstring + " Thread";
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
			}
		}

		/// <summary>
		/// Returns IntPtr.Zero and never sets handled, so each message also goes on to normal WPF
		/// processing; the session-end messages are only logged.
		/// </summary>
		IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			switch (msg)
			{
				case WM_QUERYENDSESSION:
					Console.WriteLine("WM_QUERYENDSESSION Shutdown");
					Logger.Write("WM_QUERYENDSESSION Shutdown", EcoProp.ProcessName);
					break;
				case WM_ENDSESSION:
					Console.WriteLine("WM_ENDSESSION Shutdown");
					Logger.Write("WM_ENDSESSION Shutdown", EcoProp.ProcessName);
					break;
				case WM_DEVICECHANGE:
					switch (wParam.ToInt32())
					{
						case DBT_DEVICEARRIVAL:
							// Offset 4 of the DEV_BROADCAST_HDR at lParam is the device-type
							// field, which follows the size field; only volume arrivals are
							// marshalled as DEV_BROADCAST_VOLUME.
							var devType = Marshal.ReadInt32(lParam, 4);
							if (devType == DBT_DEVTYP_VOLUME)
							{

								var vol = (DEV_BROADCAST_VOLUME)Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_VOLUME));

								//vol.dbcv_unitmask - bit 0 = A, bit 1 = B and so on (26 bits for alphabet)
								Console.WriteLine("A storage device has been inserted, unit: " + UnitName(vol.dbcv_unitmask));
								// Each of the three tool checks has its own try block, so a
								// missing drive or failed launch for one tool still lets the
								// following checks run.
								try
								{
									var UpgradeExistsQuery = UnitName(vol.dbcv_unitmask);
									var a = Directory.GetFiles(UpgradeExistsQuery, "CdcUpgrade.exe");
									if (a.GetLength(0) > 0)
									{
										var upgradeDirectory = new DirectoryInfo(Environment.SystemDirectory);

										string exePath = Path.Combine(UnitName(vol.dbcv_unitmask), "CdcUpgrade.exe");
										string arguments = $"/drive:{UnitNameOnly(vol.dbcv_unitmask)}";

										// The tool receives the bare drive letter, for example
										// "/drive:E", and a pool task waits for it to exit and
										// then ejects that drive.
										CdcUpGrader = Process.Start(exePath, arguments);
										Task.Factory.StartNew(() => {
											WaitToDie(CdcUpGrader, UnitNameOnly(vol.dbcv_unitmask));
										});
									}
								}

								catch (FileNotFoundException)
								{
									Console.WriteLine("Can't Find CdcUpgrade.exe in usb key unit: " + UnitName(vol.dbcv_unitmask));
								}
								catch (Exception e)
								{
									Console.WriteLine(e);
								}

								try
								{
									var UpgradeExistsQuery = UnitName(vol.dbcv_unitmask);
									var a = Directory.GetFiles(UpgradeExistsQuery, "ab.exe");
									if (a.GetLength(0) > 0)
									{
										var upgradeDirectory = new DirectoryInfo(Environment.SystemDirectory);

										string exePath = Path.Combine(UnitName(vol.dbcv_unitmask), "ab.exe");

										// Started without arguments and without a waiting task, so
										// the drive is not ejected when this tool exits.
										CdcUpGrader = Process.Start(exePath);
									}
								}

								catch (FileNotFoundException)
								{
									Console.WriteLine("Can't Find ab.exe in usb key unit: " + UnitName(vol.dbcv_unitmask));
								}
								catch (Exception e)
								{
									Console.WriteLine(e);
								}
								try
								{
									// FIXing 0019730: Need some means to pull down all logs as a copy
									var UpgradeExistsQuery = UnitName(vol.dbcv_unitmask);
									var a = Directory.GetFiles(UpgradeExistsQuery, "LogSucker.exe");
									if (a.GetLength(0) > 0)
									{
										var upgradeDirectory = new DirectoryInfo(Environment.SystemDirectory);

										string exePath = Path.Combine(UnitName(vol.dbcv_unitmask), "LogSucker.exe");
										string arguments = $"/drive:{UnitNameOnly(vol.dbcv_unitmask)}";

										// Same pattern as the CdcUpgrade launch; if both tools
										// exist, CdcUpGrader ends up holding this process.
										CdcUpGrader = Process.Start(exePath, arguments);
										Task.Factory.StartNew(() => {
											WaitToDie(CdcUpGrader, UnitNameOnly(vol.dbcv_unitmask));
										});
									}
								}
								catch (FileNotFoundException)
								{
									Console.WriteLine("Can't Find LogSucker.exe in usb key unit: " + UnitName(vol.dbcv_unitmask));
								}
								catch (Exception e)
								{
									Console.WriteLine(e);
								}
							}

							break;

						case DBT_DEVICEREMOVECOMPLETE:  // DBT_DEVICE_REMOVE_COMPLETE = DBT_DEVICEREMOVECOMPLETE
							Console.WriteLine("Device removed from system.");
							// Runs on any device removal, not just the drive the tool came from; a
							// tool still running is killed.
							if (CdcUpGrader != null)
							{
								if (!CdcUpGrader.HasExited)
								{
									CdcUpGrader.Kill(); // wont be able to dismount drive
								}
							}
							break;
					}

					break;
				default:
					break;
			}

			return (IntPtr.Zero);
		}

		/// <summary>
		/// Returns the letter plus colon for the lowest set bit of a volume unit mask; for example
		/// mask 0x10 has bit 4 set and gives "E:". The mask must have one of its low 26 bits set
		/// for the index to fall inside the array.
		/// </summary>
		private static string UnitName(Int32 unitmask)
		{
			string[] strArrays = new string[] { "A:", "B:", "C:", "D:", "E:", "F:", "G:", "H:", "I:", "J:", "K:", "L:", "M:", "N:", "O:", "P:", "Q:", "R:", "S:", "T:", "U:", "V:", "W:", "X:", "Y:", "Z:" };
			int num = 0;
			// On a little-endian machine BitArray over the mask bytes lists bit 0 first, so num
			// counts the clear bits below the first set bit.
			BitArray bitArray = new BitArray(BitConverter.GetBytes(unitmask));
			foreach (bool flag in bitArray)
			{
				if (flag)
				{
					break;
				}
				num++;
			}

			return strArrays[num];
		}

		/// <summary>
		/// Same lowest-set-bit lookup as UnitName but without the colon, for example mask 0x10
		/// gives "E", as used in "/drive:" arguments and EjectDrive.
		/// </summary>
		private static string UnitNameOnly(Int32 unitmask)
		{
			string[] strArrays = new string[] { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
			int num = 0;
			BitArray bitArray = new BitArray(BitConverter.GetBytes(unitmask));
			foreach (bool flag in bitArray)
			{
				if (flag)
				{
					break;
				}
				num++;
			}

			return strArrays[num];
		}

		/// <summary>
		/// Runs the load-time sequence on the UI thread; the order matters because each step uses
		/// objects made by the one before and the receive thread is started last.
		/// </summary>
		private void OnMainLoaded(object sender, RoutedEventArgs e)
		{
			try
			{
				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));
				LargeScreenSurface = new MainSurfaceDm(null)
				{
					MyMainWindows = this
				};

				// needs to be before thread start
				LargeScreenSurface.InitDm();

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));

				// The debug window gets its own STA thread and dispatcher so it stays responsive
				// apart from the main window; closing it shuts down that dispatcher, which ends
				// Dispatcher.Run and the thread.
				var debugWindowThread = new Thread(() => {
					MyDebugWindow = new DebugWindow();

					LargeScreenSurface.MyDebugWindows = MyDebugWindow;

					MyDebugWindow.Show();

					MyDebugWindow.Closed += (sender2, e2) => MyDebugWindow.Dispatcher.InvokeShutdown();
					Dispatcher.Run();
				});
				debugWindowThread.SetApartmentState(ApartmentState.STA);
				debugWindowThread.Start();

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));

				// Server ID as calculated by the server
				LargeScreenSurface.DeviceServerID = this.ProcessParameters.DeviceServerID;

				// Write our name into the console title.
				// This is needed as this processes will run on all machines, the debug screen will be the index Id that is based
				// on the InstallationNode
				Title = this.ProcessParameters.IpProcessName;

				var assemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
				Console.Title = $"Surface Client {this.ProcessParameters.IpProcessName} v{assemblyVersion}";
				Logger.Write($@"Starting {this.ProcessParameters.IpProcessName} Client v{assemblyVersion}");

				// Creates ClientThread and rxThreadManager from the process and server names; from
				// here on ClientThread.SurfaceDM is LargeScreenSurface.
				StartSurfaceClient(this.ProcessParameters.IpProcessName, this.ProcessParameters.IpServerName, LargeScreenSurface);

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));
				
				MultiChannelWindow = new MultiChannelView(LargeScreenSurface);
				// On CDC5 the layer area is shortened by the notification bar height; every other
				// console type uses the full 1080 pixels.
				if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.CDC5)
				{
					MultiChannelWindow.LayerHeight_Value = 1080 - BaseObject.NotificationbarHeight;
				}
				else
				{
					MultiChannelWindow.LayerHeight_Value = 1080;
				}

				MultiChannelWindow.Height = 1080;
				MultiChannelWindow.Width = 1920;
				LargeScreenSurface.MyMultiChannelWindow = MultiChannelWindow;

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));

				// the OLED strip windows hand their displays to the layer controller, master fader and user buttons
				LargeScreenSurface.addExtraGUI_Opbjects();

				//create as soon as we can
				LargeScreenSurface.CreateSurfaceObjects();

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));

				// FIXING 0019456: SUR: bug in sizing surface window on large monitor 
				MultiChannelWindow.Top = ProcessParameters.MultiChannelWindowTop;

				MultiChannelWindow.Left = ProcessParameters.MultiChannelWindowLeft;
				LargeScreenSurface.MyMultiChannelWindow.Left = ProcessParameters.MultiChannelWindowLeft;
				LargeScreenSurface.MyMultiChannelWindow.Top = ProcessParameters.MultiChannelWindowTop;

				// Both output-bus offsets are set one pixel left of the window, for example a
				// window at Left 1920 gives 1919.
				LargeScreenSurface.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int)ProcessParameters.MultiChannelWindowLeft - 1;
				LargeScreenSurface.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int)ProcessParameters.MultiChannelWindowLeft - 1;

				// The style and state from ProcessParameters are applied only for the first Show;
				// after that the window is forced borderless and fixed-size.
				MultiChannelWindow.WindowStyle = ProcessParameters.MultiChannelWindowStyle;
				MultiChannelWindow.WindowState = ProcessParameters.SingleChannelWindowState;

				MultiChannelWindow.Show();

				// Derived from the actual Left after Show; with Left 1920 this gives 1925 and
				// 3840.
				MultiChannelWindow.LeftWndOffset = (int)MultiChannelWindow.Left + 5;
				MultiChannelWindow.RightWndOffset = (int)(MultiChannelWindow.Left + 1920);

				MultiChannelWindow.WindowStyle = WindowStyle.None;
				MultiChannelWindow.ResizeMode = ResizeMode.NoResize;

				var s = (MainSurfaceDm)ClientThread.SurfaceDM;

				// Owned windows stay in front of their owner and are minimised and closed with it;
				// the VCA setup window and info bar are owned by the VCA display window, which is
				// itself owned by the multichannel window.
				s.GEQExtendedWnd.Owner = MultiChannelWindow;
				s.cpwnd.Owner = MultiChannelWindow;
				s.CueRippleParamsWnd.Owner = MultiChannelWindow;
				s.RecallSafeWnd.Owner = MultiChannelWindow;
				s.vcaDisplayWnd.Owner = MultiChannelWindow;

				s.channelsSetupWndMain.Owner = MultiChannelWindow;
				s.busesSetupWndMain.Owner = MultiChannelWindow;
				s.vcaSetupWndMain.Owner = s.vcaDisplayWnd;
				s.VcaInfoBar.Owner = s.vcaDisplayWnd;

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));

				attachObjects();

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));

				// Objects must be initialised before rxThreadManager starts so that incoming data
				// never reaches an uninitialised object.
				InitObjects();

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));

				rxThreadManager.Start();

				SplashScreen.Dispatcher.Invoke(new Splash.UpdateProgressStatus(SplashScreen.UpdateBarStatus));
			}
			catch (Exception exception)
			{
				Console.WriteLine(exception);
			}
		}

		/// <summary>
		/// Brings the splash screen to the front on any session end; for a shutdown it leaves
		/// e.Cancel false so the session can end, and a logoff is only logged.
		/// </summary>
		private void SessionEndingEvtHandler(object sender, SessionEndingEventArgs e)
		{
			SplashScreen.Topmost = true;
			SplashScreen.Visibility = Visibility.Visible;

			if (e.Reason == SessionEndReasons.SystemShutdown)
			{
				Logger.Write($@"System Power Down", "General");

				e.Cancel = false;
			}
			else if (e.Reason == SessionEndReasons.Logoff)
			{
				Logger.Write($@"System Logged off", "General");
			}
		}


		const int WM_QUERYENDSESSION = 0x0011;
		const int WM_ENDSESSION = 0x0016;

		const int WM_DEVICECHANGE = 0x0219;
		const int DBT_DEVICEARRIVAL = 0x8000;  // A device or piece of media has been inserted and is now available
		const int DBT_DEVICEREMOVECOMPLETE = 0x8004;  // DBT_DEVICE_REMOVE_COMPLETE;  
		//A device or piece of media has been removed.


		const int DBT_DEVTYP_VOLUME = 0x00000002;  // Change is specific to storage devices

		/// <summary>
		/// Opens the raw volume path, for example 'E' gives \\.\E:, with read/write access and
		/// share mode 0, and asks it to eject its media. If CreateFile returns the invalid handle
		/// value -1 it returns quietly; the DeviceIoControl result is not checked and the handle is
		/// always closed.
		/// </summary>
		public static void EjectDrive(char driveLetter)
		{
			var filename = @"\\.\" + driveLetter + ":";
			IntPtr handle = CreateFile(filename, GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
			if((long)handle == -1) return;
			var bytesReturned = 0;
			var result = DeviceIoControl(handle, IOCTL_STORAGE_EJECT_MEDIA, IntPtr.Zero, 0, IntPtr.Zero, 0, ref bytesReturned, IntPtr.Zero);
			CloseHandle(handle);

		}
		// will wait until the process passed in is done, until then will call Thread.Sleep
		// then will try and EjectDrive the drive letter identified by driveLetter
		// this method is to be run by a thread since it blocks
		private void WaitToDie(Process KillMe, string driveLetter)
		{
			do
			{
				// The first sleep comes before the first HasExited check, so the eject happens at
				// least one second after the call and then within about a second of the process
				// exiting.
				Thread.Sleep(1000);
			} while (!KillMe.HasExited);
			// Only the first character of the drive string is used, so "E" and "E:" both eject
			// drive E.
			EjectDrive(driveLetter[0]);
		}
		private void OnWindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Logger.Write("App Function OnWindowClosing");
		}

		private void OnUnloaded(object sender, RoutedEventArgs e)
		{
			Logger.Write("App Function OnUnloaded");
		}

		private void OnWindowClosed(object sender, EventArgs e)
		{
			Logger.Write("App Function OnWindowClosed");
		}
		/// <summary>
		/// Sets the fixed info-bar layout for CDC5; the multi info bar's top and heights depend on
		/// whether MaxOutputChannels is 24.
		/// </summary>
		private void SetupScreenOffsetsCDC5()
		{
			MainScreen.BusInfoBarMiddleSpacer = 00;
			MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740f;
			MainScreen.MultiInfoBarPositionLeft = 0f;
			MainScreen.MultiInfoBarMiddleSpacer = 60f;
			MainScreen.MultiInfoBarNameSpacer = 20f;
			MainScreen.MultiInfoBarDisplayHight = 120f;
			MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60f;
			// 1080 - 168 puts the bus and VCA info bars at Y 912 on a 1080-pixel screen.
			MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 1080 - 168;
			MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0f;
			MainScreen.VcaInfoBarMiddleSpacer = 200f;
			MainScreen.VcaButtonOffset = -170f;
			MainScreen.VcaWindowOffset = 15f;

			if (BaseObject.MaxOutputChannels == 24)
			{
				MainScreen.MultiInfoBarPositionTop = 836f;
				MainScreen.MultiInfoBarHeightWithBusPan = 267;
				MainScreen.MultiInfoBarHeightWithoutBusPan = 136;
			}
			else
			{
				MainScreen.MultiInfoBarPositionTop = 800f;
				MainScreen.MultiInfoBarHeightWithBusPan = 287;
				MainScreen.MultiInfoBarHeightWithoutBusPan = 175;
			}
		}

		/// <summary>
		/// CDC6, CDC6s, CDC7 and CDC7s set the same values; after the shared block each one
		/// replaces the name spacer of 20 with 24 and uses a top of 730 whatever the channel count.
		/// </summary>
		private void SetupScreenOffsetsCDC6()
		{
			MainScreen.BusInfoBarMiddleSpacer = 00;
			MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740f;
			MainScreen.MultiInfoBarPositionLeft = 0f;
			MainScreen.MultiInfoBarMiddleSpacer = 60f;
			MainScreen.MultiInfoBarNameSpacer = 20f;
			MainScreen.MultiInfoBarDisplayHight = 120f;
			MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60f;
			MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 1080 - 168;
			MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0f;
			MainScreen.VcaInfoBarMiddleSpacer = 200f;
			MainScreen.VcaButtonOffset = -170f;
			MainScreen.VcaWindowOffset = 15f;

			MainScreen.MultiInfoBarPositionTop = 730f;
			MainScreen.MultiInfoBarHeightWithBusPan = 356;
			MainScreen.MultiInfoBarHeightWithoutBusPan = 240;
			MainScreen.MultiInfoBarNameSpacer = 24;
		}

		private void SetupScreenOffsetsCDC6s()
		{
			MainScreen.BusInfoBarMiddleSpacer = 00;
			MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740f;
			MainScreen.MultiInfoBarPositionLeft = 0f;
			MainScreen.MultiInfoBarMiddleSpacer = 60f;
			MainScreen.MultiInfoBarNameSpacer = 20f;
			MainScreen.MultiInfoBarDisplayHight = 120f;
			MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60f;
			MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 1080 - 168;
			MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0f;
			MainScreen.VcaInfoBarMiddleSpacer = 200f;
			MainScreen.VcaButtonOffset = -170f;
			MainScreen.VcaWindowOffset = 15f;

			MainScreen.MultiInfoBarPositionTop = 730f;
			MainScreen.MultiInfoBarHeightWithBusPan = 356;
			MainScreen.MultiInfoBarHeightWithoutBusPan = 240;
			MainScreen.MultiInfoBarNameSpacer = 24;
		}

		private void SetupScreenOffsetsCDC7()
		{
			MainScreen.BusInfoBarMiddleSpacer = 00;
			MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740f;
			MainScreen.MultiInfoBarPositionLeft = 0f;
			MainScreen.MultiInfoBarMiddleSpacer = 60f;
			MainScreen.MultiInfoBarNameSpacer = 20f;
			MainScreen.MultiInfoBarDisplayHight = 120f;
			MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60f;
			MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 1080 - 168;
			MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0f;
			MainScreen.VcaInfoBarMiddleSpacer = 200f;
			MainScreen.VcaButtonOffset = -170f;
			MainScreen.VcaWindowOffset = 15f;

			MainScreen.MultiInfoBarPositionTop = 730f;
			MainScreen.MultiInfoBarHeightWithBusPan = 356;
			MainScreen.MultiInfoBarHeightWithoutBusPan = 240;
			MainScreen.MultiInfoBarNameSpacer = 24;
		}

		private void SetupScreenOffsetsCDC7s()
		{
			MainScreen.BusInfoBarMiddleSpacer = 00;
			MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740f;
			MainScreen.MultiInfoBarPositionLeft = 0f;
			MainScreen.MultiInfoBarMiddleSpacer = 60f;
			MainScreen.MultiInfoBarNameSpacer = 20f;
			MainScreen.MultiInfoBarDisplayHight = 120f;
			MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60f;
			MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 1080 - 168;
			MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0f;
			MainScreen.VcaInfoBarMiddleSpacer = 200f;
			MainScreen.VcaButtonOffset = -170f;
			MainScreen.VcaWindowOffset = 15f;

			MainScreen.MultiInfoBarPositionTop = 730f;
			MainScreen.MultiInfoBarHeightWithBusPan = 356;
			MainScreen.MultiInfoBarHeightWithoutBusPan = 240;
			MainScreen.MultiInfoBarNameSpacer = 24;
		}

		/// <summary>
		/// Sets nothing, so for CDC8 the MainScreen offsets other than the spacers set in the
		/// constructor stay at whatever values they already hold.
		/// </summary>
		private void SetupScreenOffsetsCDC8()
		{
		}
	}
}
