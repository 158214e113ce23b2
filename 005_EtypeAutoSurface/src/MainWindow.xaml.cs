/*
 * Hosts the surface client's main window. At construction it reads stored settings and
 * command-line arguments, picks a pipe server and a screen, and builds a SurfaceClient whose
 * receive thread is created but not started. The data model in DM and the client are held in
 * static members shared with other code, and each is given a reference to the other. The receive
 * thread starts only once the window's Loaded handler has created, logged and initialised the
 * surface objects. Window and console positions are read from the AutoSurface key in the current
 * user's registry hive on startup and written back when the window closes.
 */
using Etype_AutoSurface.Properties;
using System;
using System.ComponentModel;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Win32;
using Galritra;
using Galritra.Messages;
using Galritra.Objects;
using Galritra.Utils;
using SharedResources;

namespace Etype_AutoSurface
{
    public partial class MainWindow : Window, IDisposable
    {
        #region Private Variables

        private const string STR_AutoSurface = "AutoSurface";
        private const string STR_ConsoleBottom = "ConsoleBottom";
        private const string STR_ConsoleLeft = "ConsoleLeft";
        private const string STR_ConsoleRight = "ConsoleRight";
        private const string STR_ConsoleTop = "ConsoleTop";
        /// <summary>
        /// Format for logging one object handle: the map key, then the mapped object, then its
        /// Name, separated by tabs.
        /// </summary>
        private const string STR_Handle = "Handle:\t\t{0} [{1}] '{2}'";
        private const string STR_Local = "local";
        private const string STR_MainHeight = "MainHeight";
        private const string STR_MainLeft = "MainLeft";
        private const string STR_MainTop = "MainTop";
        private const string STR_MainWidth = "MainWidth";
        private const string STR_Name = "/Name";
        private const string STR_DevUser = "DevUser";
        private const string STR_DevUserPC = "devuser-pc.example";
        private const string STR_RemoteSurface = "RemoteSurface";
        private const string STR_RxThreadManager = "Rx Thread Manager";
        private const string STR_ScreenNumber = "/ScreenNumber";
        private const string STR_Server = "/Server";
        private const string STR_StartingClient = "Starting {0} Client";
        private const string STR_SurfaceClient = "Surface Client ";
        private const string STR_Thread = "Thread";
        private const string STR_USBDriveLetter = "USBDriveLetter";


        /// <summary>
        /// These are static, so other code can reach the client, thread and settings through the
        /// static properties without a window reference; each constructed window overwrites them.
        /// </summary>
        private static SurfaceClient clientThread;
        private static MainWindow instance;
        private static string LocalMachineName;
        private static Thread rxThreadManager;
        private static string usbDriveLetter;

        #endregion

        #region Class Constructor
        public MainWindow()
        {
            InitializeComponent();
            BaseObject.GetConsoleSize();
            instance = this;
            // The value is an empty string when the registry key or value is missing or
            // unreadable, because LoadKey swallows failures.
            usbDriveLetter = LoadKey(STR_AutoSurface, STR_USBDriveLetter);

            LocalMachineName = Dns.GetHostName().ToLower();

            // An empty or missing /Server argument and the literal 'local' both end up as '.', the
            // DevUser alias becomes a fixed host name, and any other value is passed on unchanged
            // as the pipe server name.
            string server = (string)(App.CommandLineArgs[STR_Server]);
            if (string.IsNullOrEmpty(server))
            {
                server = STR_Local;
            }
            if (server == STR_Local)
            {
                server = ".";
            }
            else if (server == STR_DevUser)
            {
                server = STR_DevUserPC;
            }

            // /ScreenNumber is one-based, so '2' gives index 1. With no argument the index also
            // defaults to 1. A non-numeric value makes Convert.ToInt16 throw here, outside any
            // catch.
            string screenNumber = (string)(App.CommandLineArgs[STR_ScreenNumber]);
            if (string.IsNullOrEmpty(screenNumber))
            {
                App.ScreenIndex = 1;
            }
            else
            {
                App.ScreenIndex = Convert.ToInt16(screenNumber) - 1;
            }

            // * Surface DM
            string clientName = STR_AutoSurface;
            DM = AutoSurfaceDm.DM;
            // Restores the saved window bounds before the client starts; missing values fall back
            // to 0,0 and 500 by 300.
            ReadPosSettings();
            Console.Title = STR_SurfaceClient + clientName;
            Logger.Write(string.Format(STR_StartingClient, clientName));
            // Get version
            Assembly asm = Assembly.GetExecutingAssembly();
            string ver = asm.GetName().Version.ToString();
            Console.Title = string.Format("Auto Surface {0} v{1}", clientName, ver);
            Title = Console.Title;
            Logger.Write(string.Format("Starting Automation {0} Client v{1}", clientName, ver));
            Globals.DumpInfo(asm);

            DM.DeviceServerID = Message.eServerIDs.eSurface;

            // Uses the centre of the chosen screen and logs it, so the position in use can be
            // checked.
            App.AutoLeft = WindowPositions.CentreScreenX(App.ScreenIndex);
            Logger.Write(string.Format("Automation Left = {0}", App.AutoLeft));
            App.AutoTop = WindowPositions.CentreScreenY(App.ScreenIndex);
            Logger.Write(string.Format("Automation  Top = {0}", App.AutoTop));

            // Builds the client and its receive thread only; the thread is started later in
            // OnMainLoaded.
            StartSurfaceClient(clientName, server, DM);
            // This is set again in OnMainLoaded, before the surface objects are created.
            DM.MainWindow = this;
        }

