/*
 * Runs the console's startup, update and device-handling logic for the main window: a background
 * launcher thread waits for calibration and firmware updates to finish and then starts the master
 * program that matches CDC_ConsoleType. Each board panel's Loaded handler connects one updater
 * object to its text box and button. Each Update...Click handler pauses every other updater's
 * timers, resets its own board and starts the HID boot loader; CallbackfromUSB restarts all of
 * those timers. A window hook reacts to storage volumes being inserted or removed, and a
 * background thread copies firmware files to a board drive that it finds by label or by
 * formatting. Service start, stop and restart helpers wrap ServiceController with a timeout and
 * log any failure.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Windows.Threading;
using System.Windows;
using System.Threading;
using Microsoft.Win32;
using System.Windows.Controls;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Controls.Primitives;

using System.Runtime.InteropServices;
using System.Windows.Interop;

using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;


using MelriRa;
using Microsoft.Practices.EnterpriseLibrary.Logging;

using Tftp.Net;
using SharedResources;

namespace ConsoleLauncher
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IDisposable
    {
        /// <summary>
        /// Runs on launcherthread, which UpdatesComplete_Click starts, so the spin-waits below
        /// block only that thread and never the UI. It waits for calibration, the update phase and
        /// the console type window to end, then shows the console type and server and starts the
        /// programs for that console type.
        /// </summary>
        private void Launcherstart()
        {
            // The event is local, so only the timer callback below can set it. The wait below
            // therefore always lasts the full 15 s.
            ManualResetEvent launchevent = new ManualResetEvent(false);
            // The timer fires once after 15000 ms. Leaving the using block disposes it, so when a
            // calibration window already exists no wait happens and the timer never fires later.
            using (new Timer((s) => launchevent.Set(), null, 15000, Timeout.Infinite))
            {
                // The wait is a fixed 15 s delay that gives CalibrationWindow time to be created
                // before the loops below check it.
                if (CalibrationWindow == null) 
                    launchevent.WaitOne();
            }
            // Spins with no sleep until the calibration window reference is cleared elsewhere.
            do
            {

            } while (CalibrationWindow != null);
            // Spins while UpdateFlag is 1; UpdatesComplete_Click sets it to 0 before starting this
            // thread.
            do
            {

            } while (UpdateFlag == 1);
            // Spins until the console type window reports that it is no longer active.
            while (iSConsoleTypeWindowActive)
            {

            }
            // Checked again in case a calibration window appeared after the loop above ended; in
            // that case nothing is launched.
            if (CalibrationWindow == null)
            {
                string statustext = string.Format("Console Type [{0}] Server {1}\n", CDC_ConsoleType, CDC_ServerName);
                // This is a worker thread, so the status text is posted to the UI dispatcher and
                // never written to the control directly.
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), statustext);

                // Single-PC and 16-channel consoles start their master program and then
                // Launch_Sam. Sidecar types start only their own master program. The two-PC and
                // CDC7_32 types start nothing, and so does any value not listed here.
                switch (CDC_ConsoleType)
                {
                    case ConsoleTypes.CDC8_32_1PC:                  
                        Launch_Master_CDC8_32_1PC();
                        Launch_Sam();
                        break;
                    // These three labels fall through to an empty break, so this thread starts
                    // nothing for them.
                    case ConsoleTypes.CDC8_32_2PC_LEFT:
                    case ConsoleTypes.CDC8_32_2PC_RIGHT:
                    case ConsoleTypes.CDC7_32:
                        break;
                    case ConsoleTypes.CDC8_16:                
                        Launch_Master_CDC8_16();
                        Launch_Sam();
                        break;
                    case ConsoleTypes.CDC6_16:                
                        Launch_Master_CDC6_16();
                        Launch_Sam();
                        break;
                    case ConsoleTypes.CDC5_16:
                        Launch_Master_CDC5_16();
                        Launch_Sam();
                        break;
                    case ConsoleTypes.CDC8_16_SIDECAR_A:              
                        Launch_Master_CDC8_16_Sidecar_A();
                        break;
                    case ConsoleTypes.CDC8_16_SIDECAR_B:                 
                        Launch_Master_CDC8_16_Sidecar_B();
                        break;
                    case ConsoleTypes.CDC8_DEMO_SIDECAR:                 
                        Launch_Master_CDC8_16_Sidecar_DEMO();
                        break;
                    case ConsoleTypes.CDC6_SIDECAR_A:
                        Launch_Master_CDC6_Sidecar_A();
                        break;
                    case ConsoleTypes.CDC6_SIDECAR_B:
                        Launch_Master_CDC6_Sidecar_B();
                        break;
                    case ConsoleTypes.CDC5_SIDECAR_A:
                        Launch_Master_CDC5_Sidecar_A();
                        break;
                    case ConsoleTypes.CDC5_SIDECAR_B:
                        Launch_Master_CDC5_Sidecar_B();
                        break;
                }
            }
        }

        /// <summary>
        /// Only logs system shutdown and logoff and leaves the event arguments as they are, so the
        /// session end is never cancelled here; any other reason is ignored.
        /// </summary>
        private void SessionEndingEvtHandler(object sender, SessionEndingEventArgs e)
        {
            if (e.Reason == SessionEndReasons.SystemShutdown)
            {
                Logger.Write((String.Format("System Power Down")), "General");
            }
            else if (e.Reason == SessionEndReasons.Logoff)
            {
                Logger.Write((String.Format("System Logged off")), "General");
            }
        }

        /// <summary>
        /// Returns the drive root for the lowest set bit of the mask, with bit 0 as A. For example,
        /// mask 0x14 has bits 2 and 4 set and returns "C:\\", because the loop stops at the first
        /// set bit.
        /// </summary>
        static string UnitName(int unitmask)
        {
            string[] UnitNumbers = { "A:\\", "B:\\", "C:\\", "D:\\", "E:\\", "F:\\", "G:\\", "H:\\", "I:\\", "J:\\", "K:\\", "L:\\", "M:\\", "N:\\", "O:\\", "P:\\", "Q:\\", "R:\\", "S:\\", "T:\\", "U:\\", "V:\\", "W:\\", "X:\\", "Y:\\", "Z:\\" };
            int driveynumber = 0;            
            // BitConverter gives the int's bytes in machine order and BitArray lists bits from the
            // lowest bit of the first byte. On the usual little-endian machine the loop index
            // therefore equals the bit number.
            BitArray bitarray = new BitArray(BitConverter.GetBytes(unitmask));
            foreach (bool val in bitarray)
            {
                if (val)
                {
                    break;
                }
                driveynumber++;
            }
            return UnitNumbers[driveynumber];
        }

        /// <summary>
        /// Same lowest-set-bit scan as UnitName, but returns the bare letter. For example, mask
        /// 0x10 returns "E", which WndProc uses for the /drive: argument.
        /// </summary>
        static string UnitNameOnly(int unitmask)
        {
            string[] UnitNumbers = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            int driveynumber = 0;
            BitArray bitarray = new BitArray(BitConverter.GetBytes(unitmask));
            foreach (bool val in bitarray)
            {
                if (val)
                {
                    break;
                }
                driveynumber++;
            }
            return UnitNumbers[driveynumber];
        }

        /// <summary>
        /// Window message hook with the HwndSourceHook signature. It always returns IntPtr.Zero and
        /// never sets handled, so every message still reaches the window's normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                // Only message 0x219 is acted on. Its wParam selects the arrival branch (0x8000)
                // or the removal branch (0x8004); any other wParam does nothing.
                case 0x219:
                    switch (wParam.ToInt32())
                    {
                        case 0x8000:
                            // Reads the 32-bit value at byte offset 4 of the block that lParam
                            // points to. Only when it is 2 is the block treated as a
                            // DevbroadcastVolume, so other device kinds are ignored.
                            if (Marshal.ReadInt32((IntPtr)lParam, 4) == 2)
                            {
                                DevbroadcastVolume v;
                                v = (DevbroadcastVolume)Marshal.PtrToStructure(lParam, typeof(DevbroadcastVolume));
                                string statustext = string.Format("A storage device has been inserted, unit: {0}\n", UnitName(v.dbcv_unitmask));
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), statustext);

                                try
                                {

                                    // Looks only in the root of the inserted volume, because
                                    // GetFiles without a search option does not recurse. The
                                    // upgrader starts only when that exact file name is found
                                    // there.
                                    if (Directory.GetFiles(UnitName(v.dbcv_unitmask), "Cdc8Upgrader.exe").GetLength(0) >= 1)
                                    {
                                        string file = System.IO.Path.Combine(UnitName(v.dbcv_unitmask), "Cdc8Upgrader.exe");
                                        // For a mask with bit 4 set, the process is started as
                                        // "E:\\Cdc8Upgrader.exe" with the argument "/drive:E".
                                        string directory = "/drive:" + UnitNameOnly(v.dbcv_unitmask);
                                        // The process handle is kept so that the removal branch
                                        // can kill the upgrader if the volume is pulled out while
                                        // it is still running.
                                        CdcUpGrader = Process.Start(file, directory);
                                    }
                                }
                                catch (FileNotFoundException ex)
                                {
                                    statustext = string.Format("Can't Find Cdc8Upgrader.exe in usb key unit: {0}\n", UnitName(v.dbcv_unitmask));
                                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), statustext);
                                    Logger.Write((String.Format(ex.ToString())), "No File");
                                }
                                catch (IOException ex)
                                {
                                    Logger.Write(ex.ToString(), "General");
                                }
                                catch (System.ComponentModel.Win32Exception ex)
                                {
                                    Logger.Write(ex.ToString(), "General");
                                }
                            }
                            break;
                        case 0x8004: // DEVICE_REMOVE_COMPLETE==0x8004
                            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Device removed from system.\n");
                            // Runs for every device removal, not only the volume that started the
                            // upgrader. A still-running upgrader is killed, and the button that
                            // powers the machine off is shown.
                            if (((CdcUpGrader != null)) && ((CdcUpGrader.HasExited != true)))
                            {
                                CdcUpGrader.Kill();
                                // Hook callbacks run on the window's dispatcher thread, so setting
                                // Visibility directly here is allowed.
                                button1.Visibility = Visibility.Visible;
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Restart When Ready");
                            }
                            break;
                    }
                    break;
            }
            return IntPtr.Zero;
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Starts an immediate system power-off with zero delay. It is not a restart, despite
            // the "Restart When Ready" text shown beside the button.
            Process.Start("shutdown", "/s /t 0");
        }

        /// <summary>
        /// Blocks the caller until the service reports Running or the timeout runs out. Any failure
        /// is written to the console and to the log and is not rethrown, so callers cannot tell
        /// success from failure.
        /// </summary>
        public static void StartService(string serviceName, int timeoutMilliseconds)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                try
                {
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                    // Start raises an exception if the service is already running or cannot be
                    // found; the catch below handles every case the same way.
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, timeout);                
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Can't Start Serve {0} because {1}", serviceName, ex);
                    Logger.Write((String.Format(ex.ToString())), "General");
                }
            }
        }


        /// <summary>
        /// Blocks until the service reports Stopped or the timeout runs out. As with StartService,
        /// errors are only logged and never passed back to the caller.
        /// </summary>
        public static void StopService(string serviceName, int timeoutMilliseconds)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                try
                {
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Can't Stop Serve {0} because {1}", serviceName, ex);
                    Logger.Write((String.Format(ex.ToString())), "General");
                }
            }
        }
        /// <summary>
        /// Stops and then starts the service, sharing one timeout budget between the two waits
        /// instead of granting the full timeout to each.
        /// </summary>
        public static void RestartService(string serviceName, int timeoutMilliseconds)
        {
            using (ServiceController service = new ServiceController(serviceName))
            {
                try
                {
                    // TickCount is sampled before Stop so that the start wait gets only the time
                    // left over.
                    int millisec1 = System.Environment.TickCount;
                    TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);

                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);

                    // count the rest of the timeout
                    int millisec2 = System.Environment.TickCount;
                    // For example, a 10000 ms budget where stopping took 3000 ms leaves 7000 ms
                    // for the start wait.
                    timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds - (millisec2 - millisec1));

                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("Can't ReStart Serve {0} because {1}", serviceName, ex);
                    Logger.Write((String.Format(ex.ToString())), "General");                    
                }
            }
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            // Ends the WPF application only; the machine keeps running, unlike button1.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Resumes the timers of all thirteen board updaters. This includes the twelve that each
        /// Update...Click handler paused before starting the boot loader.
        /// </summary>
        public void CallbackfromUSB(UsbControl item)
        {
            FaderUpdate.RestartTimers();
            encoderupdate.RestartTimers();
            masterupdate.RestartTimers();
            RightFaderUpdate.RestartTimers();
            RLeftFaderUpdate.RestartTimers();
            RRightFaderUpdate.RestartTimers();
            Rencoderupdate.RestartTimers();
            backplainupdate.RestartTimers();
            PwrSwUpdate.RestartTimers();
            WavesIOUpdate.RestartTimers();
            PwrDistributionUpdate.RestartTimers();
            LeftUserDefUpdate.RestartTimers();
            RightUserDefUpdate.RestartTimers();
        }
        /// <summary>
        /// Wiring is deferred through the dispatcher so that it runs after the Loaded event has
        /// finished. OnLoaded is called last so that it sees the text box, button, console type and
        /// USB instance already set.
        /// </summary>
        private void Fadertext_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                FaderUpdate.UsbTextBox = LeftBayLeftFaderText;
                FaderUpdate.UpdateButton = UpdateLFader;
                // The console type enum is narrowed to UInt16 for the updater; the fader and
                // master updaters are the only ones here that receive it.
                FaderUpdate.LaunchConsoleType = (System.UInt16)CDC_ConsoleType;
                // The left-bay left fader is USB instance 0, the left-bay right fader 1, the
                // right-bay left fader 2 and the right-bay right fader 3. These are the only four
                // distinct fader instances wired in these handlers.
                FaderUpdate.usbInstance = 0;
                FaderUpdate.OnLoaded();
            }
            ));
        }
        private void RightFaderBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                RightFaderUpdate.UsbTextBox = LeftBayRightFaderText;
                RightFaderUpdate.UpdateButton = UpdateRFader;
                RightFaderUpdate.LaunchConsoleType = (System.UInt16)CDC_ConsoleType;
                RightFaderUpdate.usbInstance = 1;
                RightFaderUpdate.OnLoaded();
            }
            ));
        }

        /// <summary>
        /// Encoder updaters are numbered separately from the faders: the left bay is instance 0 and
        /// the right bay is instance 1. No console type is passed to them.
        /// </summary>
        private void Encodertext_Loaded(object sender, RoutedEventArgs e)
        {            
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                encoderupdate.UsbTextBox = LeftBayEncoderText;
                encoderupdate.UpdateButton = UpdateEncoders;
                encoderupdate.usbInstance = 0;
                encoderupdate.OnLoaded();
            }
            ));
        }

        /// <summary>
        /// Same deferred wiring as the other panels, using instance 0 and no console type.
        /// </summary>
        private void PowerDispbox_Loaded(object sender, RoutedEventArgs e)
        {            
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                PwrDistributionUpdate.UsbTextBox = PowerDisBoardText;
                PwrDistributionUpdate.UpdateButton = UpdatePowerBoardButton;
                PwrDistributionUpdate.usbInstance = 0;
                PwrDistributionUpdate.OnLoaded();
            }
                ));
        }

        private void Mastertext_Loaded(object sender, RoutedEventArgs e)
        {          
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                masterupdate.UsbTextBox = CentreBayFaderText;
                masterupdate.UpdateButton = UpdateMaster;
                masterupdate.LaunchConsoleType = (System.UInt16)CDC_ConsoleType;
                masterupdate.usbInstance = 0;
                masterupdate.OnLoaded();
            }
            ));
        }

        /// <summary>
        /// Every Update...Click handler follows the same order: pause the timers of every updater
        /// except the target, request a reset of the target board, then start the boot loader. The
        /// target's own timers keep running.
        /// </summary>
        private void UpdateLFader_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            // The path is built from the root of the system drive. For example, a system directory
            // of C:\\Windows\\system32 gives C:\\CDC8\\Firmware\\HIDBootLoader.exe.
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();

            // The board reset is requested before the boot loader starts, so the boot loader is
            // already started when it looks for the board.
            FaderUpdate.BoardResetRequest();

            // The handler returns right after starting the boot loader and does not wait for it.
            // The paused timers stay paused until CallbackfromUSB restarts them.
            Process.Start(filename);
        }
        /// <summary>
        /// Same pause, reset and launch steps as UpdateLFader_Click, with the left-bay encoder
        /// board as the target.
        /// </summary>
        private void UpdateEncoders_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();

            encoderupdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Same steps, with the left user-defined board as the target; the other twelve updaters
        /// are paused.
        /// </summary>
        private void UpdateLeftUser_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            
            LeftUserDefUpdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Same steps, with the right user-defined board as the target.
        /// </summary>
        private void UpdateRightUser_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();

            RightUserDefUpdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Same steps, with the centre-bay master fader board as the target.
        /// </summary>
        private void UpdateMaster_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();

            masterupdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Same steps, with the left-bay right fader board as the target.
        /// </summary>
        private void UpdateRFader_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();

            RightFaderUpdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Right-bay left fader, USB instance 2.
        /// </summary>
        private void RLeftFaderBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                RLeftFaderUpdate.UsbTextBox = RightBayLeftFaderText;
                RLeftFaderUpdate.UpdateButton = RUpdateLFaders;
                RLeftFaderUpdate.LaunchConsoleType = (System.UInt16)CDC_ConsoleType;
                RLeftFaderUpdate.usbInstance = 2;
                RLeftFaderUpdate.OnLoaded();
            }
            ));
        }
        /// <summary>
        /// Right-bay right fader, USB instance 3.
        /// </summary>
        private void RRightFaderBox_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                RRightFaderUpdate.UsbTextBox = RightBayRightText;
                RRightFaderUpdate.UpdateButton = RUpdateRFaders;
                RRightFaderUpdate.LaunchConsoleType = (System.UInt16)CDC_ConsoleType;
                RRightFaderUpdate.usbInstance = 3;
                RRightFaderUpdate.OnLoaded();
            }
            ));
        }

        /// <summary>
        /// Right-bay encoders use instance 1, so they are told apart from the left-bay encoders,
        /// which use instance 0.
        /// </summary>
        private void REncoderbox_Loaded(object sender, RoutedEventArgs e)
        {            
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                Rencoderupdate.UsbTextBox = RightBayEncoderText;
                Rencoderupdate.UpdateButton = RUpdateEncoders;
                Rencoderupdate.usbInstance = 1;
                Rencoderupdate.OnLoaded();
            }
            ));
        }

        /// <summary>
        /// Same pause, reset and launch steps, with the right-bay left fader board as the target.
        /// </summary>
        private void RUpdateLFaders_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();
            
            RLeftFaderUpdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Same steps, with the right-bay right fader board as the target.
        /// </summary>
        private void RUpdateRFaders_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();

            RRightFaderUpdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Same steps, with the right-bay encoder board as the target.
        /// </summary>
        private void RUpdateEncoders_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");

            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            backplainupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();

            Rencoderupdate.BoardResetRequest();
            Process.Start(filename);
        }
        /// <summary>
        /// Ends the update phase. Clearing UpdateFlag lets the launcher thread's second spin loop
        /// exit, and the flag is cleared before that thread starts.
        /// </summary>
        private void UpdatesComplete_Click(object sender, RoutedEventArgs e)
        {
            UpdateFlag = 0;
            // A new thread is created on every click, and each one runs the whole Launcherstart
            // sequence.
            launcherthread = new Thread(new ThreadStart(Launcherstart));
            launcherthread.Start();
            WindowDisableTimer.Start();
            // Hides the finish button and the update buttons listed below.
            UpdatesComplete_Button.Visibility = Visibility.Hidden;
            UpdateEncoders.Visibility = Visibility.Hidden;
            UpdateLFader.Visibility = Visibility.Hidden;
            UpdateRFader.Visibility = Visibility.Hidden;
            UpdateMaster.Visibility = Visibility.Hidden;

            RUpdateEncoders.Visibility = Visibility.Hidden;
            RUpdateLFaders.Visibility = Visibility.Hidden;
            RUpdateRFaders.Visibility = Visibility.Hidden;
            updatebackplain.Visibility = Visibility.Hidden;
            updatepowerSW.Visibility = Visibility.Hidden;
            UpdateWavesIO.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Backplane panel wiring, instance 0. Like every Loaded handler here, it is deferred
        /// through the dispatcher.
        /// </summary>
        private void Backplainbox_Loaded(object sender, RoutedEventArgs e)
        {            
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                backplainupdate.UsbTextBox = InternalAudioText;
                backplainupdate.UpdateButton = updatebackplain;
                backplainupdate.usbInstance = 0;
                backplainupdate.OnLoaded();
            }
            ));
        }

        /// <summary>
        /// Wiring for the WavesIOUpdate board, instance 0. FunctionToUpdateWaves later calls
        /// BoardResetRequest on this same updater.
        /// </summary>
        private void WavesIOBox_Loaded(object sender, RoutedEventArgs e)
        {           
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                WavesIOUpdate.UsbTextBox = WavesInternalText;
                WavesIOUpdate.UpdateButton = UpdateWavesIO;
                WavesIOUpdate.usbInstance = 0;
                WavesIOUpdate.OnLoaded();
            }
            ));
        }

        /// <summary>
        /// The left user-defined board is instance 0 and the right one is instance 1.
        /// </summary>
        private void LeftUserDef_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                LeftUserDefUpdate.UsbTextBox = LeftUserText;
                LeftUserDefUpdate.UpdateButton = UpdateLeftUser;
                LeftUserDefUpdate.usbInstance = 0;
                LeftUserDefUpdate.OnLoaded();
            }
            ));
        }

        private void RightUserDef_Loaded(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                RightUserDefUpdate.UsbTextBox = RightUserText;
                RightUserDefUpdate.UpdateButton = UpdateRightUser;
                RightUserDefUpdate.usbInstance = 1;
                RightUserDefUpdate.OnLoaded();
            }
            ));
        }
        /// <summary>
        /// Builds a delegate that copies matching firmware files to the board's drive and then
        /// resets the board, and runs it on a new thread so that drive searching and copying do not
        /// block the UI.
        /// </summary>
        private void FunctionToUpdateWaves()
        {
            UpdateWaves = new WavesFirmwareUpdater(() =>
            {
                // The delegate runs on a worker thread, so every UI change and status line inside
                // it goes through BeginInvoke.
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() => UpdateWavesIO.Visibility = Visibility.Hidden));
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, GuiUpdate);

                bool wavesupdate = false;
                DirectoryInfo StartDir = new DirectoryInfo(Environment.SystemDirectory);
                string Wavesfirmwarelocation = Path.Combine(StartDir.Root.Name, @"CDC8\Firmware\");
                // Walks every file under the firmware folder, including subfolders. The folder
                // string ends with a backslash, so the Replace below swaps exactly the folder
                // prefix.
                foreach (string file in Directory.GetFiles(Wavesfirmwarelocation, "*.*", SearchOption.AllDirectories))
                {
                    // A file qualifies only when its full path contains both the fixed number
                    // string and ".hex"; the test is a substring match, not an exact name.
                    if ((file.Contains("19154")) && (file.Contains(".hex")))
                    {
                        // The drive search runs again for each qualifying file, so a drive that
                        // becomes ready or gets formatted partway through the loop is picked up
                        // for later files.
                        DirectoryInfo dir = FindWavesBoardDrive();
                        if (dir != null)
                        {
                            // Set as soon as a drive is found, even if RemoveReadOnly fails and
                            // that file is not copied, so the board reset below still runs.
                            wavesupdate = true;
                            string driveto = dir.ToString();
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateProgressStatus(UpdateTextStatus), string.Format("Found {0} in {1}\nCopying Files {2} to {3}\nPlease wait...\n", WavesDriveName, driveto, file, file.Replace(Wavesfirmwarelocation, driveto)));
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, GuiUpdate);
                            if (RemoveReadOnly(file))
                            {

                                // Keeps the relative layout. For example,
                                // C:\\CDC8\\Firmware\\sub\\a.hex with a drive root of F:\\ becomes
                                // F:\\sub\\a.hex, and the sub folder is created first.
                                string target = file.Replace(Wavesfirmwarelocation, driveto);
                                Directory.CreateDirectory(Path.GetDirectoryName(target));
                                // Overwrite is true, so copies from earlier runs are replaced.
                                File.Copy(file, target, true);
                            }

                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateProgressStatus(UpdateTextStatus), string.Format("Transfer complete.\n"));
                        }
                        else
                        {
                            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateProgressStatus(UpdateTextStatus), string.Format("Can't find 'GALRITRA_WAVES' drive.\n"));
                        }
                    }
                }
                // The board is reset only when at least one qualifying file found a drive; when no
                // file matched, nothing is reset.
                if (wavesupdate)
                {
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateProgressStatus(UpdateTextStatus), string.Format("Resetting GALRITRA_WAVES in order to update firmware.\n"));
                    WavesIOUpdate.BoardResetRequest();
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateProgressStatus(UpdateTextStatus), string.Format("Please wait...\n"));
                }
            }); // end of action
            // The delegate is invoked on a fresh background thread. Exceptions thrown inside it
            // are not caught here.
            new Thread(() => UpdateWaves()).Start();
        }
        /// <summary>
        /// The work is posted to the dispatcher. The nested status post runs after this callback,
        /// and FunctionToUpdateWaves returns at once after starting its thread.
        /// </summary>
        private void UpdateWavesIO_Click(object sender, RoutedEventArgs e)
        {
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                UpdateWavesIO.Visibility = Visibility.Hidden;
                this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new UpdateProgressStatus(UpdateTextStatus), string.Format("Please Wait"));
                FunctionToUpdateWaves();
            }
            ));
        }
        /// <summary>
        /// Checks drives in GetDrives order and returns the first match. A drive that is not ready
        /// is formatted through FormatDrive and used if that succeeds; a ready drive is used only
        /// if its label equals WavesDriveName. Returns null when nothing matches.
        /// </summary>
        private DirectoryInfo FindWavesBoardDrive()
        {
            foreach (DriveInfo d in DriveInfo.GetDrives())
            {
                if (d.IsReady == false)
                {
                    // Send is the highest dispatcher priority. From this worker thread the post is
                    // still asynchronous, so the text may appear after the format has started.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateProgressStatus(UpdateTextStatus), string.Format("Attempting to find and, if necessary, format GALRITRA_WAVES in: " + d.RootDirectory.ToString() + "...\n"));
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateProgressStatus(UpdateTextStatus), string.Format("Please wait...\n"));
                    // Remove(2) cuts the root to its letter and colon, for example "E:\\" becomes
                    // "E:", which is the form passed to FormatDrive.
                    if (FormatDrive(d.RootDirectory.ToString().Remove(2)))
                    {
                        this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new UpdateProgressStatus(UpdateTextStatus), string.Format("Formatted drive: " + d.RootDirectory.ToString() + " as GALRITRA_WAVES\n"));
						// Returns the root of the drive that was just formatted. The volume label
						// is not checked again afterwards.
						return d.RootDirectory;
                    }
                }
                else if (d.VolumeLabel == WavesDriveName)
                {
                    // A ready drive that already has the expected label is used as it is, without
                    // formatting.
                    return d.RootDirectory;
                }
            }
            // Null tells FunctionToUpdateWaves to report that the drive was not found and to skip
            // copying for that file.
            return null;
        }
    }
}
