using Galritra.Objects;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Drives the external plugin rack by process name. Each method acts on every running process
    /// with that name and does nothing when none runs.
    /// </summary>
    public class WaveDisplay
    {
        public static uint MF_BYPOSITION = 0x400;
        public static uint MF_REMOVE = 0x1000;

        public static int GWL_STYLE = -16;
        public static int WS_CHILD = 0x40000000;    //child window
        public static int WS_BORDER = 0x00800000;   //window with border
        public static int WS_DLGFRAME = 0x00400000; //window with double border but no title
        public static int WS_CAPTION = WS_BORDER | WS_DLGFRAME;     //window with a title bar
        public static int WS_SYSMENU = 0x00080000;  //window menu

        private Int16 WaveScreenNumber;
        [DllImport("USER32.DLL")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);
        [DllImport("USER32.DLL")]
        public static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("USER32.DLL")]
        public static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("USER32.DLL")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);

        [DllImport("user32.dll")]
        static extern IntPtr GetMenu(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern int GetMenuItemCount(IntPtr hMenu);

        [DllImport("user32.dll")]
        static extern bool DrawMenuBar(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool RemoveMenu(IntPtr hMenu, uint uPosition, uint uFlags);

        [DllImport("User32.dll")]
        static extern Int32 ShowWindow(Int32 hwnd, Int32 nCmdShow);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool MoveWindow(IntPtr hwnd, Int32 X, Int32 Y, int nWidth, int nHeight, bool bRepaint);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool GetWindowRect(IntPtr hWnd, ref RECT Rect);

        private ProcessStartInfo start;
        private Process proc;

        /// <summary>
        /// Fixed install path. TestForWaves only checks that this file exists; the process is later
        /// found by the name below, not by path.
        /// </summary>
        private const string SoundGridFullPath = "C:\\Program Files (x86)\\Waves\\MultiRack\\MultiRack SoundGrid.exe";
        private const string SoundGridProcessName = "MultiRack SoundGrid";
        [DllImport("USER32.DLL")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);

        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
        /// <summary>
        /// Returns true if the Wave Application exists. (SoundGrid)
        /// </summary>
        /// <returns></returns>
        public Boolean TestForWaves()
        {
            return File.Exists(SoundGridFullPath);
        }
        /// <summary>
        /// Starts Waves Soundgrid processs
        /// </summary>
        public void StartWavesSoundgrid()
        {
            // Starts the rack only when no process with the exact name is running. Any failure,
            // such as a missing file, is swallowed.
            try
            {
                Boolean waveOn = false;
                foreach (Process viewProc in Process.GetProcesses())
                {
                    if (viewProc.ProcessName == SoundGridProcessName)
                        waveOn = true;
                }

                if (!waveOn)
                {
                    start = new ProcessStartInfo();
                    start.FileName = SoundGridFullPath;
                    this.start.WindowStyle = ProcessWindowStyle.Hidden;
                    start.CreateNoWindow = true;
                    proc = Process.Start(start);
                    // Blocks the caller for one second to give the new process time to start
                    // before later window calls look for it.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Maximizes Waves Soundgrid window
        /// </summary>
        public void MaximizeWaves()
        {
            // ShowWindow values are the WindowShowStyle numbers below: 3 shows maximized, 6
            // minimizes, 9 restores. A process with no main window gives a zero handle.
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                    ShowWindow(viewProc.MainWindowHandle.ToInt32(), 3);
            }
        }

        /// <summary>
        /// Minimizes Waves Soundgrid window
        /// </summary>
        public void MinimizeWaves()
        {
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                    ShowWindow(viewProc.MainWindowHandle.ToInt32(), 6);
            }
        }

        /// <summary>
        /// Hides Waves Soundgrid window by minimizing it
        /// </summary>
        public void HideWaves()
        {
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                    ShowWindow(viewProc.MainWindowHandle.ToInt32(), 6);
            }
        }

        /// <summary>
        /// Restores Waves Soundgrid window
        /// </summary>
        public void RestoreWaves()
        {
            // The window is moved to the stored screen first, then restored.
            MoveWaves(WaveScreenNumber);

            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                    ShowWindow(viewProc.MainWindowHandle.ToInt32(), 9);
            }
        }

        /// <summary>
        /// Activates Maximized Waves Soundgrid window
        /// </summary>
        public void ShowMaximizedWaves()
        {
            MoveWaves(WaveScreenNumber);
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                    ShowWindow(viewProc.MainWindowHandle.ToInt32(), 3);
            }
        }

        /// <summary>
        /// Moves only the top-left corner and keeps the current size, e.g. a rect from left 100 to
        /// right 900 stays 800 wide. If GetWindowRect fails the window is left where it is.
        /// </summary>
        public void MoveWaves(Int32 screenIndex)
        {
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                {
                    Int32 x = SharedResources.WindowPositions.LeftScreenX(screenIndex);
                    Int32 y = SharedResources.WindowPositions.LeftScreenY(screenIndex);

                    IntPtr hWnd = viewProc.MainWindowHandle;

                    RECT rWaveWindow = new RECT();
                    if (GetWindowRect(hWnd, ref rWaveWindow))
                        MoveWindow(hWnd, x, y, rWaveWindow.right - rWaveWindow.left, rWaveWindow.bottom - rWaveWindow.top, true);
                }
            }
        }

        public void bringToFront()
        {
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                {
                    SetForegroundWindow(viewProc.MainWindowHandle);
                }
            }
        }

        /// <summary>
        /// Only left and top of position are used; right and bottom are ignored and the current
        /// size is kept.
        /// </summary>
        public void MoveWavesWindows(RECT position)
        {
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                {
                    Int32 x = position.left;
                    Int32 y = position.top;

                    IntPtr hWnd = viewProc.MainWindowHandle;

                    RECT rWaveWindow = new RECT();
                    if (GetWindowRect(hWnd, ref rWaveWindow))
                        MoveWindow(hWnd, x, y, rWaveWindow.right - rWaveWindow.left, rWaveWindow.bottom - rWaveWindow.top, true);                    
                }
            }

            return;
        }

        /// <summary>
        /// Shows Waves Soundgrid window in its restored size
        /// </summary>
        public void ShowWindowedWaves()
        {
            MoveWaves(WaveScreenNumber);

            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName == SoundGridProcessName)
                    ShowWindow(viewProc.MainWindowHandle.ToInt32(), 9);
            }
        }

        /// <summary>
        /// Unlike the other methods, this matches any process whose name starts with the rack's
        /// name. It strips the menu bar, system menu and caption, but never changes size or
        /// position.
        /// </summary>
        public void FullScreenWaves()
        {
            foreach (Process viewProc in Process.GetProcesses())
            {
                if (viewProc.ProcessName.StartsWith(SoundGridProcessName))
                {
                    IntPtr hWnd = viewProc.MainWindowHandle;

                    //Remove the border and title bar
                    Int32 a = GetWindowLong(hWnd, GWL_STYLE);

                    //Remove the window menu (minimize, maximize, close etc)
                    IntPtr hMenu = GetMenu(viewProc.MainWindowHandle);
                    // The count is read once. Position 0 is removed each time because the
                    // remaining items shift down, e.g. 4 items take 4 removals of position 0.
                    int count = GetMenuItemCount(hMenu);
                    for (int i = 0; i < count; i++)
                    {
                        RemoveMenu(hMenu, 0, MF_BYPOSITION | MF_REMOVE);
                    }
                    DrawMenuBar(viewProc.MainWindowHandle);

                    // Both writes start from the style read before the menu was removed. The
                    // second replaces the first and clears both the system menu and caption bits.
                    SetWindowLong(hWnd, GWL_STYLE, (a & ~WS_SYSMENU));
                    SetWindowLong(hWnd, GWL_STYLE, (a & ~WS_SYSMENU & ~WS_CAPTION));
                }
            }
        }

        private enum WindowShowStyle : uint
        {
            /// <summary>Hides the window and activates another window.</summary>
            /// <remarks>See SW_HIDE</remarks>
            Hide = 0,
            /// <summary>Activates and displays a window. If the window is minimized 
            /// or maximized, the system restores it to its original size and 
            /// position. An application should specify this flag when displaying 
            /// the window for the first time.</summary>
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
            /// <summary>Displays a window in its most recent size and position. 
            /// This value is similar to "ShowNormal", except the window is not 
            /// actived.</summary>
            /// <remarks>See SW_SHOWNOACTIVATE</remarks>
            ShowNormalNoActivate = 4,
            /// <summary>Activates the window and displays it in its current size 
            /// and position.</summary>
            /// <remarks>See SW_SHOW</remarks>
            Show = 5,
            /// <summary>Minimizes the specified window and activates the next 
            /// top-level window in the Z order.</summary>
            /// <remarks>See SW_MINIMIZE</remarks>
            Minimize = 6,
            /// <summary>Displays the window as a minimized window. This value is 
            /// similar to "ShowMinimized", except the window is not activated.</summary>
            /// <remarks>See SW_SHOWMINNOACTIVE</remarks>
            ShowMinNoActivate = 7,
            /// <summary>Displays the window in its current size and position. This 
            /// value is similar to "Show", except the window is not activated.</summary>
            /// <remarks>See SW_SHOWNA</remarks>
            ShowNoActivate = 8,
            /// <summary>Activates and displays the window. If the window is 
            /// minimized or maximized, the system restores it to its original size 
            /// and position. An application should specify this flag when restoring 
            /// a minimized window.</summary>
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
    }
}
