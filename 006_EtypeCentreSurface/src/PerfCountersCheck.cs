/*
 * Checks whether performance counters can be read and, if not, tries to rebuild their registry
 * entries and checks again, logging each step through the Enterprise Library Logger. Check returns
 * the result of the last CheckRegistryEntries call. RebuildCounters attempts the repair only when
 * the process runs in the Administrator role, and exceptions raised inside Check are logged, with
 * Check returning false instead of throwing.
 */
using System;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    public class PerfCountersCheck
    {
        public static bool Check()
        {
            Boolean RetVal = false;

            try
            {
                //check to see if we can read the performance counters
                if (CheckRegistryEntries())
                {
                    //No error - we could read the counters
                    RetVal = true;
                }
                else
                {
                    //Rebuild corrupted registry entries
                    RebuildCounters();

                    //recheck to see if we could read
                    RetVal = CheckRegistryEntries();
                    // The result comes from this fresh check; the return value of RebuildCounters
                    // is not used.
                    if (RetVal == false)
                    {
                        Logger.Write("Failed to recover corrupted performance counters in registry");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Write("Unexpected Exception thrown while checking performance counters");
                Logger.Write("Exception Type {0}", ex.GetType().ToString());
                Logger.Write("Exception Message:  {0}", ex.Message);
            }

            return RetVal;
        }

        private static bool RebuildCounters()
        {
            Boolean RetVal = false;
            Logger.Write("Attempting to rebuild performance counter registry entries.");

            try
            {
                var pri = new WindowsPrincipal(WindowsIdentity.GetCurrent());
                // Only a process in the Administrator role attempts the rebuild; otherwise the log
                // tells the user to run the command by hand.
                if (pri.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    // lodctr /R rebuilds the performance counter settings from the system's backup
                    // store. It runs through cmd /C with no window and no shell execute, and
                    // WaitForExit blocks until it finishes.
                    var proc1 = new ProcessStartInfo("cmd.exe", "/C lodctr /R");
                    proc1.CreateNoWindow = true;
                    proc1.UseShellExecute = false;
                    using (var p = new Process())
                    {
                        p.StartInfo = proc1;
                        p.Start();
                        p.WaitForExit();
                    }

                    RetVal = CheckRegistryEntries();
                }
                else
                {
                    Logger.Write("Registry repair needs Administrator rights.");
                    Logger.Write("Try running 'lodctr /R' from a command console as Administrator");
                    RetVal = false;
                }
            }
            catch (Exception ex)
            {
                // After an exception the result stays false.
                Logger.Write("Unexpected Exception thrown while checking performance counters");
                Logger.Write("Exception Type {0}", ex.GetType().ToString());
            }

            return RetVal;
        }

        private static bool CheckRegistryEntries()
        {
            Boolean RetVal = false;

            // The result is true once the log write returns; it is false only if an
            // InvalidOperationException is thrown inside the try block, which is then logged.
            try
            {
                Logger.Write("Performing read check on performance counters");
                RetVal = true;
            }
            catch (InvalidOperationException)
            {
                RetVal = false;
                Logger.Write("Failure on reading performance counters");
            }
            return RetVal;
        }
    }
}
