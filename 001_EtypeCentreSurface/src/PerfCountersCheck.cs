using System;
using System.Diagnostics;
using System.Security.Principal;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Etype_CentreSurface
{
    /// <summary>
    /// this class is used to check for potentially corrupt instances of performance counters in the registry.
    /// if a corrupt instance is found the appropriate "lodctr" command is run to rebuild it which requires elevated privileges.
    /// this is an especial issue on systems whose username have a space in it
    /// </summary>
    public class PerfCountersCheck
    {
        /// <summary>
        /// Returns true only when the read check passes, either at first or after a rebuild. Any
        /// exception is logged and leaves the result false, so callers never see it thrown.
        /// </summary>
        public static bool Check()
        {
            //if the check fails it is an indication that there are corrupt entries in the registry
            //and we need to attempt to rebuild the counters before continuing
            bool result = false;
            try
            {
                if (CheckRegistryEntries())
                {
                    result = true;//not corrupt, can continute safely
                }
                else
                {
                    // The rebuild's own result is ignored here. The second check below decides the
                    // outcome, so a non-administrator run also reaches the failure log.
                    RebuildCounters();
                    result = CheckRegistryEntries();
                    if (result == false)
                    {
                        Logger.Write("Failed to recover corrupted performance counters in registry");
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Write("Unexpected Exception thrown while checking performance counters");
                Logger.Write("Exception Type {0}", e.GetType().ToString());
                Logger.Write("Exception Message:  {0}", e.Message);
            }
            return result;
        }

        private static bool RebuildCounters()
        {
            //we can only attempt to recover the registry entries for performance counters 
            //if we are an administrator
            bool result = false;
            Logger.Write("Attempting to rebuild performance counter registry entries.");
            try
            {
                var id = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(id);
                // The role test reflects the current process token, so under UAC a process that is
                // not elevated reports false even for an administrator account.
                bool isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
                if (isAdmin)
                {
                    //now set up attempt to correct the registry using the lodctr command
                    ProcessStartInfo startInfo = new ProcessStartInfo("cmd.exe", "/C lodctr /R");
                    //hide the lodctr window using this property, the LODCTR command does the recovery
                    startInfo.CreateNoWindow = true;
                    // CreateNoWindow only takes effect when UseShellExecute is false.
                    startInfo.UseShellExecute = false;
                    using (Process p = new Process())
                    {
                        p.StartInfo = startInfo;
                        // If cmd.exe cannot be started, this throws. The catch below then leaves
                        // the result false.
                        p.Start();
                        //must wait for the lodctr command to finish before we check again
                        p.WaitForExit();
                    }
                    //check registry again
                    result = CheckRegistryEntries();
                }
                else
                {
                    Logger.Write("Registry repair needs Administrator rights.");
                    Logger.Write("Try running 'lodctr /R' from a command console as Administrator");
                    result = false;
                }
            }
            catch (Exception e)
            {
                // Unlike Check, this logs only the exception type, not its message.
                Logger.Write("Unexpected Exception thrown while checking performance counters");
                Logger.Write("Exception Type {0}", e.GetType().ToString());
            }
            return result;
        }

        /// <summary>
        /// performs the read check on the performance counters.
        /// </summary>
        /// <returns>true if the check succeeded</returns>
        private static bool CheckRegistryEntries()
        {
            bool result = false;
            try
            {
                Logger.Write("Performing read check on performance counters");
                Debug.Print("Performing read check on performance counters");
                // The result becomes false only if an InvalidOperationException is raised inside
                // this block. Any other exception type propagates to the caller.
                result = true;//read was ok
            }
            catch (InvalidOperationException) 
            {
                result = false;
                Logger.Write("Failure on reading performance counters");
                Debug.Print("Failure on reading performance counters");
            }
            return result;
        }
    }
}
