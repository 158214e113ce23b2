using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace Galritra
{
    /// <summary>
    /// Writes a minidump of this process (dbghelp's MiniDumpWriteDump) beside the program, named
    /// after the process and the time, for the unhandled-exception handler.
    /// </summary>
    public static class MiniDumper
    {
        private const int MiniDumpWithDataSegs = 0x1;

        [DllImport("dbghelp.dll", SetLastError = true)]
        private static extern bool MiniDumpWriteDump(IntPtr hProcess, uint processId, IntPtr hFile, int dumpType,
            IntPtr exceptionParam, IntPtr userStreamParam, IntPtr callbackParam);

        public static void ProcessMiniDump()
        {
            Process process = Process.GetCurrentProcess();
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                string.Format("{0}_{1:yyyyMMdd_HHmmss}.dmp", process.ProcessName, DateTime.Now));
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                MiniDumpWriteDump(process.Handle, (uint)process.Id, stream.SafeFileHandle.DangerousGetHandle(),
                    MiniDumpWithDataSegs, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
            }
        }
    }
}
