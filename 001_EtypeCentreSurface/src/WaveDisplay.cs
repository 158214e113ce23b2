using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using System.IO;
using SharedResources;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Finds the external rack program's windows by process name on every call and keeps no handle
    /// between calls, so each method acts on every running instance and does nothing when none
    /// runs.
    /// </summary>
    public class WaveDisplay
    {
        private ProcessStartInfo start;
        private Process proc;
        const string SoundGridFullPath = @"C:\Program Files (x86)\Waves\MultiRack\MultiRack.exe";
        const string SoundGridProcessName = "MultiRack";

        [DllImport("USER32.DLL")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("USER32.DLL")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

        [DllImport("USER32.DLL")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        [DllImport("USER32.DLL")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);


        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr GetMenu(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetMenuItemCount(IntPtr hMenu);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DrawMenuBar(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [System.Runtime.InteropServices.DllImport("User32.dll")]
        private static extern int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool MoveWindow(IntPtr hwnd, int X, int Y,
          int nWidth, int nHeight, bool bRepaint);

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        static extern bool GetWindowRect(IntPtr hWnd, ref RECT Rect);

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        enum WindowShowStyle : uint
        {
            /// <summary>Hides the window and activates another window.</summary>
            /// <remarks>See SW_HIDE</remarks>
            Hide = 0,
            /// <summary>Activates and displays a window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position.
            /// An application should specify this flag when displaying the window 
            /// for the first time.</summary>
            /// <remarks>See SW_SHOWNORMAL</remarks>
            ShowNormal = 1,
            /// <summary>Activates the window and displays it as a minimized window.</summary>
            /// <remarks>See SW_SHOWMINIMIZED</remarks>
            ShowMinimized = 2,
            /// <summary>Activates the window and displays it as a maximized window.</summary>
            /// <remarks>See SW_SHOWMAXIMIZED</remarks>
            ShowMaximized = 3,
            /// <summary>Maximizes the specified window.</summary>
            /// <remarks>See SW_MAXIMIZE</remarks>
            Maximize = 3,
            /// <summary>Displays a window in its most recent size and position. This value 
            /// is similar to <see cref="ShowNormal"/>, except 
            /// the window is not actived.</summary>
            /// <remarks>See SW_SHOWNOACTIVATE</remarks>
            ShowNormalNoActivate = 4,
            /// <summary>Activates the window and displays it in its current size and position.</summary>
            /// <remarks>See SW_SHOW</remarks>
            Show = 5,
            /// <summary>Minimizes the specified window and activates the next top-level 
            /// window in the Z order.</summary>
            /// <remarks>See SW_MINIMIZE</remarks>
            Minimize = 6,
            /// <summary>Displays the window as a minimized window. This value is similar to
            /// <see cref="ShowMinimized"/>, except the 
            /// window is not activated.</summary>
            /// <remarks>See SW_SHOWMINNOACTIVE</remarks>
            ShowMinNoActivate = 7,
            /// <summary>Displays the window in its current size and position. This value is 
            /// similar to <see cref="Show"/>, except the 
            /// window is not activated.</summary>
            /// <remarks>See SW_SHOWNA</remarks>
            ShowNoActivate = 8,
            /// <summary>Activates and displays the window. If the window is minimized or 
            /// maximized, the system restores it to its original size and position. 
            /// An application should specify this flag when restoring a minimized window.</summary>
            /// <remarks>See SW_RESTORE</remarks>
            Restore = 9,
            /// <summary>Sets the show state based on the SW_* value specified in the 
            /// STARTUPINFO structure passed to the CreateProcess function by the 
            /// program that started the application.</summary>
            /// <remarks>See SW_SHOWDEFAULT</remarks>
            ShowDefault = 10,
            /// <summary>Windows 2000/XP: Minimizes a window, even if the thread 
            /// that owns the window is hung. This flag should only be used when 
            /// minimizing windows from a different thread.</summary>
            /// <remarks>See SW_FORCEMINIMIZE</remarks>
            ForceMinimized = 11
        }

        public static uint MF_BYPOSITION = 0x00000400;

        public static uint MF_REMOVE = 0x00001000;

        public static int GWL_STYLE = -16;

        public static int WS_CHILD = 0x40000000; //child window
        public static int WS_BORDER = 0x00800000; //window with border
        public static int WS_DLGFRAME = 0x00400000; //window with double border but no title
        public static int WS_CAPTION = WS_BORDER | WS_DLGFRAME; //window with a title bar
        public static int WS_SYSMENU = 0x00080000; //window menu


        /// <summary>
        /// True only when the executable exists at the fixed install path; it does not check
        /// whether the program is running.
        /// </summary>
        public bool TestForWaves()
        {
            return File.Exists(SoundGridFullPath);
        }


        public void StartWavesSoundgrid()
        {
            try
            {
                // Launches the rack program only when no process with that name is running, so
                // repeated calls never start a second copy.
                bool foundIqDevice = false;
                Process[] processlist = Process.GetProcesses();
                foreach (Process runningProgram in processlist)
                {
                    if (runningProgram.ProcessName == SoundGridProcessName)
                    {
                        foundIqDevice = true;
                    }
                }
                if (!foundIqDevice)
                {
                    start = new ProcessStartInfo();
                    start.FileName = SoundGridFullPath;
                    start.WindowStyle = ProcessWindowStyle.Hidden;
                    start.CreateNoWindow = true;
                    // The handle returned here is stored, but the other methods look the process
                    // up by name again instead of using it.
                    proc = Process.Start(start);
                    // Gives the new process a second to create its main window before callers try
                    // to move or show it; a slower start leaves MainWindowHandle zero for those
                    // later calls.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception)
            {
            }
        }

        public void MaximizeWaves()
        {
            int WindowHandle;
            Process[] processlist = Process.GetProcesses();
            foreach (Process runningProgram in processlist)
            {
                if (runningProgram.ProcessName == SoundGridProcessName)
                {
                    // MainWindowHandle is zero when the process has no visible main window yet,
                    // and ShowWindow then has no window to act on.
                    WindowHandle = runningProgram.MainWindowHandle.ToInt32();
                    // 3 is the maximise show state listed in WindowShowStyle.
                    ShowWindow(WindowHandle, 3);
                }
            }
        }

        public void MinimizeWaves()
        {
            int WindowHandle;
            Process[] processlist = Process.GetProcesses();
            foreach (Process runningProgram in processlist)
            {
                if (runningProgram.ProcessName == SoundGridProcessName)
                {
                    WindowHandle = runningProgram.MainWindowHandle.ToInt32();
                    // 6 minimises the window and activates the next top-level window.
                    ShowWindow(WindowHandle, 6);
                }
            }
        }

        public void HideWaves()
        {
            int WindowHandle;
            Process[] processlist = Process.GetProcesses();
            foreach (Process runningProgram in processlist)
            {
                if (runningProgram.ProcessName == SoundGridProcessName)
                {
                    WindowHandle = runningProgram.MainWindowHandle.ToInt32();
                    // Uses the same minimise state as MinimizeWaves, not Hide (0).
                    ShowWindow(WindowHandle, 6);
                }
            }
        }

        public void RestoreWaves()
        {
            // Moves the window to the configured screen first, so that restoring it with 9 brings
            // it back on that screen.
            MoveWaves(WaveScreenNumber);
            int WindowHandle;
            Process[] processlist = Process.GetProcesses();
            foreach (Process runningProgram in processlist)
            {
                if (runningProgram.ProcessName == SoundGridProcessName)
                {
                    WindowHandle = runningProgram.MainWindowHandle.ToInt32();
                    // 9 restores the window to its normal size and position, undoing any minimise
                    // or maximise.
                    ShowWindow(WindowHandle, 9);
                }
            }
        }

        public void ShowMaximizedWaves()
        {
            // The window is placed on the screen before it is maximised, so it maximises on that
            // monitor.
            MoveWaves(WaveScreenNumber);
            int WindowHandle;
            Process[] processlist = Process.GetProcesses();
            foreach (Process runningProgram in processlist)
            {
                if (runningProgram.ProcessName == SoundGridProcessName)
                {
                    WindowHandle = runningProgram.MainWindowHandle.ToInt32();
                    ShowWindow(WindowHandle, 3);
                }
            }
        }

        /// <summary>
        /// Screen used by the Restore, ShowMaximized and ShowWindowed methods; nothing shown here
        /// ever sets it, so it stays at the first screen.
        /// </summary>
        short WaveScreenNumber = 0;

        /// <summary>
        /// Moves the window's top-left corner to the origin of the given screen and keeps its
        /// current size. For example, a window at 100,50 to 900,650 stays 800 by 600 at its new
        /// position.
        /// </summary>
        public void MoveWaves(int screenIndex)
        {
            Process[] processlist = Process.GetProcesses();
            foreach (Process proc in processlist)
            {
                if (proc.ProcessName == SoundGridProcessName)
                {
                    int x = WindowPositions.LeftScreenX(screenIndex);
                    int y = WindowPositions.LeftScreenY(screenIndex);
                    IntPtr mainWindowHandle = proc.MainWindowHandle;

                    RECT region = new RECT();
                    // The window is moved only when its rectangle can be read, so a stale or zero
                    // handle is skipped.
                    if (GetWindowRect(mainWindowHandle, ref region))
                    {
                        MoveWindow(mainWindowHandle, x, y, region.right - region.left, region.bottom - region.top, true);
                    }
                }
            }
        }

        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        public void bringToFront()
        {
            Process[] processlist = Process.GetProcesses();
            foreach (Process proc in processlist)
            {
                if (proc.ProcessName == SoundGridProcessName)
                {
                    IntPtr mainWindowHandle = proc.MainWindowHandle;
                    SetForegroundWindow(mainWindowHandle);
                }
            }
        }

        /// <summary>
        /// Same as MoveWaves, but takes the target corner from the given rectangle; position.right
        /// and position.bottom are ignored, and the window keeps its own size.
        /// </summary>
        public void MoveWavesWindows(RECT position)
        {
            Process[] processlist = Process.GetProcesses();
            foreach (Process proc in processlist)
            {
                if (proc.ProcessName == SoundGridProcessName)
                {
                    int x = position.left;
                    int y = position.top;
                    IntPtr mainWindowHandle = proc.MainWindowHandle;

                    RECT region = new RECT();
                    if (GetWindowRect(mainWindowHandle, ref region))
                    {
                        MoveWindow(mainWindowHandle, x, y, region.right - region.left, region.bottom - region.top, true);
                    }
                }
            }
        }

        /// <summary>
        /// Has the same effect as RestoreWaves.
        /// </summary>
        public void ShowWindowedWaves()
        {
            MoveWaves(WaveScreenNumber);
            int WindowHandle;
            Process[] processlist = Process.GetProcesses();
            foreach (Process runningProgram in processlist)
            {
                if (runningProgram.ProcessName == SoundGridProcessName)
                {
                    WindowHandle = runningProgram.MainWindowHandle.ToInt32();
                    ShowWindow(WindowHandle, 9);
                }
            }
        }

        /// <summary>
        /// Removes the menu bar, system menu and caption from the window so that its client area
        /// fills its frame. The name is matched by prefix here, unlike the exact match used by the
        /// other methods.
        /// </summary>
        public void FullScreenWaves()
        {
            Process[] workers = Process.GetProcesses();
            foreach (Process worker in workers)
            {
                if (worker.ProcessName.StartsWith(SoundGridProcessName))
                {
                    IntPtr child = worker.MainWindowHandle;
                    int style = GetWindowLong(child, GWL_STYLE);
                    IntPtr hMenu = GetMenu(worker.MainWindowHandle);
                    int menuItemCount = GetMenuItemCount(hMenu);
                    // The item at position 0 is always removed, because each removal shifts the
                    // remaining items down one position; the loop runs once for each item counted
                    // beforehand.
                    for (int i = 0; i < menuItemCount; i++)
                        RemoveMenu(hMenu, 0, MF_BYPOSITION | MF_REMOVE);
                    // Redraws the menu bar so the removed items disappear at once.
                    DrawMenuBar(worker.MainWindowHandle);

                    /// remove the Sys Menu 
                    SetWindowLong(child, GWL_STYLE, style & ~WS_SYSMENU);
                    // Both calls start from the original style, so this second write replaces the
                    // first and the system-menu bit stays set.
                    SetWindowLong(child, GWL_STYLE, style & ~WS_CAPTION);
                }
            }
        }



    };
}
