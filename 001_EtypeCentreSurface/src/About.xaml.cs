/*
 * Builds the full-screen About window for the console's centre screen. It shows a version line and
 * logo chosen by console type, the hardware revision reported by each device, and a live clock. It
 * also checks a software folder for an upgrade newer than the version recorded in the registry.
 * The constructor does all the setup in order, and the file name chosen by processSoftwareDir goes
 * to UpgradeFilename_Property, which turns it into the banner text. Clicks on the clock, logo and
 * upgrade banner open the set-time, system-info and upgrade windows; the first two are registered
 * with the shared CentreSurfaceDm main menu.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Effects;
using System.Windows.Threading;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using CDC_Globals;
using Microsoft.Win32;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for About.xaml
    /// </summary>
    public partial class About : Window
    {
        /// <summary>
        /// One candidate upgrade zip found by processSoftwareDir: dateCode is the six date digits
        /// as an integer, Version the parsed version number, and FileName the text from the prefix
        /// match onward, which is what the scan returns.
        /// </summary>
        private class updateformat
        {
            public int dateCode;
            public float Version;
            public String VersionString;
            public String DateString;
            public String FileName;
        }
        /// <summary>
        /// Timer interval in milliseconds.
        /// </summary>
        private const int INT_OneSecond = 1000;
        private const string STR_AudioRack = "Audio Rack {0}";
        private const string STR_AutoSurface = "Auto Surface {0}";
        private const string STR_CentreSurface = "Centre Surface {0}";
        private const string STR_MainSurface = "Main Surface {0}";
        private const string STR_BridgeServer = "Bridge Server {0}";

        /// <summary>
        /// The window most recently built by Factory; each call replaces it.
        /// </summary>
        private static About instance; // We declare ourself
        /// <summary>
        /// Raises Elapsed on a thread-pool thread, which is why ClockTickTimerElapsed goes through
        /// the Dispatcher before touching controls.
        /// </summary>
        private readonly System.Timers.Timer clockTickTimer = new Timer(INT_OneSecond);

        /// <summary>
        /// Kept for LogoClicked, which opens the system-info window on the same screen this window
        /// was built for.
        /// </summary>
        private int myScreenNumber;
        /// <summary>
        /// Empty when the scan found nothing newer; otherwise handed to the upgrade dialog by
        /// SoftwareUpGradeButton.
        /// </summary>
        private string NewSoftwareFile;
        private string m_UpgradeFilename;

        /// <summary>
        /// The set time window
        /// </summary>
        public SetTimeWindow SetTimeW;

        /// <summary>
        /// Private so windows are made only through Factory; sizes the window to the central screen
        /// area and registers it in MyDM.CentralWindows before any content is filled in.
        /// </summary>
        private About(int screenNumber, CentreSurfaceDm MyDM)
        {
            this.InitializeComponent();
            // Runs before the BaseObject screen sizes are read below.
            BaseObject.GetConsoleSize();
            myScreenNumber = screenNumber;
            MyDM.CentralWindows.Add(this);
            this.Height = BaseObject.CentralScrenHeight;
            this.Width = BaseObject.CentralScreenWidth;
            // The content panel is the screen height less the notification bar, and the top margin
            // set below pushes it down by that same bar height.
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            var a = Assembly.GetExecutingAssembly();
            var n = a.GetName().Version;
            // Return the version info.  
            string myString;
            // Picks the model label for the version line; an unlisted console type gets the
            // placeholder "CDC xxx" with no date or version.
            switch (BaseObject.CDC_Consoletype)
            {
                case BaseObject.eCDC_ConsoleType.CDC_FIVE:
                    myString = String.Format("CDC-5 {0}D V{1}", BaseObject.CDC_VersionDate,
                        BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC_Six:
                    myString = String.Format("CDC-6 {0}D V{1}", BaseObject.CDC_VersionDate,
                        BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_six_s:
                    myString = String.Format("CDC-6s {0}D V{1}", BaseObject.CDC_VersionDate,
                        BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_seven:
                    myString = String.Format("CDC-7 {0}D V{1}", BaseObject.CDC_VersionDate,
                        BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_seven_s:
                    myString = String.Format("CDC-7s {0}D V{1}", BaseObject.CDC_VersionDate,
                        BaseObject.CDC_VersionNumber);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_eight:
                    myString = String.Format("CDC-8 {0}D V{1}", BaseObject.CDC_VersionDate,
                        BaseObject.CDC_VersionNumber);
                    break;
                default:
                    myString = "CDC xxx";
                    break;
            }
            this.VersionDetails.Content = String.Format(myString);

            // Each device's revision string is looked up under its small device id combined
            // bitwise with HW_NVDeviceId, cast to the CentreSurfaceDeviceIDs key type that
            // GetStringValue takes.
            var CentreBoardColdRevision = CentreSurfaceDm.DM.GetStringValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.SmallDeviceIds.Small_AudioRackDevice |
                                          StateVariableIDs.SmallDeviceIds.HW_NVDeviceId));
            var CentreHotRevision = CentreSurfaceDm.DM.GetStringValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.SmallDeviceIds.Small_CentreSurfaceDevice |
                                          StateVariableIDs.SmallDeviceIds.HW_NVDeviceId));
            var AutoHotRevision = CentreSurfaceDm.DM.GetStringValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.SmallDeviceIds.Small_AutomationSurfaceDevice |
                                          StateVariableIDs.SmallDeviceIds.HW_NVDeviceId));
            var MainHotRevision = CentreSurfaceDm.DM.GetStringValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.SmallDeviceIds.Small_MainSurfaceDevice |
                                          StateVariableIDs.SmallDeviceIds.HW_NVDeviceId));
            var BridgeHotRevision = CentreSurfaceDm.DM.GetStringValue((StateVariableIDs.CentreSurfaceDeviceIDs)(StateVariableIDs.SmallDeviceIds.Small_BridgeServerDevice |
                                          StateVariableIDs.SmallDeviceIds.HW_NVDeviceId));
            AudioDetails.Content = String.Format(STR_AudioRack, CentreBoardColdRevision);
            CentreDetails.Content = String.Format(STR_CentreSurface, CentreHotRevision);
            AutoDetails.Content = String.Format(STR_AutoSurface, AutoHotRevision);
            MainDetails.Content = String.Format(STR_MainSurface, MainHotRevision);
            BridgeDetails.Content = String.Format(STR_BridgeServer, BridgeHotRevision);
            // Set our clock updating timer to tick every second
            clockTickTimer.Elapsed += ClockTickTimerElapsed;
            // The handler is attached before the timer is enabled, and the first tick comes one
            // interval after enabling.
            clockTickTimer.Enabled = true;
            var myBitmapImage = new System.Windows.Media.Imaging.BitmapImage();
            // UriSource has to be set between BeginInit and EndInit; the URI is a relative pack
            // path to an image resource in this assembly.
            myBitmapImage.BeginInit();
            switch (BaseObject.CDC_Consoletype)
            {
                case BaseObject.eCDC_ConsoleType.CDC_FIVE:
                    myBitmapImage.UriSource =
                        new Uri("/Etype_CentreSurface;component/Logos/CDC five blue on white.png",
                            UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.CDC_Six:
                    myBitmapImage.UriSource =
                        new Uri("/Etype_CentreSurface;component/Logos/CDC six blue on white.png",
                            UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_six_s:
                    myBitmapImage.UriSource =
                        new Uri("/Etype_CentreSurface;component/Logos/CDC six-s white.png",
                            UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_seven:
                    myBitmapImage.UriSource =
                        new Uri("/Etype_CentreSurface;component/Logos/CDC seven on white.png",
                            UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_seven_s:
                    myBitmapImage.UriSource =
                        new Uri("/Etype_CentreSurface;component/Logos/CDC sevens on white.png",
                            UriKind.Relative);
                    break;
                case BaseObject.eCDC_ConsoleType.cdc_eight:
                    myBitmapImage.UriSource =
                        new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png",
                            UriKind.Relative);
                    break;
                // Unknown console types fall back to the CDC eight logo.
                default:
                    myBitmapImage.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png",
    UriKind.Relative);
                    break;

            }
                
            myBitmapImage.EndInit();
            CDC_Ident.Source = myBitmapImage;

            // The banner stays hidden unless the scan below returns a non-empty file name.
            NewSoftwareLabel.Visibility = Visibility.Hidden;
            // The folder listing and registry read run synchronously while the window is being
            // built.
            NewSoftwareFile = processSoftwareDir();
            if (NewSoftwareFile != "")
            {
                // we have a new version
                UpgradeFilename_Property = NewSoftwareFile;
                NewSoftwareLabel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Gets or sets the upgrade filename property.
        /// </summary>
        /// <value>The upgrade filename_ property.</value>
        public string UpgradeFilename_Property
        {
            get { return m_UpgradeFilename; }
            set
            {
                this.m_UpgradeFilename = value;
                // The name is read by fixed positions: characters 0 to 3 are the brand, 5 to 10
                // the date as yyMMdd, and the version runs from position 13 up to but not
                // including the last four characters.
                String Brand = m_UpgradeFilename.Substring(0, 4);
                Brand.ToUpper();
                String dateString = m_UpgradeFilename.Substring(5, 6);
                String VersionString = m_UpgradeFilename.Substring(5);
                // Substring(5) leaves L-5 characters, so L-17 characters taken from its offset 8
                // end four short of the name's end; a 22-character name gives a version at
                // positions 13 to 17.
                Int32 VersionLength = VersionString.Length - 12;
                VersionString = VersionString.Substring(8, VersionLength);
                // The two year digits are added to 2000, and the next two pairs are month and day;
                // non-digit characters or an impossible date throw, and this setter does not catch
                // it.
                Int32 year = Convert.ToInt32(dateString.Substring(0, 2)) + 2000;
                Int32 month = Convert.ToInt32(dateString.Substring(2, 2));
                Int32 day = Convert.ToInt32(dateString.Substring(4, 2));
                DateTime theDate = new System.DateTime(year, month, day);
                // Format "D" renders the long date pattern of the current culture.
                dateString = theDate.ToString("D");
                string MyString = string.Format("New Version Available {0}-V{1} Date {2}", Brand, VersionString, dateString);
                this.NewSoftwareLabel.Content = MyString;
            }
        }

        /// <summary>
        /// Each call builds a new window, so the constructor's registration, revision reads and
        /// software scan all run again; the earlier window is only dropped from the static field.
        /// </summary>
        public static About Factory(int screenNumber, CentreSurfaceDm MyDM)
        {
            if (instance != null)
            { // In case we are called twice
                instance = null;
            }

            instance = new About(screenNumber, MyDM);
            // Activate is called before returning, but this method does not call Show itself.
            instance.Activate();
            return instance;
        }

        /// <summary>
        /// Clocks the tick timer elapsed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs"/> instance containing the event data.</param>
        private void ClockTickTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The clock update needs to be invoked on the UI thread as we can't update
            // the UI directly from another thread.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(
            () =>
            {
                DateTime myDateTime = DateTime.Now;
                const String timeFormat = "HH:mm:ss";
                // HH gives a 24-hour clock, and DateTime.Now is read again for each of the two
                // texts.
                clock.Text = DateTime.Now.ToString(timeFormat);
                const String DateFormat = "dddd, dd MMMM yyyy";
                Dateclock.Text = DateTime.Now.ToString(DateFormat);
            }));
        }

        private void clock_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Opens the time-setting window and preloads its tumblers from the current local time.
            SetTimeW = SetTimeWindow.Factory(App.ScreenIndex, CentreSurfaceDm.DM);
            SetTimeW.Show();
            // Day and month values are used directly as tumbler indexes, the year is located by
            // value through FindIndex, and hour and minute are shifted up by one.
            SetTimeW.TimeCtrl.Tumblers[0].SelectedValueIndex = DateTime.Now.Day;
            SetTimeW.TimeCtrl.Tumblers[1].SelectedValueIndex = DateTime.Now.Month;
            int index = SetTimeW.TimeCtrl.Tumblers[2].FindIndex(DateTime.Now.Year);
            SetTimeW.TimeCtrl.Tumblers[2].SelectedValueIndex = index;
            SetTimeW.TimeCtrl.Tumblers[3].SelectedValueIndex = DateTime.Now.Hour + 1;
            SetTimeW.TimeCtrl.Tumblers[4].SelectedValueIndex = DateTime.Now.Minute + 1;
            // After Show, the window is added to the back-window list, menu display is flagged,
            // and the hardware switches are refreshed, in that order.
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(SetTimeW, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }

        private void LogoClicked(object sender, MouseButtonEventArgs e)
        {
            // Uses the screen number this window was built with, whereas the clock handler uses
            // App.ScreenIndex.
            var mySysInfo = SystemInfo.Factory(myScreenNumber, CentreSurfaceDm.DM);
            mySysInfo.Show();
            CentreSurfaceDm.DM.MainMenu.AddToBackWindowList(mySysInfo, 0);
            CentreSurfaceDm.DM.CentreScreenStatus.MenuDisplay = true;
            CentreSurfaceDm.DM.UpdateHWSwitches();
        }

        /// <summary>
        /// Processes the software directory.
        /// </summary>
        /// <returns>String.</returns>
        private String processSoftwareDir()
        {
            // Stays empty unless a qualifying file is returned from inside the loop, so every
            // failure and every no-match case ends in an empty string.
            String NewFuleName = "";
            
            try
            {
                String[] Filenames =
                    Directory.GetFiles(BaseObject.STR_CCDC_Software, "*.zip");
                List <updateformat> xx = new List<updateformat>();
                for (UInt16 i = 0; i < Filenames.Length; i++)
                {
                    // A name is only considered when the prefix is found past its second
                    // character; a miss gives -1 and is skipped.
                    int indexofCDC = Filenames[i].IndexOf(BaseObject.STR_CDC_);
                    int indexofVersion = Filenames[i].IndexOf(BaseObject.STR_CDC_) + BaseObject.STR_CDC_.Length;
                    if (indexofCDC > 1)
                    {
                        String FileReference = Filenames[i].Substring(indexofCDC);
                        String DateVersionReference = Filenames[i].Substring(indexofVersion);
                        // get the date string
                        String DateReference = DateVersionReference.Substring(0, 6);
                        // now trim it away
                        Int32 VersionLength = DateVersionReference.Length - 12;
                        // After the prefix, characters 0 to 5 are the date, 6 and 7 are skipped,
                        // and the version runs from 8 up to four characters before the end; text
                        // shorter than twelve characters makes Substring throw into the outer
                        // catch, ending the whole scan.
                        String VersionReference = DateVersionReference.Substring(8, VersionLength);

                        // A non-numeric date also throws outside the inner try, so one such name
                        // aborts the scan with an empty result, while a bad version only skips
                        // that one file.
                        int myDateValue = Convert.ToInt32(DateReference);
                        Console.WriteLine(FileReference);
                        Console.WriteLine(DateVersionReference);
                        Console.WriteLine(myDateValue);
                        
                        try
                        {
                            // InvariantCulture makes '.' the decimal separator whatever the
                            // machine's locale.
                            float myVersionValue = float.Parse(VersionReference, CultureInfo.InvariantCulture.NumberFormat);
                            xx.Add(new updateformat() { dateCode = myDateValue, FileName = FileReference, DateString = DateReference, VersionString = VersionReference, Version = myVersionValue });
                        }
                        catch (Exception Ex)
                        {
                            Console.WriteLine(Ex);
                        }
                    }
                }
                // If the key is absent, no upgrade is reported.
                RegistryKey myKey = Registry.CurrentUser.OpenSubKey(CDC_Strings.STR_CDC_InfoKey, writable: true);
                if (myKey != null)
                { 
                    String CurrentVersion = (String)myKey.GetValue(CDC_Strings.STR_CDC_SoftwareVersion);
                    String CurrentDate = (String)myKey.GetValue(CDC_Strings.STR_CDC_SoftwareDate);
                    // Both recorded values are needed; if either is missing the result stays
                    // empty.
                    if (CurrentDate != null && CurrentVersion != null)
                    {
                        int CurrentDateValue = Convert.ToInt32(CurrentDate);
                        float CurrentVersionValue = float.Parse(CurrentVersion, CultureInfo.InvariantCulture.NumberFormat);
                        myKey.Close();
                        // Returns the first qualifying file in the order GetFiles listed them, not
                        // necessarily the newest: a same-date file wins only with a higher
                        // version, so against recorded version 1.2 a file at 1.3 is returned and
                        // one at 1.2 is not, while any larger yyMMdd date wins whatever its
                        // version.
                        foreach (var element in xx)
                        {
                            if (element.dateCode == CurrentDateValue)
                            {
                                Console.WriteLine("Found == version");
                                if (element.Version > CurrentVersionValue)
                                {
                                    return element.FileName;
                                }
                            }
                            else if (element.dateCode > CurrentDateValue)
                            {
                                Console.WriteLine("Found Greater version");
                                return element.FileName;
                            }
                        }
                    }
                }


            }
            catch (Exception Ex)
            {
                Console.WriteLine(Ex);
                NewFuleName = "";
            }
            return NewFuleName;
        }

        private void SoftwareUpGradeButton(object sender, MouseButtonEventArgs e)
        {
            SoftwareUpGrade myUpdate = new SoftwareUpGrade();
            // Passes the file chosen by the scan; the banner is hidden only when the dialog
            // returns true.
            myUpdate.UpgradeFilename_Property = NewSoftwareFile;
            myUpdate.Activate();
            if (myUpdate.ShowDialog() == true)
            {
                // ok it was renewed so need to sort it out
                NewSoftwareLabel.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Handles the KeyDown event of the Home control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Input.KeyEventArgs" /> instance containing the event data.</param>
        private void DumpKey(object
            sender, KeyEventArgs e)
        {
            // Marking the key event handled stops handlers further along the route, other than
            // those registered for handled events, from acting on it.
            e.Handled = true;
            var key = e.Key;
        }
    }
}
