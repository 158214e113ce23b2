/*
 * Shows the startup window while the main window is built on its own thread. The constructor reads
 * the process name, server, run mode and screen number from the command line into
 * StartupParameters, works out which monitor to use, places the window, loads a logo image for the
 * console type and, in one sidecar case, opens a blank window on the second monitor. Once loaded,
 * it starts an STA thread that creates and shows MainWindow under a separate dispatcher and passes
 * it this splash for progress updates. ClearBarStatus and UpdateBarStatus are the calls that hide
 * the splash and advance its bar.
 */
using Microsoft.Expression.Drawing.Core;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System;
using System.Drawing;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Galritra;
using static Galritra.Objects.BaseObject;
using Etype_MainSurface.Properties;
using LorroFen;

namespace Etype_MainSurface
{
    // Build sequence: 
    // 1. Splash class called from Application.Current.StartupUri in App.xaml
    // 2. Splash.SplashScreen_Loaded event which starts the MainAppThread thread
    // 3. Thread instantiates MainWindow
    // 
    // Splash class also provides 
    // 1. a waiting animation while the system waits to make MainWindow visible
    // 2. progress of completion as MainWindow gets built in thread
    // 3. a wait state while the DSP is initialized and the console properties is written to
    public partial class Splash : Window
    {
        /// <summary>
        /// Hosts the main window's dispatcher loop, so MainWindow belongs to this thread and not to
        /// the splash thread.
        /// </summary>
        private static Thread MainAppThread;
        public static MainWindow MyMainWindows = null;
        public static Thread thread;
        public StartupParameters ProcessParameters = null; //  export in DALRIVIK_Globals
        public BlankSide SideCarBlank = null;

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
        /// <summary>
        /// Progress counter that UpdateBarStatus posts and then increments, so the first call shows
        /// 0.
        /// </summary>
        private int PB = 0;

