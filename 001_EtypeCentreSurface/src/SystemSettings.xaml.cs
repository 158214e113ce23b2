/*
 * Runs the full-screen system settings window for the centre surface. Its buttons forward to
 * matching handlers on the device manager's main menu. The scroll lock button drives the left and
 * right scroll switch state variables. Factory keeps one window per process and re-activates it on
 * later calls. The scroll lock state lives in scrollnumber and IsScrollLockActive between clicks.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;


namespace Etype_CentreSurface
{
    public partial class SystemSettings
    {
        private static SystemSettings instance;
        private CentreSurfaceDm MyCentreDm;
        bool IsScrollLockActive = false;

		/// <summary>
		/// The order matters: ScrollLock_ButtonClick steps through these values by adding one and
		/// wraps from NoScroll back to Scroll.
		/// </summary>
		private enum ScrollPoint
		{
			Scroll,
			NoLeftScroll,	// no left screen
			NoRightScroll,	// no right screen
			NoScroll,	// no screen scroll
		}

		/// <summary>
		/// These values are compared with the device manager's ConsoleType to pick the four-step
		/// scroll cycle.
		/// </summary>
		private enum ConsoleKind
		{
			Door = 0,
			ATT = 10,
			CIWS = 11,
		}

		private ScrollPoint scrollnumber = ScrollPoint.Scroll;

		public SystemSettings(int screenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            MyCentreDm = cdm;

			// full size this and page
	    Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
	    MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
	    MetaContainer.Width = BaseObject.CentralScreenWidth;
	    MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

	    // position and style
            Top = App.CentralTop;
            Left = App.CentralLeft;

	    WindowStyle = WindowStyle.None;
	    ResizeMode = ResizeMode.NoResize;
	    MyCentreDm.CentralWindows.Add(this);
        }


		public static SystemSettings Factory(int screenNumber, CentreSurfaceDm cdm)
        {
			// Built only on the first call, so later calls with other arguments get the existing
			// window.
			if (instance == null)
			{
				instance = new SystemSettings(screenNumber, cdm);
			}

			instance.Activate();
            return instance;
        }
		 
	private void ConfigReset_ButtonClick(object sender, RoutedEventArgs e)
	{
	    // The main menu handles the real work.
	    MyCentreDm.MainMenu.ConfigReset_ButtonClick();
	}

	private void ConfigPower_ButtonClick(object sender, RoutedEventArgs e)
	{
	    MyCentreDm.MainMenu.ConfigPower_ButtonClick();
	}

	private void BridgeSettings_Click(object sender, RoutedEventArgs e)
	{
	    MyCentreDm.MainMenu.ConfigBridge_ButtonClick();
	}

	private void ConfigLock_ButtonClick(object sender, RoutedEventArgs e)
	{
	    MyCentreDm.MainMenu.ConfigLock_ButtonClick();
	}

	private void maintenance_ButtonClick(object sender, RoutedEventArgs e)
	{
	    MyCentreDm.MainMenu.Maintenance_ButtonClick();
	}

	/// <summary>
	/// Advances the scroll lock one step and updates the label, its colour and the two switch
	/// values. Then it notifies both switches.
	/// </summary>
	private void ScrollLock_ButtonClick(object sender, RoutedEventArgs e)
	{
	    StateVars tmpLeftSv;
	    // Both IDs must be present in SvMap; if either is missing, its variable stays null and the
	    // casts below fail.
	    MyCentreDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.LEFT_SCROLL_SWITCH,  out tmpLeftSv);

	    StateVars tmpRightSv;
	    MyCentreDm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RIGHT_SCROLL_SWITCH,  out tmpRightSv);

	// For example, Scroll becomes NoLeftScroll, then NoRightScroll, then NoScroll, and then back
	// to Scroll. This advance also runs for console types that ignore it.
	if (scrollnumber == ScrollPoint.NoScroll) scrollnumber = ScrollPoint.Scroll;
	else scrollnumber = scrollnumber + 1;

	// Door, ATT and CIWS consoles get the four-step cycle. Every other console only toggles both
	// screens together.
	if(MyCentreDm.ConsoleType == (int)ConsoleKind.Door || MyCentreDm.ConsoleType == (int)ConsoleKind.ATT || MyCentreDm.ConsoleType == (int) ConsoleKind.CIWS) {

	    switch (scrollnumber)
	    { 
		case ScrollPoint.Scroll:	IsScrollLockActive = false; 
			ScrollLockOn.Visibility = Visibility.Hidden; 
			ScrollLock.Foreground = Brushes.White; 
			((StateVarsSwitch)tmpLeftSv).Data = 0; 
			((StateVarsSwitch)tmpRightSv).Data = 0; 
			break; 
		case ScrollPoint.NoLeftScroll:	IsScrollLockActive = true; 
			ScrollLockOn.Visibility = Visibility.Visible; 
			ScrollLock.Foreground = Brushes.Red; 
			ScrollLockOn.Text = "Left Screen"; 
			ScrollLockOn.FontSize = 27; 
			((StateVarsSwitch)tmpLeftSv).Data = 1; 
			((StateVarsSwitch)tmpRightSv).Data = 0; 
			break; 
		case ScrollPoint.NoRightScroll:	IsScrollLockActive = true; 
			ScrollLockOn.Visibility = Visibility.Visible; 
			ScrollLock.Foreground = Brushes.Red; 
			ScrollLockOn.Text = "Right Screen"; 
			ScrollLockOn.FontSize = 27; 
			((StateVarsSwitch)tmpLeftSv).Data = 0; 
			((StateVarsSwitch)tmpRightSv).Data = 1; 
			break; 
		case ScrollPoint.NoScroll:	IsScrollLockActive = true; 
			ScrollLockOn.Visibility = Visibility.Visible; 
			ScrollLock.Foreground = Brushes.Red; 
			ScrollLockOn.Text = "Both Screens"; 
			ScrollLockOn.FontSize = 27; 
			((StateVarsSwitch)tmpLeftSv).Data = 1; 
			((StateVarsSwitch)tmpRightSv).Data = 1; 
			break; 
	    }
	}
	else
	{
		// Here only IsScrollLockActive counts, so both switches always carry the same value.
		if (IsScrollLockActive)
		{
		    IsScrollLockActive = false;
		    ScrollLockOn.Visibility = Visibility.Hidden;
		    ScrollLock.Foreground = Brushes.White;
		    ((StateVarsSwitch)tmpLeftSv).Data = 0;
		    ((StateVarsSwitch)tmpRightSv).Data = 0;
		}
		else
		{
		    IsScrollLockActive = true;
		    ScrollLockOn.Visibility = Visibility.Visible;
		    ScrollLock.Foreground = Brushes.Red;
		    ((StateVarsSwitch) tmpLeftSv).Data = 1;
		    ((StateVarsSwitch) tmpRightSv).Data = 1;
		}
	}

	((StateVarsSwitch)tmpLeftSv).NotifySubscriber();
	((StateVarsSwitch)tmpRightSv).NotifySubscriber();

	}    
    }            
}
