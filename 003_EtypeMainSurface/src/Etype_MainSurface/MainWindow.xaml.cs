/*
 * Reads command-line switches, keeps a single instance per /Name, sets MainScreen layout constants
 * by console type and picks the target monitor, all in the constructor. Once the window loads, it
 * builds a MainSurfaceDm, shows a borderless MultiChannelView as the visible surface and wires a
 * pipe client whose receive thread starts last. Many of these steps advance the splash screen's
 * progress bar. A hooked window procedure logs session-end messages and watches for new storage
 * volumes. When a volume holds certain tools it launches them, and after some of them exit it
 * ejects that volume.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Galritra;
using Galritra.Objects;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using SharedResources;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Holds the last process started from an inserted volume by WndProc. Each new launch
        /// overwrites it, and device removal kills it if it is still running.
        /// </summary>
        public static Process CdcUpGrader = null;
        private const string STR_LeftFader = "Left Fader";
        public static SurfaceClient ClientThread;
        private static int maxScreenCount = 16;

        /// <summary>
        /// Zero-based: the /PC value minus one, or 0 when /PC is absent. It is passed to
        /// UsbComms.SetCPUNumber.
        /// </summary>
        public static int CPUIndex;

        /// <summary>
        /// True when /cards is given with any non-empty value, whatever that value is.
        /// </summary>
        public static bool DebugCard;
        public static MainSurfaceDm LargeScreenSurface;
        public static string LocalMachineName;
        public static DebugWindow MyDebugWindow;
        /// <summary>
        /// Created by StartSurfaceClient but started only at the end of OnMainLoaded.
        /// </summary>
        public static Thread rxThreadManager;
        /// <summary>
        /// Zero-based /ScreenNumber with no clamping, handed to
        /// ProcessParameters.ProcessForCurrentNode.
        /// </summary>
        public static int screenIndex;
        public static Splash SplashScreen;
        public StartupParameters ProcessParameters;
        public static MultiChannelView MultiChannelWindow;
        /// <summary>
        /// Held in a static field so the named mutex stays referenced and owned for the life of the
        /// process.
        /// </summary>
        private static Mutex mutex;

        /// <summary>
        /// Win32 values used by EjectDrive to open a volume for read and write and send it the
        /// eject control code.
        /// </summary>
        private const int OPEN_EXISTING = 3;
        private const uint GENERIC_READ = 0x80000000u;
        private const uint GENERIC_WRITE = 0x40000000u;
        private const uint IOCTL_STORAGE_EJECT_MEDIA = 2967560u;

        /// <summary>
        /// Used to find the console window by its title so it can be hidden.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("kernel32", EntryPoint = "CloseHandle")]
        private static extern int CloseHandle(IntPtr handle);

        [DllImport("kernel32", EntryPoint = "DeviceIoControl")]
        private static extern int DeviceIoControl(IntPtr deviceHandle, uint ioControlCode, IntPtr inBuffer, int inBufferSize, IntPtr outBuffer, int outBufferSize, ref int bytesReturned, IntPtr overlapped);

        [DllImport("kernel32", EntryPoint = "CreateFile")]
        private static extern IntPtr CreateFile(string filename, uint desiredAccess, uint shareMode, IntPtr securityAttributes, int creationDisposition, int flagsAndAttributes, IntPtr templateFile);

        /// <summary>
        /// Runs before the window loads: it reads switches, enforces one instance per /Name, sets
        /// layout constants and works out the target monitor. Any exception skips the remaining
        /// steps and is only written to the console.
        /// </summary>
        public MainWindow(Splash SC)
        {
            try
            {
                ProcessParameters = new StartupParameters
                {
                    MachineHostName = Dns.GetHostName().ToLower(),
                    IpProcessName = (string) App.CommandLineArgs["/Name"],
                    IpServerName = (string) App.CommandLineArgs["/Server"],
                    RunMode = (string) App.CommandLineArgs["/RunMode"]
                };

                var createdNew = false;
                // The mutex is named after /Name, so a second process with the same /Name exits
                // with code 1 before any UI is built.
                mutex = new Mutex(true, ProcessParameters.IpProcessName, out createdNew);
                if (!createdNew)
                    Environment.Exit(1);


                SplashScreen = SC;

                InitializeComponent();

                BaseObject.GetConsoleSize();
                // These multi-bus spacers are set for every console type, before the per-type
                // setup below.
                Galritra.MainScreen.MultiBusInfoBarMiddleSpacer24 = 200;
                Galritra.MainScreen.MultiBusInfoBarMiddleSpacer30 = 200;
                Galritra.MainScreen.MultiBusInfoBarMiddleSpacer48 = 250;
                Galritra.MainScreen.MultiBusInfoBarMiddleSpacer54 = 275;
                Galritra.MainScreen.MultiBusInfoBarMiddleSpacer56 = 285;
                Galritra.MainScreen.MultiBusInfoBarMiddleSpacer62 = 450;
                // Only the six listed types get a setup call. Any other value, or CDC8, leaves the
                // remaining MainScreen layout fields as they were.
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

                // SystemEvents raises SessionEnding on logoff or shutdown; the handler shows the
                // splash and logs the reason.
                SystemEvents.SessionEnding += SessionEndingEvtHandler;

                var ThePCData = (string) App.CommandLineArgs["/PC"];
                if (string.IsNullOrEmpty(ThePCData))
                {
                    CPUIndex = 0;
                }
                else
                {
                    // The switch is one-based, so /PC 2 gives CPUIndex 1. A non-numeric value
                    // throws, and the outer catch then skips the rest of the constructor.
                    CPUIndex = Convert.ToInt16(ThePCData) - 1;
                }

                if (string.IsNullOrEmpty((string) App.CommandLineArgs["/cards"]))
                {
                    DebugCard = false;
                }
                else
                {
                    DebugCard = true;
                }

                UsbComms.SetCPUNumber(CPUIndex);
                //Get the Screen Index

                var TheScreenData = (string) App.CommandLineArgs["/ScreenNumber"];
                if (string.IsNullOrEmpty(TheScreenData))
                {
                    screenIndex = 0;
                }
                else
                {
                    // /ScreenNumber 1 gives screenIndex 0. No clamp applies here, so 0 would give
                    // -1.
                    screenIndex = Convert.ToInt16(TheScreenData) - 1;
                }

                // Set Default positions and sizes according to ProcessParameters (CDC5 Console)
                ProcessParameters.ProcessForCurrentNode(screenIndex);

                //Get the Screen Index from Av Wall Configuration.
                TheScreenData = (string) App.CommandLineArgs["/ScreenNumber"];
                // The same switch is read again for App.ScreenIndex, this time clamped to the
                // monitor count WindowPositions reports.
                if (string.IsNullOrEmpty(TheScreenData))
                {
                    // With no /ScreenNumber, App.ScreenIndex is 1, while screenIndex above is 0.
                    App.ScreenIndex = 1;
                }
                else
                {
                    App.ScreenIndex = Convert.ToInt16(TheScreenData) - 1;
                    if (App.ScreenIndex < 0)
                    {
                        Logger.Write("Warning - ScreenIndex value too low! Setting to first screen", EcoProp.ProcessName);
                        App.ScreenIndex = 0;
                    }

                    // Example: with 3 monitors and /ScreenNumber 5, the index 4 is clamped to 2
                    // and a warning is logged.
                    if (App.ScreenIndex > WindowPositions.NumberofMonitors - 1)
                    {
                        Logger.Write("Warning - ScreenIndex value too high! Setting to last screen", EcoProp.ProcessName);
                        App.ScreenIndex = WindowPositions.NumberofMonitors - 1;
                    }
                }


                //   Position the screen on the correct monitor
                var x = WindowPositions.LeftScreenX(App.ScreenIndex);
                // Placement uses the left X of the chosen monitor and a top of 0. The size is
                // taken from that monitor's height and width.
                var y = 0.0;
                ProcessParameters.ScreenHight = WindowPositions.LeftScreenHeight(App.ScreenIndex);
                ProcessParameters.ScreenWidth = WindowPositions.LeftScreenWidth(App.ScreenIndex);
                ProcessParameters.SetMultichannelWndLeftTop(x, y);

                // The main window stays minimized; the visible surface is the MultiChannelView
                // built in OnMainLoaded.
                WindowState = WindowState.Minimized;

                //don't show console window.

                var handleToConsole = FindWindow(null, Console.Title);
                // FindWindow matches the console by its current title. When found, ShowWindow with
                // 0 (SW_HIDE) hides it.
                if (handleToConsole != IntPtr.Zero)
                {
                    ShowWindow(handleToConsole, 0);
                }

                Logger.Write($"Program Name {(string) App.CommandLineArgs["/Name"]}");
                Logger.Write($"Program Server {(string) App.CommandLineArgs["/Server"]}");
                Logger.Write($"Program RunMode {(string) App.CommandLineArgs["/RunMode"]}");
                Logger.Write($"Program USB type {(string) App.CommandLineArgs["/PC"]}");
                Logger.Write($"Program Screen Number {(string) App.CommandLineArgs["/ScreenNumber"]}");

                // Dispatcher.Invoke runs UpdateBarStatus on the splash screen's own thread and
                // waits for it, so progress steps happen in call order.
                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Dumps the stack and flushes the logger's context items before the base class raises
        /// Closing.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            Logger.Write("OnClosing Function MainSurface Exited.");
            BaseObject.dumpStack();
            Logger.FlushContextItems();
            base.OnClosing(e);
        }

        public void attachObjects()
        {
            _ = ClientThread.SurfaceDM;
        }

        public void InitObjects()
        {
            // Calls InitObject on every value in the surface's handle map. OnMainLoaded calls this
            // after CreateSurfaceObjects and attachObjects.
            foreach (var pair in ClientThread.SurfaceDM.ObjectHandleMap) pair.Value.InitObject();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            // The HWND exists only once the source is initialized, so the WndProc hook is added
            // here rather than in the constructor. From then on every message to this window
            // passes through WndProc.
            var source = PresentationSource.FromVisual(this) as HwndSource;
            source.AddHook(WndProc);
        }

        /// <summary>
        /// Builds the client and links it both ways with the surface device, then creates the
        /// receive thread without starting it. Pipe and thread names are set before OnMainLoaded
        /// starts the thread, so RunPipeThread sees them. If this throws, ClientThread can stay
        /// null and the cast of ClientThread.SurfaceDM in OnMainLoaded throws into that method's
        /// catch.
        /// </summary>
        private static void StartSurfaceClient(string ipstring, string ServerName, SurfaceDevice SurfaceDM)
        {
            try
            {
                ClientThread = new SurfaceClient
                {
                    SurfaceDM = SurfaceDM
                };
                SurfaceDM.ClientServer = ClientThread;
                rxThreadManager = new Thread(ClientThread.RunPipeThread)
                {
                    Name = "Rx Thread Manager"
                };
                ClientThread.PipeName = ipstring;
                ClientThread.PipeServerName = ServerName;
                ClientThread.ThreadName = ipstring + " Thread";
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
        }

        /// <summary>
        /// Builds the surface in a fixed order: device manager, pipe client, multichannel window,
        /// surface objects, window placement and ownership, object init, and only then the receive
        /// thread. OnMainLoaded advances the splash bar nine times. Any exception ends the sequence
        /// and is only written to the console.
        /// </summary>
        private void OnMainLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
                LargeScreenSurface = new MainSurfaceDm(null);
                LargeScreenSurface.MyMainWindows = this;

                LargeScreenSurface.InitDm();

                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);

                ((DeviceManager) LargeScreenSurface).DeviceServerID = ProcessParameters.DeviceServerID;
                Title = ProcessParameters.IpProcessName;
                var myAssemblyVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                Console.Title = string.Format("Surface Client {0} v{1}", ProcessParameters.IpProcessName, myAssemblyVersion);
                Logger.Write(string.Format("Starting {0} Client v{1}", ProcessParameters.IpProcessName, myAssemblyVersion));

                // LargeScreenSurface is passed as the client's device, so ClientThread.SurfaceDM
                // later refers to this same object.
                StartSurfaceClient(ProcessParameters.IpProcessName, ProcessParameters.IpServerName, LargeScreenSurface);
                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
                MultiChannelWindow = new MultiChannelView(LargeScreenSurface);

                // On CDC5 the layer height leaves room for the notification bar; for example, a
                // bar of 40 gives 1040. Every other type uses the full 1080.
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

                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);

                LargeScreenSurface.CreateSurfaceObjects();
                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
                MultiChannelWindow.Top = ProcessParameters.MultiChannelWindowTop;
                MultiChannelWindow.Left = ProcessParameters.MultiChannelWindowLeft; // We only have one monitor so far
                LargeScreenSurface.MyMultiChannelWindow.Left = ProcessParameters.MultiChannelWindowLeft;
                LargeScreenSurface.MyMultiChannelWindow.Top = ProcessParameters.MultiChannelWindowTop;
                // Both output-bus offsets sit one pixel left of the window's left edge: a window
                // at Left 1920 gives 1919.
                LargeScreenSurface.MyMultiChannelWindow.OutputBuses_Right_LeftOffset = (int) ProcessParameters.MultiChannelWindowLeft - 1;
                LargeScreenSurface.MyMultiChannelWindow.OutputBuses_Left_LeftOffset = (int) ProcessParameters.MultiChannelWindowLeft - 1;
                MultiChannelWindow.WindowStyle = ProcessParameters.MultiChannelWindowStyle;
                MultiChannelWindow.WindowState = ProcessParameters.SingleChannelWindowState;
                // Show uses the style and state from ProcessParameters. Just after, the style is
                // forced to borderless and the size is fixed.
                MultiChannelWindow.Show();

                // These offsets are computed after Show, from the window's Left at that point: at
                // Left 1920 they are 1925 and 3840.
                MultiChannelWindow.LeftWndOffset = (int) MultiChannelWindow.Left + 5;
                MultiChannelWindow.RightWndOffset = (int) (MultiChannelWindow.Left + 1920);

                MultiChannelWindow.WindowStyle = WindowStyle.None;
                MultiChannelWindow.ResizeMode = ResizeMode.NoResize;
                // The cast relies on StartSurfaceClient having stored LargeScreenSurface as the
                // client's device.
                var mySurfaceDm = (MainSurfaceDm) ClientThread.SurfaceDM;
                // In WPF, owned windows stay in front of their owner and close with it. The VCA
                // setup window and VCA info bar are owned by the VCA display window, which is
                // itself owned by the multichannel window.
                mySurfaceDm.GEQExtendedWnd.Owner = MultiChannelWindow;
                mySurfaceDm.cpwnd.Owner = MultiChannelWindow;
                mySurfaceDm.CueRippleParamsWnd.Owner = MultiChannelWindow;
                mySurfaceDm.RecallSafeWnd.Owner = MultiChannelWindow;

                mySurfaceDm.vcaDisplayWnd.Owner = MultiChannelWindow;
                ((Window) mySurfaceDm.channelsSetupWndMain).Owner = MultiChannelWindow;


                ((Window) mySurfaceDm.busesSetupWndMain).Owner = MultiChannelWindow;
                ((Window) mySurfaceDm.vcaSetupWndMain).Owner = mySurfaceDm.vcaDisplayWnd;
                mySurfaceDm.VcaInfoBar.Owner = mySurfaceDm.vcaDisplayWnd;

                // Hides the mouse pointer while it is over the surface window.
                MultiChannelWindow.Cursor = Cursors.None;

                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
                attachObjects();
                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
                InitObjects();
                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
                // The receive thread starts as the last step, after every object in the handle map
                // has had InitObject called.
                rxThreadManager.Start();
                SplashScreen.Dispatcher.Invoke(SplashScreen.UpdateBarStatus);
            }
            catch (Exception mse)
            {
                Console.WriteLine(mse);
            }
        }

        /// <summary>
        /// Brings the splash to the front for either reason. On shutdown, Cancel is set to false so
        /// the session ends normally.
        /// </summary>
        private void SessionEndingEvtHandler(object sender, SessionEndingEventArgs e)
        {
            SplashScreen.Topmost = true;
            SplashScreen.Visibility = Visibility.Visible;
            if (e.Reason == SessionEndReasons.SystemShutdown)
            {
                // System shutdown code here.
                Logger.Write($"System Power Down", "General");
                e.Cancel = false;
            }
            else if (e.Reason == SessionEndReasons.Logoff)
            {
                // User is logging off code here.
                Logger.Write($"System Logged off", "General");
            }
        }

        /// <summary>
        /// Maps a volume bit mask to a drive root by finding its lowest set bit. BitConverter gives
        /// the low byte first on little-endian Windows, and BitArray numbers bits from the low bit
        /// of the first byte, so mask 0x10 (bit 4) gives "E:".
        /// </summary>
        private static string UnitName(int unitmask)
        {
            var name = new[]
            {
                "A:", "B:", "C:", "D:", "E:", "F:", "G:", "H:",
                "I:", "J:", "K:", "L:", "M:", "N:", "O:", "P:",
                "Q:", "R:", "S:", "T:", "U:", "V:", "W:", "X:",
                "Y:", "Z:"
            };
            var i = 0;
            foreach (bool bit in new BitArray(BitConverter.GetBytes(unitmask)))
            {
                if (bit) break;
                i++;
            }

            return name[i];
        }
        /// <summary>
        /// Uses the same lowest-bit lookup as UnitName but returns the letter without the colon;
        /// for example, mask 0x10 gives "E". It feeds the /drive: argument and the eject.
        /// </summary>
        private static string UnitNameOnly(int unitmask)
        {
            var name = new[]
            {
                "A", "B", "C", "D", "E", "F", "G", "H",
                "I", "J", "K", "L", "M", "N", "O", "P",
                "Q", "R", "S", "T", "U", "V", "W", "X",
                "Y", "Z"
            };
            var i = 0;
            foreach (bool bit in new BitArray(BitConverter.GetBytes(unitmask)))
            {
                if (bit) break;
                i++;
            }

            return name[i];
        }


        /// <summary>
        /// Leaves handled false and returns zero, so WPF still processes every message after this
        /// hook has looked at it.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                case 0x0011: // WM_QUERYENDSESSION
                    Console.WriteLine("WM_QUERYENDSESSION Shutdown");
                    Logger.Write("WM_QUERYENDSESSION Shutdown", EcoProp.ProcessName);

                    break;
                case 0x0016: // WM_ENDSESSION
                    Console.WriteLine("WM_ENDSESSION Shutdown");
                    Logger.Write("WM_ENDSESSION Shutdown", EcoProp.ProcessName);
                    break;
                case 0x0219: // WM_DEVICECHANGE

                    switch (wParam.ToInt32())
                    {
                        case 0x8000: // DBT_DEVICEARRIVAL
                            // Offset 4 in the broadcast header is the device type, so only volume
                            // arrivals are read as DEV_BROADCAST_VOLUME.
                            if (Marshal.ReadInt32(lParam, 4) == 2) // DBT_DEVTYP_VOLUME
                            {
                                var vol = (DEV_BROADCAST_VOLUME) Marshal.PtrToStructure(lParam, typeof(DEV_BROADCAST_VOLUME));
                                Console.WriteLine("A storage device has been inserted, unit: " + UnitName(vol.dbcv_unitmask));

                                try
                                {
                                    // Each tool is looked for in the root of the new volume inside
                                    // its own try, so a failure for one does not stop the checks
                                    // for the others. Several tools may start from a single
                                    // arrival.
                                    if (Directory.GetFiles(UnitName(vol.dbcv_unitmask), "CdcUpgrade.exe").Length >= 1)
                                    {
                                        var sysDir = new DirectoryInfo(Environment.SystemDirectory);
                                        var path = Path.Combine(UnitName(vol.dbcv_unitmask), "CdcUpgrade.exe");
                                        var args = "/drive:" + UnitNameOnly(vol.dbcv_unitmask);
                                        // Started with /drive: and the bare letter, for example
                                        // /drive:E.
                                        CdcUpGrader = Process.Start(path, args);

                                        // The lambda reads the static CdcUpGrader when the task
                                        // runs, not when it is queued. WaitToDie polls on a pool
                                        // thread so the message loop keeps running, then ejects
                                        // the drive.
                                        Task.Factory.StartNew(() => { WaitToDie(CdcUpGrader, UnitNameOnly(vol.dbcv_unitmask)); });
                                    }
                                }
                                catch (FileNotFoundException)
                                {
                                    Console.WriteLine(@"Can't Find CdcUpgrade.exe in usb key unit: " + UnitName(vol.dbcv_unitmask));
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                }

                                try
                                {
                                    if (Directory.GetFiles(UnitName(vol.dbcv_unitmask), "ab.exe").Length >= 1)
                                    {
                                        var sysDir = new DirectoryInfo(Environment.SystemDirectory);
                                        // ab.exe is started without arguments and gets no
                                        // WaitToDie task, so no eject follows its exit.
                                        CdcUpGrader = Process.Start(Path.Combine(UnitName(vol.dbcv_unitmask), "ab.exe"));
                                    }
                                }
                                catch (FileNotFoundException)
                                {
                                    Console.WriteLine(@"Can't Find ab.exe in usb key unit: " + UnitName(vol.dbcv_unitmask));
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                }

                                try
                                {
                                    if (Directory.GetFiles(UnitName(vol.dbcv_unitmask), "LogSucker.exe").Length >= 1)
                                    {
                                        var sysDir = new DirectoryInfo(Environment.SystemDirectory);
                                        var path = Path.Combine(UnitName(vol.dbcv_unitmask), "LogSucker.exe");
                                        var args = "/drive:" + UnitNameOnly(vol.dbcv_unitmask);
                                        // LogSucker.exe also gets the drive letter, and its exit
                                        // leads to an eject. Starting it replaces whatever
                                        // CdcUpGrader held.
                                        CdcUpGrader = Process.Start(path, args);

                                        Task.Factory.StartNew(() => { WaitToDie(CdcUpGrader, UnitNameOnly(vol.dbcv_unitmask)); });
                                    }
                                }
                                catch (FileNotFoundException)
                                {
                                    Console.WriteLine(@"Can't Find LogSucker.exe in usb key unit: " + UnitName(vol.dbcv_unitmask));
                                }
                                catch (Exception e)
                                {
                                    Console.WriteLine(e);
                                }
                            }

                            break;
                        case 0x8004: // DBT_DEVICEREMOVECOMPLETE
                            Console.WriteLine("Device removed from system.");
                            // Any completed removal kills the process held in CdcUpGrader if it is
                            // still running, whichever drive was removed.
                            if (CdcUpGrader != null)
                                if (!CdcUpGrader.HasExited)
                                    CdcUpGrader.Kill();
                            break;
                    }

                    break;
            }


            return IntPtr.Zero;
        }

        /// <summary>
        /// Opens the volume path, for example \\.\E:, for read and write with share mode 0, so no
        /// other handle may share it. A handle of -1 returns without action. The handle is closed
        /// whatever DeviceIoControl returns.
        /// </summary>
        public static void EjectDrive(char driveLetter)
        {
            var handle = CreateFile(@"\\.\" + driveLetter + ":", GENERIC_READ | GENERIC_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, 0, IntPtr.Zero);
            if ((long) handle == -1)
                return;

            var bytesReturned = 0;
            DeviceIoControl(handle, IOCTL_STORAGE_EJECT_MEDIA, IntPtr.Zero, 0, IntPtr.Zero, 0, ref bytesReturned, IntPtr.Zero);
            CloseHandle(handle);
        }

        /// <summary>
        /// Polls once a second until the process has exited, then ejects the volume using the first
        /// character of the letter string, for example 'E' from "E".
        /// </summary>
        private void WaitToDie(Process KillMe, string driveLetter)
        {
            do
            {
                Thread.Sleep(1000);
            } while (!KillMe.HasExited);

            EjectDrive(driveLetter[0]);
        }

        private void OnWindowClosing(object sender, CancelEventArgs e) => Logger.Write($"App Function OnWindowClosing");

        private void OnUnloaded(object sender, RoutedEventArgs e) => Logger.Write($"App Function OnUnloaded");

        private void OnWindowClosed(object sender, EventArgs e) => Logger.Write($"App Function OnWindowClosed");

        /// <summary>
        /// Layout for CDC5. The +20-20 terms cancel, so the with-user-groups top is 740. The multi
        /// info bar depends on the output channel count: 24 channels give top 836 and heights 267
        /// and 136; any other count gives top 800 and heights 287 and 175.
        /// </summary>
        private void SetupScreenOffsetsCDC5()
        {
            MainScreen.BusInfoBarMiddleSpacer = 0;
            MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740 + 20 - 20;
            MainScreen.MultiInfoBarPositionLeft = 0;

            MainScreen.MultiInfoBarMiddleSpacer = 60;
            MainScreen.MultiInfoBarNameSpacer = 20;
            MainScreen.MultiInfoBarDisplayHight = 120;

            MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60;
            MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 912;
            MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0;
            MainScreen.VcaInfoBarMiddleSpacer = 200;

            MainScreen.VcaButtonOffset = -170;
            MainScreen.VcaWindowOffset = 15;

            switch (BaseObject.MaxOutputChannels)
            {
                case 24:
                    MainScreen.MultiInfoBarPositionTop = 836 + 20 - 20;
                    MainScreen.MultiInfoBarHeightWithBusPan = 267;
                    MainScreen.MultiInfoBarHeightWithoutBusPan = 136;
                    break;
                default:
                    MainScreen.MultiInfoBarPositionTop = 800 + 20 - 20;
                    MainScreen.MultiInfoBarHeightWithBusPan = 267 + 20;
                    MainScreen.MultiInfoBarHeightWithoutBusPan = 175;
                    break;
            }
        }


        /// <summary>
        /// CDC6, CDC6s, CDC7 and CDC7s set the same values. MultiInfoBarNameSpacer is set to 20 and
        /// later to 24, so it ends at 24. The multi info bar sits at top 730 with heights 356 and
        /// 240.
        /// </summary>
        private void SetupScreenOffsetsCDC6()
        {
            MainScreen.BusInfoBarMiddleSpacer = 0;
            MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740 + 20 - 20;
            MainScreen.MultiInfoBarPositionLeft = 0;
            MainScreen.MultiInfoBarMiddleSpacer = 60;
            MainScreen.MultiInfoBarNameSpacer = 20;
            MainScreen.MultiInfoBarDisplayHight = 120;

            MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60;
            MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 912;
            MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0;
            MainScreen.VcaInfoBarMiddleSpacer = 200;

            MainScreen.VcaButtonOffset = -170;
            MainScreen.VcaWindowOffset = 15;

            MainScreen.MultiInfoBarPositionTop = 730 + 20 - 20;
            MainScreen.MultiInfoBarHeightWithBusPan = 337 + 19;
            MainScreen.MultiInfoBarHeightWithoutBusPan = 221 + 19;
            MainScreen.MultiInfoBarNameSpacer = 24; // withuser groups is 24; everythgin else is 20
        }

        /// <summary>
        /// Same values as CDC6, including the final name spacer of 24.
        /// </summary>
        private void SetupScreenOffsetsCDC6s()
        {
            MainScreen.BusInfoBarMiddleSpacer = 0;
            MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740 + 20 - 20;
            MainScreen.MultiInfoBarPositionLeft = 0;
            MainScreen.MultiInfoBarMiddleSpacer = 60;
            MainScreen.MultiInfoBarNameSpacer = 20;
            MainScreen.MultiInfoBarDisplayHight = 120;

            MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60;
            MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 912;
            MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0;
            MainScreen.VcaInfoBarMiddleSpacer = 200;

            MainScreen.VcaButtonOffset = -170;
            MainScreen.VcaWindowOffset = 15;

            MainScreen.MultiInfoBarPositionTop = 730 + 20 - 20;
            MainScreen.MultiInfoBarHeightWithBusPan = 337 + 19;
            MainScreen.MultiInfoBarHeightWithoutBusPan = 221 + 19;
            MainScreen.MultiInfoBarNameSpacer = 24; // withuser groups is 24; everythgin else is 20
        }

        /// <summary>
        /// Same values as CDC6; the name spacer ends at 24 after first being set to 20.
        /// </summary>
        private void SetupScreenOffsetsCDC7()
        {
            MainScreen.BusInfoBarMiddleSpacer = 0;
            MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740 + 20 - 20;
            MainScreen.MultiInfoBarPositionLeft = 0;
            MainScreen.MultiInfoBarMiddleSpacer = 60;
            MainScreen.MultiInfoBarNameSpacer = 20;
            MainScreen.MultiInfoBarDisplayHight = 120;

            MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60;
            MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 912;
            MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0;
            MainScreen.VcaInfoBarMiddleSpacer = 200;

            MainScreen.VcaButtonOffset = -170;
            MainScreen.VcaWindowOffset = 15;

            MainScreen.MultiInfoBarPositionTop = 730 + 20 - 20;
            MainScreen.MultiInfoBarHeightWithBusPan = 337 + 19;
            MainScreen.MultiInfoBarHeightWithoutBusPan = 221 + 19;
            MainScreen.MultiInfoBarNameSpacer = 24;
        }

        /// <summary>
        /// Same values as CDC7.
        /// </summary>
        private void SetupScreenOffsetsCDC7s()
        {
            MainScreen.BusInfoBarMiddleSpacer = 0;
            MainScreen.MultiInfoBarWithUserGroupsPositionTop = 740 + 20 - 20;
            MainScreen.MultiInfoBarPositionLeft = 0;
            MainScreen.MultiInfoBarMiddleSpacer = 60;
            MainScreen.MultiInfoBarNameSpacer = 20;
            MainScreen.MultiInfoBarDisplayHight = 120;

            MainScreen.VcaInfoBarHeight = MainScreen.BusInfoBarHeight = 60;
            MainScreen.VcaInfoBarPositionTop = MainScreen.BusInfoBarPositionTop = 912;
            MainScreen.VcaInfoBarPositionLeft = MainScreen.BusInfoBarPositionLeft = 0;
            MainScreen.VcaInfoBarMiddleSpacer = 200;

            MainScreen.VcaButtonOffset = -170;
            MainScreen.VcaWindowOffset = 15;

            MainScreen.MultiInfoBarPositionTop = 730 + 20 - 20;
            MainScreen.MultiInfoBarHeightWithBusPan = 337 + 19;
            MainScreen.MultiInfoBarHeightWithoutBusPan = 221 + 19;
            MainScreen.MultiInfoBarNameSpacer = 24;
        }

        /// <summary>
        /// Changes no MainScreen fields, so they keep whatever values they held before this call.
        /// </summary>
        private void SetupScreenOffsetsCDC8()
        {
        }
    }
}
