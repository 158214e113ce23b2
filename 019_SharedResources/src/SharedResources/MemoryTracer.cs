/*
 * Writes three Logger entries giving the current process's virtual, private and paged system
 * memory sizes in megabytes.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Diagnostics;


namespace SharedResources
{
    public class MemoryTracer
    {
        public static void Trace()
        {
            // The byte count is divided by 1048576. The # pattern drops leading zeros, so 0.5 Mb
            // prints as .5 and zero prints nothing.
            Logger.Write(String.Format("Virtual Memory Size = {0} Mb",
               ((float)Process.GetCurrentProcess().VirtualMemorySize64 / (1024 * 1024)).ToString("#.##")));

            Logger.Write(String.Format("Private Memory Size = {0} Mb",
               ((float)Process.GetCurrentProcess().PrivateMemorySize64 / (1024 * 1024)).ToString("#.##")));

            Logger.Write(String.Format("Paged Memory Size   = {0} Mb",
               ((float)Process.GetCurrentProcess().PagedSystemMemorySize64 / (1024 * 1024)).ToString("#.###")));
        }
    }
}
