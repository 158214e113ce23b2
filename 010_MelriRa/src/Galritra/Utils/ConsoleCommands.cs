/*
 * Moves the process's console window to a given screen position while keeping its current size,
 * using Win32 calls declared through P/Invoke. RePositionWindow gets the console's window handle
 * and reads its rectangle with GetWindowRect. It works out the width and height from that
 * rectangle and passes them to MoveWindow with the new top-left corner.
 */
using System;
using System.Runtime.InteropServices;

namespace Galritra.Utils
{
    public class ConsoleCommands
    {
        //Struct for passing RECT
        public struct RECT
        {
            /// <summary>
            /// Field order must stay left, top, right, bottom, because GetWindowRect fills the
            /// struct by position in its default sequential layout.
            /// </summary>
            public int r1_left;
            public int r2_top;
            public int r3_right;
            public int r4_bottom;
        }

        // This static class contains *all* the native method calls
        // and constants.
        public static class NativeMethods
        {
            [DllImport("kernel32.dll")]
            public static extern IntPtr GetConsoleWindow();
            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
            [DllImport("user32.dll", SetLastError = true)]
            public static extern bool MoveWindow(IntPtr hWnd, int X, int Y, int width, int height, bool repaint);
            /// <summary>
            /// The struct is passed by ref so the native call can write the four edges into the
            /// caller's copy.
            /// </summary>
            [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
            public static extern bool GetWindowRect(IntPtr hwnd, ref RECT rect);
            public const UInt32 WM_MOVE = 0x0003;
        }

        // This interop call is here as an example; 
        // P/Invoke methods like this should be put into the static class above.
        [DllImport("Kernel32")]
        private static extern bool SetConsoleCtrlHandler(EventHandler handler, bool add);

        /// <summary>
        /// x and y become the window's new top-left corner in screen coordinates. The last
        /// MoveWindow argument asks for a repaint.
        /// </summary>
        public static void RePositionWindow(int x, int y)
        {
            IntPtr Handle = ConsoleCommands.NativeMethods.GetConsoleWindow();
            int width, height;
            RECT rect = new RECT();

            ConsoleCommands.NativeMethods.GetWindowRect(Handle, ref rect);
            // Width and height come from the edges. A window spanning left 100 to right 740 is 640
            // wide, and the move keeps that size.
            width = rect.r3_right - rect.r1_left;
            height = rect.r4_bottom - rect.r2_top;
            ConsoleCommands.NativeMethods.MoveWindow(Handle, x, y, width, height, true);
        }
    }
}