        #endregion

        #region Destructor
        /// <summary>
        /// Calls Dispose(false), which releases nothing, because the client and DM are released
        /// only when disposing.
        /// </summary>
        ~MainWindow()
        {
            Dispose(false);
        }
        #endregion

        #region Public Properties

        public static SurfaceClient ClientThread
        {
            get { return clientThread; }
            set { clientThread = value; }
        }

        /// <summary>
        /// Set from AutoSurfaceDm.DM in the constructor and cleared to null by Dispose.
        /// </summary>
        public static AutoSurfaceDm DM { get; set; }

        public static Thread RxThreadManager
        {
            get { return rxThreadManager; }
            set { rxThreadManager = value; }
        }

        public static string UsbDriveLetter
        {
            get { return usbDriveLetter; }
            // Setting the letter also writes it to the AutoSurface registry key, so it persists;
            // the constructor reads it back through LoadKey on the next run.
            set
            {
                usbDriveLetter = value;
                Utils.SaveKey(STR_AutoSurface, STR_USBDriveLetter, usbDriveLetter);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Only logs each handle in the client's object map, with the mapped object and its name;
        /// it changes nothing.
        /// </summary>
        public static void AttachObjects()
        {
            SurfaceDevice surfaceDM = ClientThread.SurfaceDM;

            foreach (var handle in surfaceDM.ObjectHandleMap)
            {
                Logger.Write(string.Format(STR_Handle, handle.Key, handle.Value, handle.Value.Name));
            }
        }

        /// <summary>
        /// Calls InitObject on every object in the handle map. OnMainLoaded calls this after the
        /// objects are created and before the receive thread starts, so the objects are initialised
        /// before anything runs on that thread.
        /// </summary>
        public static void InitObjects()
        {
            SurfaceDevice surfaceDM = ClientThread.SurfaceDM;

            foreach (var handle in surfaceDM.ObjectHandleMap)
            {
                handle.Value.InitObject();
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // Tells the garbage collector not to run the finalizer, since cleanup is already done.
            GC.SuppressFinalize(this);
        }

        #endregion

        #endregion

        #region Helper Methods

        /// <summary>
        /// When called from Dispose(), disposes and clears the static client and DM. Because they
        /// are static, this affects every user of ClientThread and DM. A second call finds them
        /// null and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (clientThread != null)
                {
                    clientThread.Dispose();
                    clientThread = null;
                }

                if (DM != null)
                {
                    DM.Dispose();
                    DM = null;
                }
            }
        }

        /// <summary>
        /// Returns the named string value from HKCU\moduleName. It returns an empty string when the
        /// key or value is absent or anything throws, for example when a non-string value fails the
        /// cast.
        /// </summary>
        private static string LoadKey(string moduleName, string keyName)
        {
            string returnValue = string.Empty;
            RegistryKey key = null;
            try
            {
                key = Registry.CurrentUser.OpenSubKey(moduleName, true);
                if (key != null)
                {
                    returnValue = (string)key.GetValue(keyName, string.Empty);
                    key.Close();
                }
            }
            catch (Exception)
            {
                // Ignore
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Writes a string value, creating HKCU\moduleName if needed. Any failure is swallowed, so
        /// the caller gets no sign that the value was not stored.
        /// </summary>
        private static void SaveKey(string moduleName, string keyName, string value)
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(moduleName, true);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(moduleName);
                }
                key.SetValue(keyName, value, RegistryValueKind.String);
                key.Close();
            }
            catch (Exception)
            {
                // Ignore
            }
        }

