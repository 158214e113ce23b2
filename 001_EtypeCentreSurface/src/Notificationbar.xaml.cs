/*
 * Runs a single topmost strip across the top of the central screen. It shows the clock, two rack
 * indicators, SIP and cue-preview markers, and buttons that open the client control window.
 * Factory creates the bar on its first call and returns the same one afterwards. A one-minute
 * DispatcherTimer started in the constructor refreshes the clock, while other code drives the
 * indicators through UpdateConnections, EnableRacks, SetSIP and SetCuePreView.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Galritra.Objects;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for NotificationBar.xaml
    /// </summary>
    public partial class NotificationBar : Window
    {
        static NotificationBar instance; // instance of NotificationBar      
        readonly DispatcherTimer Timetmr = new DispatcherTimer();

        System.Timers.Timer TTime = new System.Timers.Timer();

        // Declarations
        static readonly string[] RackNames = new String[] { "No Rack", "32x16", "MADI", "64x48", "AES"
                                                            ,"Dante","40x16" };

        /// <summary>
        /// Private instance of NotificationBar class.
        /// A static factory method is required if you want to pass parameters to constructor.
        /// </summary>
        /// <param name="dm">CentreSurfaceDm object</param>
        /// 
        private NotificationBar(CentreSurfaceDm dm)
        {
            // Places the bar at the central screen's top-left corner, full width and
            // NotificationbarHeight tall, with the SIP and preview markers hidden until set.
            InitializeComponent();
            this.Width = BaseObject.CentralScreenWidth;
            this.MetaContainer.Width = BaseObject.CentralScreenWidth;
            this.Height = BaseObject.NotificationbarHeight;
            MyDeviceManager = dm;
            Topmost = true;
            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            SIP.Visibility = Visibility.Hidden;
            PreView.Visibility = Visibility.Hidden;
            TimeLabel.Text = DateTime.Now.ToShortTimeString(); ;
            // The clock is set once immediately. Because the timer starts at construction rather
            // than on a minute boundary, the shown time can trail the real time by up to a minute.
            this.Timetmr.Interval = TimeSpan.FromMinutes(1);
            this.Timetmr.Tick += new EventHandler(this.UpdateTime);
            this.Timetmr.Start();
        }

        public void UpdateTime(object sender, System.EventArgs e)
        {
            UpdateNotificationClock();
        }


        public void UpdateNotificationClock()
        {
            TimeLabel.Text = DateTime.Now.ToShortTimeString();
        }


        public static NotificationBar Factory(CentreSurfaceDm dm)
        {
            // The first call's dm is kept; later calls return the existing bar and ignore their
            // argument.
            return instance ?? (instance = new NotificationBar(dm));
        }

        CentreSurfaceDm MyDeviceManager { get; set; }
        private bool m_EnableRacks = true;

        /// <summary>
        /// True shows both rack toggles and hides Slavetxt, and false does the reverse; only
        /// visibility changes, not the toggles' checked or enabled state.
        /// </summary>
        public bool EnableRacks
        {
            get { return m_EnableRacks; }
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
        /// Rack 0 updates Rack1, and any other value updates Rack2. A positive RackType enables and
        /// checks the toggle and labels it from RackNames; for example, Rack 1 with RackType 2
        /// labels Rack2 as MADI. RackType must stay below the table's seven entries or indexing
        /// throws. Zero or a negative value only unchecks the toggle, leaving its label and enabled
        /// state as they were.
        /// </summary>
        public void UpdateConnections(int Rack, int RackType)
        {
            if (Rack == 0)
            {
                if (RackType > 0)
                {
                    Rack1.IsEnabled = true;
                    Rack1.IsChecked = true;
                    Rack1.Content = NotificationBar.RackNames[RackType];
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
                    Rack2.Content = NotificationBar.RackNames[RackType];
                }
                else
                {
                    Rack2.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Set the visibility of the SIP indicator.
        /// </summary>
        /// <param name="SoloMode">The Solo Mode</param>
        public void SetSIP(BaseObject.SoloModes SoloMode)
        {
            // The SIP marker is visible only in SIP_Mode; every other solo mode hides it.
            if (SoloMode == BaseObject.SoloModes.SIP_Mode)
            {
                SIP.Visibility = Visibility.Visible;
            }
            else
            {
                SIP.Visibility = Visibility.Hidden;
            }
        }

        public void SetCuePreView(byte Mode)
        {
            // Only Mode 1 shows the preview marker; every other value hides it.
            if (Mode == 1)
            {
                PreView.Visibility = Visibility.Visible;
            }
            else
            {
                PreView.Visibility = Visibility.Hidden;
            }
        }

        #region CONTROL EVENTS

        #region GENERAL

        /// <summary>
        /// All four buttons show and focus the same client control window held by the device
        /// manager.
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

        #endregion

        #endregion

        public void UpdateTitles(Boolean newproject = false)
        {
            
        }

       
    }
}
