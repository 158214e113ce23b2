/*
 * A WPF dialog for choosing how the console runs, with the registry under the current user as its
 * store. The constructor reads the stored console type name from the CDC info key. That name picks
 * the version encryption key and the bus labels. The constructor then reads the SAM flag, the LCR
 * flag and the master/slave values to colour and dim the buttons. Each click handler writes its
 * choice straight back: mode values go under the info key, and encrypted bus and channel counts go
 * under the Galritra key. The sidecar and normal-mode handlers rewrite the console type and
 * restart Windows at once. ConsoletypeString and VersionEncryptionKey are set first, by the
 * constructor or by a sidecar or ChangeTo method, and the bus handlers use them later; an opacity
 * of 1 against 0.3 marks the chosen button, and handlers both set and test it.
 */
using CDC_Globals;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;

namespace ConsoleLauncher
{
    /// <summary>
    /// Interaction logic for ConsoleTypeWindow.xaml
    /// </summary>
    public partial class ConsoleTypeWindow : Window, IDisposable
    {
        /// <summary>
        /// Assigned a new NetworkBrowser each time ScanforNetworkDevices runs, although the scan
        /// itself goes through the static getNetworkComputers call.
        /// </summary>
        public NetworkBrowser NetworkObjects;
        /// <summary>
        /// Key passed to CdcEncryption.Encryption.Encrypt for every encrypted registry write here.
        /// It stays null if the info key or its console type value is missing. The four sidecar
        /// cases in the constructor switch do not assign it either.
        /// </summary>
        public string VersionEncryptionKey;
        /// <summary>
        /// One version key per console family, static and shared by every instance; the
        /// constructor, the sidecar handlers and ChangeToCDC5/ChangeToCDC6 copy one of them into
        /// VersionEncryptionKey.
        /// </summary>
        public static string CDC5_VersionEncryptionKey = "CDC5_VERSION_KEY";
        public static string CDC6_VersionEncryptionKey = "CDC6_VERSION_KEY";
        public static string CDC6s_VersionEncryptionKey = "CDC6sVERSION_KEY";
        public static string CDC7_VersionEncryptionKey = "CDC7_VERSION_KEY";
        public static string CDC7s_VersionEncryptionKey = "CDC7sVERSION_KEY";
        public static string CDC8_VersionEncryptionKey = "CDC8_VERSION_KEY";

        private static string STR_CDC_BridgeAddress = "CDC_BridgeAddress";
        /// <summary>
        /// Registry value name under the info key that ChangeToCDC6 and ChangeToCDC5 set to
        /// "Normal".
        /// </summary>
        private static string STR_CDC_ConsoleFunc = "CDC_ConsoleFunc";
        private static string STR_CDC8_NoShutdown = "CDC8_NoShutdown";
        public static string STR_CDC_ConsoleNickName = "CDC_ConsoleNickName";

        /// <summary>
        /// Raw console type name read from the info key by the constructor, or "" if it could not
        /// be read; the bus handlers and Normal_Mode_Pressed switch on it, so a change made later
        /// by a sidecar handler is not seen until the window is built again.
        /// </summary>
        private string ConsoletypeString = "";
        /// <summary>
        /// Differs from the field above only by letter case; it holds the "ConsoleType=..." text
        /// that ChangeToCDC6 and ChangeToCDC5 encrypt into STR_ConsoleKey.
        /// </summary>
        private string ConsoleTypeString = "";

        /// <summary>
        /// Plain text encrypted as the console key; ChangeToCDC6 writes the CDC6 one and
        /// ChangeToCDC5 the CDC5 one.
        /// </summary>
        private const string STR_ConsoleTypeCDC5 = "ConsoleType=CDC5";
        private const string STR_ConsoleTypeCDC6 = "ConsoleType=CDC6";
        private const string STR_ConsoleTypeCDC6s = "ConsoleType=CDC6s";
        private const string STR_ConsoleTypeCDC7 = "ConsoleType=CDC7";
        private const string STR_ConsoleTypeCDC7s = "ConsoleType=CDC7s";
        private const string STR_ConsoleTypeCDC8 = "ConsoleType=CDC8";
        private const string STR_Galritra = "Galritra";
        /// <summary>
        /// Counts are kept as strings because they are encrypted as text. Each "Mon" bus count is
        /// the no-LCR figure and sits six above its LCR figure for the same family: CDC5 24 to 30,
        /// CDC6 and CDC7 48 to 54, CDC6s, CDC7s and CDC8 56 to 62.
        /// </summary>
        private const string STR_CDC5_ChannelCount = "48";
        private const string STR_CDC5_BusCount = "24";
        private const string STR_CDC6_ChannelCount = "80";
        private const string STR_CDC6_BusCount = "48";
        private const string STR_CDC6s_ChannelCount = "128";
        private const string STR_CDC6s_BusCount = "56";
        private const string STR_CDC5Mon_ChannelCount = "48";
        private const string STR_CDC5Mon_BusCount = "30";
        private const string STR_CDC6Mon_ChannelCount = "80";
        private const string STR_CDC6Mon_BusCount = "54";
        private const string STR_CDC6sMon_ChannelCount = "128";
        private const string STR_CDC6sMon_BusCount = "62";
        private const string STR_CDC7_ChannelCount = "96";
        private const string STR_CDC7_BusCount = "48";
        private const string STR_CDC7s_ChannelCount = "128";
        private const string STR_CDC7s_BusCount = "56";
        private const string STR_CDC7sMon_ChannelCount = "128";
        private const string STR_CDC7sMon_BusCount = "62";
        private const string STR_CDC7Mon_ChannelCount = "96";
        private const string STR_CDC7Mon_BusCount = "54";
        private const string STR_CDC8_ChannelCount = "128";
        private const string STR_CDC8_BusCount = "56";
        private const string STR_CDC8Mon_ChannelCount = "128";
        private const string STR_CDC8Mon_BusCount = "62";

