/*
 * A borderless, topmost notification window that spans the main screen width and shows the time
 * and the project, show and cue names through string dependency properties. A DispatcherTimer
 * refreshes the clock once a minute, and UpdateTitles reads the names from LorroFen.EcoProp.
 * Outside callers drive the rack toggles, the SIP indicator and the preview indicator. A
 * left-button drag works as a gesture: mouse down arms it, moves settle the axis and track the
 * vertical direction, and mouse up calls MenuEx.MoveCentralWindows if the last vertical movement
 * went downward. Factory hands out one shared instance.
 */
namespace Etype_CentreSurface
{
	using System;
	using System.Timers;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.Windows.Threading;
	using Galritra.Objects;

	#region " Doc Comment "
	/// <summary>
	/// Notification bar
	/// </summary>
	#endregion " Doc Comment "

	public partial class NotificationBarCDC5
	{
		#region " Members "

		/// <summary>
		/// Holds the single window that Factory creates; later Factory calls return it and ignore
		/// their dm argument.
		/// </summary>
		private static NotificationBarCDC5 instance;

		/// <summary>
		/// The drag start point and the latest pointer point, both taken relative to the window via
		/// GetPosition(null).
		/// </summary>
		Point MouseStartPos, MouseEndPos;

		/// <summary>
		/// The pointer displacement from MouseStartPos, recomputed on every move while the gesture
		/// is armed.
		/// </summary>
		double Xoffset, Yoffset;


        /// <summary>
        /// Each registered name matches its CLR wrapper below (TimeSV_Value, ProjectSV_Value,
        /// ShowSV_Value, CueSV_Value), even though the field names differ.
        /// </summary>
        public static readonly DependencyProperty TimeV_Property = DependencyProperty.Register(
            "TimeSV_Value", typeof(string), typeof(NotificationBarCDC5));

        public static readonly DependencyProperty ProjectNameSV_Property = DependencyProperty.Register(
            "ProjectSV_Value", typeof(string), typeof(NotificationBarCDC5));

        public static readonly DependencyProperty ShowSV_Property = DependencyProperty.Register(
            "ShowSV_Value", typeof(string), typeof(NotificationBarCDC5));

        public static readonly DependencyProperty CueNameSV_Property = DependencyProperty.Register(
            "CueSV_Value", typeof(string), typeof(NotificationBarCDC5));

        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, so UpdateTime can set dependency
        /// properties directly.
        /// </summary>
        readonly DispatcherTimer Timetmr = new DispatcherTimer();

        /// <summary>
        /// Indexed by RackType in UpdateConnections. Entry 0 is never read because only RackType
        /// &gt; 0 reaches the lookup, and values above 5 throw IndexOutOfRangeException.
        /// </summary>
        private static string[] RackNames = { "No Rack", "32x16", "MADI", "64x48", "AES", "Dante" };

        System.Timers.Timer TTime = new System.Timers.Timer();

		#endregion " Members "

		#region " Constructors "

		/// <summary>
		/// Notification bar constructor.
		/// </summary>
		public NotificationBarCDC5(CentreSurfaceDm dm)
		{
			this.InitializeComponent();

            // The outer window and MetaContainer both take the main screen width. The height comes
            // from BaseObject.NotificationbarHeight.
            Width = BaseObject.MainScreenWidth;
            MetaContainer.Width = BaseObject.MainScreenWidth;
            Height = BaseObject.NotificationbarHeight;

			this.MyDeviceManager = dm;
			this.Topmost = true;
			// Places the window at the central screen's top-left origin that App provides.
			this.Top = App.CentralTop;
			this.Left = App.CentralLeft;
			this.WindowStyle = WindowStyle.None;
			this.ResizeMode = ResizeMode.NoResize;
            // These indicators stay hidden until SetSIP or SetCuePreView turns them on.
            SIP.Visibility = Visibility.Hidden;
            PreView.Visibility = Visibility.Hidden;

            // Sets the time right away, because the timer's first tick comes a full minute after
            // construction.
            this.TimeSV_Value = DateTime.Now.ToShortTimeString();

            // Ticks count from construction, not from minute boundaries, so the short time shown
            // can trail the real minute by up to one interval.
            Timetmr.Interval = TimeSpan.FromMinutes(1);
            Timetmr.Tick += UpdateTime;
            Timetmr.Start();

            // Runs with newproject false, so the current cue name is read as well.
            UpdateTitles();
		}
        #endregion " Constructors "


        #region " Properties "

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



        #endregion

        #region " Methods "
        /// <summary>
        /// Update the Clock.
        /// </summary>
        public void UpdateTime(object sender, System.EventArgs e)
        {
            UpdateNotificationClock();

        }

