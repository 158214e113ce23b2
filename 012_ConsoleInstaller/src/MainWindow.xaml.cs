namespace ConsoleInstaller {
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.Diagnostics;
    using System.IO;
    using System.Management;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;

    /// <summary>
    /// Galritra HSTD installer. Will install the specified apps to the new system
    /// and setup the console layout and then launch the console.
    /// If at any point an executable fails to start the user is asked how to continue
    /// </summary>
    public partial class MainWindow : Window, IDisposable {

        private const string DefaultDisplayString = "EcoOS V1.01";

        /// <summary>Gui delegate for running cross thread gui operations</summary>
        public delegate void GuiDelegate();

        private GuiDelegate gui;
        private Thread MainThread;
        private NetworkConnection network;
        private TouchScreen ScreenSetup;

        /// <summary>
        /// The root of the system directory keeps its trailing separator, for example "C:\" from
        /// "C:\Windows\System32". Paths are appended to it directly, so "Install\Bginfo.exe"
        /// becomes "C:\Install\Bginfo.exe".
        /// </summary>
        private static readonly DirectoryInfo di = new DirectoryInfo(Environment.SystemDirectory);
        /// <summary>Root of operating system</summary>
        public static readonly string RootDirectory = di.Root.Name;

        /// <summary>A sync for locking threads</summary>
        public Barrier ThreadSync = new Barrier(2);

        /// <summary>Name of system</summary>
        public readonly string ComputerName = Environment.MachineName;

        /// <summary>
        /// The apps list
        /// </summary>
        private static app[] apps = new app[] {
            new app() {info = new ProcessStartInfo(RootDirectory + "Program Files (x86)\\eGalaxTouch\\MonitorMapping.exe") {}, instructions = ""},
            new app() {info = new ProcessStartInfo(RootDirectory + "\\Tftpd64_SE\\tftpd64_svc.exe") {Arguments = "-install"}, instructions = "", timeout = 1},
        };
        /// <summary>
        /// A class to set app info
        /// </summary>
        public class app
        {
            /// <summary>
            /// start info
            /// </summary>
            public ProcessStartInfo info { get; set; }
            /// <summary>
            /// information to be seen by the user regarding installation process
            /// </summary>
            public string instructions { get; set; }
            /// <summary>Maximum run time for the operation</summary>
            public int timeout { set; get; }

            /// <summary>
            /// default struct vals
            /// </summary>
            public app()
            {
                // A timeout of 0 makes InstallApps use the LaunchApp overload that waits with no
                // limit.
                timeout = 0; instructions = "";
            }
        }
        /// <summary>
        /// list of installer apps
        /// </summary>
        public List<app> AppList = new List<app>(apps);
        /// <summary>
        /// Process running the console launcher
        /// </summary>
        private readonly Process LauncherProcess = new Process();
        /// <summary>
        /// Installer process to replace
        /// </summary>
        public Process InstallerProcess = new Process();
        private static StringCollection ComboBoxItems = new StringCollection(){
            "Run Setup", "Full Install Sequence", "DSP Connection", "EcoHardwire Connection","Display","Touch Screen(s)"};

        /// <summary>Class constructor</summary>
        public MainWindow() {
            InitializeComponent();
            // These objects get this window before anything runs. The install thread uses network
            // later.
            ScreenSetup = new TouchScreen(this);
            network = new NetworkConnection(this);
            // This runs on the UI thread and waits without limit for the background tool to exit,
            // so the window is not shown before that.
            SetDesktopBackground();
            // The window is placed at the position that SharedResources.ScreenData reports for
            // index 0.
            Top = SharedResources.ScreenData.Y(0);
            Left = SharedResources.ScreenData.X(0);
            InstallProgress.Value = 0;
            InstallProgress.Maximum = 6;
            AppComboBox.ItemsSource = ComboBoxItems;
        }

        /// <summary>
        /// A placeholder function for initializing window components and variables
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">Event handler</param>
        private void Window_Loaded(object sender, RoutedEventArgs e) {

            this.UpdateDisplayText(DefaultDisplayString);

            // Installed defaults to False, so a fresh profile always takes the install branch.
            if (ConsoleInstalled())
            {
                MainThread = new Thread(() => RunConsoleSequence());
                MainThread.Start();
            }
            else
            {
                MainThread = new Thread(() => RunInstallSequence());
                // Only the install thread is set to STA. The launch-only thread keeps the default
                // apartment.
                MainThread.SetApartmentState(ApartmentState.STA);
                MainThread.Start();
            }
        }

        /// <summary>
        /// Run Console Installer Thread
        /// </summary>
        private void RunConsoleSequence()
        {
            try
            {
                RunConsole();
            }
            catch (Exception ex)
            {
                ErrorMessage("Launch Error", ex.ToString());
            }
        }

        /// <summary>
        /// Run Console Installer Thread
        /// </summary>
        private void RunInstallSequence()
        {
            try
            {
                DisplayResolution.CheckDisplays();
                // The background is set again here, after CheckDisplays, using the shared
                // InstallerProcess.
                SetDesktopBackground(); network.TurnOffPasswordProtectedSharing();
                InstallApps();
                // The flag is set and saved only after InstallApps returns. If an earlier step
                // throws, it stays false and the next start runs the install again.
                ConsoleInstaller.Properties.Settings.Default.Installed = true;
                ConsoleInstaller.Properties.Settings.Default.Save();
                RunConsoleSequence();
            }
            catch (Exception ex)
            {
                ErrorMessage("Install Error", ex.ToString());
            }
        }

        /// <summary>
        /// Threaded function that will install all applications in the list.
        /// Easily expandable and stops install process if error is encountered.
        /// </summary>
        private void InstallApps()
        {
            // Each entry reuses InstallerProcess, so LaunchApp replaces its StartInfo every time.
            // A failing entry is reported through ErrorMessage and the loop moves on to the next
            // one.
            foreach(app item in AppList)
            {
                try
                {
                        if (item.timeout > 0)
                            LaunchApp(InstallerProcess, item.info, item.timeout);
                        else
                            LaunchApp(InstallerProcess, item.info);
                }
                catch (Exception ex) {
                    ErrorMessage("Install Error", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Can update display text on gui form
        /// </summary>
        /// <param name="text">Text to display to user</param>
        public void UpdateDisplayText(string text)
        {
            // The delegate captures its own text. If another call reassigns gui before this one
            // runs, the queued update still shows the right text.
            gui = delegate {
                ProgressLabel.Content = text;
            };
            // BeginInvoke returns without waiting, so any thread can call this. Send is the
            // highest dispatcher priority.
            Dispatcher.BeginInvoke(DispatcherPriority.Send, gui);
        }

        /// <summary>
        /// Resets display label back to default text
        /// </summary>
        public void SetDisplayTextToDefault()
        {
            gui = delegate
            {
                ProgressLabel.Content = "Galritra CDC";
            };
            Dispatcher.BeginInvoke(DispatcherPriority.Send, gui);
        }

        /// <summary>
        /// Switcher to run sequence based on whether the user has already installed the software
        /// </summary>
        /// <returns>true if the installation is complete</returns>
        private bool ConsoleInstalled()
        {
            if (ConsoleInstaller.Properties.Settings.Default.Installed)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A function that sets the background image of the desktop using BGInfo
        /// </summary>
        private void SetDesktopBackground() {
            ProcessStartInfo info = new ProcessStartInfo(string.Concat(RootDirectory, "Install\\Bginfo.exe")) {
                Arguments = RootDirectory + "Install\\EcoBackground.bgi /timer:0 /accepteula"
            };
            LaunchApp(InstallerProcess, info);
        }

        private enum ConnectionStatus
        {
            UNPLUGGED, IDENTIFYING, CONNECTED, UNIDENTIFIED, ERROR
        }

        enum ConsoleTypes
        {
            CDC8_32_1PC, CDC8_32_2PC, CDC8_16, CDC8_16S
        }

        /// <summary>
        /// Run console will launch the console launcher from the root directory unless it is already running.
        /// This function will be called at the end of either install sequence or immediately
        /// if the system is already setup. MainWindow is then hidden so that the console is shown.
        /// </summary>
        private void RunConsole()
        {
            if (!ConsoleRunning())
            {
                // For example, ConsoleType "2" passes "/Type:2" to the launcher.
                ProcessStartInfo info = new ProcessStartInfo(string.Concat(RootDirectory, LauncherProcessPath))
                {
                    Arguments = string.Format("/Type:{0}", Properties.Settings.Default.ConsoleType)
                };
                // WaitForExit takes milliseconds, so a timeout of 1 waits at most 1 ms. The
                // launcher keeps running after this returns.
                LaunchApp(LauncherProcess, info, 1);
            }

            // The window is hidden whether or not the launcher was started here.
            gui = delegate
            {
                this.Visibility = Visibility.Hidden;
            };
            Dispatcher.BeginInvoke(DispatcherPriority.Send, gui);
        }

        /// <summary>
        /// Find the launcher using Process.GetProcesses()
        /// </summary>
        /// <returns>True of the ConsoleLauncher.exe process is running</returns>
        private bool ConsoleRunning()
        {
            Process[] processes = Process.GetProcesses();

            foreach (Process process in processes)
            {
                // ProcessName has no ".exe" suffix. The comparison ignores case and matches any
                // process with that name, whatever its path.
                if (process.ProcessName.ToLower() == "ConsoleLauncher".ToLower())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Calls the process start and start.WaitForExit to start the processes and have the threads wait
        /// </summary>
        /// <param name="app">The process to be used</param>
        /// <param name="info">The info to setup the process</param>
        public void LaunchApp(Process app, ProcessStartInfo info) {
            try
            {
                app.StartInfo = info;
                app.Start();
                // This blocks the calling thread until the process exits. Start failures are
                // reported here and not rethrown, so callers carry on.
                app.WaitForExit();
            }
            catch (Exception ex)
            {
                ErrorMessage("Installation Error", string.Format("Error installing {0}\r{1}", info.FileName,ex));
            }
        }

        /// <summary>
        /// Calls the process start and start.WaitForExit to start the processes and have the threads wait
        /// </summary>
        /// <param name="app">The process to be used</param>
        /// <param name="info">The info to setup the process</param>
        /// <param name="Timeout">Set a timeout for the wait!</param>
        public void LaunchApp(Process app, ProcessStartInfo info, int Timeout)
        {
            try
            {
                app.StartInfo = info;
                app.Start();
                // The wait is in milliseconds. When it elapses, the process keeps running and the
                // caller continues.
                app.WaitForExit(Timeout);
            }
            catch (Exception ex)
            {
                ErrorMessage("Installation Error", string.Format("Error installing {0}\r{1}", info.FileName, ex));
            }
        }

        /// <summary>
        /// Function passes in information to be displayed to the user and if yes then shutdown the system, no
        /// continue anything else displays command line
        /// </summary>
        /// <param name="error">Header</param>
        /// <param name="message">Message</param>
        public void ErrorMessage(string error, string message) {
            string prompt = "\nWould you like to shutdown the system?\r" +
                "Select Yes to shutdown, No to continue or Cancel to launch the command line.";
            ProcessStartInfo info = new ProcessStartInfo();
            // The message box blocks the calling thread until the user answers. No simply returns,
            // and the caller goes on.
            MessageBoxResult msgbox = MessageBox.Show(message + prompt, error, MessageBoxButton.YesNoCancel, MessageBoxImage.Error);
            if (msgbox == MessageBoxResult.Yes) {
                // "/s /t 0" shuts down with no delay.
                info.FileName = "shutdown"; info.Arguments = "/s /t 0"; Process.Start(info);
            } else if (msgbox == MessageBoxResult.Cancel) {
                // The "runas" verb requests an elevated prompt. It needs UseShellExecute, which is
                // true by default on .NET Framework.
                info.FileName = "cmd"; info.Verb = "runas"; Process.Start(info);
            }
        }

        /// <summary>
        /// Allows user to manually instruct the installer on when to continue
        /// It will wait until the Next button is pressed by the user or just displays display info for an installation
        /// </summary>
        /// <param name="instruction">hints for what to do at the current time</param>
        public void InstructUserAndWaitForNext(string instruction)
        {
            gui = delegate
            {
                ProgressLabel.Content = instruction; NextButton.IsEnabled = true;
            };
            Dispatcher.BeginInvoke(DispatcherPriority.Send, gui);
            // The Barrier has two participants. The worker stays here until the Next handler also
            // signals, and then both are released together.
            ThreadSync.SignalAndWait();
            UpdateDisplayText(DefaultDisplayString);
        }

        /// <summary>
        /// Code for the next button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            // Next is enabled only while the worker waits at the barrier, so this call completes
            // the phase and returns. The button is then disabled until the next instruction.
            ThreadSync.SignalAndWait();
            NextButton.IsEnabled = false;
        }

        /// <summary>
        /// Runs the picked step on its own thread, as Window_Loaded runs the sequence; its prompts
        /// wait for Next. "Run Setup" is the list's title and runs nothing, and a pick while a step
        /// still runs is left, as both would wait on the one barrier.
        /// </summary>
        private void AppComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ThreadStart step = null;
            switch (AppComboBox.SelectedItem as string)
            {
                case "Full Install Sequence": step = RunInstallSequence; break;
                case "DSP Connection": step = network.SetupDspConnection; break;
                case "EcoHardwire Connection": step = network.SetupEcoHardwireConnection; break;
                case "Display": step = DisplayResolution.CheckDisplays; break;
                case "Touch Screen(s)": step = ScreenSetup.InstallTouchScreenSoftware; break;
            }
            if ((step == null) || ((MainThread != null) && MainThread.IsAlive))
                return;

            MainThread = new Thread(() =>
            {
                try
                {
                    step();
                }
                catch (Exception ex)
                {
                    ErrorMessage("Install Error", ex.ToString());
                }
            });
            MainThread.SetApartmentState(ApartmentState.STA);
            MainThread.Start();
        }

        [System.Runtime.InteropServices.DllImport("user32", EntryPoint = "SetCursorPos")]
        public static extern int SetCursorPos(int x, int y);

        /// <summary>
        /// These are mouse_event flags and can be combined bitwise, for example LEFTDOWN | LEFTUP =
        /// 0x0006 for a click.
        /// </summary>
        public const int MOUSEEVENTF_MOVE = 0x0001;

        public const int MOUSEEVENTF_LEFTDOWN = 0x0002;
        public const int MOUSEEVENTF_LEFTUP = 0x0004;

        public const int MOUSEEVENTF_RIGHTDOWN = 0x0008;

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
        public static extern void mouse_event(int dwFlags, int dx, int dy,
                                              int cButtons, int dwExtraInfo);

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public void Dispose()
        {
            // SuppressFinalize skips the finalizer, since the Process objects are already
            // released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // If disposing equals true, dispose all managed
            // and unmanaged resources.
            if (disposing)
            {
                // Dispose managed resources.
                if (InstallerProcess != null)
                    InstallerProcess.Dispose();
                if (LauncherProcess != null)
                    LauncherProcess.Dispose();
                if (PowerSetupProcess != null)
                    PowerSetupProcess.Dispose();
            }
        }
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~MainWindow()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
        const string PowerSetupPath = "powercfg";
        readonly Process PowerSetupProcess = new Process();

        //Settings configuration for Launcher!!
        const string LauncherProcessPath = "Launcher\\ConsoleLauncher.exe";
    }
}
