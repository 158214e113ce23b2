/*
 * Runs the launcher's start-up work and posts every progress line and control change to the window
 * through Dispatcher.BeginInvoke. LaunchThread hides the shell taskbar, installs any staged update
 * from the -TEMP folder on the system drive root, and shows firmware update buttons that match the
 * staged .hex files. If there is firmware to flash it stops there; otherwise it starts a named
 * service process when none is running, minimizes the window and prunes old folders on C:\.
 * Launch_Master_CDC5_16 starts the audio and surface processes and stores them in static fields,
 * and Handler kills those processes on console close or shutdown signals. The Win32 helpers find
 * the taskbar and start button so SetVisibility can hide or show both.
 */
namespace ConsoleLauncher
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Net;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using Microsoft.Win32;
    using System.IO;
    using System.Text;

    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;
    using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;
    using Microsoft.Practices.EnterpriseLibrary.Logging.TraceListeners;
    using System.ServiceProcess;
    using Tftp.Net;
    using Ionic.Zip;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The update window status.
        /// </summary>
        /// <param name="a">The a.</param>
        public void UpdateWindowsStatus(int a)
        {
            // Only the value 0 does anything; any other value leaves the window as it is.
            // LaunchThread posts 0 as its last step before pruning folders.
            if (a == 0)
            {
                // Clears Topmost, minimizes the window and removes its taskbar button, which takes
                // the launcher out of view once booting is done.
                this.Topmost = false;
                this.WindowState = WindowState.Minimized;
                this.ShowInTaskbar = false;
            }
        }

        /// <summary>
        /// The on source initialized.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnSourceInitialized(EventArgs e)
        {
            // The window's HWND exists only from this point on, so the message hook can't be added
            // any earlier.
            base.OnSourceInitialized(e);
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            // WndProc now sees each Win32 message sent to this window before WPF handles it.
            source.AddHook(WndProc);
        }

        /// <summary>
        /// The get vista start menu wnd.
        /// </summary>
        /// <param name="taskBarWnd">The task bar wnd.</param>
        /// <returns>The <see cref="IntPtr"/>.</returns>
        private static IntPtr GetVistaStartMenuWnd(IntPtr taskBarWnd)
        {
            // Finds the process that owns the taskbar window, so its threads' windows can be
            // searched for the start button.
            int procId;
            GetWindowThreadProcessId(taskBarWnd, out procId);

            using (Process p = Process.GetProcessById(procId))
            {
                if (p != null)
                {
                    foreach (ProcessThread t in p.Threads)
                    {
                        // Each top-level window of the thread is passed to
                        // MyEnumThreadWindowsProc. A false return from the callback ends the
                        // search for that thread only, and the loop still enumerates the remaining
                        // threads.
                        EnumThreadWindows(t.Id, MyEnumThreadWindowsProc, IntPtr.Zero);
                    }
                }
            }

            // The result comes from the static field that the callback sets. If no caption
            // matches, the field keeps whatever value it held before this call.
            return vistaStartMenuWnd;
        }

        /// <summary>
        /// The handler.
        /// </summary>
        /// <param name="sig">The sig.</param>
        /// <returns>The <see cref="bool"/>.</returns>
        private static bool Handler(CtrlType sig)
        {
            // These four signals kill the child processes in a fixed order, audio first, then
            // left, centre, right, remote and auto, and log each kill. Other signals, such as
            // Ctrl+Break, skip the switch and return true, which reports them as handled.
            switch (sig)
            {
                case CtrlType.CTRL_C_EVENT:
                case CtrlType.CTRL_LOGOFF_EVENT:
                case CtrlType.CTRL_SHUTDOWN_EVENT:
                case CtrlType.CTRL_CLOSE_EVENT:
                    AudioProcess.Kill();
                    Logger.Write("Stopping Audio Process", "General");
                    LeftSurfaceProcess.Kill();
                    Logger.Write("Stopping Left Surface Process", "General");
                    CentreSurfaceProcess.Kill();
                    Logger.Write("Stopping Centre Surface Process", "General");
                    // Right and remote surfaces are checked for null because Launch_Master_CDC5_16
                    // never starts either of them. The other four are killed without a check.
                    if (RightSurfaceProcess != null) RightSurfaceProcess.Kill();
                    Logger.Write("Stopping Right Surface Process", "General");
                    if (RemoteSurfaceProcess != null) RemoteSurfaceProcess.Kill();
                    Logger.Write("Stopping Remote Surface Process", "General");
                    AutoSurfaceProcess.Kill();
                    Logger.Write("Stopping Auto Surface Process", "General");

                    // Environment.Exit ends the process with code 0, so the break and return below
                    // are never reached for these signals.
                    Environment.Exit(0);
                    break;
            }

            return true;
        }

        /// <summary>
        /// The my enum thread callback.
        /// </summary>
        /// <param name="hWnd">The hWnd.</param>
        /// <param name="lParam">The lParam.</param>
        /// <returns>The<see cref="bool"/>.</returns>
        private static bool MyEnumThreadWindowsProc(IntPtr hWnd, IntPtr lParam)
        {
            // The buffer holds 256 characters, and GetWindowText cuts longer window titles to fit.
            // Despite its name, the variable holds the window caption, not the class name.
            StringBuilder className = new StringBuilder(256);
            if (GetWindowText(hWnd, className, className.Capacity) > 0)
            {
                Console.WriteLine(className);
                // Uses an exact, case-sensitive comparison with the stored start-button caption.
                if (className.ToString() == VistaStartMenuCaption)
                {
                    vistaStartMenuWnd = hWnd;
                    // Stores the handle for GetVistaStartMenuWnd and returns false to stop
                    // enumerating this thread's windows.
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The set visibility.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        private static void SetVisibility(bool show)
        {
            // The taskbar is looked up by its window class.
            IntPtr taskBarWnd = FindWindow("Shell_TrayWnd", null);
            // First looks for a Button child of the taskbar that carries the start-button caption.
            IntPtr startWnd = FindWindowEx(taskBarWnd, IntPtr.Zero, "Button", VistaStartMenuCaption);
            if (startWnd == IntPtr.Zero)
            {
                // If there is no such child, tries any top-level Button window. If that also
                // fails, enumerates the windows of every thread in the taskbar's process.
                startWnd = FindWindow("Button", null);
                if (startWnd == IntPtr.Zero)
                {
                    startWnd = GetVistaStartMenuWnd(taskBarWnd);
                }
            }

            // 5 and 0 are the Win32 SW_SHOW and SW_HIDE commands, so one flag shows or hides both
            // windows together.
            ShowWindow(taskBarWnd, show ? 5 : 0);
            ShowWindow(startWnd, show ? 5 : 0);
        }

        /// <summary>
        /// The launch thread.
        /// </summary>
        private void LaunchThread()
        {
            string appver = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), string.Format("CDC6 Console Launcher V{0}\n", appver));

            HideTaskBar();

            // UpdateFlag is reset here and set to 1 only when staged firmware images are found.
            this.UpdateFlag = 0;
            string programDirSrtring = null;
            try
            {
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Looking for CDC8 Updates\n");
                DirectoryInfo systemDir = new DirectoryInfo(Environment.SystemDirectory);
                // The root of the system drive, for example "C:\", combined with the staging
                // folder name.
                programDirSrtring = Path.Combine(systemDir.Root.Name, "CDC8-TEMP");
                // GetFiles throws DirectoryNotFoundException when the staging folder is missing.
                // The outer catch turns that into "No New updates" and boot continues. An empty
                // staging folder skips the whole install.
                if ((uint)Directory.GetFiles(programDirSrtring, "*.*", SearchOption.AllDirectories).GetLength(0) >= 1)
                {
                    CleanPowerDownSpanshot();
                    try
                    {
                        // The same variable now points at the -OLD folder. ClearTempDirectory
                        // later works out its own path rather than relying on this value.
                        programDirSrtring = Path.Combine(systemDir.Root.Name, "CDC8-OLD");

                        DirectoryInfo di = new DirectoryInfo(programDirSrtring);

                        // Deletes the folder and everything in it. A missing folder raises
                        // DirectoryNotFoundException, which the catch below reports.
                        di.Delete(true);
                        this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Deleting DIR CDC8-OLD\n");
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "No CDC8-OLD\n");

                        Logger.Write(string.Format(ex.ToString()), "No File");
                    }

                    string sourcePath = Path.Combine(systemDir.Root.Name, "CDC8-TEMP");

                    // To copy a folder's contents to a new location:
                    // Create a new target folder, if necessary.
                    string targetPath = Path.Combine(systemDir.Root.Name, "CDC8");

                    // Walk the directory and copy the directory and files
                    foreach (string dirPath in Directory.GetDirectories(sourcePath, "*", SearchOption.AllDirectories))
                    {
                        // The folder tree is recreated first so every File.Copy below has a target
                        // folder. Replacing the source prefix maps each path, for example
                        // "C:\X-TEMP\Sub" to "C:\X\Sub".
                        Directory.CreateDirectory(dirPath.Replace(sourcePath, targetPath));
                    }

                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Copying CDC8-TEMP to CDC8\n");

                    foreach (string newPath in Directory.GetFiles(sourcePath, "*.*", SearchOption.AllDirectories))
                    {
                        this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), string.Format("Copying Files {0} to {1}\n", newPath, newPath.Replace(sourcePath, targetPath)));
                        string newfile = newPath.Replace(sourcePath, targetPath);
                        // File.Copy with overwrite throws when the destination is read-only, so
                        // the target goes through RemoveReadOnly before it is replaced.
                        this.RemoveReadOnly(newfile);
                        File.Copy(newPath, newPath.Replace(sourcePath, targetPath), true);
                    }

                    // This copy must run after the install copy above, because it reads DspData
                    // from the folder that was just updated.
                    string sourcePath1 = Path.Combine(systemDir.Root.Name, @"CDC8\DspData");
                    string targetPath1 = Path.Combine(systemDir.Root.Name, "DspData");

                    // Walk the directory and copy the directory and files
                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), string.Format("Create Dir {0}", targetPath1));
                    // CreateDirectory does nothing if the folder already exists.
                    Directory.CreateDirectory(targetPath1);
                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Copying Dsp to CDC8\n");

                    foreach (string dirPath in Directory.GetDirectories(sourcePath1, "*", SearchOption.AllDirectories))
                    {
                        Directory.CreateDirectory(dirPath.Replace(sourcePath1, targetPath1));
                    }

                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Copying Dsp to DspData\n");

                    foreach (string newPath in Directory.GetFiles(sourcePath1, "*.*", SearchOption.AllDirectories))
                    {
                        this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), string.Format("Copying Files {0} to {1}\n", newPath, newPath.Replace(sourcePath1, targetPath1)));
                        string newfile = newPath.Replace(sourcePath1, targetPath1);
                        this.RemoveReadOnly(newfile);
                        File.Copy(newPath, newPath.Replace(sourcePath1, targetPath1), true);
                    }

                    //
                    // Now Check for Firmware Updates
                    //
                    try
                    {
                        // If this subfolder is missing, the catch below reports it and
                        // firmwareavailable keeps its previous value.
                        string newpath = Path.Combine(systemDir.Root.Name, @"CDC8-TEMP\Firmware");
                        string[] files = Directory.GetFiles(newpath, "*.hex*", SearchOption.AllDirectories);
                        // The count includes .hex files in nested subfolders, while the loop below
                        // looks only at the top level. A nested image therefore still triggers
                        // firmware mode even if it shows no button.
                        this.firmwareavailable = (uint)files.GetLength(0);
                        bool TwoScreens = false;
                        // The two-screen flag is captured by the delegates below and decides
                        // whether the second set of fader and encoder buttons is shown.
                        if (CDC_ConsoleType == ConsoleTypes.CDC8_32_A || CDC_ConsoleType == ConsoleTypes.CDC7_32)
                        {
                            TwoScreens = true;
                        }

                        // The "*.hex*" pattern also matches extensions that only begin with .hex,
                        // for example "x.hex.bak".
                        foreach (string file in Directory.GetFiles(newpath, "*.hex*", SearchOption.TopDirectoryOnly))
                        {
                            // Check for User lay or Mixer Update
                            // Contains - detects all user layer hex files
                            if (file.Contains("19211")) // Encoder is 19190 User is 19211 Fader is 19176
                            {
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "UserLayer Update Available\n");
                                // GuiUpdate is overwritten for each match, but BeginInvoke takes
                                // the delegate that exists at call time, so earlier queued updates
                                // still run.
                                this.GuiUpdate = delegate { this.UpdateLeftUser.Visibility = Visibility.Visible; this.UpdateRightUser.Visibility = Visibility.Visible; };
                                // Send is the highest dispatcher priority. These visibility
                                // changes run ahead of the status text queued at the default
                                // Normal priority.
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                            }
                            // Contains - detects all fader hex files
                            if (file.Contains("19176"))
                            {
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Fader Update Available\n");
                                this.GuiUpdate = delegate { this.UpdateLFader.Visibility = Visibility.Visible; this.UpdateRFader.Visibility = Visibility.Visible; if (TwoScreens) { this.RUpdateLFaders.Visibility = Visibility.Visible; this.RUpdateRFaders.Visibility = Visibility.Visible; } };
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                            }

                            // Contains - detects all encoder hex files
                            if (file.Contains("19190"))
                            {
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Encoder Update Available\n");
                                this.GuiUpdate = delegate { this.UpdateEncoders.Visibility = Visibility.Visible; if (TwoScreens) { this.RUpdateEncoders.Visibility = Visibility.Visible; } };
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                            }

                            // Contains - detects all Master hex files
                            if (file.Contains("19184"))
                            {
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Master Update Available\n");
                                // The console type is read when the delegate runs on the
                                // dispatcher thread, so the sidecar type never gets the master
                                // button.
                                this.GuiUpdate = delegate { if (CDC_ConsoleType != ConsoleTypes.CDC8_16_SIDECAR_A) { this.UpdateMaster.Visibility = Visibility.Visible; } };
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                            }

                            // Contains - detects all Backplain hex files
                            if (file.Contains("19193") || file.Contains("19220"))
                            {
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Ext Rack Update Available\n");
                                this.GuiUpdate = delegate { if (CDC_ConsoleType != ConsoleTypes.CDC8_16_SIDECAR_A) { this.updatebackplain.Visibility = Visibility.Visible; } };
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                            }

                            // Contains - detects all Power Switch hex files
                            if (file.Contains("19187"))
                            {
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Power Switch Update Available\n");
                                this.GuiUpdate = delegate { if (CDC_ConsoleType != ConsoleTypes.CDC8_16_SIDECAR_A) { this.updatepowerSW.Visibility = Visibility.Visible; } };
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                            }

                            // Contains - detects all Waves IO hex files
                            if (file.Contains("19154"))
                            {
                                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waves IO Update Available\n");
                                this.GuiUpdate = delegate { if (CDC_ConsoleType != ConsoleTypes.CDC8_16_SIDECAR_A) { this.UpdateWavesIO.Visibility = Visibility.Visible; } };
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                            }
                        }
                    }
                    catch (DirectoryNotFoundException ex)
                    {
                        this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Firmware not found\n");
                        Logger.Write(string.Format(ex.ToString()), "No File");
                    }

                    // end of update check lets update all fw
                    if (this.firmwareavailable >= 1)
                    {
                        this.UpdateFlag = 1;

                        this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Update Firmware then Press Updates Complete\n");
                        this.GuiUpdate = delegate { this.UpdatesComplete_Button.Visibility = Visibility.Visible; };
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Send, this.GuiUpdate);
                        ClearTempDirectory(programDirSrtring, systemDir);
                        this.WindowDisableTimer.Stop();
                        thread.Abort();
                    }

                    // Reached only when no firmware images were counted. ClearTempDirectory then
                    // archives or deletes the staging folder.
                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "CDC8 Updates Installed\n");
                    ClearTempDirectory(programDirSrtring, systemDir);
                }
            }
            catch (DirectoryNotFoundException ex)
            {
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "No New updates to load\n");
                Logger.Write(string.Format(ex.ToString()), "No File");
            }

            // Every path except firmware mode reaches this point, including the case with no
            // staging folder.
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Starting to Boot\n");
            bool serviceRunning = false;
            // Matches on the process name without its extension. The first match ends the scan.
            foreach (Process p in Process.GetProcesses())
            {
                if (p.ProcessName == "Tftpd32_svc")
                {
                    serviceRunning = true;
                    break;
                }
            }

            if (!serviceRunning)
            {
                // Starts the service only when no process with that name is running, so a second
                // launch does not start it again.
                StartService("Tftpd32_svc", 1000);
            }

            // Passes 0, which makes UpdateWindowsStatus minimize and hide the window.
            this.Dispatcher.BeginInvoke(
                new UpdateWindowStatusDelegate(this.UpdateWindowsStatus), DispatcherPriority.Normal, 0);
            // The folder clean-up runs on this thread after the minimize is queued.
            this.runHideList();
        }

        /// <summary>
        /// The run hide list.
        /// </summary>
        private void runHideList()
        {
            RegistryKey adv;

            // Force the Windows Explorer to display hidden files
            try
            {
                // Opens the key for writing. If the key is absent, nothing is written.
                if ((adv = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Advanced", true)) != null)
                {
                    // If the value is missing or not an integer, the cast throws. The empty catch
                    // then skips the write and start-up goes on.
                    if ((int)adv.GetValue("Hidden") != 2)
                    {
                        adv.SetValue("Hidden", 2);
                    }

                    adv.Close();
                }
            }
            catch
            {
            }

            // This path is fixed to drive C, while the update code uses the root of the system
            // drive.
            string path = @"C:\";

            //// This is to resolve issue with DspData Dir getting removed.  52-60
            this.RemoveReadOnly(@"c:\DspData");
            // Matches root folders whose names start with Dsp, for example C:\DspData. Only the
            // two .ldr files inside each one are removed.
            var results = from dir in Directory.EnumerateDirectories(path, "Dsp*") select dir;

            foreach (string dirTest in results)
            {
                this.RemoveReadOnly(dirTest);
                string file1 = dirTest + @"\Dsp1.ldr";
                string file2 = dirTest + @"\Dsp1_efx.ldr";
                this.DeleteFile(file1);
                this.DeleteFile(file2);
            }

            // Whole folders with these prefixes are deleted recursively. This block has no try, so
            // a failed delete stops runHideList at that point.
            results = from dir in Directory.EnumerateDirectories(path, "CDC5_*") select dir;
            foreach (string dirTest in results)
            {
                this.RemoveReadOnly(dirTest);
                DirectoryInfo di = new DirectoryInfo(dirTest);
                di.Delete(true);
            }

            results = from dir in Directory.EnumerateDirectories(path, "CDC6_*")
                      select dir;

            foreach (string dirTest in results)
            {
                this.RemoveReadOnly(dirTest);
                DirectoryInfo di = new DirectoryInfo(dirTest);
                di.Delete(true);
            }

            results = from dir in Directory.EnumerateDirectories(path, "CDC7_*")
                      select dir;

            foreach (string dirTest in results)
            {
                this.RemoveReadOnly(dirTest);
                DirectoryInfo di = new DirectoryInfo(dirTest);
                di.Delete(true);
            }

            results = from dir in Directory.EnumerateDirectories(path, "CDC8_*")
                      select dir;

            foreach (string dirTest in results)
            {
                this.RemoveReadOnly(dirTest);
                DirectoryInfo di = new DirectoryInfo(dirTest);
                di.Delete(true);
            }

            // The host name is compared in lower case, so either listed machine name matches
            // whatever its case. A match only writes a line to the console.
            string HostName = Dns.GetHostName();

            if (HostName.ToLower() == "devstation1" || HostName.ToLower() == "devstation2")
            {
                Console.WriteLine("Debug");
            }
        }

        /// <summary>
        /// The delete file.
        /// </summary>
        /// <param name="Path">The path.</param>
        private void DeleteFile(string Path)
        {
            // A missing file is skipped, and any exception from the delete is swallowed, so
            // callers never see a failure.
            try
            {
                if (File.Exists(Path))
                {
                    File.Delete(Path);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The change file.
        /// </summary>
        /// <param name="Path">The path.</param>
        private void ChangeFile(string Path)
        {
            // Only an existing directory gets Hidden and System added to its current attributes. A
            // file path fails this test and is left unchanged.
            if (Directory.Exists(Path))
            {
                FileAttributes attributes = File.GetAttributes(Path);

                // hide the file
                File.SetAttributes(Path, File.GetAttributes(Path) | FileAttributes.Hidden | FileAttributes.System);
                Console.WriteLine("The {0} file is now hidden.", Path);
            }
        }

        /// <summary>
        /// The remove attribute.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        /// <param name="attributesToRemove">The attributes to remove.</param>
        /// <returns>The <see cref="FileAttributes"/>.</returns>
        private FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
        {
            // Clears just the given bits. For example, ReadOnly|Hidden with ReadOnly removed
            // leaves Hidden.
            return attributes & ~attributesToRemove;
        }

        /// <summary>
        /// The clear temp directory.
        /// </summary>
        private void ClearTempDirectory(string ProgramDirSrtring, DirectoryInfo di)
        {
            // Archives the staging folder under a versioned name when it holds Version.org, and
            // deletes it when it doesn't.
            try
            {
                var systemdrive = new DirectoryInfo(Environment.SystemDirectory);
                string pname = systemdrive.Root.ToString();
                string file = Path.Combine(pname, @"CDC8-TEMP\Version.org");
                // The passed-in path is replaced here, so the folder used is always the -TEMP
                // folder under the system drive root.
                ProgramDirSrtring = Path.Combine(pname, "CDC8-TEMP");
                // Combining a single element returns it unchanged, so newfile starts as the root,
                // for example "C:\".
                string newfile = Path.Combine(new string[] { di.Root.Name });
                if (File.Exists(file))
                {
                    // Version.org holds '|'-separated fields, and the first three form the archive
                    // name. For example, "A|B|C" gives "C:\A_B_C".
                    String[] verinfo = File.ReadAllText(file).Split('|');
                    newfile += String.Format("{0}_{1}_{2}", verinfo[0], verinfo[1], verinfo[2]);
                    try
                    {
                        // An archive with the same name is deleted first, because Directory.Move
                        // fails when the destination already exists.
                        if (Directory.Exists(newfile))
                        {
                            DirectoryInfo newdi = new DirectoryInfo(newfile);
                            newdi.Delete(true);
                        }

                        // Source and destination are on the same root, so the move is a rename.
                        // Any failure is only written to the console.
                        Directory.Move(ProgramDirSrtring, newfile);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e.Message);
                    }   
                }
                else
                {
                    ProgramDirSrtring= Path.Combine(di.Root.Name,"CDC8-Temp");
                    DirectoryInfo d1i = new DirectoryInfo(ProgramDirSrtring);
                    // DeleteDirectory swallows its own errors, so the "Deleted" line is posted
                    // even if the delete failed.
                    MainWindow.DeleteDirectory(ProgramDirSrtring);
                    this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Deleted CDC8-TEMP\n");
                }   
            }
            catch (DirectoryNotFoundException ex)
            {
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "CDC8-TEMP not found\n");
                Logger.Write(string.Format(ex.ToString()), "No File");
            }
    }

        /// <summary>
        /// The delete directory.
        /// </summary>
        /// <param name="path">The path.</param>
        public static void DeleteDirectory(string path)
        {
            try
            {
                // Setting Normal attributes on the root and then on every nested entry lets the
                // recursive delete succeed on read-only items.
                var directory = new DirectoryInfo(path) { Attributes = FileAttributes.Normal };

                foreach (var info in directory.GetFileSystemInfos("*", SearchOption.AllDirectories))
                {
                    info.Attributes = FileAttributes.Normal;
                }

                // Any failure, including a missing path, is caught and written to the console, and
                // callers are not told.
                directory.Delete(true);
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp);
            }
        }

        /// <summary>
        /// The launch_ master_ cd c5_16.
        /// </summary>
        private void Launch_Master_CDC5_16()
        {
            // Starts the audio process, then the left, centre and auto surfaces, each from the
            // system drive root plus a static path. If any start fails, the method returns and the
            // processes already started keep running.
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Loading CDC5 Master Single PC\n");

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for DSP to Boot\n");
            DirectoryInfo systemDir = new DirectoryInfo(Environment.SystemDirectory);

            // The backplane updater is disposed before the audio start. The other update objects
            // are disposed only after the audio process has started.
            backplainupdate.Dispose();
            try
            {
                string Process = systemDir.Root.Name + MainWindow.AudioProcessPath;
                Logger.Write(string.Format("Starting New CDC5 Audio Process"), "General");
                // The process is stored in a static field so Handler can kill it later.
                MainWindow.AudioProcess = System.Diagnostics.Process.Start(Process, "/NumDSP:8");
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString()), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "********Can't Start Audio Process*********\n");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            FaderUpdate.Dispose();
            encoderupdate.Dispose();
            masterupdate.Dispose();
            RightFaderUpdate.Dispose();
            RLeftFaderUpdate.Dispose();
            RRightFaderUpdate.Dispose();
            Rencoderupdate.Dispose();
            PwrSwUpdate.Dispose();
            WavesIOUpdate.Dispose();
            PwrDistributionUpdate.Dispose();
            LeftUserDefUpdate.Dispose();
            RightUserDefUpdate.Dispose();

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Audio Started\n");

            // Launch the surfaces
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Left Surface\n");
            try
            {
                string Process = systemDir.Root.Name + MainWindow.MainSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Left Surface Process"), "General");
                // The left surface connects to the configured server name, while the centre and
                // auto surfaces use "local".
                string cmdLine = "/Name:LeftMasterSurface /Server:" + CDC_ServerName + " /ScreenNumber:1";
                MainWindow.LeftSurfaceProcess = System.Diagnostics.Process.Start(Process, cmdLine);
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString()), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "*******Can't Start LeftSurface Process*******\n");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Left Surface Started\n");

            // Launch_CentreSurface
            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Waiting for Centre Surface\n");
            try
            {
                string Process = systemDir.Root.Name + MainWindow.CentreSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Centre Surface Process"), "General");

                CentreSurfaceProcess = System.Diagnostics.Process.Start(Process, "/Name:CentreMasterSurface /Server:local /ScreenNumber:1");
                // CheckSurfaceTimer starts only after the centre surface has launched.
                CheckSurfaceTimer.Start();
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString()), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "******Can't Start Centre Surface*****\n");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Centre Surface Started\n");

            // Auto Surface
            try
            {
                string Process = systemDir.Root.Name + MainWindow.AutoSurfaceProcessPath;
                Logger.Write(string.Format("Starting New Auto Surface Process"), "General");

                // The auto surface gets no /Name argument, unlike the left and centre surfaces.
                AutoSurfaceProcess = System.Diagnostics.Process.Start(Process, "/Server:local /ScreenNumber:1");
            }
            catch (Exception ex)
            {
                Logger.Write(string.Format(ex.ToString()), "General");
                Logger.Write(string.Format("Press any key to exit"), "General");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "******Can't Start Auto Surface*****\n");
                this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Please Re-Load Software\n");
                return;
            }

            this.Dispatcher.BeginInvoke(new UpdateProgressStatus(UpdateTextStatus), "Auto Surface Started\n");
        }
    }
}
