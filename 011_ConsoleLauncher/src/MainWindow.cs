/*
 * Drives start-up of a console system from one WPF window. On load it runs a batch file, checks
 * for new software and arms two timers: one minimizes the window after 30 seconds, and the other,
 * after 3 seconds, calls the panel Loaded handlers and then onLoadedpart2. onLoadedpart2 reads
 * console and start settings from the current user's registry and scans the System event log
 * newest-first to choose a warm or cold start. It then builds the UsbControl objects and starts
 * two worker threads. The Launch methods start the audio and surface processes in a fixed order,
 * dispose the UsbControl objects once audio is started, and post each step's status through the
 * Dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Xaml;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.Threading;
using Tftp.Net;
using System.IO;
using System.Xml.Linq;
using System.Net.NetworkInformation;

using System.Xml.XPath;
using CDC_Globals;
using System.Linq;
using System.Windows.Interop;
using Microsoft.Win32;

using Ionic.Zip;
using System.ServiceProcess;
#pragma warning disable web062
#pragma warning disable 0219

using LorroFen;

using MelriRa;

using System.Windows.Media.Animation;

using System.Windows.Threading;

using System.Windows.Ink;

using System.Security.Cryptography;

using System.Runtime.CompilerServices;

using Microsoft.Win32.SafeHandles;

using System.Runtime.Remoting;


using Microsoft.Practices.EnterpriseLibrary.Logging;

using System.Security.Principal;

using System.Timers;

using Timer = System.Timers.Timer;



namespace ConsoleLauncher
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, IDisposable
    {
        /// <summary>
        /// Starts the audio process with /NumDSP:16, disposes every UsbControl field, then starts
        /// one surface process from MainSurfaceProcessPath pointed at CDC_ServerName in lower case.
        /// Each start has its own try block, and a failure logs the exception, posts two status
        /// lines and returns, so nothing after it runs. The Dispose calls need onLoadedpart2 to
        /// have assigned these fields first.
        /// </summary>
        private void Launch_Master_CDC8_16_Sidecar_DEMO()
        {
            // Status text is queued with Dispatcher.BeginInvoke rather than set directly, so this
            // method can run off the window's thread; queued lines appear in the order they were
            // posted.
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Loading CDC8 Sidecar\n" });
            // Only the root of the system directory is used. With C:\Windows\system32 it is C:\,
            // and each process path constant is appended to that root.
            DirectoryInfo sysFolder = new DirectoryInfo(Environment.SystemDirectory);
            try
            {
                string exePath = sysFolder.Root.Name + MainWindow.AudioProcessPath;
                Logger.Write(string.Format("Starting New Audio Process", new object[0]), "General");
                // Process.Start returns as soon as the process is launched; nothing here waits for
                // the audio process to be ready before the next step.
                AudioProcess = Process.Start(exePath, "/NumDSP:16");

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "********Can't Start Audio Process*********\n" });
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Please Re-Load Software\n" });
                return;
            }

            // The USB objects are disposed only after the audio process has started. If that start
            // threw, the method returned above and they are left alive.
            FaderUpdate.Dispose();
            encoderupdate.Dispose();
            masterupdate.Dispose();

            RightFaderUpdate.Dispose();
            RLeftFaderUpdate.Dispose();
            RRightFaderUpdate.Dispose();
            Rencoderupdate.Dispose();

            backplainupdate.Dispose();
            PwrSwUpdate.Dispose();
            WavesIOUpdate.Dispose();
            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();
            RightUserDefUpdate.Dispose();
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Waiting for Sidecar Surface\n" });

            try
            {
                string exePath = sysFolder.Root.Name + MainWindow.MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process", new object[0]), "General");
                // The server name is appended in lower case, so a stored name MIXER1 gives the
                // argument ending //Server:mixer1.
                string args = "/Name:RightSlaveSurface /PC:2 /ScreenNumber:1 //Server:";
                args = args + CDC_ServerName.ToLower();
                LeftSurfaceProcess = Process.Start(exePath, args);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "*******Can't Start Sidecar Process*******\n" });
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Please Re-Load Software\n" });
                return;
            }

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Left Sidecar Started\n" });
        }

        /// <summary>
        /// Starts the SamSurfaceProcessPath process only when RuningSamFlag is set, which
        /// onLoadedpart2 does when the registry value STR_RunningSam equals STR_YesSam. Unlike the
        /// other launch steps, a failure here is only logged and shows no status text in the
        /// window.
        /// </summary>
        private void Launch_Sam()
        {
            if (RuningSamFlag == true)
            {
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Loading System Automation Manager\n" });
                DirectoryInfo sysFolder = new DirectoryInfo(Environment.SystemDirectory);
                try
                {
                    string exePath = sysFolder.Root.Name + MainWindow.SamSurfaceProcessPath;
                    Logger.Write(string.Format("Starting System Automation Manager Process", new object[0]), "General");
                    string args = "/Name:SamMasterSurface /ScreenNumber:1 //Server:";
                    args = args + CDC_ServerName.ToLower();
                    SamSurfaceProcess = Process.Start(exePath, args);
                }
                catch (Exception ex)
                {
                    Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                    Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                    return;
                }
            }
        }

        /// <summary>
        /// Starts the full single-PC set in this order: audio, left surface on screen 1, centre
        /// surface on screen 2, right surface on screen 3, then the auto surface. The first start
        /// that fails logs, posts an error and the reload prompt, and returns, so every later
        /// process is left unstarted. For example, if the centre surface fails, neither the right
        /// nor the auto surface is launched and CheckSurfaceTimer is not started.
        /// </summary>
        private void Launch_Master_CDC8_32_1PC()
        {
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Loading CDC8 Master Single PC\n" });
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Waiting for DSP to Boot\n" });

            DirectoryInfo sysFolder = new DirectoryInfo(Environment.SystemDirectory);

            try
            {
                string exePath = sysFolder.Root.Name + MainWindow.AudioProcessPath;
                Logger.Write(string.Format("Starting New Audio Process", new object[0]), "General");
                AudioProcess = Process.Start(exePath, "/NumDSP:16");

            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "********Can't Start Audio Process*********\n" });
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Please Re-Load Software\n" });
                return;
            }

            // Disposed between the audio start and the first surface start, as in the sidecar
            // launch; these fields must already hold the objects built in onLoadedpart2.
            FaderUpdate.Dispose();
            encoderupdate.Dispose();
            masterupdate.Dispose();

            RightFaderUpdate.Dispose();
            RLeftFaderUpdate.Dispose();
            RRightFaderUpdate.Dispose();
            Rencoderupdate.Dispose();

            backplainupdate.Dispose();
            PwrSwUpdate.Dispose();
            WavesIOUpdate.Dispose();
            PwrDistributionUpdate.Dispose();

            LeftUserDefUpdate.Dispose();
            RightUserDefUpdate.Dispose();

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Audio Started\n" });
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Waiting for Left Surface\n" });
            try
            {
                string exePath = sysFolder.Root.Name + MainWindow.MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process", new object[0]), "General");
                // Left and right surfaces get CDC_ServerName as stored, not lower-cased as in the
                // sidecar launch. The centre and auto surfaces are always given local.
                string args = "/Name:LeftMasterSurface /Server:" + CDC_ServerName + " /ScreenNumber:1";
                LeftSurfaceProcess = Process.Start(exePath, args);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "*******Can't Start LeftSurface Process*******\n" });
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Please Re-Load Software\n" });
                return;
            }
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Left Surface Started\n" });
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Waiting for Centre Surface\n" });


            try
            {
                string exePath = sysFolder.Root.Name + MainWindow.CentreSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Centre Surface Process", new object[0]), "General");
                CentreSurfaceProcess = Process.Start(exePath, "/Name:CentreMasterSurface /Server:local /ScreenNumber:2");
                // CheckSurfaceTimer got its interval and Tick handler in onLoaded. It starts only
                // after the centre surface launch succeeds, and stays stopped if that launch
                // throws.
                CheckSurfaceTimer.Start();
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "******Can't Start Centre Surface*****\n" });
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Please Re-Load Software\n" });
                return;
            }
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Centre Surface Started\n" });
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Waiting for Right Surface\n" });

            try
            {
                string exePath = sysFolder.Root.Name + MainWindow.MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Right Surface Process", new object[0]), "General");

                string args = "/Name:RightMasterSurface /Server:" + CDC_ServerName + " /ScreenNumber:3";
                RightSurfaceProcess = Process.Start(exePath, args);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Can't Find Right Surface Process\n" });
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Please Re-Load Software\n" });
                return;
            }

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Right Surface Started\n" });

            try
            {
                string exePath = sysFolder.Root.Name + MainWindow.AutoSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Auto Surface Process", new object[0]), "General");
                // The auto surface is the last step, and its status line marks the end of the
                // sequence.
                AutoSurfaceProcess = Process.Start(exePath, "/Server:local /ScreenNumber:1");
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString(), new object[0]), "General");
                Logger.Write(string.Format("Press any key to exit", new object[0]), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "******Can't Start Auto Surface*****\n" });
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Please Re-Load Software\n" });
                return;
            }
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { "Auto Surface Started\n" });
        }


        /// <summary>
        /// Calls ShowTaskBar while the window is closing; e.Cancel is not touched, so the close
        /// goes ahead.
        /// </summary>
        void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {

            ShowTaskBar();

        }


        /// <summary>
        /// Writes the cold flag to the start-mode value and shows STR_ColdStart. The key is opened
        /// writable because SetValue needs it, and if the key is missing neither the write nor the
        /// label happens.
        /// </summary>
        private void SetToColdStartMode()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true);
            if (key != null)
            {
                StartModetext.Content = MainWindow.STR_ColdStart;
                key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Globals.CDC_Strings.STR_CDC_ColdStartFlag);
                key.Close();
            }
        }
        /// <summary>
        /// Requests a warm start, but keeps cold when the stored start mode equals
        /// STR_LoaderColdStartMode. In that case the value is rewritten with the cold flag, and any
        /// other stored value is replaced with the warm flag. If the key or the value is missing,
        /// nothing is written to the registry.
        /// </summary>
        private void SetToWarmStartMode()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true);
            if (key != null)
            {
                string mode = (string)key.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode);
                if (mode != null)
                {
                    if (mode == MainWindow.STR_LoaderColdStartMode)
                    {
                        StartModetext.Content = MainWindow.STR_ColdStart;
                        key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Globals.CDC_Strings.STR_CDC_ColdStartFlag);
                        key.Close();


                    }
                    else
                    {
                        StartModetext.Content = MainWindow.STR_WarmStart;
                        key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Globals.CDC_Strings.STR_CDC_WarmStartFlag);
                        key.Close();

                    }
                }
            }
            StartModetext.Content = MainWindow.STR_WarmStart;
        }


        /// <summary>
        /// Blocks the calling thread in a one-second polling loop while Qfixit.bat runs, giving up
        /// after ten passes. It then starts the software transfer thread, decides whether to show
        /// the new version indicator, and arms the timers that carry start-up on.
        /// </summary>
        private void onLoaded(object sender, RoutedEventArgs e)
        {

            ProcessStartInfo startInfo = new ProcessStartInfo();
            // Done ends the wait loop, and cnt caps it at ten passes of one second each.
            bool Done = true; int cnt = 10;
            try
            {
                string batchFile = @"c://CDC8//Qfixit.bat";
                startInfo.FileName = batchFile;
                startInfo.UseShellExecute = true;
                Process Cmdprocess = Process.Start(startInfo);
                // The sleep comes after the exit check, so a batch file that has already finished
                // still costs one second. One still running after ten checks is left running, and
                // the wait ends after about ten seconds.
                while (Done)
                {

                    if (Cmdprocess.HasExited == true)
                    {
                        Done = false;
                    }
                    Thread.Sleep(1000);
                    cnt--;
                    if (cnt == 0)
                    {
                        Done = false;
                    }
                }

            }

            catch (Exception ee)
            {
                // Any failure to start or poll the batch file is only written to the console, and
                // start-up carries on.
                Console.WriteLine(ee);

            }

            SoftwareFtpThread.Start();

            // The indicator is shown only when processSoftwareDir returns a non-empty result and
            // the temp folder below does not exist.
            NewSoftwareFile = processSoftwareDir();
            DirectoryInfo sysFolder = new DirectoryInfo(Environment.SystemDirectory);
            // With the system drive C:\ this is C:\CDC8-TEMP. While that folder exists, the
            // indicator stays hidden whatever processSoftwareDir returned.
            string newsoftwareFolder = Path.Combine(sysFolder.Root.Name, "CDC8-TEMP");
            NewVersion.Visibility = Visibility.Hidden;
            if (Directory.Exists(newsoftwareFolder))
            {
                NewVersion.Visibility = Visibility.Hidden;
            }
            else
            {
                if (NewSoftwareFile != "")
                {
                    NewVersion.Visibility = Visibility.Visible;
                }
            }

            // When iSErrorMsgWindowActive is true none of these timers are armed, so
            // launchTimerCallback is not reached from here. Neither are onLoadedpart2 or the
            // launch threads it starts.
            if (iSErrorMsgWindowActive == false)
            {

                // Thirty seconds after this point the window minimizes; WindowDisableCallback
                // stops the timer, so it fires only once.
                WindowDisableTimer.Interval = TimeSpan.FromMilliseconds((double)30000);
                WindowDisableTimer.Tick += new System.EventHandler(WindowDisableCallback);
                WindowDisableTimer.Start();
                // Called before launchTimer starts, so it always runs ahead of onLoadedpart2.
                TestForConsoleType();





                // launchTimer fires after three seconds, and its callback runs the rest of
                // start-up. CheckSurfaceTimer only gets its interval and handler here and is
                // started later by Launch_Master_CDC8_32_1PC.
                launchTimer.Interval = TimeSpan.FromMilliseconds(3000);
                launchTimer.Tick += new System.EventHandler(launchTimerCallback);
                CheckSurfaceTimer.Interval = TimeSpan.FromMilliseconds(1000);
                CheckSurfaceTimer.Tick += new System.EventHandler(SurfaceCheckTimerCallback);
                launchTimer.Start();
            }
            Console.WriteLine("Done");


        }

        /// <summary>
        /// Second stage of start-up, called from launchTimerCallback with null arguments, which it
        /// does not use. It labels the console mode from the registry, picks warm or cold start
        /// from the newest matching System log event, and builds and parents the UsbControl
        /// objects. It then reads the bridge flag and shows the labels for CDC_ConsoleType, and
        /// starts the LaunchThread and Launcherstart threads last, so they see all of that state.
        /// </summary>
        private void onLoadedpart2(object sender, RoutedEventArgs e)
        {

            RegistryKey key;

            if ((key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                string mode = (string)key.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleMode);
                string hdmode = (string)key.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleHeadAmpControl);
                string Server = (string)key.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ServerName);
                // Labels are set only when both the console mode and the head amp value exist. A
                // server other than local, compared in lower case, wins over the mode.
                if ((mode != null) && (hdmode != null))
                {

                    if (Server.ToLower() != "local")
                    {
                        ConsoleModetext.Content = "Sidecar To " + Server;
                    }
                    else if (mode == CDC_Globals.CDC_Strings.STR_CDC_MasterMode)
                    {
                        ConsoleModetext.Content = STR_DirectConsoleMode;
                    }
                    else if (mode == CDC_Globals.CDC_Strings.STR_CDC_SlaveMode)
                    {
                        // In slave mode the label follows the head amp value: slave gives
                        // STR_MasterHeadAmpMode, and anything else gives STR_SlaveHeadAmpMode.
                        if (hdmode == CDC_Globals.CDC_Strings.STR_CDC_SlaveMode)
                        {
                            ConsoleModetext.Content = MainWindow.STR_MasterHeadAmpMode;
                        }
                        else
                        {
                            ConsoleModetext.Content = MainWindow.STR_SlaveHeadAmpMode;
                        }
                    }
                    else
                    {
                        // An unrecognised mode resets the stored settings to master mode, server
                        // local and console function Normal, and updates CDC_ServerName to match.
                        // No label is set in this pass.
                        key = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                        key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleHeadAmpControl, CDC_Globals.CDC_Strings.STR_CDC_MasterMode);
                        key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleMode, CDC_Globals.CDC_Strings.STR_CDC_MasterMode);
                        CDC_ServerName = "local";
                        key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ServerName, "local");
                        key.SetValue(MainWindow.STR_CDC_ConsoleFunc, "Normal");
                    }
                }
            }
            else
            {
                ConsoleModetext.Content = "";
            }

            bool WarmStartForce = true;
            bool PowerSwitchRestart = false;
            string RaelPowerState = "";
            // ReverseDirection makes the reader return the newest System log event first. The loop
            // below therefore acts on the most recent event with Id 41 or 1074 and stops there.
            var eLogQuery = new EventLogQuery("System", PathType.LogName) { ReverseDirection = true };

            EventLogReader eLogReader = new EventLogReader(eLogQuery);
            string DebugString;
            EventRecord eventInstance = eLogReader.ReadEvent();
            // If the log holds neither Id, the loop reads to the end with WarmStartForce still
            // true, which leads to the forced cold start further down.
            while (eventInstance != null)
            {
                // Id 41 is reported as Disconnect Power Fail. It runs clean.bat, waits five
                // seconds without checking whether the batch finished, and leaves WarmStartForce
                // true, so the start is cold.
                if (eventInstance.Id == 41)
                {
                    WarmStartForce = true;
                    LastStartModetext.Content = "Disconnect Power Fail";
                    DebugString = string.Format("Disconnect Power Fail\n", new object[0]);
                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { DebugString });
                    try
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo();
                        string sysFolder = @"c:\cdc8\clean.bat";
                        startInfo.FileName = sysFolder;
                        startInfo.UseShellExecute = true;
                        Process Cmdprocess = Process.Start(startInfo);
                        Thread.Sleep(5000);
                    }
                    catch (Exception ex55)
                    {
                        DebugString = string.Format("{0}", ex55);
                        this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { DebugString });
                    }
                    break;
                }
                else if (eventInstance.Id == 1074)
                {
                    PowerSwitchRestart = true;
                    WarmStartForce = false;
                    try
                    {
                        // The shutdown type is matched against "power off", "restart" and
                        // "shutdown" below. If parsing throws, the exception is swallowed and
                        // RaelPowerState stays empty, which ends as "Unknown Power Code" and a
                        // cold start.
                        string shutdownType = ConsoleStartMode.ShutdownActionType(eventInstance.ToXml());
                        if (shutdownType != null)
                        {
                            RaelPowerState = shutdownType;
                            DebugString = string.Format("ShutdownActionType 4 {0}\n", RaelPowerState);
                            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), new object[] { DebugString });
                        }
                    }
                    catch (Exception)
                    {
                    }
                    break;
                }
                eventInstance = eLogReader.ReadEvent();
            }


            // Each device gets a thread name string and a GUID. RLeftFaderUpdate,
            // RRightFaderUpdate and Rencoderupdate reuse the same pairs as FaderUpdate,
            // RightFaderUpdate and encoderupdate.
            LeftUserDefUpdate = new UsbControl(LeftUserLayerrSurfaceUsbThreadString, LeftUserLayerGuid);
            RightUserDefUpdate = new UsbControl(RightUserLayerrSurfaceUsbThreadString, RightUserLayerGuid);
            FaderUpdate = new UsbControl(LeftFaderSurfaceUsbThreadString, FaderGuid);
            RightFaderUpdate = new UsbControl(RightFaderSurfaceUsbThreadString, RightFaderGuid);
            encoderupdate = new UsbControl(EncoderSurfaceUsbThreadString, EncoderGuid);
            masterupdate = new UsbControl(CentreSurfaceUsbThreadString, MasterGuid);
            backplainupdate = new UsbControl(MainWindow.IORackUsbThreadString, MainWindow.IORackUsbGiud);
            PwrDistributionUpdate = new UsbControl(MainWindow.PwrDispUsbThreadString, MainWindow.Connected_PowerBoard_Guid);

            PwrSwUpdate = new UsbControl(PwrSwUsbThreadString, MainWindow.PwrSwGuid);
            // WavesIOUpdate is the only one built with two extra byte arguments.
            WavesIOUpdate = new UsbControl(MainWindow.WavesIOSurfaceUsbThreadString, MainWindow.WavesIOSurfaceUsbGiud, (byte)0x82, (byte)0x02);
            RLeftFaderUpdate = new UsbControl(LeftFaderSurfaceUsbThreadString, FaderGuid);
            RRightFaderUpdate = new UsbControl(RightFaderSurfaceUsbThreadString, RightFaderGuid);
            Rencoderupdate = new UsbControl(EncoderSurfaceUsbThreadString, EncoderGuid);
            // SetupParent is called with this window on each of the thirteen objects constructed
            // above.
            FaderUpdate.SetupParent(this);
            RightFaderUpdate.SetupParent(this);


            encoderupdate.SetupParent(this);
            masterupdate.SetupParent(this);



            backplainupdate.SetupParent(this);
            PwrSwUpdate.SetupParent(this);
            WavesIOUpdate.SetupParent(this);
            PwrDistributionUpdate.SetupParent(this);
            LeftUserDefUpdate.SetupParent(this);
            RightUserDefUpdate.SetupParent(this);
            RLeftFaderUpdate.SetupParent(this);
            RRightFaderUpdate.SetupParent(this);
            Rencoderupdate.SetupParent(this);


            // WarmStartForce is false only after an Id 1074 event, which also sets
            // PowerSwitchRestart, so the inner check always passes when reached.
            if (WarmStartForce == false)
            {
                if (PowerSwitchRestart == true)
                {

                    // WarnResetStatus is read straight after PwrSwUpdate is constructed. A restart
                    // always asks for warm, but SetToWarmStartMode still keeps cold when the
                    // stored mode equals STR_LoaderColdStartMode.
                    string lastStart;
                    if (ConsoleStartMode.WarmStart(RaelPowerState, PwrSwUpdate.WarnResetStatus, out lastStart))
                    {
                        SetToWarmStartMode();
                    }
                    else
                    {
                        SetToColdStartMode();
                    }
                    // lastStart comes from ConsoleStartMode.WarmStart and is shown whichever start
                    // mode was chosen.
                    LastStartModetext.Content = lastStart;
                }


                // The stored flag is read back so the label follows what the registry now holds. A
                // missing value is treated as cold and written as the cold flag.
                if ((key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
                {
                    string SMode = (string)key.GetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode);
                    if (SMode != null)
                    {
                        if (SMode == CDC_Globals.CDC_Strings.STR_CDC_ColdStartFlag)
                        {
                            StartModetext.Content = MainWindow.STR_ColdStart;
                        }
                        else
                        {
                            StartModetext.Content = MainWindow.STR_WarmStart;
                        }
                    }
                    else
                    {
                        StartModetext.Content = MainWindow.STR_ColdStart;
                        key = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                        key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Globals.CDC_Strings.STR_CDC_ColdStartFlag);
                        key.Close();
                    }
                }
            }
            else
            {
                // Reached after an Id 41 event or when neither Id was found. The cold flag is
                // written regardless of the stored value, and CreateSubKey makes the key if it is
                // absent.
                LastStartModetext.Content = "Force Cold Start";
                StartModetext.Content = MainWindow.STR_ColdStart;
                key = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                key.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Globals.CDC_Strings.STR_CDC_ColdStartFlag);
                key.Close();
            }
            if ((key = Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                // A missing bridge value is written as STR_NoSam, so later runs find it set.
                // RuningSamFlag decides whether Launch_Sam starts anything.
                string SamMode = (string)key.GetValue(MainWindow.STR_RunningSam);
                if (SamMode != null)
                {
                    if (SamMode == MainWindow.STR_YesSam)
                    {
                        RuningSamFlag = true;
                        SamtModetext.Content = "Running Bridge Server";
                    }
                    else
                    {
                        RuningSamFlag = false;
                        SamtModetext.Content = "";
                    }
                }
                else
                {
                    RuningSamFlag = false;
                    key = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                    key.SetValue(MainWindow.STR_RunningSam, MainWindow.STR_NoSam);
                    key.Close();
                }
            }

            // Which device labels appear depends on CDC_ConsoleType. CDC5_16 shows fader, user,
            // internal and power board labels but no encoder or centre ones. CDC7_16 and CDC7_32
            // add the right bay labels and hide the three RUpdate controls, and any other type
            // shows only the left and centre set.
            if (CDC_ConsoleType == ConsoleTypes.CDC5_16)
            {
                LeftBayLeftFaderText.Visibility = System.Windows.Visibility.Visible;
                LeftBayRightFaderText.Visibility = System.Windows.Visibility.Visible;
                LeftUserText.Visibility = System.Windows.Visibility.Visible;
                RightUserText.Visibility = System.Windows.Visibility.Visible;
                WavesInternalText.Visibility = System.Windows.Visibility.Visible;
                PowerDisBoardText.Visibility = System.Windows.Visibility.Visible;
                InternalAudioText.Visibility = System.Windows.Visibility.Visible;



            }
            else if ((CDC_ConsoleType == ConsoleTypes.CDC7_16) || (CDC_ConsoleType == ConsoleTypes.CDC7_32))
            {
                LeftBayEncoderText.Visibility = System.Windows.Visibility.Visible;
                LeftBayLeftFaderText.Visibility = System.Windows.Visibility.Visible;
                LeftBayRightFaderText.Visibility = System.Windows.Visibility.Visible;
                CentreBayFaderText.Visibility = System.Windows.Visibility.Visible;
                InternalAudioText.Visibility = System.Windows.Visibility.Visible;
                CenterPowerSwText.Visibility = System.Windows.Visibility.Visible;

                WavesInternalText.Visibility = System.Windows.Visibility.Visible;
                PowerDisBoardText.Visibility = System.Windows.Visibility.Visible;
                rightname.Visibility = System.Windows.Visibility.Visible;
                RightBayLeftFaderText.Visibility = System.Windows.Visibility.Visible;
                RightBayRightText.Visibility = System.Windows.Visibility.Visible;
                RightBayEncoderText.Visibility = System.Windows.Visibility.Visible;
                RUpdateLFaders.Visibility = System.Windows.Visibility.Hidden;
                RUpdateRFaders.Visibility = System.Windows.Visibility.Hidden;
                RUpdateEncoders.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                LeftBayEncoderText.Visibility = System.Windows.Visibility.Visible;
                LeftBayLeftFaderText.Visibility = System.Windows.Visibility.Visible;
                LeftBayRightFaderText.Visibility = System.Windows.Visibility.Visible;
                CentreBayFaderText.Visibility = System.Windows.Visibility.Visible;
                InternalAudioText.Visibility = System.Windows.Visibility.Visible;
                CenterPowerSwText.Visibility = System.Windows.Visibility.Visible;

                WavesInternalText.Visibility = System.Windows.Visibility.Visible;
                PowerDisBoardText.Visibility = System.Windows.Visibility.Visible;

            }


            // MainWindow_Closed is attached here, so it is hooked only once this stage has run.
            Closed += new System.EventHandler(MainWindow_Closed);


        // The two worker threads start last, after the UsbControl objects, RuningSamFlag and the
        // start mode registry value are all in place.
        thread = new Thread(new ThreadStart(LaunchThread));
            thread.Start();

            launcherthread = new Thread(new ThreadStart(Launcherstart));
            launcherthread.Start();

        }

        #region Methods
        /// <summary>
        /// Stops its own timer before minimizing, so the 30 second minimize happens once.
        /// </summary>
        public void WindowDisableCallback(object sender, System.EventArgs e)
        {
            WindowDisableTimer.Stop();


            WindowState = System.Windows.WindowState.Minimized;
        }


        /// <summary>
        /// Runs once, three seconds after the timers are armed. It stops launchTimer, then calls
        /// each panel Loaded handler with null sender and arguments, all before onLoadedpart2
        /// constructs the UsbControl objects.
        /// </summary>
        public void launchTimerCallback(object sender, System.EventArgs e)
        {
            launchTimer.Stop();
            Console.WriteLine("done");
            PowerSwbox_Loaded(null, null);
            PowerDispbox_Loaded(null, null);
            Fadertext_Loaded(null, null);
            Backplainbox_Loaded(null, null);
            RightFaderBox_Loaded(null, null);
            Encodertext_Loaded(null, null);
            Mastertext_Loaded(null, null);
            RLeftFaderBox_Loaded(null, null);
            RRightFaderBox_Loaded(null, null);
            REncoderbox_Loaded(null, null);
            WavesIOBox_Loaded(null, null);
            LeftUserDef_Loaded(null, null);
            RightUserDef_Loaded(null, null);
            onLoadedpart2(null, null);

        }

        #endregion

    }


}
