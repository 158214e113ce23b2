/*
 * Hosts a WPF application that opens a console window with time-stamped output, picks a
 * configuration file from a "/Name:value" command-line switch, and logs and force-ends the process
 * on exit or on any unhandled exception. Startup first shows the language selection, then parses
 * switches into a shared table. It then points the AppDomain at the chosen config file and clears
 * ConfigurationManager's cached state so later reads load that file. Both exit paths and the crash
 * handler write a log entry, flush the logger and kill the process.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Configuration.Internal;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;

namespace Etype_MainSurface
{
    /// <summary>
    /// Console writer that puts the current local date and time, in the current culture's format,
    /// in front of each string written. Only the string overloads of Write and WriteLine are routed
    /// to the captured writer.
    /// </summary>
    class PrefixedWriter : System.IO.TextWriter
    {
        private System.IO.TextWriter originalOut;

        public PrefixedWriter()
        {
            // Captures whatever Console.Out is at construction, so an instance must be created
            // before Console.SetOut replaces it, or it would capture itself.
            this.originalOut = Console.Out;
        }
        protected PrefixedWriter(IFormatProvider formatProvider)
        : base(formatProvider)
        {
        }

        public override System.Text.Encoding Encoding
        {
            // A new ASCIIEncoding instance is returned on every read.
            get { return new System.Text.ASCIIEncoding(); }
        }

        public override void WriteLine(string message)
        {
            // "hello" becomes something like "1/2/2000 3:04:05 PM hello", depending on culture.
            originalOut.WriteLine(String.Format("{0} {1}", DateTime.Now, message));
        }
        public override void Write(string message)
        {
            originalOut.Write(String.Format("{0} {1}", DateTime.Now, message));
        }

    }
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        [DllImport("Kernel32", EntryPoint = "AllocConsole")]
        static extern bool AllocConsole();

        [DllImport("kernel32.dll", CallingConvention = CallingConvention.StdCall)]
        static extern IntPtr GetConsoleWindow();

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        const int SW_HIDE = 0;
        const int SW_SHOW = 5;

        static int screenIndex = 0;
        string ConsoleTypeString;
        static int mainLeft = 0;
        static int mainTop = 0;

        /// <summary>
        /// Last-chance handler for exceptions no code caught. It writes a minidump, logs the
        /// message, the inner exception and a filtered stack, flushes the logger, then kills the
        /// process so no further application code runs.
        /// </summary>
        static void UnhandledExHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            Galritra.MiniDumper.ProcessMiniDump();
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Exception: {0}", e.Message));
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Stack: {0}", e.InnerException));

            // get stack trace for each exception, display lines only with line number != 0
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            //The "true" flag indicates to get source code information.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(e, true);
            foreach (System.Diagnostics.StackFrame frame in st.GetFrames())
            {
                if (frame.GetFileLineNumber() != 0)
                {
                    sb.AppendLine(frame.GetFileName() + ": " + frame.GetMethod() + ": " + frame.GetFileLineNumber());
                }
            }
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("Stack: " + sb.ToString());

            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("UnhandledExHandler MainSurface Exited.");
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.FlushContextItems();
            // Kill ends the process at once, so WPF Exit handlers do not run after a crash.
            System.Diagnostics.Process.GetCurrentProcess().Kill();
        }
        public static int ScreenIndex
        {
            get { return App.screenIndex; }
            set { App.screenIndex = value; }
        }

        /// <summary>
        /// Backed by mainLeft.
        /// </summary>
        public static int MainlLeft
        {
            get { return mainLeft; }
            set { mainLeft = value; }
        }

        /// <summary>
        /// Backed by mainTop, despite the different name.
        /// </summary>
        public static int CentralTop
        {
            get { return mainTop; }
            set { mainTop = value; }
        }

        /// <summary>
        /// Keys are switch names including the leading slash, such as "/Name", and values are the
        /// text after the colon; a repeated switch keeps its last value.
        /// </summary>
        private static Hashtable commandLineArgs = new Hashtable();

        public static Hashtable CommandLineArgs
        {
            get { return commandLineArgs; }
            set { commandLineArgs = value; }
        }
        
        public App()
        {
            // Gives the GUI process its own console, so Console output has somewhere to appear.
            AllocConsole();

            Console.SetOut(new SharedResources.PrefixedWriter());
            IntPtr hWnd = GetConsoleWindow();

            ShowWindow(hWnd, SW_SHOW);
            AppDomain currentDomain = AppDomain.CurrentDomain;
            // Registered before any window exists, so exceptions thrown anywhere in the AppDomain
            // reach the crash handler.
            currentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExHandler);

            this.Exit += (sender, e) =>
            {
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("App Function MainSurface Exited.");
                //dump our object payload
                Galritra.Objects.BaseObject.dumpStack();
                Microsoft.Practices.EnterpriseLibrary.Logging.Logger.FlushContextItems();
                // Shutdown is requested before Kill, but Kill still ends the process right after.
                this.Shutdown();
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            };

        }

        private void app_Startup(object sender, StartupEventArgs e)
        {
            ShutdownMode old = this.ShutdownMode;
            // While the language selection runs, a window closing cannot end the application under
            // the previous mode; the old mode is restored afterward.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            MultiLang.SelectLanguage selectlanguage = new MultiLang.SelectLanguage();
            selectlanguage.LoadSettingsAndShow();
            this.ShutdownMode = old;


            // With no arguments the method returns here, so the configuration cache is not reset
            // and no banner is logged.
            if (e.Args.Length == 0)
                return;
            // The match is not anchored, so "/Name:abc" gives argname "/Name" and argvalue "abc",
            // while "/Name:a-b" yields only "a" because \w stops at the hyphen.
            const string pattern = @"(?<argname>/\w+):(?<argvalue>\w+)";
            foreach (var arg in e.Args)
            {
                var match = System.Text.RegularExpressions.Regex.Match(arg, pattern);
                if (match.Success)
                {
                    CommandLineArgs[match.Groups["argname"].Value] = match.Groups["argvalue"].Value;
                }
            }
            // If no "/Name:value" switch was given, or the name matches none of the four roles,
            // the default config file stays in use.
            ConsoleTypeString = (string)CommandLineArgs["/Name"] ?? string.Empty;
            // The argument is lowercased before comparison, so "ABC" and "abc" select the same
            // branch.
            if (ConsoleTypeString.ToLower() == InternalStrings.Rightmastersurface)
            {
                AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", InternalStrings.RightMainConfig);
            }
            else if (ConsoleTypeString.ToLower() == InternalStrings.Rightslavesurface)
            {
                AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", "RightMain.config");
            }
            else if (ConsoleTypeString.ToLower() == InternalStrings.Leftmastersurface)
            {
                AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", "LeftMain.config");
            }
            else if (ConsoleTypeString.ToLower() == InternalStrings.Leftslavesurface)
            {
                AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", InternalStrings.LeftMainConfig);
            }
            // Setting these private static fields back to their initial values makes
            // ConfigurationManager rebuild its configuration system on next use, reading the
            // APP_CONFIG_FILE path just set instead of any cached settings. This depends on .NET
            // Framework internal field names.
            typeof(ConfigurationManager).GetField("s_initState", BindingFlags.NonPublic |
                BindingFlags.Static).SetValue(null, 0);
            typeof(ConfigurationManager).GetField("s_configSystem", BindingFlags.NonPublic |
                BindingFlags.Static).SetValue(null, null);
            typeof(ConfigurationManager).Assembly.GetTypes()
                .Where(x => x.FullName == "System.Configuration.ClientConfigPaths")
                .First().GetField("s_current",
                BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            // Holds the chosen file or, if no branch matched, the path already stored in the
            // AppDomain.
            string configFile = AppDomain.CurrentDomain.GetData("APP_CONFIG_FILE").ToString();
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("");
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("******************************************************************************************************");
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("******************************************************************************************************");
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("******************************************************************************************************");
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write("");
            Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("[Using Config File {0}]", configFile));

            foreach (var arg in e.Args)
            {
                var match = System.Text.RegularExpressions.Regex.Match(arg, pattern);
                if (match.Success)
                {
                }
            }
        }

        private void App_Exit(object sender, ExitEventArgs e)
        {
            try
            {
                // A nonzero exit code is logged as a failure and also dumps the object payload; a
                // zero code is logged as success. Both branches flush the logger and kill the
                // process.
                if (e.ApplicationExitCode != 0)
                {
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Failure {0}", e.ApplicationExitCode));
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("{0} Exited.", ConsoleTypeString));
                    //dump our object payload
                    Galritra.Objects.BaseObject.dumpStack();
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.FlushContextItems();
                    this.Shutdown();
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
                else
                {
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Success {0}", e.ApplicationExitCode));
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.Write(string.Format("Good MainSurface {0}Exited.", ConsoleTypeString));
                    Microsoft.Practices.EnterpriseLibrary.Logging.Logger.FlushContextItems();
                    this.Shutdown();
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            catch
            {
                // If logging, dumping or shutdown throws, exit code 2 is set instead of letting
                // the exception escape the handler.
                e.ApplicationExitCode = 2;
            }
        }
    }
}