        /// <summary>
        /// Scratch strings filled just before each write; they carry nothing from one handler to
        /// the next that is read again.
        /// </summary>
        private string ConsoleChannelString = "";
        private string ConsoleBusString = "";
        private string ConsoleLRC_String = "";
        private string ConsoleServerName_String= "";

        #region Constructor / Dispose

        /// <summary>
        /// The order matters. Controls exist only after InitializeComponent. The type switch then
        /// sets labels and enablement, and the three later registry reads set opacities over the
        /// XAML defaults.
        /// </summary>
        public ConsoleTypeWindow()
        {
            InitializeComponent();
            // Needs Window_Name, so it must follow InitializeComponent.
            ml_UpdateControls();

            // Sidecar and normal-mode buttons start hidden; the two CDC7 cases below set Hidden
            // again, so no type read here shows them.
            Console_SIDE_CAR_A.Visibility = System.Windows.Visibility.Hidden;
            Console_SIDE_CAR_B.Visibility = System.Windows.Visibility.Hidden;
            Console_Normal_Mode.Visibility = System.Windows.Visibility.Hidden;

            // All five mode buttons start enabled; only the four sidecar names in the switch turn
            // them off, so a sidecar PC cannot change bus or master/slave mode from this window.
            Console_LRC_Mode.IsEnabled = true;
            Console_NO_LRC_Mode.IsEnabled = true;
            Console_Direct_Mode.IsEnabled = true;
            Master_Console_Mode_Button.IsEnabled = true;
            Slave_Console_Mode_Button.IsEnabled = true;

            Microsoft.Win32.RegistryKey regKey;
            try
            {
                // A new instance has no initializer for this field, so the test passes and the
                // lookup runs.
                if (VersionEncryptionKey == null)
                {
                    // Opened writable; if the info key does not exist, the whole switch is skipped
                    // and the buttons keep their XAML labels with no key chosen.
                    if ((regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
                    {
                        ConsoletypeString = (string)regKey.GetValue(CDC_Strings.STR_CDC_ConsoleType);

                        if (ConsoletypeString != null)
                        {
                            // Exact, case-sensitive match on the stored name. For example "CDC6-16
                            // Single PC" gives the CDC6 key and labels 48 and 54. Any name not
                            // listed falls to default and is treated like CDC8, with labels 56 and
                            // 62.
                            switch (ConsoletypeString)
                            {
                                case "CDC8-32 Single PC":
                                case "CDC8-16 Single PC":
                                    VersionEncryptionKey = CDC8_VersionEncryptionKey;
                                    Console_LRC_Mode.Content = "56 Bus+LCR";
                                    Console_NO_LRC_Mode.Content = "62 Bus NoLCR";
                                    break;
                                case "CDC6-16 Single PC":
                                    VersionEncryptionKey = CDC6_VersionEncryptionKey;
                                    Console_LRC_Mode.Content = "48 Bus+LCR";
                                    Console_NO_LRC_Mode.Content = "54 Bus NoLCR";
                                    break;
                                case "CDC5-16 Single PC":
                                    VersionEncryptionKey = CDC5_VersionEncryptionKey;
                                    Console_LRC_Mode.Content = "24 Bus+LCR";
                                    Console_NO_LRC_Mode.Content = "30 Bus NoLCR";
                                    break;
                                case "CDC6s-16 Single PC":
                                    VersionEncryptionKey = CDC6s_VersionEncryptionKey;
                                    Console_LRC_Mode.Content = "56 Bus+LCR";
                                    Console_NO_LRC_Mode.Content = "62 Bus NoLCR";
                                    break;
                                case "CDC7-32 Single PC":
                                    VersionEncryptionKey = CDC7_VersionEncryptionKey;
                                    Console_LRC_Mode.Content = "48 Bus+LCR";
                                    Console_NO_LRC_Mode.Content = "54 Bus NoLCR";
                                    Console_SIDE_CAR_A.Visibility = System.Windows.Visibility.Hidden;
                                    Console_SIDE_CAR_B.Visibility = System.Windows.Visibility.Hidden;
                                    break;
                                case "CDC7s-32 Single PC":
                                    VersionEncryptionKey = CDC7s_VersionEncryptionKey;
                                    Console_LRC_Mode.Content = "56 Bus+LCR";
                                    Console_NO_LRC_Mode.Content = "62 Bus NoLCR";
                                    Console_SIDE_CAR_A.Visibility = System.Windows.Visibility.Hidden;
                                    Console_SIDE_CAR_B.Visibility = System.Windows.Visibility.Hidden;
                                    break;
                                // Sidecar names only disable the mode buttons; labels and
                                // encryption key are left as they were.
                                case "CDC6 SideCar A":
                                    Console_LRC_Mode.IsEnabled = false;
                                    Console_NO_LRC_Mode.IsEnabled = false;
                                    Console_Direct_Mode.IsEnabled = false;
                                    Master_Console_Mode_Button.IsEnabled = false;
                                    Slave_Console_Mode_Button.IsEnabled = false;
                                    break;
                                case "CDC6 SideCar B":
                                    Console_LRC_Mode.IsEnabled = false;
                                    Console_NO_LRC_Mode.IsEnabled = false;
                                    Console_Direct_Mode.IsEnabled = false;
                                    Master_Console_Mode_Button.IsEnabled = false;
                                    Slave_Console_Mode_Button.IsEnabled = false;
                                    break;

                                case "CDC5 SideCar A":
                                    Console_LRC_Mode.IsEnabled = false;
                                    Console_NO_LRC_Mode.IsEnabled = false;
                                    Console_Direct_Mode.IsEnabled = false;
                                    Master_Console_Mode_Button.IsEnabled = false;
                                    Slave_Console_Mode_Button.IsEnabled = false;
                                    break;

                                case "CDC5 SideCar B":
                                    Console_LRC_Mode.IsEnabled = false;
                                    Console_NO_LRC_Mode.IsEnabled = false;
                                    Console_Direct_Mode.IsEnabled = false;
                                    Master_Console_Mode_Button.IsEnabled = false;
                                    Slave_Console_Mode_Button.IsEnabled = false;
                                    break;

                                // Unknown or empty names, such as one written by another tool, get
                                // CDC8 settings.
                                default:
                                    VersionEncryptionKey = CDC8_VersionEncryptionKey;
                                    Console_LRC_Mode.Content = "56 Bus+LCR";
                                    Console_NO_LRC_Mode.Content = "62 Bus NoLCR";
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A non-string registry value makes the cast throw InvalidCastException; it is
                // only logged, and the rest of the constructor still runs with whatever was set
                // before the throw.
                Console.WriteLine("{0}", ex);
            }

            // SAM indicator: green for exactly "Yes Sam", red for any other stored text, gray when
            // the value is absent; Click_Sam keeps the same colour rule.
            if((regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                // Indicate is SAM is running
                string runSam = (string)regKey.GetValue("Running Sam");
                if (runSam != null)
                {
                    if (runSam == "Yes Sam")
                    {
                        System_Automation_Manager.Background = Brushes.Green;
                    }
                    else
                    {
                        System_Automation_Manager.Background = Brushes.Red;
                    }
                }
                else
                {
                    System_Automation_Manager.Background = Brushes.Gray;
                    regKey.Close();
                }
            }

            // The LCR flag lives under MainWindow's Galritra info key, not the CDC info key. It is
            // lower-cased, so "YES" and "yes" both pick the LCR button, and any other text picks
            // NoLCR. If the value is absent, both keep their XAML opacity.
            if ((regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((MainWindow.STR_GALRITRA_InfoKey), true)) != null)
            {
                // Is console LRC or NO_LRC
                string IsLrc = (string)regKey.GetValue("Console_LRC");
                if (IsLrc != null)
                {
                    if (IsLrc.ToLower() == "yes")
                    {
                        Console_LRC_Mode.Opacity = 1;
                        Console_NO_LRC_Mode.Opacity = 0.3;
                    }
                    else
                    {
                        Console_LRC_Mode.Opacity = 0.3;
                        Console_NO_LRC_Mode.Opacity = 1;
                    }
                }
            }

            // Reads the values written by Master_Console_Direct_Mode and the two SlaveMode
            // handlers, so reopening the window shows the last choice.
            if ((regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                // Is Master or Slave
                string masterSlave = (string)regKey.GetValue(CDC_Strings.STR_CDC_ConsoleMode);
                if (masterSlave != null)
                {
                    // Both sides are lower-cased for the comparison. Master lights Direct;
                    // otherwise the head-amp value picks which of the two head-amp buttons is lit.
                    if (masterSlave.ToLower() == CDC_Strings.STR_CDC_MasterMode.ToLower())
                    {
                        Console_Direct_Mode.Opacity = 1;
                        Master_Console_Mode_Button.Opacity = 0.3;
                        Slave_Console_Mode_Button.Opacity = 0.3;
                    }
                    else
                    {
                        // Get the head amp control
                        string headAmpControl = (string)regKey.GetValue(CDC_Strings.STR_CDC_ConsoleHeadAmpControl);
                        // In slave mode with no head-amp value stored, none of the three opacities
                        // is changed.
                        if (headAmpControl != null)
                        {
                            Console_Direct_Mode.Opacity = 0.3;

                            if (headAmpControl.ToLower() == CDC_Strings.STR_CDC_MasterMode.ToLower())
                            {
                                Master_Console_Mode_Button.Opacity = 1;
                                Slave_Console_Mode_Button.Opacity = 0.3;
                            }
                            else
                            { 
                                Master_Console_Mode_Button.Opacity = 0.3;
                                Slave_Console_Mode_Button.Opacity = 1;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Standard dispose pattern; Dispose(bool) has an empty body, so both this call and the
        /// finalizer release nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        ~ConsoleTypeWindow()
        {
            Dispose(false);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Logs every computer name the network browser returns, sorted into three kinds: this
        /// host, names that start with the prefix in the code, and all others. Nothing is returned
        /// or stored besides the new NetworkObjects instance.
        /// </summary>
        public void ScanforNetworkDevices()
        {
            NetworkObjects = new NetworkBrowser();

            try
            {
                Console.WriteLine("\nScan For EcoMixers");
                foreach (string myComputer in NetworkBrowser.getNetworkComputers())
                {
                    // Case-insensitive match against the local DNS host name, fetched again on
                    // each pass of the loop.
                    if (myComputer.ToLower() == System.Net.Dns.GetHostName().ToLower())
                    {
                        Console.WriteLine("\n>>>>>>>>>>>> Found Me       [{0}] On local Network <<<<<<<<<<<\n", myComputer);
                    }
                    else if (String.Compare(myComputer, 0, "ecomixer", 0, "ecomixer".Length, true) == 0)
                    {
                        Console.WriteLine("\n************ Found EcoMixer [{0}] On local Network *********\n",
                            myComputer);
                    }
                    else
                    {
                        Console.WriteLine("Found PC [{0}] On local Network",
                            myComputer);
                    }
                }
                Console.WriteLine("\n");
            }
            catch (Exception ex)
            {
                // An exception during enumeration ends the scan at that point; names already
                // printed stay printed.
                Console.WriteLine("An error occurred trying to access the network computers {0} ", ex.ToString());
            }
        }

        /// <summary>
        /// Virtual so a derived window can set other title text; it runs from the constructor, so
        /// any override runs before a derived constructor body.
        /// </summary>
        protected virtual void ml_UpdateControls()
        {
            Window_Name.Content = ml_resources.MultiLang._25;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Sets the launcher's static type and server to a local CDC8 demo sidecar and stores
        /// master mode. CreateSubKey opens the info key or creates it. Unlike
        /// Master_Console_Direct_Mode, it changes no opacities and leaves the head-amp value alone.
        /// </summary>
        private void Master_Console_Mode(object sender, RoutedEventArgs e)
        {
            MainWindow.CDC_ConsoleType = MainWindow.ConsoleTypes.CDC8_DEMO_SIDECAR;
            MainWindow.CDC_ServerName = "local";

            Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey);
            RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_MasterMode);
            RegKey.Close();
        }

        /// <summary>
        /// Same as Master_Console_Mode but stores slave mode.
        /// </summary>
        private void Slave_Console_Mode(object sender, RoutedEventArgs e)
        {
            MainWindow.CDC_ConsoleType = MainWindow.ConsoleTypes.CDC8_DEMO_SIDECAR;
            MainWindow.CDC_ServerName = "local";

            Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey);
            RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_SlaveMode);
            RegKey.Close();
        }

        /// <summary>
        /// Flips "Running Sam" between "Yes Sam" and "No Sam" and repaints to match. If the value
        /// is absent it is created as "No Sam" and shown red. If the info key itself is missing,
        /// nothing changes.
        /// </summary>
        private void Click_Sam(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey RegKey;
            if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                // Indicate is SAM is running
                string runSam = (string)RegKey.GetValue("Running Sam");
                if (runSam != null)
                {
                    if (runSam == "Yes Sam")
                    {
                        RegKey.SetValue("Running Sam", "No Sam");
                        System_Automation_Manager.Background = Brushes.Red;
                    }
                    else
                    {
                        RegKey.SetValue("Running Sam", "Yes Sam");
                        System_Automation_Manager.Background = Brushes.Green;
                    }
                }
                else
                {
                    RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey);
                    RegKey.SetValue("Running Sam", "No Sam");
                    System_Automation_Manager.Background = Brushes.Red;
                    RegKey.Close();
                }
            }
        }

        /// <summary>
        /// Writes master for both the mode and the head-amp value, which is the pair the
        /// constructor reads as Direct. The highlight changes even if the key could not be opened.
        /// The Close runs only when the key was opened.
        /// </summary>
        private void Master_Console_Direct_Mode(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey RegKey;
            if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_MasterMode);
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleHeadAmpControl, CDC_Strings.STR_CDC_MasterMode);
            }

            Console_Direct_Mode.Opacity = 1;
            Master_Console_Mode_Button.Opacity = 0.3;
            Slave_Console_Mode_Button.Opacity = 0.3;

            if (RegKey != null)
            {
                RegKey.Close();
            }
        }

        /// <summary>
        /// Slave mode with master head-amp; the constructor's else branch will light the Master
        /// button on the next open. Registry and highlight are set before the rack map prompt, so
        /// answering no does not undo the mode change.
        /// </summary>
        private void SlaveMode_MasterHeadAmp(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey RegKey;
            if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_SlaveMode);
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleHeadAmpControl, CDC_Strings.STR_CDC_MasterMode);
            }

            Console_Direct_Mode.Opacity = 0.3;
            Master_Console_Mode_Button.Opacity = 1;
            Slave_Console_Mode_Button.Opacity = 0.3;

            DeleteRack_IoMaps();
        }

        /// <summary>
        /// Slave mode with slave head-amp; any head-amp text other than master makes the
        /// constructor light the Slave button.
        /// </summary>
        private void SlaveMode_SlaveHeadAmp(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.RegistryKey RegKey;
            if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true)) != null)
            {
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_SlaveMode);
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleHeadAmpControl, CDC_Strings.STR_CDC_SlaveMode);
            }

