/*
 * Builds the central-screen About window, which shows the console model and software version, the
 * identifiers of connected devices, a live clock and date, and, when a newer software package is
 * found, a "New Version Available" label. The constructor sizes the window to the central screen,
 * fills the labels from BaseObject and the static CentreSurfaceDm.DM, starts a one-second timer
 * and then scans the software folder through processSoftwareDir. A found file name is passed to
 * UpgradeFilename_Property, which parses it into the label text, and the same name is later handed
 * to the SoftwareUpGrade dialog. Clicking the clock or the logo opens another window and registers
 * it with the main menu's back-window list.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Input;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using System.IO;
using CDC_Globals;
using Microsoft.Win32;
using SharedResources;
using Galritra;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;

namespace Etype_CentreSurface
{
    public partial class About : Window
    {
        private const int INT_OneSecond = 1000;
        /// <summary>
        /// Composite-format templates for the device labels; {0} receives the string read from the
        /// data model for that device.
        /// </summary>
        private const string STR_AudioRack = "Audio Rack {0}";
        private const string STR_CentreSurface = "Centre Surface {0}";
        private const string STR_AutoSurface = "Auto Surface {0}";
        private const string STR_MainSurface = "Main Surface {0}";
        private const string STR_BridgeServer = "Bridge Server {0}";

        /// <summary>
        /// Holds the window most recently created by Factory; each Factory call replaces it with a
        /// new window.
        /// </summary>
        private static About instance = null;
        /// <summary>
        /// Fires every INT_OneSecond milliseconds on a thread-pool thread, so its handler has to
        /// marshal onto the UI thread.
        /// </summary>
        private readonly System.Timers.Timer clockTickTimer = new System.Timers.Timer(INT_OneSecond);
        private int myScreenNumber;
        private string NewSoftwareFile;

        private string m_UpgradeFilename;

        public SetTimeWindow SetTimeW;        

        #region Constructor
        /// <summary>
        /// Private so windows are created through Factory, which also activates them; the window is
        /// registered in MyDM.CentralWindows, while device strings and later windows use the static
        /// CentreSurfaceDm.DM.
        /// </summary>
        private About(int screenNumber, CentreSurfaceDm MyDM)
        {
            this.InitializeComponent();
            BaseObject.GetConsoleSize();
            myScreenNumber = screenNumber;
            MyDM.CentralWindows.Add(this);
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            // The content container is shortened by the notification bar height and pushed down by
            // the same amount (see the margin below), so the bar stays visible above it.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            Version VersionNumber = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

            string verstring;

            // Builds the version label from the console type plus the version date and number in
            // BaseObject; any type without a case gets the fixed text "CDC xxx".
            switch (BaseObject.CDC_Consoletype)
            {
                default:
                    verstring = "CDC xxx";
                    break;
                case BaseObject.eCDC_ConsoleType.CDC5:
                    verstring = string.Format("CDC-5 {0}R V{1}",BaseObject.CDC_VersionDate,BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC6:
                    verstring = string.Format("CDC-6 {0}R V{1}", BaseObject.CDC_VersionDate, BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC6s:
                    verstring = string.Format("CDC-6s {0}R V{1}", BaseObject.CDC_VersionDate, BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC7:
                    verstring = string.Format("CDC-7 {0}R V{1}", BaseObject.CDC_VersionDate, BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC7s:
                    verstring = string.Format("CDC-7s {0}R V{1}", BaseObject.CDC_VersionDate, BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC8:
                    verstring = string.Format("CDC-8 {0}R V{1}", BaseObject.CDC_VersionDate, BaseObject.CDC_VersionNumber);
                    break;
            }

            VersionDetails.Content = string.Format(verstring);

            // Each device identifier is read as a string from the surface data model and formatted
            // into its label, e.g. a value "12" gives "Audio Rack 12".
            string Audio_Rack = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.AudioRack);
            string Centre_Surface = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentrePanel);
            string Auto_Surface = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.Autopanel);
            string Main_Surface = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.MainSurface);
            string Bridge_Server = CentreSurfaceDm.DM.GetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.BridgeServer);

            AudioDetails.Content = string.Format(STR_AudioRack, Audio_Rack);
            CentreDetails.Content = string.Format(STR_CentreSurface, Centre_Surface);
            AutoDetails.Content = string.Format(STR_AutoSurface, Auto_Surface);
            MainDetails.Content = string.Format(STR_MainSurface, Main_Surface);
            BridgeDetails.Content = string.Format(STR_BridgeServer, Bridge_Server);

            // The handler is attached before the timer is enabled, so the first tick one second
            // later already updates the clock.
            this.clockTickTimer.Elapsed += this.ClockTickTimerElapsed;
            this.clockTickTimer.Enabled = true;


            var ConsoleLogo = new BitmapImage();
            ConsoleLogo.BeginInit();

            // Picks the embedded logo resource by console type; BeginInit/EndInit bracket the
            // UriSource change so the image loads only once, and unmatched types use the same
            // image as CDC8.
            switch (BaseObject.CDC_Consoletype)
            {
                default:
                    ConsoleLogo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC5:
                    ConsoleLogo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC five blue on white.png", UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC6:
                    ConsoleLogo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC six blue on white.png", UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC6s:
                    ConsoleLogo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC six-s white.png", UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC7:
                    ConsoleLogo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC seven on white.png", UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC7s:
                    ConsoleLogo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC sevens on white.png", UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC8:
                    ConsoleLogo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
                    break;
            }

            ConsoleLogo.EndInit();
            CDC_Ident.Source = ConsoleLogo;


            // The upgrade label starts hidden and is shown only when processSoftwareDir returns a
            // non-empty file name.
            NewSoftwareLabel.Visibility = System.Windows.Visibility.Hidden;

            NewSoftwareFile = processSoftwareDir();

            if (NewSoftwareFile != "")
            {
                this.UpgradeFilename_Property = NewSoftwareFile;
                NewSoftwareLabel.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Setting this stores the name and rebuilds NewSoftwareLabel from it, so the name must
        /// follow the layout parsed below or the setter throws.
        /// </summary>
        public string UpgradeFilename_Property
        {
            get { return m_UpgradeFilename; }
            set { m_UpgradeFilename = value; 

                // Parsing assumes a four-character id, one separator, a six-digit yyMMdd date at
                // index 5, two more characters, the version, and a four-character extension such
                // as ".zip".
                string pid = m_UpgradeFilename.Substring(0, 4);

                pid.ToUpper();

                string dateCode = m_UpgradeFilename.Substring(5, 6);

                string namecopy = m_UpgradeFilename.Substring(5);

                // Version length is the remainder minus 12: eight characters before it (date plus
                // two) and four after it; for a remainder "240315_V1.2.zip" (15 chars) this takes
                // 3 chars from index 8, giving "1.2".
                int vfilelen = namecopy.Length - 12;
                string VersionString = namecopy.Substring(8, vfilelen);

                // Two-digit years are placed in the 2000s, so "240315" becomes 2024-03-15;
                // non-digit text or an impossible month or day throws here or in the DateTime
                // constructor.
                int year = Convert.ToInt32(dateCode.Substring(0, 2))+2000;
                int month = Convert.ToInt32(dateCode.Substring(2, 2));
                int day = Convert.ToInt32(dateCode.Substring(4, 2));

                DateTime Build = new DateTime(year,month,day);

                // "D" is the long date pattern of the current culture, so the label wording
                // depends on the machine's culture settings.
                dateCode = Build.ToString("D");


              string ans = string.Format("New Version Available {0}-V{1} Date {2}", pid, VersionString, dateCode);
              

                NewSoftwareLabel.Content = ans;
            }
        }

        /// <summary>
        /// Always builds a new window, activates it and returns it; callers are expected to Show
        /// it.
        /// </summary>
        public static About Factory(int screenNumber, CentreSurfaceDm MyDM)
        {
            if (instance != null)
            {
                instance = null;
            }
            instance = new About(screenNumber, MyDM);
            instance.Activate();
            return instance;
        }

        /// <summary>
        /// Runs on a timer thread; Dispatcher.Invoke blocks that thread until the UI thread has
        /// written both text blocks.
        /// </summary>
        private void ClockTickTimerElapsed(object sender, ElapsedEventArgs e)
        {
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(() =>
            {
                DateTime MyDateTime = DateTime.Now;

                string ClockString = "HH:mm:ss";
                this.clock.Text = System.DateTime.Now.ToString(ClockString);

                // Full weekday and month names, e.g. "Friday, 15 March 2024".
                string DateString = "dddd, dd MMMM yyyy";
                this.Dateclock.Text = System.DateTime.Now.ToString(DateString);
            }));
        }

        /// <summary>
        /// Opens the set-time window, presets its tumblers to the current date and time, then
        /// registers it for back navigation, marks the menu as displayed and refreshes the hardware
        /// switch state.
        /// </summary>
        private void clock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SetTimeW = SetTimeWindow.Factory(App.ScreenIndex, CentreSurfaceDm.DM);

            SetTimeW.Show();
            // Day and month are written directly as indexes, so tumbler 0 index equals the day
            // number and tumbler 1 index equals the month number.
            SetTimeW.TimeCtrl.Tumblers[0].SelectedValueIndex = DateTime.Now.Day;
            SetTimeW.TimeCtrl.Tumblers[1].SelectedValueIndex = DateTime.Now.Month;
            // The year tumbler is looked up by value with FindIndex, since its index does not
            // equal the year.
            int tindx = SetTimeW.TimeCtrl.Tumblers[2].FindIndex(DateTime.Now.Year);
            SetTimeW.TimeCtrl.Tumblers[2].SelectedValueIndex = tindx;
            // Hour and minute indexes are the value plus one, e.g. 14:05 selects index 15 on
            // tumbler 3 and index 6 on tumbler 4.
            SetTimeW.TimeCtrl.Tumblers[3].SelectedValueIndex = DateTime.Now.Hour+1;
            SetTimeW.TimeCtrl.Tumblers[4].SelectedValueIndex = DateTime.Now.Minute+1;
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(SetTimeW);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();

        }

        /// <summary>
        /// Same flow as the clock click, but opens the system information window on this window's
        /// screen number.
        /// </summary>
        private void LogoClicked(object sender, MouseButtonEventArgs e)
        {
            SystemInfo a = SystemInfo.Factory(myScreenNumber, CentreSurfaceDm.DM);
            a.Show();
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(a);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }

        /// <summary>
        /// Returns the name (from the package prefix to the end, extension included) of a zip in
        /// the software folder that is newer than the version and date stored in the registry, or
        /// an empty string when none is found, the registry values are missing or any step throws.
        /// </summary>
        private string processSoftwareDir()
        {
            string rval = "";

            string SW_Version;
            string SW_Date;

            // Get current software version and date

            try
            {

                List<updateformat> newerVersions = new List<updateformat>();

                string[] files = Directory.GetFiles(BaseObject.STR_CCDC_Software, "*.zip");

                for (UInt16 i = 0; i < files.Length; i++)
                {
                    // Files are full paths; pat1 locates the package prefix and pat1end the first
                    // character after it.
                    int pat1 = files[i].IndexOf(BaseObject.STR_CDC_);
                    int pat1end = files[i].IndexOf(BaseObject.STR_CDC_) + BaseObject.STR_CDC_.Length;

                    // Files without the prefix give -1 and are skipped; the prefix must also start
                    // after the second character of the path.
                    if ( pat1 > 1 )
                    {
                        string pid = files[i].Substring(pat1);

                        string namecopy = files[i].Substring(pat1end);

                        // The six characters right after the prefix are the date code, compared
                        // later as an integer such as 240315.
                        string dateCode = namecopy.Substring(0, 6);

                        // Same eight-before, four-after slicing as in UpgradeFilename_Property;
                        // names shorter than 12 characters after the prefix throw and end the
                        // whole scan through the outer catch.
                        int vfilelen = namecopy.Length - 12;
                        string VersionString = namecopy.Substring(8, vfilelen);

                        int datecode = Convert.ToInt32(dateCode);

                        System.Console.WriteLine(pid);
                        System.Console.WriteLine(namecopy);
                        System.Console.WriteLine(datecode);

                        // Only files whose version text parses as an invariant-culture float (e.g.
                        // "1.2") are kept; others are logged and skipped.
                        try
                        {
                            float versioncode = float.Parse(VersionString, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                            newerVersions.Add(new updateformat { dateCode = datecode, FileName = pid, DateString = dateCode, VersionString = VersionString, Version = versioncode }); ;
                        }
                        catch (Exception E)
                        {
                            Console.WriteLine(E);
                        }

                    }

                }

                // The installed version and date are read from the current user's registry;
                // without the key the method returns an empty string.
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, true);

                if (key != null)
                {
                    SW_Version = (string)key.GetValue(CDC_Strings.STR_CDC_SoftwareVersion);
                    SW_Date = (string)key.GetValue(CDC_Strings.STR_CDC_SoftwareDate);

                    // The stored date must be an integer string in the same yyMMdd form as the
                    // file date codes for the comparisons below to order correctly.
                    if (SW_Version != null && SW_Date != null)
                    {
                        // Check version date code against list

                        int softwaredatecode = Convert.ToInt32(SW_Date);
                        float softwareversion = float.Parse(SW_Version, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);

                        key.Close();

                        // Candidates are checked in directory order and the first match wins, so
                        // when several newer files exist the result is not necessarily the newest.
                        foreach (updateformat sitem in newerVersions)
                        {
                            // A same-date package counts as newer only if its parsed version is
                            // higher, e.g. 1.3 over an installed 1.2.
                            if (sitem.dateCode == softwaredatecode)
                            {
                                System.Console.WriteLine("Found == version");

                                if (sitem.Version > softwareversion)
                                {       // if downloaded version is newer return file name
                                    return sitem.FileName;
                                }
                                else
                                {
                                    continue;   // version is not newer
                                }
                            }
                            else if (sitem.dateCode > softwaredatecode)    // found a different version with a higher date code
                            {
                                // Any later date code wins regardless of version number.
                                System.Console.WriteLine("Found Greater version");
                                return sitem.FileName;
                            }
                        }
                    }

                }
            }
            catch (Exception E)
            {
                // Any exception in listing, parsing or registry access is logged to the console
                // and leads to an empty result.
                Console.WriteLine(E);
                rval = "";
            }


            return rval;
        }

        /// <summary>
        /// Opens the upgrade dialog modally with the name found at construction.
        /// </summary>
        private void SoftwareUpGradeButton(object sender, MouseButtonEventArgs e)
        {

            SoftwareUpGrade sgu = new SoftwareUpGrade();

            sgu.UpgradeFilename_Property = NewSoftwareFile;

            sgu.Activate();

            bool? result = sgu.ShowDialog();

            // ShowDialog returns a nullable bool; only an explicit true hides the upgrade label,
            // while false or null leaves it showing.
            if (result == true)
            {
                NewSoftwareLabel.Visibility = System.Windows.Visibility.Hidden;                
            }
           
        }

        /// <summary>
        /// One parsed candidate package: integer date code for ordering, float version for
        /// same-date comparison, and the name that is returned.
        /// </summary>
        private class updateformat
            {
              public int dateCode;
              public float Version;
              public string VersionString;
              public string DateString;
              public string FileName;
        }

        #endregion // Constructor


        /// <summary>
        /// Marks every key press as handled so it does not route further; the key value is read but
        /// not used.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key K = e.Key;

        }
    }
}
