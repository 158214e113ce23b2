/*
 * Application startup and shutdown for the automation surface. The constructor opens a console
 * whose output is timestamped, claims a named system mutex so that a second copy asks to shut
 * down, and hooks unhandled exceptions for the whole AppDomain. Startup parses arguments of the
 * form /name:value into the static CommandLineArgs table. The static AutoLeft, AutoTop and
 * ScreenIndex values are shared with other windows; the cue filter panel reads AutoLeft and
 * AutoTop when it loads. The unhandled-exception handler and App_Exit each log, flush the logger
 * and then kill the process instead of letting it unwind.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text.RegularExpressions;
using System.Collections;
using System.Text;
using System.Diagnostics;
using SharedResources;

namespace Etype_AutoSurface
{
   public partial class App
   {
      private const int SW_HIDE = 0;
      private const int SW_SHOW = 5;
      private const string STR_Etype_Automation = "Etype_Automation";
      #region DLL Imports
      [DllImport("Kernel32", EntryPoint = "AllocConsole")]
      private static extern bool AllocConsole();

      [DllImport("kernel32.dll", EntryPoint = "GetConsoleWindow")]
      private static extern IntPtr GetConsoleWindow();

      [DllImport("user32.dll", EntryPoint = "ShowWindow")]
      private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
      #endregion

      /// <summary>
      /// Keys keep their leading slash: "/screen:2" stores "2" under "/screen". A repeated name
      /// overwrites the earlier value. Values stop at the first non-word character, so "/dir:C:\x"
      /// stores only "C".
      /// </summary>
      public static Hashtable CommandLineArgs = new Hashtable();

      /// <summary>
      /// Default window position until something sets AutoLeft or AutoTop. The cue filter panel
      /// copies these values on load.
      /// </summary>
      private static int autoLeft = 500;
      private static int autoTop = 500;
      /// <summary>
      /// Kept in a static field for the app's lifetime, so the named mutex stays reachable while
      /// this instance runs.
      /// </summary>
      private static Mutex mutex;

      private static int autoScreenIndex;

      public static int AutoLeft
      { get { return autoLeft; } set { autoLeft = value; } }
      public static int AutoTop
      { get { return autoTop; } set { autoTop = value; } }
     public static int ScreenIndex
      { get { return autoScreenIndex; } set { autoScreenIndex = value; } }
      [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.ControlAppDomain)]
      public App()
      {

         #region Add console window
         AllocConsole();
         // PrefixedWriter captures Console.Out when it is constructed, so it is created after
         // AllocConsole and before SetOut replaces the output.
         Console.SetOut(new PrefixedWriter());
         IntPtr handle = GetConsoleWindow();
         ShowWindow(handle, SW_SHOW);
         #endregion
         Logger.Write(string.Empty);


         #region Mutex so only one instance can run
         bool isCreated;
         // initiallyOwned is false, so the mutex is not taken as a lock. Only isCreated is used,
         // to tell whether the name already existed.
         mutex = new Mutex(false, STR_Etype_Automation, out isCreated);

         // isCreated is false when another process already holds a mutex with this name.
         if(!isCreated) {
            Logger.Write("Error : Only 1 instance of automation can run at a time");
            Logger.FlushContextItems();
            Shutdown();
         }
         #endregion
         AppDomain MyDomain = AppDomain.CurrentDomain;
         MyDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExHandler);

         #region SetupHandlers for exit
         Exit += (sender, e) =>
         {
            Logger.Write("AutoSurface Exited.");
            Logger.FlushContextItems();
         };


         #endregion

      }

      /// <summary>
      /// Logs the exception message, then its inner exception under the "Stack" label, then the
      /// frames of the exception's own stack that carry line numbers. It then kills the process, so
      /// nothing runs on after an unhandled exception.
      /// </summary>
      private static void UnhandledExHandler(object sender, UnhandledExceptionEventArgs args)
      {
         Exception e = (Exception)args.ExceptionObject;
         Galritra.MiniDumper.ProcessMiniDump();
         Logger.Write(String.Format("Exception: {0}", e.Message));
         Logger.Write(String.Format("Stack: {0}", e.InnerException));
         StringBuilder sbLine = new StringBuilder();
         StackTrace st = new StackTrace(e, true);
         foreach (StackFrame frame in st.GetFrames())
         {
            if (frame.GetFileLineNumber() != 0)
            {
               sbLine.AppendLine(frame.GetFileName() + ": " + frame.GetMethod() + ": " + frame.GetFileLineNumber());
            }
         }
         Logger.Write("Stack: " + sbLine);

         Logger.Write("AutoSurface Exited.");
         Logger.FlushContextItems();
         Process.GetCurrentProcess().Kill();
      }

      /// <summary>
      /// With no arguments the table stays empty. Arguments that don't match the /name:value
      /// pattern are skipped silently.
      /// </summary>
      private void app_Startup(object sender, StartupEventArgs e)
      {

         #region Command Line args Startup

         if(e.Args.Length == 0)
            return;

         foreach(var x in e.Args)
         {
            var match = Regex.Match(x, @"(?<argname>/\w+):(?<argvalue>\w+)");
            if(match.Success)
            {
               CommandLineArgs[match.Groups["argname"].Value] = match.Groups["argvalue"].Value;
            }
         }
         #endregion
      }

      private void App_Exit(object sender, ExitEventArgs e)
      {
         try
         {

            // A non-zero exit code also dumps the stack before the forced kill. Both branches end
            // the process with Kill, so nothing after them runs.
            if (e.ApplicationExitCode != 0)
            {
               Logger.Write(string.Format("Failure {0}", e.ApplicationExitCode));
               Logger.Write("Bad AutoSurface Exited.");
               Galritra.Objects.BaseObject.dumpStack();
               Logger.FlushContextItems();
               Shutdown();
               Process.GetCurrentProcess().Kill();
            }
            else
            {
               Logger.Write(string.Format("Success {0}", e.ApplicationExitCode));
               Logger.Write("Good AutoSurface Exited.");
               Logger.FlushContextItems();
               Shutdown();
               Process.GetCurrentProcess().Kill();
            }
         }
         catch
         {
            // If logging or shutdown throws, the application exit code is set to 2.
            e.ApplicationExitCode = 2;
         }

      }
   }
}