        /// <summary>
        /// With newproject true, the cue line is reduced to the bare "Cue: " prefix instead of
        /// reading CurrentCueName; the project and show lines are always refreshed.
        /// </summary>
        public void UpdateTitles(bool newproject=false)
        {
            ProjectSV_Value = "Project: " + LorroFen.EcoProp.ProjectActiveName;
            ShowSV_Value = "Show: " + LorroFen.EcoProp.ShowActiveName;
            if (newproject == false)
            {
                CueSV_Value = "Cue: " + LorroFen.EcoProp.CurrentCueName;
            }
            else
            {
                CueSV_Value = "Cue: ";
            }

        }

        /// <summary>
        /// Update the Clock.
        /// </summary>
        public void UpdateNotificationClock()
        {
            this.TimeSV_Value = DateTime.Now.ToShortTimeString();
        }


        #endregion " Methods "

        #region " Singleton Factory "

        public static NotificationBarCDC5 Factory(CentreSurfaceDm dm)
		{
			return instance ?? (instance = new NotificationBarCDC5(dm));
		}

        /// <summary>
        /// The centreSurfaceDM.
        /// </summary>
        private CentreSurfaceDm MyDeviceManager { get; set; }

		#endregion " Singleton Factory "



        /// <summary>
        /// Defaults to true, but the setter has never run at construction, so the XAML's initial
        /// visibilities apply until EnableRacks is first assigned.
        /// </summary>
        bool m_EnableRacks = true;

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
                    Rack1Active.Visibility = Visibility.Visible;
                    Rack2Active.Visibility = Visibility.Visible;
                    Slavetxt.Visibility=Visibility.Hidden;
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
        /// Rack 0 drives Rack1Active and any other value drives Rack2Active. For example, (1, 2)
        /// enables and checks Rack2Active and labels it "64x48". A RackType of 0 or less only
        /// unchecks the toggle and leaves its IsEnabled and Content as they were.
        /// </summary>
        public void UpdateConnections(Int32 Rack, Int32 RackType)
        {

            if (Rack==0)
            {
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

        public void SetSIP( BaseObject.SoloModes SoloMode)
        {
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
        /// Only Mode 1 shows the preview indicator; every other byte value hides it.
        /// </summary>
        public void SetCuePreView(byte Mode)
        {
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
        /// This handler and the three below it all do the same thing: show the main windows'
        /// ClientControlWindow and focus it.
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

        /// <summary>
        /// The gesture state is shared by the down, move and up handlers. NotificationMouseDown
        /// arms the gesture, DirSet records that the axis has been chosen, and LastDirection holds
        /// the previous vertical offset.
        /// </summary>
        bool NotificationMouseDown = false;
        bool DirSet = false;
        bool MovingUp = false;
        double LastDirection = 0;
        bool ishorizontal = true;
        int directionchange = 0;

        private void Notification_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseStartPos = new Point();
            MouseStartPos = e.GetPosition(null);
            // A press right of CentralScreenWidth leaves the gesture unarmed, so the move and up
            // handlers then do nothing.
            if (MouseStartPos.X > BaseObject.CentralScreenWidth)
                return;
            NotificationMouseDown = true;
            DirSet = false;
            // MovingUp starts true, so a plain tap or a horizontal drag never triggers the window
            // move on release.
            MovingUp = true;
            LastDirection = 0;
        }

        private void Notification_MouseMove(object sender, MouseEventArgs e)
        {
            
            if (NotificationMouseDown)
            {
                MouseEndPos = e.GetPosition(null);

                Xoffset = MouseEndPos.X - MouseStartPos.X;
                Yoffset = MouseEndPos.Y - MouseStartPos.Y; ;

                if (DirSet)
                {
                    // The horizontal branch does nothing, so MovingUp keeps its initial true
                    // value.
                    if (ishorizontal)
                    {
                    }
                    else
                    {
                        // Offsets are truncated to int before they are compared. For example,
                        // LastDirection 10 and Yoffset 25 give -15, so MovingUp becomes false,
                        // because the pointer moved down. A difference of 0 keeps the previous
                        // direction.
                        directionchange = (int) LastDirection - (int)Yoffset;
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
                    // The first move after a press fixes the axis; a tie goes to vertical.
                    // LastDirection stays 0 here, so the next move is compared against the start
                    // point.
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


        /// <summary>
        /// Disarms the gesture before acting. The central windows are moved only when the final
        /// tracked vertical direction was downward.
        /// </summary>
        private void Notification_MouseUp()
        {
            if (NotificationMouseDown)
            {
                NotificationMouseDown = false;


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
