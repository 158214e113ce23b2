/*
 * Measures elapsed time in seconds with the Windows high-resolution performance counter. The
 * constructor reads the counter frequency once, and Start and Stop each take a counter sample.
 * Duration divides the difference of the last two samples by the frequency, so Stop must follow
 * Start before Duration is read.
 */
using System;
using System.Threading;
using System.Runtime.InteropServices;

namespace Galritra.Utils
{
    public class HiPerfTimer
    {
        [DllImport("Kernel32.dll")] private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
        [DllImport("Kernel32.dll")] private static extern bool QueryPerformanceFrequency(out long lpFrequency);

        /// <summary>
        /// Raw counter values from the last Start and Stop, both 0 until they are sampled.
        /// </summary>
        private long startTime, stopTime;
        private long freq;
        
        // Constructor
        public HiPerfTimer()
        {
            startTime = 0;
            stopTime = 0;
            
            // A failed query only prints a line, and construction still succeeds.
            if (QueryPerformanceFrequency(out freq) == false)
            {
                // high-performance counter not supported
                Console.WriteLine("error");
            }         
        }
        
        public void Start()
        {
            // lets do the waiting threads their work
            Thread.Sleep(0);
            // Sampled after the yield, so giving up the time slice is not counted.
            QueryPerformanceCounter(out startTime);
        }
        
        public void Stop()
        {
            QueryPerformanceCounter(out stopTime);
        }


        public double Duration
        {
            get
            {
                // Ticks divided by ticks per second. With freq at 10,000,000 and a difference of
                // 2,500,000, the result is 0.25 s. A freq of 0 gives infinity or NaN rather than
                // an exception.
                return (double)(stopTime - startTime) / (double)freq;
            }
        }

    }
}
