/*
 * Runs a thin, always-on-top bar across the top of the central screen. It shows a clock, the state
 * of two rack connections, solo-in-place and cue-preview indicators, and buttons that open the
 * client control window. Factory keeps a single instance. The constructor sizes and places the
 * bar, hides the SIP and PreView indicators, and starts a one-minute DispatcherTimer that rewrites
 * the clock. Callers drive the indicators through UpdateConnections, SetSIP, SetCuePreView and
 * EnableRacks.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Etype_CentreSurface;
using System.Windows.Threading;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for NotificationBar.xaml
    /// </summary>
    public partial class NotificationBar : Window
    {
        /// <summary>
        /// Indexed by RackType in UpdateConnections, so only values 1 to 6 give a label; for
        /// example, 5 gives "Dante". Index 0 is never read there, because a RackType of 0 just
        /// unchecks the rack.
        /// </summary>
        static string[] RackNames = new string[] { "No Rack", "32x16", "MADI", "64x48", "AES", "Dante", "40x16" };

        #region Private Members
        private readonly DispatcherTimer Timetmr = new DispatcherTimer();
        System.Timers.Timer TTime = new System.Timers.Timer();
        #endregion
        static NotificationBar instance;
        /// <summary>
        /// Backing field for EnableRacks; it starts true, but the visibility changes happen only
        /// when the property setter runs.
        /// </summary>
        private bool m_EnableRacks = true;

        private NotificationBar(CentreSurfaceDm dm)
        {
            InitializeComponent();
            Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            Height = Galritra.Objects.BaseObject.NotificationbarHeight;

            MyDeviceManager = dm;
            Topmost = true;
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = System.Windows.WindowStyle.None;
            ResizeMode = System.Windows.ResizeMode.NoResize;
            SIP.Visibility = System.Windows.Visibility.Hidden;
            PreView.Visibility = System.Windows.Visibility.Hidden;
            // Set right away because the timer first fires after a full minute; with that interval
            // the shown time can trail the real time by up to a minute.
            TimeLabel.Text = DateTime.Now.ToShortTimeString();
            Timetmr.Interval = TimeSpan.FromMinutes(1);
            Timetmr.Tick += new EventHandler(UpdateTime);
            this.Timetmr.Start();
        }
        public void UpdateTime(object sender, EventArgs e)
        {
            UpdateNotificationClock();
        }
        public void UpdateNotificationClock()
        {
            TimeLabel.Text = DateTime.Now.ToShortTimeString();
        }
        /// <summary>
        /// Creates the bar on the first call and ignores dm on every later call.
        /// </summary>
        public static NotificationBar Factory(CentreSurfaceDm dm) 
        { 
            return instance ?? (instance = new NotificationBar(dm));
        }

        CentreSurfaceDm MyDeviceManager { get; set; }

        /// <summary>
        /// True shows both rack toggles and hides Slavetxt; false does the reverse.
        /// </summary>
        public bool EnableRacks
        {
            get
            {
                return m_EnableRacks;
            }
            set
            {
                m_EnableRacks = value;
                if (m_EnableRacks)
                {
                    Rack1.Visibility = Visibility.Visible;
                    Rack2.Visibility = Visibility.Visible;
                    Slavetxt.Visibility = Visibility.Hidden;
                }
                else
                {
                    Rack1.Visibility = Visibility.Hidden;
                    Rack2.Visibility = Visibility.Hidden;
                    Slavetxt.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Rack 0 drives Rack1 and any other value drives Rack2. A positive RackType enables,
        /// checks and labels the toggle; zero or a negative value only unchecks it, leaving
        /// IsEnabled and the label as they were. For example, UpdateConnections(1, 3) checks Rack2
        /// and labels it "64x48".
        /// </summary>
        public void UpdateConnections(int Rack, int RackType)
        {
            if (Rack == 0)
            {
                if (RackType > 0)
                {
                    Rack1.IsEnabled = true;
                    Rack1.IsChecked = true;
                    Rack1.Content = RackNames[RackType];
                }
                else
                {
                    Rack1.IsChecked = false;
                }
            }
            else
            {
                if (RackType > 0)
                {
                    Rack2.IsEnabled = true;
                    Rack2.IsChecked = true;
                    Rack2.Content = RackNames[RackType];
                }
                else
                {
                    Rack2.IsChecked = false;
                }
            }
        }

        public void SetSIP(BaseObject.SoloModes SoloMode)
        {

            // SIP is shown only for the SoleSolo mode; every other solo mode hides it.
            if (SoloMode == BaseObject.SoloModes.SoleSolo)
                SIP.Visibility = System.Windows.Visibility.Visible;
            else
                SIP.Visibility = System.Windows.Visibility.Hidden;
        }
        public void SetCuePreView(byte Mode)
        {

            // Only Mode 1 shows PreView; any other value hides it.
            if (Mode == 1)
                PreView.Visibility = System.Windows.Visibility.Visible;
            else
                PreView.Visibility = System.Windows.Visibility.Hidden;
        }

        /// <summary>
        /// All four buttons do the same thing: show and focus the client control window held by the
        /// device manager.
        /// </summary>
        private void RemoteButton_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();

        }
        private void MirrorButton_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }
        private void SAMButton_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }
        private void ActiveXButton_Click(object sender, RoutedEventArgs e)
        {
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }

        public void UpdateTitles(bool newproject = false)
        {
        }
    }
}
