using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using Galritra;
using Galritra.Objects;
using HarmonyLib;
using Xunit;

namespace Etype_MainSurface.Tests
{
    /// <summary>
    /// The fader calibration file of each bay: a fader board's calibration reply reaches
    /// UsbComms' SetupCalibration, which writes the values into FaderCal_&lt;bay&gt;.xml at the root
    /// of the system drive, the bay taken from the surface's server id. Mono names no system
    /// directory (Environment.SystemDirectory is empty and SetupCalibration throws at once), so
    /// here the system folder reads as Windows gives it; no such file is on this machine, and
    /// the file SetupCalibration opens is the one its logged error names.
    /// </summary>
    public class CalibrationFileTests
    {
        /// <summary>
        /// The log entries' messages (the start test's too).
        /// </summary>
        internal sealed class LogListener : TraceListener
        {
            public readonly List<string> Entries = new List<string>();

            public override void TraceData(TraceEventCache eventCache, string source, TraceEventType eventType, int id, object data)
            {
                Entries.Add(((Microsoft.Practices.EnterpriseLibrary.Logging.LogEntry)data).Message);
            }

            public override void Write(string message)
            {
            }

            public override void WriteLine(string message)
            {
            }
        }

        /// <summary>
        /// The system folder as Windows gives it (Mono names none); the start test's too.
        /// </summary>
        internal static bool WindowsSystemFolder(Environment.SpecialFolder folder, ref string __result)
        {
            if (folder != Environment.SpecialFolder.System)
            {
                return true;
            }
            __result = @"C:\Windows\system32";
            return false;
        }

        [Fact]
        public void A_calibration_reply_of_the_right_hand_surface_goes_to_the_right_bays_file()
        {
            // the server id the launcher's "/Name:RightMasterSurface" gives the process, as
            // OnMainLoaded hands it on
            var parameters = new StartupParameters { IpProcessName = "RightMasterSurface" };
            parameters.ProcessForCurrentNode(2);
            var dm = new MainSurfaceDm(null) { DeviceServerID = parameters.DeviceServerID };
            var board = new UsbComms(BaseObject.CDC6424LeftFaderSurfaceUsbThreadString, Guid.Empty);
            board.setSurfaceDM(dm);

            var harmony = new Harmony("CalibrationFileTests");
            var log = new LogListener();
            harmony.Patch(typeof(Environment).GetMethod("UnixGetFolderPath", BindingFlags.NonPublic | BindingFlags.Static),
                new HarmonyMethod(typeof(CalibrationFileTests).GetMethod(nameof(WindowsSystemFolder), BindingFlags.NonPublic | BindingFlags.Static)));
            Trace.Listeners.Add(log);
            try
            {
                Assert.Equal(@"C:\Windows\system32", Environment.SystemDirectory);
                // 'c' 'f': fader 1, 10000 and 2000
                board.ProcessFaderMessage(SurfaceFixture.Packet((byte)'c', 8, (byte)'f', 1, 0x10, 0x27, 0xD0, 0x07), 1);
            }
            finally
            {
                Trace.Listeners.Remove(log);
                harmony.UnpatchAll("CalibrationFileTests");
            }

            string error = Assert.Single(log.Entries, e => e.Contains("FaderCal_"));
            Assert.Contains("FaderCal_RightBay.xml", error);
        }
    }
}
