/*
 * Keeps a topmost status strip across the top of the main screen showing the clock, the active
 * project, show and cue names, rack connection toggles, and the solo-in-place and cue-preview
 * indicators. The four text values live in dependency properties for the XAML to bind. Outside
 * code pushes changes through UpdateTitles, UpdateConnections, SetSIP, SetCuePreView and
 * EnableRacks, and a one-minute dispatcher timer refreshes the clock. The mouse handlers track a
 * press, drag and release on the strip, and call MoveCentralWindows on the device manager's MenuEx
 * when the last vertical step before release was downward. Factory hands out one shared instance.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Galritra.Objects;
using EcoIndependentWindows;

namespace Etype_CentreSurface
{
    public partial class NotificationBarCDC5 : Window
    {
        /// <summary>
        /// Each property is registered under the name of its CLR wrapper below (for example
        /// TimeSV_Value), not under the field name, so XAML bindings and GetValue/SetValue use the
        /// same key.
        /// </summary>
        public static readonly DependencyProperty TimeV_Property
            = DependencyProperty.Register("TimeSV_Value", typeof(string), typeof(NotificationBarCDC5));

        public static readonly DependencyProperty ProjectNameSV_Property
            = DependencyProperty.Register("ProjectSV_Value", typeof(string), typeof(NotificationBarCDC5));

        public static readonly DependencyProperty ShowSV_Property
            = DependencyProperty.Register("ShowSV_Value", typeof(string), typeof(NotificationBarCDC5));

        public static readonly DependencyProperty CueNameSV_Property
            = DependencyProperty.Register("CueSV_Value", typeof(string), typeof(NotificationBarCDC5));
      
        /// <summary>
        /// The single shared window handed out by Factory.
        /// </summary>
        private static NotificationBarCDC5 instance;
        /// <summary>
        /// Drag state, reset on each accepted left press. NotificationMouseDown marks an accepted
        /// press, DirSet records whether the first move has fixed the axis, MovingUp holds the
        /// sense of the latest vertical step, and LastDirection is the vertical offset seen on the
        /// previous move.
        /// </summary>
        private bool NotificationMouseDown;
        private Point MouseStartPos;
        private Point MouseEndPos;
        private bool DirSet;
        private bool MovingUp;
        private double LastDirection;
        private double Xoffset;
        private double Yoffset;
        private int directionchange;
        /// <summary>
        /// DispatcherTimer ticks on the UI thread, so UpdateTime can set dependency properties
        /// directly.
        /// </summary>
        private readonly System.Windows.Threading.DispatcherTimer  Timetmr= new System.Windows.Threading.DispatcherTimer();
        private System.Timers.Timer TTime = new System.Timers.Timer();
        private bool m_EnableRacks = true;
        /// <summary>
        /// Labels indexed by the rack type passed to UpdateConnections; UpdateConnections never
        /// writes index 0 as a label.
        /// </summary>
        private static string[] RackNames = { "No Rack", "32x16", "MADI", "64x48", "AES", "Dante" };

        /// <summary>
        /// The axis is chosen by the first move of each drag; only vertical drags update MovingUp.
        /// </summary>
        private bool ishorizontal = true;
 
        public NotificationBarCDC5(CentreSurfaceDm dm)
        {
            InitializeComponent();
            // Spans the full main screen width at the fixed notification bar height, anchored at
            // the central screen's top-left corner.
            Width = BaseObject.MainScreenWidth;
            MetaContainer.Width = BaseObject.MainScreenWidth;
            Height = BaseObject.NotificationbarHeight;
            MyDeviceManager = dm;
            Topmost = true;
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            SIP.Visibility = Visibility.Hidden;
            PreView.Visibility = Visibility.Hidden;
            // Shows the time at once instead of waiting a minute for the first tick.
            TimeSV_Value = DateTime.Now.ToShortTimeString();
            Timetmr.Interval = TimeSpan.FromMinutes(1);
            Timetmr.Tick += UpdateTime;
            Timetmr.Start();
            // Fills the project, show and cue strings from the current state before the window is
            // first shown.
            UpdateTitles();

            // Hides the mouse pointer while it is over this window.
            Cursor = Cursors.None;
        }

        public string TimeSV_Value
        {
            get { return (string)GetValue(TimeV_Property); }
            set { SetValue(TimeV_Property, value); }
        }

        public string ProjectSV_Value
        {
            get { return (string)GetValue(ProjectNameSV_Property); }
            set { SetValue(ProjectNameSV_Property, value); }
        }

        public string ShowSV_Value
        {
            get { return (string)GetValue(ShowSV_Property); }
            set { SetValue(ShowSV_Property, value); }
        }

        public string CueSV_Value
        {
            get { return (string)GetValue(CueNameSV_Property); }
            set { SetValue(CueNameSV_Property, value); }
        }

        public void UpdateTime(object sender, EventArgs e)
        {
            UpdateNotificationClock();
        }

        public void UpdateTitles(bool newproject = false)
        {
            ProjectSV_Value = "Project: " + LorroFen.EcoProp.ProjectActiveName;
            ShowSV_Value = "Show: " + LorroFen.EcoProp.ShowActiveName;
            // Passing newproject as true leaves only the "Cue: " prefix and does not read
            // CurrentCueName.
            if (!newproject)
            {
                CueSV_Value = "Cue: " + LorroFen.EcoProp.CurrentCueName;
            }
            else
            {
                CueSV_Value = "Cue: ";
            }
        }

        public void UpdateNotificationClock()
        {
            TimeSV_Value = DateTime.Now.ToShortTimeString();
        }

        public static NotificationBarCDC5 Factory(CentreSurfaceDm dm)
        {
            // Creates the window on the first call only; the dm argument is used then and ignored
            // on every later call.
            return instance ?? (instance = new NotificationBarCDC5(dm));
        }

        private CentreSurfaceDm MyDeviceManager { get; set; }

        /// <summary>
        /// Set to true if we want the Rack to be available
        /// false disables the visibility of the racks
        /// 
        /// </summary>
        public bool EnableRacks
        {
            get { return m_EnableRacks; }
            set
            {
                // The setter applies visibility even when the value is unchanged. True shows both
                // rack toggles and hides Slavetxt; false does the reverse, so the toggles and
                // Slavetxt are never shown together.
                m_EnableRacks = value;
                if (m_EnableRacks)
                {
                    Rack1Active.Visibility = Visibility.Visible;
                    Rack2Active.Visibility = Visibility.Visible;
                    Slavetxt.Visibility = Visibility.Hidden;
                }
                else
                {
                    Rack1Active.Visibility = Visibility.Hidden;
                    Rack2Active.Visibility = Visibility.Hidden;
                    Slavetxt.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Update the rack connection state
        /// </summary>
        /// <param name="Rack">Index of the rack 0,1 or 2</param>
        /// <param name="RackType">The type of rack index val = 0 - 5</param>
        public void UpdateConnections(int Rack, int RackType)
        {
            // Rack 0 drives Rack1Active; any other Rack value, not only 1, drives Rack2Active.
            if (Rack == 0)
            {
                // RackType indexes RackNames, so it must lie in 0 to 5; for example, RackType 2
                // enables and checks the toggle and labels it MADI. Zero or below only unchecks
                // the toggle, leaving its previous label and IsEnabled unchanged.
                if (RackType > 0)
                {
                    Rack1Active.IsEnabled = true;
                    Rack1Active.IsChecked = true;
                    Rack1Active.Content = RackNames[RackType];
                }
                else
                {
                    Rack1Active.IsChecked = false;
                }
            }
            else
            {
                if (RackType > 0)
                {
                    Rack2Active.IsEnabled = true;
                    Rack2Active.IsChecked = true;
                    Rack2Active.Content = RackNames[RackType];
                }
                else
                {
                        Rack2Active.IsChecked = false;
                }
            }
        }

        /// <summary>
        /// Set the solo in place notification
        /// </summary>
        public void SetSIP(BaseObject.SoloModes SoloMode)
        {
            // Only SIP_Mode shows the indicator; every other solo mode hides it.
            if (SoloMode == BaseObject.SoloModes.SIP_Mode)
            {
                SIP.Visibility = Visibility.Visible;
            }
            else
            {
                SIP.Visibility = Visibility.Hidden;

            }
        }

        /// <summary>
        /// Set the Preview notification
        /// </summary>
        public void SetCuePreView(Byte Mode)
        {
            // Mode 1 shows the preview indicator; any other byte value hides it.
            if (Mode == 1)
            {
                PreView.Visibility = Visibility.Visible;
            }
            else
            {
                PreView.Visibility = Visibility.Hidden;

            }
        }

        /// <summary>
        /// Open the CS client window
        /// </summary>
        private void RemoteButton_Click(object sender, RoutedEventArgs e)
        {
            // Goes through the static CentreSurfaceDm.DM rather than MyDeviceManager; Show
            // followed by Focus brings the client control window forward.
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }

        /// <summary>
        /// Open the CS client window
        /// </summary>
        private void MirrorButton_Click(object sender, RoutedEventArgs e)
        {
            // Same action as RemoteButton_Click.
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }

        /// <summary>
        /// Open the CS client window
        /// </summary>
        private void SAMButton_Click(object sender, RoutedEventArgs e)
        {
            // Same action as RemoteButton_Click.
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }

        /// <summary>
        /// Open the CS client window
        /// </summary>
        private void ActiveXButton_Click(object sender, RoutedEventArgs e)
        {
            // Same action as RemoteButton_Click.
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Show();
            CentreSurfaceDm.DM.MyMainWindows.ClientControlWindow.Focus();
        }

        private void Notification_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseStartPos = new Point();
            // GetPosition(null) gives the point relative to this window.
            MouseStartPos = e.GetPosition(null);
            // A press to the right of the central screen width returns before the drag flag is
            // set, so drags there never move windows.
            if (MouseStartPos.X > BaseObject.CentralScreenWidth)
            {
                return;
            }
            NotificationMouseDown = true;
            DirSet = false;
            // MovingUp starts true, so a press released before any downward vertical step does
            // nothing on release.
            MovingUp = true;
            LastDirection = 0;
        }

        private void Notification_MouseMove(object sender, MouseEventArgs e)
        {
            if (NotificationMouseDown)
            {
                MouseEndPos = e.GetPosition(null);
                // Offsets are measured from the press point, not from the previous move.
                Xoffset = MouseEndPos.X - MouseStartPos.X;
                Yoffset = MouseEndPos.Y - MouseStartPos.Y;
                if (DirSet)
                {
                    // Horizontal drags leave MovingUp at true, so they do nothing on release.
                    if (!ishorizontal)
                    {
                        // Screen Y grows downward, so a positive difference means the pointer rose
                        // since the last move. For example, LastDirection 10 and Yoffset 15 give
                        // -5, so MovingUp becomes false. Both values are truncated to int first,
                        // so a sub-pixel step can give 0 and leave MovingUp unchanged.
                        directionchange = (int)LastDirection - (int)Yoffset;
                        if (directionchange > 0)
                        {
                            MovingUp = true;
                        }
                        else if (directionchange < 0)
                        {
                            MovingUp = false;
                        }
                        LastDirection = Yoffset;
                    }
                }
                else
                {
                    // The first move after the press fixes the axis for the rest of the drag by
                    // comparing absolute offsets, and a tie counts as vertical. This move does not
                    // itself update MovingUp.
                    DirSet = true;
                    if (Math.Abs(Xoffset) > Math.Abs(Yoffset))
                    {
                        ishorizontal = true;
                    }
                    else
                    {
                        ishorizontal = false;

                    }
                }
            }
        }

        private void Notification_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Notification_MouseUp();
        }

        private void Notification_MouseUp()
        {
            // Only a press accepted by Notification_MouseLeftButtonDown counts, and the flag is
            // cleared first, so a repeated release does nothing.
            if (NotificationMouseDown)
            {
                NotificationMouseDown = false;
                // If the last vertical step was downward, the central windows are moved through
                // MoveCentralWindows(false, true).
                if (!MovingUp)
                {
                    MyDeviceManager.MenuEx.MoveCentralWindows(false, true);
                }
            }
        }

        private void MetaContainer_MouseMove(object sender, MouseEventArgs e)
        {
        }
    }
}
