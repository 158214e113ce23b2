using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;

namespace ConsoleInstaller
{
    /// <summary>
    /// Finds active secondary displays and forces them to 640x480 at 75 Hz, placed to the right of
    /// a 1920-wide primary.
    /// </summary>
    class DisplayResolution
    {
        private const int DISPLAY_DEVICE_ACTIVE = 0x00000001;

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct DISPLAY_DEVICE
        {
            public int cb;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string DeviceName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceString;
            public int StateFlags;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
            public string DeviceKey;

            /// <summary>
            /// The parameter only seeds StateFlags. cb must hold the marshalled struct size before
            /// EnumDisplayDevices is called, so it is set last, once every string field has its
            /// fixed length.
            /// </summary>
            public DISPLAY_DEVICE(int flags)
            {
                cb = 0;
                StateFlags = flags;
                DeviceName = new string((char)32, 32);
                DeviceString = new string((char)32, 128);
                DeviceID = new string((char)32, 128);
                DeviceKey = new string((char)32, 128);
                cb = Marshal.SizeOf(this);
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern int EnumDisplaySettings(string lpszDeviceName, int iModeNum, ref DEVMODE lpDevMode);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern int ChangeDisplaySettings(ref DEVMODE lpDevMode, int dwFlags);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern int ChangeDisplaySettingsEx(string lpszDeviceName, ref DEVMODE lpDevMode, IntPtr hwnd, int dwFlags, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern bool EnumDisplayDevices(IntPtr lpDevice, int iDevNum, ref DISPLAY_DEVICE lpDisplayDevice, int dwFlags);

        /// <summary>
        /// Enumerates adapters by index until EnumDisplayDevices fails. The list position therefore
        /// equals the device index, which CheckDisplays relies on through IndexOf.
        /// </summary>
        private static List<DISPLAY_DEVICE> GetDeviceList()
        {
            List<DISPLAY_DEVICE> myList = new List<DISPLAY_DEVICE>();
            DISPLAY_DEVICE device = new DISPLAY_DEVICE(0);
            int devId = 0;
            bool result;
            do
            {
                result = EnumDisplayDevices(IntPtr.Zero, devId, ref device, 0);
                // The struct is copied into the list, so reusing the same variable on the next
                // call does not overwrite earlier entries.
                if (result == true) myList.Add(device);
                ++devId;
            }
            while (result == true);
            return myList;
        }

        private static string GetDeviceName(int devNum)
        {
            DISPLAY_DEVICE d = new DISPLAY_DEVICE(0);
            if (EnumDisplayDevices(IntPtr.Zero, devNum, ref d, 0))
            {
                return d.DeviceName.Trim();
            }
            // Unlike a real device name, this marker matches no device, so the EnumDisplaySettings
            // call that follows it fails and leaves the DEVMODE unfilled.
            return "#error#";
        }

        /// <summary>
        /// A modeNum of -1 asks for the current settings rather than one enumerated mode. The
        /// return value is ignored, so on failure the caller gets a DEVMODE with only dmSize set.
        /// </summary>
        private static DEVMODE GetDevmode(int devNum, int modeNum)
        {
            DEVMODE myMode = new DEVMODE();
            myMode.dmSize = (short)Marshal.SizeOf(typeof(DEVMODE));
            string devName = GetDeviceName(devNum);
            EnumDisplaySettings(devName, modeNum, ref myMode);
            return myMode;
        }

        /// <summary>
        /// The field order and sizes mirror the native ANSI DEVMODE. Reordering or resizing any
        /// field shifts every later field the API reads and writes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            public short dmSpecVersion;
            public short dmDriverVersion;
            public short dmSize;
            public short dmDriverExtra;
            public int dmFields;
            public int dmPositionX;
            public int dmPositionY;
            public int dmDisplayOrientation;
            public int dmDisplayFixedOutput;
            public short dmColor;
            public short dmDuplex;
            public short dmYResolution;
            public short dmTTOption;
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            public short dmLogPixels;
            public short dmBitsPerPel;
            public int dmPelsWidth;
            public int dmPelsHeight;
            public int dmDisplayFlags;
            public int dmDisplayFrequency;
            public int dmICMMethod;
            public int dmICMIntent;
            public int dmMediaType;
            public int dmDitherType;
            public int dmReserved1;
            public int dmReserved2;
            public int dmPanningWidth;
            public int dmPanningHeight;
        }

        enum dwflags
        {
            CDS_UPDATEREGISTRY = 0x00000001,
            CDS_TEST = 0x00000002,
            CDS_FULLSCREEN = 0x00000004,
            CDS_GLOBAL = 0x00000008,
            CDS_SET_PRIMARY = 0x00000010,
            CDS_RESET = 0x40000000,
            CDS_SETRECT = 0x20000000,
            CDS_NORESET = 0x10000000
        }

        public static void CheckDisplays()
        {
            DEVMODE myScr = new DEVMODE();
            List<DISPLAY_DEVICE> monitors = GetDeviceList();
            foreach (DISPLAY_DEVICE disp in monitors)
            {
                if ((disp.StateFlags & DISPLAY_DEVICE_ACTIVE) != 0)
                {
                    // IndexOf compares by value, so two identical DISPLAY_DEVICE entries would
                    // resolve to the first index.
                    myScr = GetDevmode(monitors.IndexOf(disp), -1);
                    // A display at X = 0 is taken to be the primary and is left alone.
                    if (myScr.dmPositionX != 0)
                    {
                        // A secondary that already runs at 1920 wide is skipped rather than
                        // reduced.
                        if (myScr.dmPelsWidth == 1920) continue;
                        if (myScr.dmPelsWidth != 640 || myScr.dmPelsHeight != 480 || myScr.dmDisplayFrequency != 75)
                        {
                            myScr.dmPelsWidth = 640;
                            myScr.dmPelsHeight = 480;
                            myScr.dmDisplayFrequency = 75;
                            myScr.dmPositionX = 1920;
                            myScr.dmPositionY = 0;
                            // CDS_UPDATEREGISTRY | CDS_GLOBAL stores the mode for all users, so it
                            // persists across reboots. The result is not checked.
                            ChangeDisplaySettingsEx(disp.DeviceName, ref myScr, IntPtr.Zero, (int)(dwflags.CDS_UPDATEREGISTRY | dwflags.CDS_GLOBAL), IntPtr.Zero);
                        }
                    }
                }
            }
        }
    }
}
