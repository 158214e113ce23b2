/*
 * Wraps the Windows performance counter as a tick source, and falls back to Environment.TickCount
 * in milliseconds when the counter is not used. Callers read Value twice and divide the difference
 * by Frequency to get seconds.
 */
using System;

namespace MelriRa.Objects
{
    public class HiResTimer
    {
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern int QueryPerformanceCounter(ref long count);
        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        private static extern int QueryPerformanceFrequency(ref long frequency);

        private readonly bool isPerfCounterSupported = false;
        private long frequency = 0;

        /// <summary>
        /// check if perfomance counter is available  
        /// </summary>
        public HiResTimer()
        {
            // A zero return or a reported frequency of exactly 1000 selects the fallback. In that
            // case frequency is forced to 1000 so that it matches the millisecond units of
            // TickCount.
            int returnVal = QueryPerformanceFrequency(ref frequency);
            if (returnVal != 0 && frequency != 1000)
            {
                isPerfCounterSupported = true;
            }
            else
            {
                frequency = 1000;
            }
        }

        public long Frequency
        {
            get { return frequency; }
        }


        /// <summary>
        /// get curren time count
        /// </summary>
        public long Value
        {
            get
            {
                long count = 0;
                if (isPerfCounterSupported)
                {
                    QueryPerformanceCounter(ref count);
                    return count;
                }
                else
                {
                    // TickCount is an int widened to long. For example, readings of 5000 and 7500
                    // with Frequency 1000 give 2.5 seconds.
                    return Environment.TickCount;
                }
            }
        }




    }
}
