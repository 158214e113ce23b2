using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using LorroFen;
using SharedResources;
using SharedUserControls;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MultiLang;

namespace Etype_CentreSurface
{
    public partial class App : Application
    {
        #region Private members

        private const int SW_HIDE = 0;
        private const int SW_SHOW = 5;
        private const string STR_Etype_CentreSurface = "Etype_CentreSurface";
        private const string STR_ScreenNumber = "/ScreenNumber";

        private static int centralLeft;
        private static int centralTop;
        private static Mutex mutex;
        private static int screenIndex;
        private static readonly int MiniDumpWithFullMemory = 2;
        private static Hashtable commandLineArgs = new Hashtable();

        #endregion

        #region Native methods

        [DllImport("Kernel32")]
        private static extern bool AllocConsole();

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("Dbghelp.dll")]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint ProcessId, IntPtr hFile, int DumpType,
            ref MINIDUMP_EXCEPTION_INFORMATION ExceptionParam, IntPtr UserStreamParam, IntPtr CallbackParam);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentProcessId();

        [DllImport("kernel32.dll")]
        private static extern uint GetCurrentThreadId();

        public struct MINIDUMP_EXCEPTION_INFORMATION
        {
            public uint ThreadId;
            public IntPtr ExceptionPointers;
            public int ClientPointers;
        }

        internal static class NativeMethods
        {
            [DllImport("Kernel32")]
            internal static extern bool AllocConsole();
        }

        #endregion

        #region Construction

        /// <summary>
        /// Sets up logging of unhandled exceptions, the console, and the single-instance check
        /// before any window opens.
        /// </summary>
        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
        public App()
        {
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered before anything else, so that failures later in startup still produce a
            // dump.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExHandler);

            AllocConsole();
            // PrefixedWriter receives all Console output from this point on.
            Console.SetOut(new PrefixedWriter());
            IntPtr consoleHandle = GetConsoleWindow();
            ShowWindow(consoleHandle, SW_SHOW);

            try
            {
                Logger.Write(string.Empty);
                bool createdNew;
                // A named mutex shared across the session; if it already exists, another instance
                // is running, so this instance shuts down. The static field keeps the mutex alive
                // for the life of the process.
                mutex = new Mutex(false, STR_Etype_CentreSurface, out createdNew);
                if (!createdNew)
                {
                    Logger.Write("Error : Only 1 instance of centre surface can run at a time");
                    Logger.FlushContextItems();
                    // Shutdown from the constructor does not stop the rest of the constructor; the
                    // process keeps running until the dispatcher handles the shutdown.
                    Shutdown();
                }
            }
            catch (Exception ex)
            {
                // Any failure in the block above, including logging setup, takes this path. It
                // clears local application data folders, warns the user, and then powers off the
                // machine.
                Console.WriteLine(ex);
                Console.WriteLine("Delete Galritra_Holdings_LTD Dir");
                MessageBoxWnd messageWnd;

                if (Directory.Exists(@"C:\Users\Ecomixer\AppData\local\Galritra_Holdings_LTD"))
                {
                    try
                    {
                        Directory.Delete(@"C:\Users\Ecomixer\AppData\local\Galritra_Holdings_LTD", true);
                    }
                    catch (IOException ioEx)
                    {
                        Console.WriteLine(ioEx);
                    }
                }
                if (Directory.Exists(@"C:\Users\Ecomixer\AppData\local\TalnoNix_Galritra"))
                {
                    try
                    {
                        Directory.Delete(@"C:\Users\Ecomixer\AppData\local\TalnoNix_Galritra", true);
                    }
                    catch (IOException ioEx)
                    {
                        Console.WriteLine(ioEx);
                    }
                }
                if (Directory.Exists(@"C:\Users\Ecomixer\AppData\local\TalnoNix_(Galritra_"))
                {
                    try
                    {
                        Directory.Delete(@"C:\Users\Ecomixer\AppData\local\TalnoNix_(Galritra_", true);
                    }
                    catch (IOException ioEx)
                    {
                        Console.WriteLine(ioEx);
                    }
                }

                messageWnd = MessageBoxWnd.GetMessagWnd(400, 60, 4);
                messageWnd.MessageBoxWind(ScreenIndex, "Error",
                    "There has been an unexpected problem with the System \n and it will now Automatically Shutdown.\n\n Please manually start the console after Shutdown.",
                    MessageBoxButton.OK, MessageBoxWnd.MessageType.Error, false);
                // The dialog closes by itself after the timer runs, so the shutdown goes ahead
                // with no user at the console.
                messageWnd.AddTimer(20);
                messageWnd.ShowDialog();
                Shutdown();
                // /s /t 0 powers off the machine at once; the process is then killed so it does
                // not keep running while Windows shuts down.
                Process.Start("shutdown", "/s /t 0");
                Process.GetCurrentProcess().Kill();
            }
        }

        #endregion

        #region Public properties

        public static int CentralLeft
        {
            get { return centralLeft; }
            set { centralLeft = value; }
        }

        public static int CentralTop
        {
            get { return centralTop; }
            set { centralTop = value; }
        }

        public static Hashtable CommandLineArgs
        {
            get { return commandLineArgs; }
            set { commandLineArgs = value; }
        }

        public static int ScreenIndex
        {
            get { return screenIndex; }
            set { screenIndex = value; }
        }

        #endregion

        #region Event handlers

        public void AppStartup(object sender, StartupEventArgs e)
        {
            // Explicit shutdown mode keeps the language window's closing from ending the
            // application before the main window opens; the previous mode is then restored.
            ShutdownMode previousMode = ShutdownMode;
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
            SelectLanguage selectLanguage = new SelectLanguage();
            selectLanguage.LoadSettingsAndShow();
            ShutdownMode = previousMode;

            bool showSplash;
            string splashArg;

            if (e.Args.Length != 0)
            {
                // Each argument must look like /name:value with word characters only; any other
                // form throws and stops startup.
                string pattern = @"(?<argname>/\w+):(?<argvalue>\w+)";
                string screenNumberArg;
                foreach (string arg in e.Args)
                {
                    Match match = Regex.Match(arg, pattern);
                    if (!match.Success)
                    {
                        throw new ArgumentException("The command line arguments are improperly formed. Use /argname:argvalue.");
                    }
                    commandLineArgs[match.Groups["argname"].Value] = match.Groups["argvalue"].Value;
                    Logger.Write(string.Format("{0}:{1}", match.Groups["argname"].Value, match.Groups["argvalue"].Value));
                }

                screenNumberArg = (string)CommandLineArgs[STR_ScreenNumber];
                // Has no effect, because the next line overwrites ScreenIndex. With no
                // /ScreenNumber, Convert gives 0, so the index becomes -1 and is clamped to 0
                // below.
                if (string.IsNullOrEmpty(screenNumberArg))
                {
                    ScreenIndex = 1;
                }
                // The screen number given on the command line counts from 1; it is stored counting
                // from 0.
                ScreenIndex = Convert.ToInt16(screenNumberArg) - 1;
                if (ScreenIndex < 0)
                {
                    Logger.Write("Warning - ScreenIndex value too low! Setting to first screen", EcoProp.ProcessName);
                    ScreenIndex = 0;
                }
                // Clamps the index to the last monitor; with two monitors, /ScreenNumber:5 becomes
                // index 1.
                if (ScreenIndex > WindowPositions.NumberofMonitors - 1)
                {
                    Logger.Write("Warning - ScreenIndex value too high! Setting to last screen", EcoProp.ProcessName);
                    ScreenIndex = WindowPositions.NumberofMonitors - 1;
                }

                // Keeps the stored name when arguments are given without /Name.
                EcoProp.ProcessName = commandLineArgs["/Name"]?.ToString() ?? EcoProp.ProcessName;
                EcoProp.Save();
            }

            showSplash = true;
            splashArg = (string)CommandLineArgs["/Splash"];
            if (!string.IsNullOrEmpty(splashArg))
            {
                // Any value starting with N or n, such as No, turns the splash screen off.
                if (splashArg.Substring(0, 1).ToUpper() == "N")
                {
                    showSplash = false;
                }
            }
            if (showSplash)
            {
                Splasher.ShowSplash(ScreenIndex);
            }
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                // Both branches log and flush, then kill the process so nothing left running keeps
                // it alive after exit.
                if (e.ApplicationExitCode != 0)
                {
                    Logger.Write(string.Format("Failure {0}", e.ApplicationExitCode));
                    Logger.Write("Bad CentreSurface Exited.");
                    Galritra.Objects.BaseObject.dumpStack();
                    Logger.FlushContextItems();
                    Shutdown();
                    Process.GetCurrentProcess().Kill();
                }
                else
                {
                    Logger.Write(string.Format("Success {0}", e.ApplicationExitCode));
                    Logger.Write("Good CentreSurface Exited.");
                    Logger.FlushContextItems();
                    Shutdown();
                    Process.GetCurrentProcess().Kill();
                }
            }
            catch
            {
                // Reached only when logging or Kill throws; the exit code is then set to 2.
                e.ApplicationExitCode = 2;
            }
        }

        /// <summary>
        /// Writes a full-memory minidump to C:\CDC_Dump, logs the exception and the frames that
        /// have line numbers, then kills the process. The folder must already exist, or FileStream
        /// throws inside this handler.
        /// </summary>
        private static void UnhandledExHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception exception = (Exception)args.ExceptionObject;

            string processName = Process.GetCurrentProcess().ProcessName;
            processName = Path.GetFileNameWithoutExtension(processName);
            // The file name holds the process name and the local time to the second, so two
            // crashes in the same second overwrite the same file.
            string dumpPath = string.Format(@"C:\CDC_Dump\{0}_{1:dd.MM.yyyy.HH.mm.ss}.dmp", processName, DateTime.Now);

            FileStream dumpFile = new FileStream(dumpPath, FileMode.Create);
            MINIDUMP_EXCEPTION_INFORMATION exceptionInfo = new MINIDUMP_EXCEPTION_INFORMATION
            {
                ClientPointers = 1,
                ExceptionPointers = Marshal.GetExceptionPointers(),
                ThreadId = GetCurrentThreadId()
            };
            MiniDumpWriteDump(GetCurrentProcess(), GetCurrentProcessId(), dumpFile.SafeFileHandle.DangerousGetHandle(),
                MiniDumpWithFullMemory, ref exceptionInfo, IntPtr.Zero, IntPtr.Zero);
            dumpFile.Close();

            Logger.Write(string.Format("Unhandled Exception: {0}", exception.Message));
            Logger.Write(string.Format("Exception Type is: {0}", exception.GetType().ToString()));
            Logger.Write(string.Format("Stack: {0}", exception.InnerException));

            StringBuilder stackText = new StringBuilder();
            StackTrace stackTrace = new StackTrace(exception, true);
            foreach (StackFrame frame in stackTrace.GetFrames())
            {
                // Frames without line information, for example those from code built without PDBs,
                // are left out of the logged stack.
                if (frame.GetFileLineNumber() != 0)
                {
                    stackText.AppendLine(frame.GetFileName() + ": " + frame.GetMethod()?.ToString() + ": " + frame.GetFileLineNumber().ToString());
                }
            }
            Logger.Write("Stack: " + stackText?.ToString());
            Logger.Write("CentreSurface Exited.");
            Logger.FlushContextItems();
            Process.GetCurrentProcess().Kill();
        }

        #endregion
    }
}