            Console_Direct_Mode.Opacity = 0.3;
            Master_Console_Mode_Button.Opacity = 0.3;
            Slave_Console_Mode_Button.Opacity = 1;

            DeleteRack_IoMaps();
        }

        /// <summary>
        /// With a system directory of C:\Windows\system32 the root is C:\, so the file checked is
        /// C:\Galritra\Cadacprojects\IO_Racks.xml.
        /// </summary>
        private void DeleteRack_IoMaps()
        {
            // Get the system directory
            DirectoryInfo info = new DirectoryInfo(Environment.SystemDirectory);

            // Get C:\Windows directory root
            string s = info.Root.Name + "Galritra\\Cadacprojects\\IO_Racks.xml";

            // Now check if it exists
            if (File.Exists(s))
            {
                // DeleteRackMap is shown modally, and ShowDialog returns a nullable bool; only an
                // explicit true deletes the file, while false or closing the dialog without a
                // result keeps it.
                DeleteRackMap MsgBox = new DeleteRackMap();
                bool? result = MsgBox.ShowDialog();

                if (result == true)
                {
                    File.Delete(s);
                }
            }
        }

        /// <summary>
        /// Only clears MainWindow's static active flag and closes; it writes nothing itself, since
        /// every other handler stores its choice when clicked.
        /// </summary>
        private void CDC6_Apply(object sender, RoutedEventArgs e)
        {
            MainWindow.iSConsoleTypeWindowActive = false;
            Close();
        }

