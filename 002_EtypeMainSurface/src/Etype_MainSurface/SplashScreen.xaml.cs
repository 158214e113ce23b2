/*
 * Runs at startup as the splash window. The constructor turns command-line arguments into startup
 * parameters and screen indices and places the window on the chosen monitor. It picks a logo by
 * console type and, for a "slave" process on one console type, creates a blank side window on the
 * second screen. When the splash has loaded, a separate STA thread with its own dispatcher builds
 * and shows the main window and passes it this splash. UpdateBarStatus advances the progress bar
 * and ClearBarStatus hides the splash. Both touch this window's controls, so calls from the main
 * window's thread must go through this window's dispatcher.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Linq;

using System.Windows.Media.Imaging;

using LorroFen;
using Galritra.Objects;
using System.Diagnostics;

using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Logging.Formatters;

using MelriRa;
using System.IO.MemoryMappedFiles;
using System.Net.NetworkInformation;
using System.Net;
using SharedResources;
using System.Xml.Linq;
using MelriRa.GUIControls;
using System.Windows.Controls;

namespace Etype_MainSurface
{
    /// <summary>
    /// Interaction logic for Splash.xaml.
    /// </summary>
    public partial class Splash : Window
    {
        /// <summary>
        /// Parameterless delegate types that match UpdateBarStatus and ClearBarStatus, for
        /// marshalling those calls onto this window's dispatcher.
        /// </summary>
        public delegate void UpdateProgressStatus();
        public delegate void ClearProgressStatus();

        /// <summary>
        /// Exclusive upper bound for the zero-based screen number checked by the debug assertion.
        /// </summary>
        static int maxScreenCount = 16;



        public float SplashHeight
        {
            get
            {
                return 1080f;
            }
        }

        public float SplashWidth
        {
            get
            {
                return 1920f;
            }
        }


        static Thread MainAppThread;
        public static MainWindow MyMainWindows;
         
        /// <summary>
        /// Post-increment means the first UpdateBarStatus sets the bar to 0, the next to 1, and so
        /// on.
        /// </summary>
        int PB = 0;

        public static Thread thread;
        public StartupParameters ProcessParameters;
        public BlankSide SideCarBlank;

        public Splash()
        {
            InitializeComponent();

            BaseObject.GetConsoleSize();

            // Process startup parameters
            ProcessParameters = new StartupParameters();
            ProcessParameters.MachineHostName = Dns.GetHostName().ToLower();
            ProcessParameters.IpProcessName = (string)App.CommandLineArgs["/Name"];
            ProcessParameters.IpServerName = (string)App.CommandLineArgs["/Server"];
            ProcessParameters.RunMode = (string)App.CommandLineArgs["/RunMode"];
           
            // Is there a screen number (used when running second screen process)
            string screenNumberText = (string)App.CommandLineArgs["/ScreenNumber"];
            // "/ScreenNumber" is one-based: "2" becomes 1, and an absent value becomes 0;
            // Convert.ToInt16 throws on non-numeric text.
            int screenNumber;
            if (string.IsNullOrEmpty(screenNumberText))
            {
                screenNumber = 0;
            }
            else
            {
                screenNumber = Convert.ToInt16(screenNumberText) - 1;
            }
            // Active only in debug builds; it accepts argument values 1 to 16.
            System.Diagnostics.Debug.Assert(screenNumber >= 0 && screenNumber < maxScreenCount);
            ProcessParameters.ProcessForCurrentNode(screenNumber);

            // Which screen is this running on?
            screenNumberText = (string)App.CommandLineArgs["/ScreenNumber"];
            // Absent, the argument yields screen index 1; present, it is made zero-based and
            // clamped to the monitor count, so "5" with 3 monitors gives 4, clamped to 2.
            if (string.IsNullOrEmpty(screenNumberText))
            {
                App.ScreenIndex = 1;
            }
            else
            {
                App.ScreenIndex = Convert.ToInt16(screenNumberText) - 1;
                if (App.ScreenIndex < 0)
                {
                    Logger.Write("Warning - ScreenIndex value too low! Setting to first screen", EcoProp.ProcessName);
                    App.ScreenIndex = 0;
                }

                if (App.ScreenIndex > WindowPositions.NumberofMonitors - 1)
                {
                    Logger.Write("Warning - ScreenIndex value too high! Setting to last screen", EcoProp.ProcessName);
                    App.ScreenIndex = WindowPositions.NumberofMonitors - 1;
                }

            }

            // Move Window to correct place
            double X = WindowPositions.LeftScreenX(App.ScreenIndex);
            double Y = 0;
            // The parameters compute the window's top-left from the chosen monitor's left edge and
            // the top of the screen; the splash then adopts those coordinates.
            ProcessParameters.SetMultichannelWndLeftTop(X, Y);
            this.Top = ProcessParameters.MultiChannelWindowTop;
            this.Left = ProcessParameters.MultiChannelWindowLeft;
            this.Topmost = false;

            // Create load the progress bar visual.
            BitmapImage SplashImage = new BitmapImage();
            // UriSource must be set between BeginInit and EndInit for the image to load from it.
            SplashImage.BeginInit();
            // Any console type without its own case falls back to the same logo as the last listed
            // type.
            switch (BaseObject.DALRIVIK_Consoletype)
            {
                case BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_five:
                    SplashImage.UriSource = new Uri(@"/Etype_MainSurface;component/Logos/DALRIVIK five blue on white.png", UriKind.Relative);
                    break;

                case BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_six:
                    SplashImage.UriSource = new Uri(@"/Etype_MainSurface;component/Logos/DALRIVIK six blue on white.png", UriKind.Relative);
                    break;

                case BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_sixs:
                    SplashImage.UriSource = new Uri(@"/Etype_MainSurface;component/Logos/DALRIVIK six-s white.png", UriKind.Relative);
                    break;

                case BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_seven:
                    SplashImage.UriSource = new Uri(@"/Etype_MainSurface;component/Logos/DALRIVIK seven on white.png", UriKind.Relative);
                    break;

                case BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_sevens:
                    SplashImage.UriSource = new Uri(@"/Etype_MainSurface;component/Logos/DALRIVIK sevens on white.png", UriKind.Relative);
                    break;

                case BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_eight:
                    SplashImage.UriSource = new Uri(@"/Etype_MainSurface;component/Logos/DALRIVIK eight blue on white.png", UriKind.Relative);
                    break;
                    
                default:
                    SplashImage.UriSource = new Uri(@"/Etype_MainSurface;component/Logos/DALRIVIK eight blue on white.png", UriKind.Relative);
                    break;
            }
            
            SplashImage.EndInit();

            ProduceName.Source = SplashImage;


            // Needs a non-null "/Name" argument; a null process name throws on ToLower.
            string processType = (ProcessParameters.IpProcessName).ToLower();
            if (processType.Contains("slave") && BaseObject.DALRIVIK_Consoletype == BaseObject.eDALRIVIK_ConsoleType.DALRIVIK_six)
            {
                // The blank window goes at the top of the screen whose index is 1 and is made
                // visible on creation.
                SideCarBlank = new BlankSide();
                SideCarBlank.Top = 0;
                SideCarBlank.Left = WindowPositions.LeftScreenX(1);
                SideCarBlank.Visibility = System.Windows.Visibility.Visible;
            }

        }

        /// <summary>
        /// Minimizes and hides the splash rather than closing it.
        /// </summary>
        public void ClearBarStatus()
        {
            this.Topmost = false;
            this.WindowState = WindowState.Minimized;
            this.Visibility = System.Windows.Visibility.Hidden;
        }

        public void UpdateBarStatus()
        {
            BootProgressBar.Value = PB++;
        }

        /// <summary>
        /// The main window gets its own UI thread. Dispatcher.Run blocks that thread until the
        /// Closed handler calls InvokeShutdown, which ends the thread.
        /// </summary>
        private void OnMainLoaded(object sender, RoutedEventArgs e)
        {
            MainAppThread = new Thread
            (
                () =>
                {
                    MyMainWindows = new MainWindow(this);
                    MyMainWindows.Show();
                    MyMainWindows.Closed += (sender2, e2) => MyMainWindows.Dispatcher.InvokeShutdown();
                    System.Windows.Threading.Dispatcher.Run();
                }
            );

            // WPF windows require an STA thread, and the apartment state must be set before Start.
            MainAppThread.SetApartmentState(ApartmentState.STA);
            MainAppThread.Start();
        }

        /// <summary>
        /// Marks every key event it receives as handled, so it is not routed further.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            e.Handled = true;
            Key key = e.Key;
        }
    }
}
