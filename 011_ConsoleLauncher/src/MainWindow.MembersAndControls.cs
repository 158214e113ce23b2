/*
 * Builds the launcher window's controls in code and holds the handlers behind them. The window is
 * a viewbox of status labels and a text box plus Update button for each board, with a hidden
 * calibration grid of Left, Right and Master tabs laid over it. The three firmware handlers here
 * share one sequence: pause the other board updaters' timers, ask the chosen board to reset, then
 * start the HID bootloader. Other code downloads update zips by FTP and scans them for a newer
 * package than the registry records. A timer callback watches the centre surface process and
 * offers shutdown, restart or waiting. Static fields share the console type, launch arguments and
 * timers, and `InitializeComponent` must run before any handler, because every control field stays
 * null until it does.
 */
using System;
using System.IO;
using System.Linq;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Globalization;
using System.Windows.Threading;
using System.Text.RegularExpressions;
using Microsoft.Win32;
using CDC_Globals;
using System.Collections.Generic;

using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace ConsoleLauncher
{
    /// <summary>
    /// Launcher main window
    /// </summary>
    public partial class MainWindow : Window, IDisposable
    {
        #region ----- MEMBERS -----
        public static string STR_CDC_ConsoleFunc = "CDC_ConsoleFunc";
        public static string STR_GALRITRA_InfoKey = "Galritra";
        public static string STR_CDC8_NoShutdown = "CDC8_NoShutdown";
        
        //Console Type 
        public enum ConsoleTypes
        {
            /// <summary>
            /// Members are numbered from 0 in declaration order, so CDC8_32_1PC is 0, CDC5_16 is 7
            /// and CDC7_16 is 16; inserting or reordering members renumbers everything after the
            /// change.
            /// </summary>
            CDC8_32_1PC = 0,    //CDC8 Standard (32-channel)
            CDC8_32_2PC_LEFT,   //CDC8 32-Ch Left console Using two PCs
            CDC8_32_2PC_RIGHT,  //CDC8 32-Ch Right console Using two PCs
            CDC8_16,            //CDC8 16-Ch
            CDC8_16_SIDECAR_A,  // CDC8 16-ch Sidecar with Master
            CDC8_16_SIDECAR_B,  // CDC8 16-ch Sidecar without Master
            CDC8_DEMO_SIDECAR,  // CDC8 demo Sidecar

            CDC5_16,            //CDC5 16-Ch
            CDC6_16,            //Cdc6 16-Ch

            CDC7_32,            //CDC7 (32-channel)

            CDC6_SIDECAR_A,      //CDC6 16Ch with Master
            CDC6_SIDECAR_B,      //CDC6 16Ch without Master
            CDC5_SIDECAR_A,      //CDC5 16Ch with Master
            CDC5_SIDECAR_B,      //CDC5 16Ch without Master
            CDC8_DUFF,         //UNKNOWN Console
            CDC8_32_A,         //CDC8 32-Ch, right-hand screen with its own fader and encoder boards
            CDC7_16,           //CDC7 16-Ch
        }

        /// <summary>
        /// These values are the Windows console control event codes, so the gap at 3 and 4 follows
        /// that numbering and must be kept if the values are passed to or from Windows.
        /// </summary>
        private enum CtrlType
        {
            CTRL_C_EVENT = 0,
            CTRL_BREAK_EVENT = 1,
            CTRL_CLOSE_EVENT = 2,
            CTRL_LOGOFF_EVENT = 5,
            CTRL_SHUTDOWN_EVENT = 6
        }

        /// <summary>
        /// Numbered 0 to 7 in declaration order, AudioServeID first and SlaveConsoleRightServeID
        /// last.
        /// </summary>
        public enum eServerIDs
        {
            AudioServeID = 0,
            MasterConsoleCentreServeID,
            MasterConsoleLeftServeID,
            MasterConsoleRightServeID,
            RemoteControlServerID,
            SlaveConsoleCentreServeID,
            SlaveConsoleLeftServeID,
            SlaveConsoleRightServeID
        }

        /// <summary>
        /// Inside this class the name EventHandler means this delegate, so a handler of the
        /// standard object/EventArgs shape must spell out System.EventHandler.
        /// </summary>
        private delegate bool EventHandler(CtrlType sig);
        public delegate void UpdateProgressStatus(string s);
        public delegate void UpdateUsbProgressStatus();
        public delegate void UpdateUsbtextbox();
        public delegate void UpdateWindowStatusDelegate(int a);
        public delegate void WavesFirmwareUpdater();

        /// <summary>
        /// Created unowned and static, so every MainWindow instance shares one mutex; a Mutex must
        /// be released by the thread that acquired it.
        /// </summary>
        public static System.Threading.Mutex CalibrationMutex = new System.Threading.Mutex(); //Calib Mutex

        public static bool iSConsoleTypeWindowActive = false;
        public static bool iSErrorMsgWindowActive = false;
        /// <summary>
        /// Read by CalibWindow_Click to choose which calibration tabs to hide; with the default, no
        /// tab is changed there.
        /// </summary>
        public static ConsoleTypes CDC_ConsoleType = ConsoleTypes.CDC8_32_1PC; //Console Type 

        public static string CDC_ServerName = "local"; //Server Names
        public static string ChannelsOut = ""; //Launch Args - Passing Number of channels enabled
        public static string ConsoleType = ""; //Launch Args - Passing Console Left of Right
        public static string BussOut = ""; //Launch Args - Passing Number of Buss
        public static string LcrOut = ""; //Launch Args - Passing LCR
        public static string BayName = "No_NameSet"; // Launch Args - Naming a desk Bay
        /// <summary>
        /// Created when the type initialises, so this DispatcherTimer belongs to the dispatcher of
        /// the thread that first touches MainWindow; SoftwareUpGrade_click stops it while the
        /// upgrade dialog is open.
        /// </summary>
        public static DispatcherTimer launchTimer = new DispatcherTimer(); // Timer for launching Centre Surface.
        static private IntPtr vistaStartMenuWnd = IntPtr.Zero; //Window

        /// <summary>
        /// Holds one zip entry parsed by processSoftwareDir; dateCode is compared first, and
        /// Version only breaks a tie between equal dates.
        /// </summary>
        private class updateformat
        {
            public int dateCode;
            public float Version;
            public string VersionString;
            public string DateString;
            public string FileName;
        }

        #endregion MEMBERS

        #region ----- CONTROLS -----
        internal MainWindow LoaderWindow;
        internal Viewbox viewbox;
        internal TextBox Statustext;
        internal Button button1;
        internal Button button2;
        internal TextBox LeftBayLeftFaderText;
        internal TextBox LeftBayEncoderText;
        internal TextBox LeftUserText;
        internal TextBox CentreBayFaderText;
        internal TextBox RightUserText;
        internal Button UpdateLFader;
        internal Button UpdateRFader;
        internal Button UpdateEncoders;
        internal Button UpdateMaster;
        internal Button UpdateLeftUser;
        internal Button UpdateRightUser;
        internal TextBox LeftBayRightFaderText;
        internal TextBlock rightname;
        internal Run ML_0074;
        internal Button UpdatesComplete_Button;
        internal TextBox InternalAudioText;
        internal Button updatebackplain;
        internal Button CalibWindow;
        internal Button ConsoleTypeWindow;
        internal Label Loader_Title;
        internal Label Loader_ConsoleName;
        internal TextBox CenterPowerSwText;
        internal Button updatepowerSW;
        internal Grid CalibGrid;
        internal TabControl TC;
        internal TabItem LeftItem;
        internal Button SetLeftZero;
        internal TextBox LeftItemText;
        internal TabItem RightItem;
        internal TextBox RightItemText;
        internal Button SetRightZero;
        internal TabItem MasterItem;
        internal TextBox MasterItemText;
        internal Button SetMasterZero;
        internal Button MasterSetButton;
        internal Button CalFinished;
        internal TextBlock rightname_Copy;
        internal Button Language_Select;
        internal Label ConsoleModetext;
        internal Label StartModetext;
        internal Label LastStartModetext;
        internal Label SamtModetext;
        internal Label SoftwareCurrentVersion;
        internal Label NewVersion;
        internal TextBox WavesInternalText;
        internal Button UpdateWavesIO;
        internal TextBox RightBayEncoderText;
        internal Button RUpdateEncoders;
        internal TextBox RightBayLeftFaderText;
        internal TextBox RightBayRightText;
        internal Button RUpdateLFaders;
        internal Button RUpdateRFaders;
        internal TextBox PowerDisBoardText;
        internal Button UpdatePowerBoardButton;
        #endregion CONTROLS

        /// <summary>
        /// Builds the whole visual tree by hand, and the order of the Add calls fixes the
        /// top-to-bottom order in each StackPanel. The Closing and Loaded hooks are attached here,
        /// so they exist only once this has run. CalibGrid shares layoutRoot's single cell with the
        /// viewbox and is added after it, so it draws on top when CalibWindow_Click makes it
        /// visible. Buttons created with null content get their text later from ml_UpdateControls.
        /// </summary>
        public void InitializeComponent()
        {
            LoaderWindow = this;
            LoaderWindow.Closing += OnClosing;
            LoaderWindow.Loaded += MainWindowsLoaded;

            Grid layoutRoot = new Grid();
            viewbox = new Viewbox();
            StackPanel mainPanel = new StackPanel();
            viewbox.Child = mainPanel;
            layoutRoot.Children.Add(viewbox);

            Loader_Title = AddLabel(mainPanel);
            Loader_ConsoleName = AddLabel(mainPanel);
            ConsoleModetext = AddLabel(mainPanel);
            StartModetext = AddLabel(mainPanel);
            LastStartModetext = AddLabel(mainPanel);
            SamtModetext = AddLabel(mainPanel);
            SoftwareCurrentVersion = AddLabel(mainPanel);
            SoftwareCurrentVersion.Visibility = Visibility.Hidden;
            NewVersion = AddLabel(mainPanel);
            NewVersion.Visibility = Visibility.Hidden;

            Statustext = AddTextBox(mainPanel);
            Statustext.Loaded += onLoaded;

            button1 = AddButton(mainPanel, null, button1_Click);
            button2 = AddButton(mainPanel, null, button2_Click);

            LeftBayLeftFaderText = AddTextBox(mainPanel);
            UpdateLFader = AddButton(mainPanel, "Update", UpdateLFader_Click);
            LeftBayRightFaderText = AddTextBox(mainPanel);
            UpdateRFader = AddButton(mainPanel, "Update", UpdateRFader_Click);
            LeftBayEncoderText = AddTextBox(mainPanel);
            UpdateEncoders = AddButton(mainPanel, "Update", UpdateEncoders_Click);
            CentreBayFaderText = AddTextBox(mainPanel);
            UpdateMaster = AddButton(mainPanel, "Update", UpdateMaster_Click);
            LeftUserText = AddTextBox(mainPanel);
            UpdateLeftUser = AddButton(mainPanel, "Update", UpdateLeftUser_Click);
            RightUserText = AddTextBox(mainPanel);
            UpdateRightUser = AddButton(mainPanel, "Update", UpdateRightUser_Click);
            RightBayLeftFaderText = AddTextBox(mainPanel);
            RUpdateLFaders = AddButton(mainPanel, "Update", RUpdateLFaders_Click);
            RightBayRightText = AddTextBox(mainPanel);
            RUpdateRFaders = AddButton(mainPanel, "Update", RUpdateRFaders_Click);
            RightBayEncoderText = AddTextBox(mainPanel);
            RUpdateEncoders = AddButton(mainPanel, "Update", RUpdateEncoders_Click);
            InternalAudioText = AddTextBox(mainPanel);
            updatebackplain = AddButton(mainPanel, "Update", updatebackplain_Click);
            CenterPowerSwText = AddTextBox(mainPanel);
            updatepowerSW = AddButton(mainPanel, "Update", updatepowerSW_Click);
            WavesInternalText = AddTextBox(mainPanel);
            UpdateWavesIO = AddButton(mainPanel, "Update", UpdateWavesIO_Click);
            PowerDisBoardText = AddTextBox(mainPanel);
            UpdatePowerBoardButton = AddButton(mainPanel, "Update", PowerDisBoardUpdate_Click);

            rightname = new TextBlock();
            ML_0074 = new Run();
            rightname.Inlines.Add(ML_0074);
            mainPanel.Children.Add(rightname);

            UpdatesComplete_Button = AddButton(mainPanel, null, UpdatesComplete_Click);
            CalibWindow = AddButton(mainPanel, null, CalibWindow_Click);
            ConsoleTypeWindow = AddButton(mainPanel, null, ConsoletypeWindow_Click);
            Language_Select = AddButton(mainPanel, null, Select_Language_Click);

            CalibGrid = new Grid();
            CalibGrid.Visibility = Visibility.Hidden;
            StackPanel calibPanel = new StackPanel();
            CalibGrid.Children.Add(calibPanel);
            TC = new TabControl();
            calibPanel.Children.Add(TC);

            LeftItem = new TabItem();
            LeftItem.Header = "Left";
            StackPanel leftPanel = new StackPanel();
            AddButton(leftPanel, "Calibrate", LeftConsoleCalib_Click);
            SetLeftZero = AddButton(leftPanel, "Set Zero", Lftsetzero_Click);
            AddButton(leftPanel, "Zero", LeftConsoleZero_Click);
            LeftItemText = AddTextBox(leftPanel);
            LeftItem.Content = leftPanel;
            TC.Items.Add(LeftItem);

            RightItem = new TabItem();
            RightItem.Header = "Right";
            StackPanel rightPanel = new StackPanel();
            RightItemText = AddTextBox(rightPanel);
            AddButton(rightPanel, "Calibrate", RightConsoleCalib_Click);
            AddButton(rightPanel, "Zero", RightConsoleZero_Click);
            SetRightZero = AddButton(rightPanel, "Set Zero", rightsetzero_Click);
            RightItem.Content = rightPanel;
            TC.Items.Add(RightItem);

            MasterItem = new TabItem();
            MasterItem.Header = "Master";
            StackPanel masterPanel = new StackPanel();
            MasterItemText = AddTextBox(masterPanel);
            AddButton(masterPanel, "Calibrate", CentreConsoleCalib_Click);
            SetMasterZero = AddButton(masterPanel, "Set Zero", mastersetzero_Click);
            MasterSetButton = AddButton(masterPanel, "Set", SetMasterFaders);
            AddButton(masterPanel, "Zero", MasterConsoleZero_Click);
            MasterItem.Content = masterPanel;
            TC.Items.Add(MasterItem);

            CalFinished = AddButton(calibPanel, "Finished", Close_Click);
            rightname_Copy = new TextBlock();
            calibPanel.Children.Add(rightname_Copy);

            layoutRoot.Children.Add(CalibGrid);
            Content = layoutRoot;
        }

        /// <summary>
        /// Returns the new label after appending it, so the caller can keep a field reference while
        /// the panel owns its placement.
        /// </summary>
        private static Label AddLabel(Panel panel)
        {
            Label label = new Label();
            panel.Children.Add(label);
            return label;
        }

        private static TextBox AddTextBox(Panel panel)
        {
            TextBox textBox = new TextBox();
            panel.Children.Add(textBox);
            return textBox;
        }

        /// <summary>
        /// Leaves Content unset when content is null, so the button stays blank until other code
        /// such as ml_UpdateControls fills it; the click handler is attached before the button
        /// joins the panel.
        /// </summary>
        private static Button AddButton(Panel panel, string content, RoutedEventHandler click)
        {
            Button button = new Button();
            if (content != null)
            {
                button.Content = content;
            }
            button.Click += click;
            panel.Children.Add(button);
            return button;
        }

        public static bool FormatDrive(string driveLetter)
        {
            // Accepts only a single letter, a colon and an optional trailing backslash: "E:" and
            // "e:\" pass, while "EE:", "E" or "E:\dir" return false before any process starts.
            if (driveLetter == null || !Regex.IsMatch(driveLetter, @"^[A-Za-z]:\\?$"))
            {
                return false;
            }
            // Runs the Windows format command as a quick FAT format with a fixed volume label,
            // passing the drive text exactly as the caller gave it.
            Process p1 = Process.Start("format", (driveLetter + " /FS:FAT /V:GALRITRA_WAVES /Q /Y"));
            // Blocks the calling thread until format ends, and a nonzero exit code becomes false.
            p1.WaitForExit();
            if (p1.ExitCode != 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true whether or not any bit was cleared, and false on any exception, such as a
        /// missing file or a denied attribute change.
        /// </summary>
        private bool RemoveReadOnly(String filePath)
        {
            try
            {
                if (((File.GetAttributes(filePath) & FileAttributes.Archive) == FileAttributes.Archive) || (((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)))
                {
                    // Clears only the Archive and ReadOnly bits and keeps the rest; for example,
                    // ReadOnly plus Hidden becomes Hidden alone.
                    System.IO.File.SetAttributes(filePath, File.GetAttributes(filePath) & ~(FileAttributes.Archive | FileAttributes.ReadOnly));
                    Console.WriteLine("Archive or read only Attributes removed from " + filePath);
                }
                return true;
            }
            catch (Exception)
            {
                Console.WriteLine("RemoveReadOnly Method error");
                return false;
            }
        }
        /// <summary>
        /// The backplane update pauses every other board updater's timers, then asks the backplane
        /// board to reset, then starts the bootloader. The process is not awaited, and nothing here
        /// resumes the paused timers.
        /// </summary>
        private void updatebackplain_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo WIN_Sys_dir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(WIN_Sys_dir.Root.Name, @"CDC8\\Firmware\\HIDBootLoader.exe");
            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();
            backplainupdate.BoardResetRequest();
            Process p1 = Process.Start(filename);
            
        }
        /// <summary>
        /// BeginInvoke defers the wiring until the Loaded event has returned. The text box, button
        /// and instance number must be set on PwrSwUpdate before its OnLoaded call uses them.
        /// </summary>
        private void PowerSwbox_Loaded(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                PwrSwUpdate.UsbTextBox = CenterPowerSwText;
                PwrSwUpdate.UpdateButton = updatepowerSW;
                PwrSwUpdate.usbInstance = 0;
                PwrSwUpdate.OnLoaded();
            }));
        }
        /// <summary>
        /// Uses the same sequence as updatebackplain_Click, with the power switch board as the one
        /// reset and backplainupdate among the paused updaters.
        /// </summary>
        private void updatepowerSW_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo WIN_Sys_dir = new DirectoryInfo(Environment.SystemDirectory);
            // Builds the path from the drive root of the system directory; for C:\Windows\System32
            // the root is C:\, so the path is C:\CDC8\Firmware\HIDBootLoader.exe.
            string filename = Path.Combine(WIN_Sys_dir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");
            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrDistributionUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();
            PwrSwUpdate.BoardResetRequest();
            Process p1 = Process.Start(filename);
        }
        /// <summary>
        /// Uses the same sequence for the power distribution board: it pauses every other updater,
        /// resets this board, then starts the bootloader without waiting.
        /// </summary>
        private void PowerDisBoardUpdate_Click(object sender, RoutedEventArgs e)
        {
            DirectoryInfo WIN_Sys_dir = new DirectoryInfo(Environment.SystemDirectory);
            string filename = Path.Combine(WIN_Sys_dir.Root.Name, @"CDC8\Firmware\HIDBootLoader.exe");
            FaderUpdate.PauseTimers();
            encoderupdate.PauseTimers();
            masterupdate.PauseTimers();
            RightFaderUpdate.PauseTimers();
            RLeftFaderUpdate.PauseTimers();
            RRightFaderUpdate.PauseTimers();
            Rencoderupdate.PauseTimers();
            backplainupdate.PauseTimers();
            WavesIOUpdate.PauseTimers();
            PwrSwUpdate.PauseTimers();
            LeftUserDefUpdate.PauseTimers();
            RightUserDefUpdate.PauseTimers();
            PwrDistributionUpdate.BoardResetRequest();
            Process p1 = Process.Start(filename);
        }
        /// <summary>
        /// Records this window as the static calibration window and stops WindowDisableTimer before
        /// the overlay appears. The switch only hides tabs: CDC5 types hide Right and Master, CDC6
        /// types and CDC8_16 hide Right, and CDC8 sidecars hide Right and Master. Only CDC7_32 sets
        /// all three back to visible, so any other type keeps whatever visibility an earlier call
        /// left.
        /// </summary>
        private void CalibWindow_Click(object sender, RoutedEventArgs e)
        {
            CalibrationWindow = this;
            WindowDisableTimer.Stop();
            switch (CDC_ConsoleType)
            {
                case ConsoleTypes.CDC5_16:
                case ConsoleTypes.CDC5_SIDECAR_A:
                case ConsoleTypes.CDC5_SIDECAR_B:
                    RightItem.Visibility = Visibility.Hidden;
                    MasterItem.Visibility = Visibility.Hidden;
                    break;

                case ConsoleTypes.CDC6_16:
                case ConsoleTypes.CDC6_SIDECAR_A:
                case ConsoleTypes.CDC6_SIDECAR_B:
                    RightItem.Visibility = Visibility.Hidden;
                    break;
                case ConsoleTypes.CDC8_16_SIDECAR_A:
                case ConsoleTypes.CDC8_16_SIDECAR_B:
                    RightItem.Visibility = Visibility.Hidden;
                    MasterItem.Visibility = Visibility.Hidden;
                    break;
                case ConsoleTypes.CDC8_16:
                    RightItem.Visibility = Visibility.Hidden;
                    break;
                case ConsoleTypes.CDC7_32:
                    LeftItem.Visibility = Visibility.Visible;
                    RightItem.Visibility = Visibility.Visible;
                    MasterItem.Visibility = Visibility.Visible;
                    break;
            }
            CalibGrid.Visibility = Visibility.Visible;
        }
        // Main window reference used by the calibration window
        public static Window CalibrationWindow
        {
            get { return m_CalWindow; }
            set { m_CalWindow = value; }
        }

        /// <summary>
        /// SessionEnding is a static event, so once subscribed this window stays reachable through
        /// SystemEvents until the handler is removed.
        /// </summary>
        private void MainWindowsLoaded(object sender, RoutedEventArgs e)
        {
            SystemEvents.SessionEnding += SessionEndingEvtHandler;
        }
        /// <summary>
        /// Creates the local software folder if needed, then scans each FTP listing line for the
        /// STR_CDC_ marker. For each matching line, it downloads the text from the marker onward
        /// unless a file of that name already exists locally, so existing files are never fetched
        /// again.
        /// </summary>
        private void ProcessFtp(ftptest.FtpClass ftpClient, string[] DirData)
        {
            if (!Directory.Exists(SoftwareUpGrade.STR_CCDC_Software))
            {
                Directory.CreateDirectory(SoftwareUpGrade.STR_CCDC_Software);
            }
            for (int i = 0; i < DirData.Count(); i++)
            {
                Console.WriteLine(DirData[i]);
                int Index = DirData[i].IndexOf(STR_CDC_);
                int TestIndex = DirData[i].IndexOf(STR_CDC_);
                int Length = STR_CDC_.Length;
                // Requires the marker at position 2 or later, so lines without it (-1) or starting
                // with it (0 or 1) are skipped.
                if (Index > 1)
                {
                    string name = DirData[i].Substring(Index);
                    try
                    {
                        string src = STR_CDC_Slash + name;
                        string dst = SoftwareUpGrade.STR_CCDC_Software + "\\";
                        dst += name;
                        if (!File.Exists(dst))
                        {
                            // A failed download is only logged, and the loop moves on to the next
                            // listing line.
                            ftpClient.download(src, dst);
                        }
                    }
                    catch (System.Exception e)
                    {
                        Console.WriteLine(e);
                    }

                }
            }
        }
        /// <summary>
        /// Returns the name of the first zip, in Directory.GetFiles order, that is newer than the
        /// date and version stored in the registry, and shows it in NewVersion. It returns "" if no
        /// zip is newer, the registry values are missing, or an error occurs.
        /// </summary>
        private string processSoftwareDir()
        {
            String retVal = "";
            try
            {

                List<updateformat> fileList = new List<updateformat>();
                string[] fileSys = Directory.GetFiles(SoftwareUpGrade.STR_CCDC_Software, "*.zip");
                for (UInt16 ii = 0; ii < fileSys.Length; ii++)
                {
                    int Index = fileSys[ii].IndexOf(STR_CDC_);
                    // Length here is the index just past the marker, so data holds everything
                    // after it, extension included.
                    int Length = fileSys[ii].IndexOf(STR_CDC_) + STR_CDC_.Length;
                    if (Index > 1)
                    {
                        string name = fileSys[ii].Substring(Index);
                        string data = fileSys[ii].Substring(Length);
                        // The text after the marker must be six date digits, two separator
                        // characters, the version and a four-character extension; for
                        // "123456_V1.25.zip" (16 characters) the date is 123456 and Substring(8,
                        // 4) gives "1.25".
                        string dateString = data.Substring(0, 6);
                        int differenceTest = data.Length - 12;
                        string versionNumber = data.Substring(8, differenceTest);
                        // The inner try covers only the float parse; a short name that makes
                        // Substring throw, or non-digit date text, reaches the outer catch and
                        // ends the whole scan with "".
                        int dateCode = Convert.ToInt32(dateString);
                        Console.WriteLine(name);
                        Console.WriteLine(data);
                        Console.WriteLine(dateCode);
                        try
                        {
                            float version = float.Parse(versionNumber, CultureInfo.InvariantCulture.NumberFormat);
                            fileList.Add(new updateformat { dateCode = dateCode, FileName = name, DateString = dateString, VersionString = versionNumber, Version = version }); ;
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(e);
                        }
                    }
                }
                RegistryKey rk;
                // Both values are stored as strings and must both exist; otherwise no comparison
                // runs and the method returns "".
                rk = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true);
                if (rk != null)
                {
                    string version = (string)rk.GetValue(CDC_Strings.STR_CDC_SoftwareVersion);
                    string date = (string)rk.GetValue(CDC_Strings.STR_CDC_SoftwareDate);
                    if ((version != null) && (date != null))
                    {
                        SoftwareCurrentVersion.Visibility = Visibility.Visible;
                        int dateCode = Convert.ToInt32(date);
                        float m_Ver = float.Parse(version, CultureInfo.InvariantCulture.NumberFormat);
                        rk.Close();
                        foreach (updateformat file in fileList)
                        {
                            // A zip with the same date counts only if its version is higher; any
                            // later date wins whatever its version. For an installed 123456 v1.2,
                            // a 123456 v1.3 zip or any 123457 zip is returned.
                            if (file.dateCode == dateCode)
                            {
                                Console.WriteLine("Found == version");
                                if (file.Version > m_Ver)
                                {
                                    string tempString = "New Version Available CDC6-" + file.DateString + " V" + file.VersionString;
                                    NewVersion.Content = tempString;
                                    NewVersion.Visibility = Visibility.Visible;
                                    // These early returns skip runHideList, which runs only when
                                    // no newer zip is found or an exception was caught.
                                    return file.FileName;
                                }
                            }
                            else if (file.dateCode > dateCode)
                            {
                                Console.WriteLine("Found Greater version");
                                string tempString = "New Version Available CDC6-" + file.DateString + " V" + file.VersionString;
                                NewVersion.Content = tempString;
                                NewVersion.Visibility = Visibility.Visible;
                                return file.FileName;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                retVal = "";
            }
            runHideList();
            return retVal;
        }

        private void ConsoletypeWindow_Click(object sender, RoutedEventArgs e)
        {
            ConsoleTypeWindow TypeWindow = new ConsoleTypeWindow();
            // The flag is set before the modal dialog opens, and the window is disposed once
            // ShowDialog returns.
            iSConsoleTypeWindowActive = true;
            TypeWindow.ShowDialog();
            TypeWindow.Dispose();
        }
        private void Select_Language_Click(object sender, RoutedEventArgs e)
        {
            // Aborts both threads, then kills every process with each of the four names. Kill does
            // not wait for exit, and a process that exits between lookup and Kill makes Kill
            // throw, which nothing here catches. Only after that does the language dialog open.
            thread.Abort();
            launcherthread.Abort();
            Process[] ProcessList = Process.GetProcessesByName("Etype_AudioRack");
            foreach (Process p in ProcessList)
            {
                p.Kill();
            }
            ProcessList = Process.GetProcessesByName("Etype_CentreSurface");
            foreach (Process p in ProcessList)
            {
                p.Kill();
            }
            ProcessList = Process.GetProcessesByName("Etype_AutoSurface");
            foreach (Process p in ProcessList)
            {
                p.Kill();
            }
            ProcessList = Process.GetProcessesByName("Etype_MainSurface");
            foreach (Process p in ProcessList)
            {
                p.Kill();
            }
            MultiLang.SelectLanguage LangSelect = new MultiLang.SelectLanguage();
            LangSelect.LoadSettingsAndShow(true);
        }

        protected virtual void ml_UpdateControls()
        {
            // Fills the buttons that InitializeComponent created with null content, so it must run
            // after InitializeComponent or these fields are null.
            button1.Content = ConsoleLauncher.ml_resources.MultiLang._15;
            button2.Content = ConsoleLauncher.ml_resources.MultiLang._16;
            CalibWindow.Content = ConsoleLauncher.ml_resources.MultiLang._19;
            ConsoleTypeWindow.Content = ConsoleLauncher.ml_resources.MultiLang._20;
            Language_Select.Content = ConsoleLauncher.ml_resources.MultiLang._21;
            UpdatesComplete_Button.Content = ConsoleLauncher.ml_resources.MultiLang._17;
            ML_0074.Text = ConsoleLauncher.ml_resources.MultiLang._26;
        }
        public void MainWindow_Closed(object sender, EventArgs e)
        {
        }
        private static void CleanPowerDownSpanshot()
        {
            try
            {
                // Deletes Documents\Galritra under the user profile, recursively. An IOException
                // such as a file in use is logged by the inner catch; other errors reach the outer
                // catch. Both only log.
                string path = System.Environment.ExpandEnvironmentVariables("%userprofile%");
                // For %userprofile% of C:\Users\name the target is
                // C:\Users\name\Documents\Galritra; if the variable is undefined,
                // ExpandEnvironmentVariables leaves the text unchanged and the path becomes
                // relative.
                path = System.IO.Path.Combine(path, "Documents");
                path += "\\Galritra";
                if (Directory.Exists(path))
                {
                    try
                    {
                        Directory.Delete(path, true);
                    }
                    catch (System.IO.IOException e)
                    {
                        Console.WriteLine(e);
                    }
                }
            }
            catch (System.Exception e)
            {
                Console.WriteLine(e);
            }
        }
        /// <summary>
        /// Runs on each CheckSurfaceTimer tick. Nothing happens until CentreSurfaceProcess is set,
        /// and any responding tick resets CentreCheck to 0.
        /// </summary>
        private void SurfaceCheckTimerCallback(object sender, EventArgs e)
        {
            if (CentreSurfaceProcess == null)
            {
                return;
            }
            // This value is passed as the first MessageBoxWind argument: 0 for a CDC5 console and
            // 1 otherwise.
            int isLeft = 1;
            if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC5)
                isLeft = 0;
            if (CentreSurfaceProcess.Responding == false)
            {
                // An exited process gets the prompt at once, without the responding count, and the
                // timer is stopped before the answer is acted on.
                if (CentreSurfaceProcess.HasExited == true)
                {
                    SharedUserControls.MessageBoxWnd msgWindow = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)SharedUserControls.MessageBoxWnd.MessageType.Exclamation);
                    msgWindow.MessageBoxWind(isLeft, "Centre has Exited", "Do you want to shut-down this console?", MessageBoxButton.YesNoCancel, SharedUserControls.MessageBoxWnd.MessageType.Exclamation, false);
                    ((Window)msgWindow).ShowDialog();
                    CheckSurfaceTimer.Stop();
                    ShutdownConsole((ShutdownState)msgWindow.Result);
                }
                else
                {
                    // The check runs before the increment, so the prompt appears on the 11th
                    // consecutive non-responding tick. If the answer is Wait, ShutdownConsole
                    // resets the count to 0 and the increment below then makes it 1.
                    if (CentreCheck >= 10)
                    {
                        SharedUserControls.MessageBoxWnd msgWindow = SharedUserControls.MessageBoxWnd.GetMessagWnd(200, 0, (int)SharedUserControls.MessageBoxWnd.MessageType.Exclamation);
                        msgWindow.MessageBoxWind(isLeft, "Centre has Stopped Responding", "Do you want to shut-down this console?", MessageBoxButton.YesNoCancel, SharedUserControls.MessageBoxWnd.MessageType.Exclamation, false);
                        ((Window)msgWindow).ShowDialog();
                        CheckSurfaceTimer.Stop();
                        ShutdownConsole((ShutdownState)msgWindow.Result);
                    }
                    CentreCheck++;
                }
            }
            else
            {
                CentreCheck = 0;
            }
        }
        /// <summary>
        /// ShutdownConsole's switch receives these values through a cast of the dialog result; they
        /// equal MessageBoxResult's OK, Cancel and Yes. Any other value matches no case, so nothing
        /// runs and the check timer stays stopped.
        /// </summary>
        enum ShutdownState
        {
            Wait = 2,
            Shutdown = 1,
            Restart = 6
        }
        /// <summary>
        /// Shutdown and Restart each store a start-mode flag in the info key, but only when that
        /// key already exists, then run shutdown.exe with no delay. Wait restarts the surface check
        /// from zero.
        /// </summary>
        private void ShutdownConsole(ShutdownState response)
        {
            switch (response)
            {
                case ShutdownState.Shutdown:
                    try
                    {
                        //save LastConsole Mode
                        if (Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true) != null)
                        {
                            Logger.Write("CDC8 ColdStart", "General");
                            RegistryKey Info = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                            // The cold-start flag is written before the shutdown command is
                            // issued, so it is already stored when Windows begins closing.
                            Info.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Globals.CDC_Strings.STR_CDC_ColdStartFlag);
                            Info.Close();
                        }
                        Logger.Write("SHUT DOWN REQUEST RECEIVED (ShutdownFunction)");
                        {
                            // /s powers off, and /t 0 removes the countdown; the log line after it
                            // runs only because Process.Start returns without waiting.
                            System.Diagnostics.Process.Start("shutdown", "/s /t 0");
                            Logger.Write("Should be shutting down now...");
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Write(ex, "General");
                    }
                    break;
                case ShutdownState.Restart:
                    // This branch has no try, so a registry or Process.Start exception goes back
                    // to the calling timer callback.
                    if (Registry.CurrentUser.OpenSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey, true) != null)
                    {
                        Logger.Write("CDC8 ColdStart", "General");
                        RegistryKey Info = Registry.CurrentUser.CreateSubKey(CDC_Globals.CDC_Strings.STR_CDC_InfoKey);
                        // A restart stores the warm-start flag, while the Shutdown branch stores
                        // the cold-start flag.
                        Info.SetValue(CDC_Globals.CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Globals.CDC_Strings.STR_CDC_WarmStartFlag);
                        Info.Close();
                    }
                    Logger.Write("RESTART REQUEST RECEIVED (ShutdownFunction)");
                    System.Diagnostics.Process.Start("shutdown", "/r /t 0");
                    Logger.Write("Should be Resseting down now...");
                    break;
                case ShutdownState.Wait:
                    CentreCheck = 0;
                    CheckSurfaceTimer.Start();
                    break;
            }
        }
        /// <summary>
        /// Stops the three timers so none fires while the modal upgrade dialog is open, passing it
        /// the file found by the update scan. After the dialog closes it starts all three again,
        /// whether or not each was running before the click.
        /// </summary>
        private void SoftwareUpGrade_click(object sender, RoutedEventArgs e)
        {
            WindowDisableTimer.Stop();
            launchTimer.Stop();
            CheckSurfaceTimer.Stop();
            SoftwareUpGrade AutoUpdate = new SoftwareUpGrade();
            AutoUpdate.UpgradeFilename_Property = NewSoftwareFile;
            AutoUpdate.Activate();
            AutoUpdate.ShowDialog();
            WindowDisableTimer.Start();
            launchTimer.Start();
            CheckSurfaceTimer.Start();
        }
    }
}