        /// <summary>
        /// With ConsoletypeString "CDC8-16 Single PC" this stores the encrypted text "56". If the
        /// constructor could not read a type, the string is "" and the default group stores "48".
        /// </summary>
        private void Bus48_LCR_Pressed(object sender, RoutedEventArgs e)
        {
            // Opacity 1 marks the current choice, so pressing the selected button again writes
            // nothing. The highlight changes even when the Galritra key can't be opened.
            if (Console_LRC_Mode.Opacity != 1)
            {
                Console_LRC_Mode.Opacity = 1;
                Console_NO_LRC_Mode.Opacity = 0.3;
                Microsoft.Win32.RegistryKey RegKey;
                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((MainWindow.STR_GALRITRA_InfoKey), true)) != null)
                {
                    // Written in lower case, which the constructor's lower-cased test accepts.
                    RegKey.SetValue("Console_LRC", "yes");
                    // Bus counts with LCR: CDC6s, CDC7s and CDC8 types store 56 and CDC5 types store 24.
                    // Every other value, including the ones grouped with default, stores 48. All
                    // are encrypted with VersionEncryptionKey as last set by the constructor or a
                    // sidecar handler.
                    switch(ConsoletypeString)
                    {
                        case ("CDC6 SideCar A"):
                        case ("CDC6 SideCar B"):
                        case ("CDC6-16 Single PC"):
                        case ("CDC7-32 Single PC"):
                        // Placing default among case labels does not change matching; every listed
                        // name is matched exactly first, and default catches the rest.
                        default:
                            RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(STR_CDC6_BusCount, VersionEncryptionKey));
                            break;
                        case ("CDC7s-32 Single PC"):
                        case ("CDC6s-16 Single PC"):
                        case ("CDC8-32 Single PC"):
                        case ("CDC8-16 Single PC"):
                            RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(STR_CDC6s_BusCount, VersionEncryptionKey));
                            break;
                        case ("CDC5 SideCar A"):
                        case ("CDC5 SideCar B"):
                        case ("CDC5-16 Single PC"):
                            RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(STR_CDC5_BusCount, VersionEncryptionKey));
                            break;
                    }
                    RegKey.Close();
                }
            }
        }

        /// <summary>
        /// Mirror of Bus48_LCR_Pressed for the no-LCR choice: the same opacity guard, then "no" for
        /// Console_LRC and the no-LCR bus count for the stored type, all under the Galritra key.
        /// </summary>
        private void Bus54_No_LCR_Pressed(object sender, RoutedEventArgs e)
        {
            if (Console_NO_LRC_Mode.Opacity != 1)
            {
                Console_LRC_Mode.Opacity = 0.3;
                Console_NO_LRC_Mode.Opacity = 1;
                Microsoft.Win32.RegistryKey RegKey;
                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((MainWindow.STR_GALRITRA_InfoKey), true)) != null)
                {
                    RegKey.SetValue("Console_LRC", "no");
                    // Bus counts without LCR: CDC6s, CDC7s and CDC8 store 62, CDC5 single PC stores 30,
                    // CDC6 single PC stores 54. Every other value, sidecars included, stores 54.
                    switch (ConsoletypeString)
                    {
                        case ("CDC6s-16 Single PC"):
                        case ("CDC7s-32 Single PC"):
                        case ("CDC8-32 Single PC"):
                        case ("CDC8-16 Single PC"):
                            // The CDC7sMon constant holds 62, the same as the CDC6sMon and CDC8Mon
                            // constants, so all four listed types store the same count.
                            RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(STR_CDC7sMon_BusCount, VersionEncryptionKey));
                            break;
                        case ("CDC5-16 Single PC"):
                            RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(STR_CDC5Mon_BusCount, VersionEncryptionKey));
                            break;
                        case ("CDC6-16 Single PC"):
                            RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(STR_CDC6Mon_BusCount, VersionEncryptionKey));
                            break;
                        default:
                            RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(STR_CDC7Mon_BusCount, VersionEncryptionKey));
                            break;
                    }
                    RegKey.Close();
                }
            }
        }

        /// <summary>
        /// The server choice is read from MainWindow.CDC_ServerName after the modal
        /// ServerSelectWindow closes. If it is still "local", nothing is written and the window
        /// just closes. Any other server turns this PC into sidecar A of that server, stores the
        /// counts, then restarts Windows.
        /// </summary>
        private void SideCar_A_Pressed(object sender, RoutedEventArgs e)
        {
            ServerSelectWindow serverSelectWindow = new ServerSelectWindow();
            serverSelectWindow.ShowDialog();
            serverSelectWindow.Topmost = true;
            serverSelectWindow.Activate();

            if (MainWindow.CDC_ServerName != "local")
            {
                // Get Console Server Name
                Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey);

                // The family comes from Galritra.Objects.BaseObject.CDC_Consoletype. For a family
                // other than 5 or 6, neither branch runs, so type and key stay as before, yet the
                // server name and counts below are still written.
                if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_Consoletype_6)
                {
                    MainWindow.CDC_ConsoleType = MainWindow.ConsoleTypes.CDC6_SIDECAR_A;
                    RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleType, "CDC6 SideCar A");
                    VersionEncryptionKey = CDC6_VersionEncryptionKey;
                }
                else if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_Consoletype_5)
                {
                    MainWindow.CDC_ConsoleType = MainWindow.ConsoleTypes.CDC5_SIDECAR_A;
                    RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleType, "CDC5 SideCar A");
                    VersionEncryptionKey = CDC5_VersionEncryptionKey;
                }

                // Written after the type so both land in the same open info key before it is
                // closed.
                RegKey.SetValue(CDC_Strings.STR_CDC_ServerName, MainWindow.CDC_ServerName);
                RegKey.Close();

                // Get Console Reference
                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((STR_Galritra), true)) == null)
                {
                    RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(STR_Galritra);
                }

                // Counts come as text from MainWindow's statics and are encrypted with the key
                // chosen just above, which has to match the family the constructor maps the new
                // type name to.
                ConsoleChannelString = MainWindow.ChannelsOut;
                ConsoleBusString = MainWindow.BussOut;
                ConsoleLRC_String = CDC_Strings.STR_Console_LRC;

                RegKey.SetValue(CDC_Strings.STR_ConsoleChannelRef, CdcEncryption.Encryption.Encrypt(ConsoleChannelString, VersionEncryptionKey));
                RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(ConsoleBusString, VersionEncryptionKey));
                 
                // Only the exact text "0" means no LCR; any other value, including empty, stores
                // "yes".
                if (MainWindow.LcrOut == "0")
                {
                    RegKey.SetValue(ConsoleLRC_String, "no");
                }
                else
                {
                    RegKey.SetValue(ConsoleLRC_String, "yes");
                }

                RegKey.Close();
                
                // Restarts Windows at once with no delay; every registry write has finished by
                // this point, so the next start reads the sidecar setup.
                System.Diagnostics.Process.Start("shutdown", "/r /t 0");
            }
            Close();
        }

        /// <summary>
        /// Same flow as SideCar_A_Pressed with the B type names: server pick, type and key, server
        /// name, encrypted counts and LCR flag, then restart.
        /// </summary>
        private void SideCar_B_Pressed(object sender, RoutedEventArgs e)
        {
            ServerSelectWindow serverSelectWindow = new ServerSelectWindow();
            serverSelectWindow.ShowDialog();
            serverSelectWindow.Topmost = true;
            serverSelectWindow.Activate();

            if (MainWindow.CDC_ServerName != "local")
            {
                Microsoft.Win32.RegistryKey RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey);

                // Only families 6 and 5 set a type and key; any other family still writes the
                // server name and counts with the current key.
                if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_Consoletype_6)
                {
                    MainWindow.CDC_ConsoleType = MainWindow.ConsoleTypes.CDC6_SIDECAR_B;
                    RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleType, "CDC6 SideCar B");
                    VersionEncryptionKey = CDC6_VersionEncryptionKey;
                }
                else if (Galritra.Objects.BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_Consoletype_5)
                {
                    MainWindow.CDC_ConsoleType = MainWindow.ConsoleTypes.CDC5_SIDECAR_B;
                    RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleType, "CDC5 SideCar B");
                    VersionEncryptionKey = CDC5_VersionEncryptionKey;
                }


                RegKey.SetValue(CDC_Strings.STR_CDC_ServerName, MainWindow.CDC_ServerName);
                RegKey.Close();

                // Get Console Reference
                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((STR_Galritra), true)) == null)
                {
                    RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(STR_Galritra);
                }

                ConsoleChannelString = MainWindow.ChannelsOut;
                ConsoleBusString = MainWindow.BussOut;
                ConsoleLRC_String = CDC_Strings.STR_Console_LRC;

                RegKey.SetValue(CDC_Strings.STR_ConsoleChannelRef, CdcEncryption.Encryption.Encrypt(ConsoleChannelString, VersionEncryptionKey));
                RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(ConsoleBusString, VersionEncryptionKey));
                // Same rule as side A: only "0" stores "no".
                if (MainWindow.LcrOut == "0")
                {
                    RegKey.SetValue(ConsoleLRC_String, "no");
                }
                else
                {
                    RegKey.SetValue(ConsoleLRC_String, "yes");
                }

                RegKey.Close();

                System.Diagnostics.Process.Start("shutdown", "/r /t 0");
            }
            Close();
        }

        /// <summary>
        /// Turns a sidecar PC back into a normal console of its family. Any other stored type
        /// matches no case, so nothing is rewritten, yet the restart below still runs.
        /// </summary>
        private void Normal_Mode_Pressed(object sender, RoutedEventArgs e)
        {
            switch (ConsoletypeString)
            {
                case ("CDC6 SideCar A"):
                case ("CDC6 SideCar B"):
                    ChangeToCDC6();
                    break;
                case ("CDC5 SideCar A"):
                case ("CDC5 SideCar B"):
                    ChangeToCDC5();
                    break;
            }
            // Runs whether or not a ChangeTo method ran or succeeded, since those only log their
            // exceptions.
            System.Diagnostics.Process.Start("shutdown", "/r /t 0");
            Close();
        }
        /// <summary>
        /// Restores a normal CDC6 console. Under the Galritra key it stores the encrypted type text,
        /// 80 channels and 48 buses with LCR on. Under the info key it stores a cold start, a local
        /// server, master mode and the "CDC6-16 Single PC" name the constructor maps back to the
        /// CDC6 key. Exceptions are only logged, so a failure in the second block leaves the first
        /// block's values in place.
        /// </summary>
        private void ChangeToCDC6()
        {
            try
            {
                Microsoft.Win32.RegistryKey RegKey;
                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((STR_Galritra), true)) == null)
                {
                    RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(STR_Galritra);
                }

                ConsoleTypeString = STR_ConsoleTypeCDC6;
                ConsoleChannelString = STR_CDC6_ChannelCount;
                ConsoleBusString = STR_CDC6_BusCount;
                ConsoleLRC_String = CDC_Strings.STR_Console_LRC;
                ConsoleServerName_String = CDC_Strings.STR_CDC_ServerName;
                // Set before the Encrypt calls so all three values use the CDC6 key, the same key
                // the constructor picks for the type name written below.
                VersionEncryptionKey = CDC6_VersionEncryptionKey;

                RegKey.SetValue(CDC_Strings.STR_ConsoleKey, CdcEncryption.Encryption.Encrypt(ConsoleTypeString, VersionEncryptionKey));
                RegKey.SetValue(CDC_Strings.STR_ConsoleChannelRef, CdcEncryption.Encryption.Encrypt(ConsoleChannelString, VersionEncryptionKey));
                RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(ConsoleBusString, VersionEncryptionKey));
                RegKey.SetValue(ConsoleLRC_String, "yes");
                RegKey.Close();

                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((CDC_Strings.STR_CDC_InfoKey), true)) == null)
                {
                    RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey);
                }

                // Cold start flag, so the next launch starts from a cold start rather than a
                // resume.
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Strings.STR_CDC_ColdStartFlag);
                // ConsoleServerName_String holds the value name STR_CDC_ServerName, so this resets
                // the same value the sidecar handlers set to a remote server.
                RegKey.SetValue(ConsoleServerName_String, "local");
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_MasterMode);
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleType, "CDC6-16 Single PC");
                RegKey.SetValue(STR_CDC_ConsoleFunc, "Normal");
                RegKey.Close();
            }
            catch (Exception ex)
            {
                // Errors such as a denied registry write are only logged; the caller still
                // restarts.
                Console.WriteLine("Error {0}", ex);
            }
        }
        /// <summary>
        /// CDC5 twin of ChangeToCDC6. It stores the encrypted CDC5 type text, 48 channels and 24
        /// buses with LCR on. "CDC5-16 Single PC" is the name the constructor maps back to the CDC5
        /// key with labels 24 and 30.
        /// </summary>
        private void ChangeToCDC5()
        {
            try
            {
                Microsoft.Win32.RegistryKey RegKey;
                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((STR_Galritra), true)) == null)
                {
                    RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(STR_Galritra);
                }

                ConsoleTypeString = STR_ConsoleTypeCDC5;
                ConsoleChannelString = STR_CDC5_ChannelCount;
                ConsoleBusString = STR_CDC5_BusCount;
                ConsoleLRC_String = CDC_Strings.STR_Console_LRC;
                ConsoleServerName_String = CDC_Strings.STR_CDC_ServerName;
                // Set before encrypting so all three values use the CDC5 key the constructor picks
                // for "CDC5-16 Single PC".
                VersionEncryptionKey = CDC5_VersionEncryptionKey;

                RegKey.SetValue(CDC_Strings.STR_ConsoleKey, CdcEncryption.Encryption.Encrypt(ConsoleTypeString, VersionEncryptionKey));
                RegKey.SetValue(CDC_Strings.STR_ConsoleChannelRef, CdcEncryption.Encryption.Encrypt(ConsoleChannelString, VersionEncryptionKey ));
                RegKey.SetValue(CDC_Strings.STR_ConsoleBusRef, CdcEncryption.Encryption.Encrypt(ConsoleBusString, VersionEncryptionKey));
                RegKey.SetValue(ConsoleLRC_String, "yes");
                RegKey.Close();

                if ((RegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey((CDC_Strings.STR_CDC_InfoKey), true)) == null)
                {
                    RegKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(CDC_Strings.STR_CDC_InfoKey);
                }

                // The same info-key values as ChangeToCDC6, apart from the type name.
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleStartMode, CDC_Strings.STR_CDC_ColdStartFlag);
                RegKey.SetValue(ConsoleServerName_String, "local");
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleMode, CDC_Strings.STR_CDC_MasterMode);
                RegKey.SetValue(CDC_Strings.STR_CDC_ConsoleType, "CDC5-16 Single PC");
                RegKey.SetValue(STR_CDC_ConsoleFunc, "Normal");
                RegKey.Close();
            }
            catch (Exception ex)
            {
                // Only logged, so values from the Galritra block can stay in place when the
                // info-key block fails.
                Console.WriteLine("Error {0}", ex);
            }
        }
        #endregion
    }
}