        /// <summary>
        /// Win32 lookup of a top-level window handle by class name and title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Win32 call that changes a window's show state according to the nCmdShow code.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Links the device and client to each other, then creates the receive thread around
        /// RunPipeThread without starting it. The pipe name is the client name, so 'AutoSurface'
        /// gives the thread name 'AutoSurfaceThread'.
        /// </summary>
        private static void StartSurfaceClient(string ipstring, string serverName, SurfaceDevice surfaceDM)
        {
            ClientThread = new SurfaceClient { SurfaceDM = surfaceDM };
            surfaceDM.ClientServer = ClientThread;

            RxThreadManager = new Thread(ClientThread.RunPipeThread)
            {
                Name = STR_RxThreadManager
            };

            ClientThread.PipeName = ipstring;
            ClientThread.PipeServerName = serverName;
            ClientThread.ThreadName = ipstring + STR_Thread;
        }

        /// <summary>
        /// Saves the window and console positions each time the window closes.
        /// </summary>
        private void MainWin_Closing(object sender, CancelEventArgs e)
        {
            SavePosSettings();
        }

        /// <summary>
        /// The order matters: the objects must exist before AttachObjects and InitObjects walk the
        /// handle map, and the receive thread starts last, once they are initialised.
        /// </summary>
        private void OnMainLoaded(object sender, RoutedEventArgs e)
        {
            DM.MainWindow = this;
            DM.CreateSurfaceObjects();
            DM.CreateSelectorWindows();
            AttachObjects();
            InitObjects();

            RxThreadManager.Start();
        }

        private void ReadPosSettings()
        {
            try
            {
                // The key is opened writable and created if absent, so on a first run every value
                // below takes its default.
                RegistryKey key = Registry.CurrentUser.OpenSubKey(STR_AutoSurface, true);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(STR_AutoSurface);
                }
                
                // Get the position settings from the registry
                ConsoleCommands.RECT r;
                r.r1_left = Convert.ToInt16((string)key.GetValue(STR_ConsoleLeft, 0.ToString()));
                r.r2_top = Convert.ToInt16((string)key.GetValue(STR_ConsoleTop, 0.ToString()));
                r.r3_right = Convert.ToInt16((string)key.GetValue(STR_ConsoleRight, 500.ToString()));
                r.r4_bottom = Convert.ToInt16((string)key.GetValue(STR_ConsoleBottom, 300.ToString()));

                // Each value is stored as a string and converted with Convert.ToInt16. If one
                // fails to convert, the catch returns and the properties after it keep their
                // current values.
                Left = Convert.ToInt16((string)key.GetValue(STR_MainLeft, 0.ToString()));
                Top = Convert.ToInt16((string)key.GetValue(STR_MainTop, 0.ToString()));
                Width = Convert.ToInt16((string)key.GetValue(STR_MainWidth, 500.ToString()));
                Height = Convert.ToInt16((string)key.GetValue(STR_MainHeight, 300.ToString()));

                key.Close();
            }
            catch (Exception)
            {
                return;
            }
        }

        private void SavePosSettings()
        {
            try
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey(STR_AutoSurface, true);
                if (key == null)
                {
                    key = Registry.CurrentUser.CreateSubKey(STR_AutoSurface);
                }
                // Save the position settings from the registry
                ConsoleCommands.RECT r = new ConsoleCommands.RECT();
                // Reads the console window's current screen rectangle through Win32, so it can be
                // stored alongside the window's own bounds.
                ConsoleCommands.NativeMethods.GetWindowRect(ConsoleCommands.NativeMethods.GetConsoleWindow(), ref r);

                key.SetValue(STR_ConsoleLeft, r.r1_left.ToString(), RegistryValueKind.String);
                key.SetValue(STR_ConsoleTop, r.r2_top.ToString(), RegistryValueKind.String);
                key.SetValue(STR_ConsoleRight, r.r3_right.ToString(), RegistryValueKind.String);
                key.SetValue(STR_ConsoleBottom, r.r4_bottom.ToString(), RegistryValueKind.String);
             
                key.SetValue(STR_MainLeft, Left.ToString(), RegistryValueKind.String);
                key.SetValue(STR_MainTop, Top.ToString(), RegistryValueKind.String);
                // ActualWidth and ActualHeight record the rendered size, not the requested Width
                // and Height.
                key.SetValue(STR_MainWidth, ActualWidth.ToString(), RegistryValueKind.String);
                key.SetValue(STR_MainHeight, ActualHeight.ToString(), RegistryValueKind.String);
                key.Close();
            }
            catch (Exception)
            {
                return;
            }
        }
        #endregion
    }
}