        public Splash()
        {
            InitializeComponent();
            GetConsoleSize();
            ProcessParameters = new StartupParameters();
            
            ProcessParameters.MachineHostName = System.Net.Dns.GetHostName().ToLower();
            ProcessParameters.IpProcessName = (string)App.CommandLineArgs["/Name"];
            ProcessParameters.IpServerName = (string)App.CommandLineArgs["/Server"];
            ProcessParameters.RunMode = (string)App.CommandLineArgs["/RunMode"];
            string screenNoStr = (string)App.CommandLineArgs["/ScreenNumber"];
            // Console monitor - left to right
            int screen = 0;
            // /ScreenNumber is one-based: "2" gives screen 1, and a missing value gives 0. This
            // value is not clamped before ProcessForCurrentNode.
            if (String.IsNullOrEmpty(screenNoStr)) screen = 0; else screen = Convert.ToInt16(screenNoStr) - 1;
            ProcessParameters.ProcessForCurrentNode(screen);
            screenNoStr = (string)App.CommandLineArgs["/ScreenNumber"];
            // App.ScreenIndex defaults to 1 when no number is given. Otherwise it is clamped to
            // the monitor range: with three monitors, "0" becomes 0 and "5" becomes 2, each with a
            // logged warning.
            if (String.IsNullOrEmpty(screenNoStr))
            {
                App.ScreenIndex = 1;
            }
            else
            {
                App.ScreenIndex = Convert.ToInt16(screenNoStr) - 1;
                if (App.ScreenIndex < 0)
                {
                    Logger.Write("Warning - ScreenIndex value too low! Setting to first screen", EcoProp.ProcessName);
                    App.ScreenIndex = 0;
                }
                if (App.ScreenIndex > SharedResources.WindowPositions.NumberofMonitors - 1)
                {
                    Logger.Write("Warning - ScreenIndex value too high! Setting to last screen", EcoProp.ProcessName);
                    App.ScreenIndex = SharedResources.WindowPositions.NumberofMonitors - 1;
                }
            }
            double x = SharedResources.WindowPositions.LeftScreenX(App.ScreenIndex);
            double y = 0;
            // The window takes its position back from the parameters, at the left edge of the
            // chosen screen and at the top.
            ProcessParameters.SetMultichannelWndLeftTop(x, y);
            this.Top = ProcessParameters.MultiChannelWindowTop;
            this.Left = ProcessParameters.MultiChannelWindowLeft;

            
            this.Topmost = false;
            // Image sources
            System.Windows.Media.Imaging.BitmapImage produceOnImage = new System.Windows.Media.Imaging.BitmapImage();
            // WPF requires the UriSource to be set between BeginInit and EndInit; an unlisted
            // console type falls back to the Eight image.
            produceOnImage.BeginInit();
            switch (DALRIVIK_Consoletype)
            {
                case eDALRIVIK_ConsoleType.Five:
                    produceOnImage.UriSource = new Uri("/Etype_MainSurface;component/Logos/DALRIVIK five blue on white.png",UriKind.Relative);
                    break;
                case eDALRIVIK_ConsoleType.Six:
                    produceOnImage.UriSource = new Uri("/Etype_MainSurface;component/Logos/DALRIVIK six blue on white.png", UriKind.Relative);
                    break;
                case eDALRIVIK_ConsoleType.SixS:
                    produceOnImage.UriSource = new Uri("/Etype_MainSurface;component/Logos/DALRIVIK six-s white.png", UriKind.Relative);
                    break;
                case eDALRIVIK_ConsoleType.Seven:
                    produceOnImage.UriSource = new Uri("/Etype_MainSurface;component/Logos/DALRIVIK seven on white.png", UriKind.Relative);
                    break;
                case eDALRIVIK_ConsoleType.SevenS:
                    produceOnImage.UriSource = new Uri("/Etype_MainSurface;component/Logos/DALRIVIK sevens on white.png", UriKind.Relative);
                    break;
                case eDALRIVIK_ConsoleType.Eight:
                    produceOnImage.UriSource = new Uri("/Etype_MainSurface;component/Logos/DALRIVIK eight blue on white.png", UriKind.Relative);
                    break;
                default:
                    produceOnImage.UriSource = new Uri("/Etype_MainSurface;component/Logos/DALRIVIK eight blue on white.png", UriKind.Relative);
                    break;
            }
            produceOnImage.EndInit();
            this.ProduceName.Source = produceOnImage;


            // In sidecar mode, set a blank image for the console main screen
            if (ProcessParameters.IpProcessName != null && ProcessParameters.IpProcessName.ToLower().Contains("slave") && DALRIVIK_Consoletype == eDALRIVIK_ConsoleType.Six)
            {
                // Only a Six console whose process name contains "slave" gets a blank window,
                // placed at the left edge of monitor index 1. A null process name gets no blank
                // window.
                this.SideCarBlank = new BlankSide();
                this.SideCarBlank.Top = 0;
                this.SideCarBlank.Left = SharedResources.WindowPositions.LeftScreenX(1);
                this.SideCarBlank.Visibility = Visibility.Visible;
            }
        }
        public void ClearBarStatus()
        {
            this.Topmost = false;
            // Minimizing and hiding keep the window object alive instead of closing it.
            this.WindowState = System.Windows.WindowState.Minimized;
            this.Visibility = System.Windows.Visibility.Hidden;
        }
        public void UpdateBarStatus()
        {
            this.BootProgressBar.Value = PB++;
        }
        /// <summary>
        /// These delegate signatures match ClearBarStatus and UpdateBarStatus, which suits
        /// marshalling them through this window's Dispatcher, since the main window runs on another
        /// thread.
        /// </summary>
        public delegate void ClearProgressStatus();
        public delegate void UpdateProgressStatus();
        static int maxScreenCount = 16;

        private void OnMainLoaded(object sender, RoutedEventArgs e)
        {
            // WPF windows need an STA thread, and Dispatcher.Run keeps that thread pumping
            // messages; without it the new window would not respond.
            MainAppThread = new Thread(() =>
            {
                MyMainWindows = new MainWindow(this);
                MyMainWindows.Show();
                // Closing the main window shuts down its dispatcher, which ends Dispatcher.Run and
                // lets the thread finish.
                MyMainWindows.Closed += (sender2, e2) => MyMainWindows.Dispatcher.InvokeShutdown();
                System.Windows.Threading.Dispatcher.Run();
            });
            MainAppThread.SetApartmentState(ApartmentState.STA);
            MainAppThread.Start();
        }
        private void DumpKey(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key is marked handled here, and the switch only has a default branch.
            e.Handled = true;
            switch (e.Key)
            {
                default:
                    return;
            }
        }
    }
}
