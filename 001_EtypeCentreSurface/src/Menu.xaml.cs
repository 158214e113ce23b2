/*
 * Drives the centre surface's main menu window and the navigation history behind its Back button.
 * Factory builds one shared Menu, whose constructor stores the device manager in a static field
 * that the static keyboard helpers also use. Each menu button gets a settings window from that
 * window's own Factory, shows it and pushes it onto the nested CcWindowHistory stack. GoBack pops
 * back to the previous window and hides every other window still in the history. Most handlers
 * then set CentreScreenStatus flags and call DM.UpdateHWSwitches, while others write state
 * variables and notify their subscribers.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Etype_CentreSurface.ViewModel;

namespace Etype_CentreSurface
{
	public partial class Menu : CentreWindowBase
	{
	    /// <summary>
	    /// Stack of the windows opened from the menu, newest on top, guarded by one lock because
	    /// GoBack can start on another thread. After every change it calls back into the owning
	    /// Menu so the Back LED matches the stack depth.
	    /// </summary>
	    public class CcWindowHistory
        {
            #region Private Helper Struct
            /// <summary>
            /// Pairs a window with the optional integer tag that GetBackWindow writes back to
            /// Window.Tag when the user returns to that window.
            /// </summary>
            private struct WindowData
            {
                public Window win;       // Window object
                public int? tag;        // Integer tag
            }
            #endregion

            /// <summary>
            /// Top of the stack is the window currently shown; entries below it are the windows
            /// Back can return to.
            /// </summary>
            private Stack<WindowData> _windowList;
            private Menu _parent;
            /// <summary>
            /// Taken by every member that reads or changes _windowList, including Count, so a
            /// caller never sees a half-finished pop and push.
            /// </summary>
            readonly private object lockObj = new object();


            public CcWindowHistory(Menu parent)
            {
                _windowList = new Stack<WindowData>();
                _parent = parent;
            }





            #region Public Methods
            /// <summary>
            /// Pushes Win only when it is not already on top, so showing the same window twice
            /// leaves one entry. A null Win changes nothing but still refreshes the Back LED.
            /// </summary>
            public void AddWindow(Window Win, int? Tag = null)
            {
                if (Win != null)
                {
                    lock(lockObj)
                    {
                        // WindowData is a struct, so Peek hands back a copy, and the else branch
                        // assigns both fields so the local is fully assigned before it is
                        // compared.
                        WindowData data;
                        if (_windowList.Count > 0)
                        {
                            data = _windowList.Peek();
                        }
                        else
                        {
                            data.win = null;
                            data.tag = null;
                        }
                        
                        // Only the top entry is compared. A window that sits deeper in the stack
                        // is pushed again, so the same window can appear more than once;
                        // GoBackDispatched removes every copy for that reason.
                        if (data.win != Win)
                        {
                            data.win = Win;
                            data.tag = Tag;
                            _windowList.Push(data);
                            Win.Topmost = true;
                        }
                    }
                }

                // Runs outside the lock. Count takes the lock again on its own.
                _parent.UpdateBackButtonLED();
                WinListDebugHelper();
            }

            /// <summary>
            /// Changes the tag only when Win is the top entry. A tag stored deeper in the stack
            /// cannot be changed here.
            /// </summary>
            public void UpdateTag(Window Win, int? Tag)
            {
                lock (lockObj)
                {
                    if (_windowList.Count > 0)
                    {
                        WindowData data = _windowList.Peek();
                        if (data.win == Win)
                        {
                            // A struct copy cannot be edited in place inside the stack, so the top
                            // entry is popped, changed and pushed back.
                            _windowList.Pop();
                            data.tag = Tag;
                            _windowList.Push(data);
                        }
                    }
                }
            }

            /// <summary>
            /// Empties the whole history, including the top window, so Count becomes 0 and the Back
            /// LED goes off.
            /// </summary>
            public void ClearBackWindows()
            {
                lock (lockObj)
                {
                    _windowList.Clear();

                    // This runs inside the lock, and Count locks lockObj again on the same thread;
                    // C# locks are re-entrant, so this cannot deadlock.
                    _parent.UpdateBackButtonLED();
                }
            }

            /// <summary>
            /// Returns the window below the current one, or null when there are fewer than two
            /// entries. The current window is kept in Lastclosed, and both entries are removed from
            /// the stack. For example, with [C, B, A] and C on top, it returns B with B.Tag set to
            /// B's stored tag, leaves [A] and sets Lastclosed to C. The caller must push B again.
            /// </summary>
            public Window GetBackWindow()
            {
                WindowData data;
                Window win = null;
                lock (lockObj)
                {
                    // Needs two entries, the current window and the one to return to; with one
                    // entry nothing is popped and null is returned.
                    if (_windowList.Count > 1)
                    {
                        Lastclosed = _windowList.Peek().win;
                        _windowList.Pop();

                        // The second pop is the target window. It leaves the stack as well, so the
                        // caller decides when to push it back.
                        data = _windowList.Pop();
                        win = data.win;
                        win.Tag = data.tag;
                    }

                    _parent.UpdateBackButtonLED();
                }
                return win;
            }
            /// <summary>
            /// Most recent window left through GetBackWindow. OpenUserLayerPage also sets it
            /// directly, and CheckifUserLayeridOpen compares against it.
            /// </summary>
            public Window Lastclosed = null;
            public Window GetClosingWindow()
            {


                return Lastclosed;
            }
            /// <summary>
            /// Number of entries, duplicates included. UpdateBackButtonLED lights Back only when
            /// this is above 1.
            /// </summary>
            public int Count
            {
                get
                {
                    lock (lockObj)
                    {
                        return _windowList.Count;
                    }
                }
            }
          
            /// <summary>
            /// Takes a snapshot in stack enumeration order, so index 0 is the top window. Callers
            /// can change or walk the list without holding the lock.
            /// </summary>
            public List<Window> GetBackList()
            {
                List<Window> WindowList;
                lock (lockObj)
                {
                    WindowList = new List<Window>();

                    foreach(WindowData data in _windowList)
                    {
                        WindowList.Add(data.win);
                    }
                 }
                return WindowList;
            }
            #endregion
            #region helper methods(Show the histroy of the windows opened)
            /// <summary>
            /// Logs every window type in the history from top to bottom. Because of the Conditional
            /// attribute, calls to it are dropped from builds that do not define DEBUG.
            /// </summary>
            [Conditional("DEBUG")]
            void WinListDebugHelper()
            {
                lock (lockObj)
                {
                    int nItem = 0;
                    Logger.Write("############################ WINDOWS HISTORY ################## ");
                    foreach (WindowData data in _windowList)
                    {
                        Logger.Write(String.Format("({0}) Window: {1}", nItem++, data.win.GetType().ToString()));
                    }
                    Logger.Write("############################ END OF WINDOWS HISTORY ##################");
                }
            }
            #endregion
        }
		#region Fields

		/// <summary>
		/// Format string with placeholders for the method name, the line and the message.
		/// </summary>
		private const string STR_ExceptionMsg = "Unexpected exception in method: '{0} (line: {1})', message: '{2}'.";
		private const string STR_DevUser = "DevUser";
		private const string STR_DevUserPC = "DevUser-PC";
		/// <summary>
		/// Key looked up in App.CommandLineArgs to read the server name.
		/// </summary>
		private const string STR_Server = "/Server";
        public WaveDisplay WavesSoundgridControl = new WaveDisplay();
		/// <summary>
		/// Static so the static keyboard helpers can reach the device manager; it stays null until
		/// the first Menu is constructed.
		/// </summary>
		private static CentreSurfaceDm DM;
		/// <summary>
		/// Single Menu returned by Factory.
		/// </summary>
		private  static Menu instance;
        private static string localMachineName;
        private readonly DispatcherTimer timer;
	    public UserDefinedLayers UserLayerPage;
        /// <summary>
        /// Navigation history for every window opened from this menu, and also for windows that
        /// other code adds through AddToBackWindowList.
        /// </summary>
        public CcWindowHistory WindowsBackHistory { get; set; }
        private enum MainMenuIndex
        {
            Project,
            Configuration,
            Settings,
            UserOptions
        }
        /// <summary>
        /// Positions of the scroll lock cycle. ScrollLock_ButtonClick moves forward one step per
        /// press and wraps from NoScroll back to Scroll, so the order of these members sets the
        /// cycle.
        /// </summary>
        private enum ScrollPoint
        {
            Scroll,
            NoLeftScroll,
            NoRightScroll,
            NoScroll
        }
        /// <summary>
        /// Position in the scroll lock cycle. It starts at Scroll, which means no screen is locked.
        /// </summary>
        private Menu.ScrollPoint scrollnumber = ScrollPoint.Scroll;

        private Aes3ConfigDataModel _Aes3ConfigDataModel;

	    public TalkBackSettings TalkbackWindow;
		public SolosWindow solosWindow;
		public RecallSafeWindow RecallSafewindowIsat;
		public UserOptionsPage UserOptionPage;
		public BridgeSettingsPage BridgeSettingsPage;
		public MeterOptions MeterOptionsWindow;
		public UserDefinedButtonsWindow MuteGroupWindow;
		public LockWnd LockPage;
		public SystemSettings SystemSettingsPage;
		/// <summary>
		/// This flag will be used to store the status of scrollLock initial value is false
		/// that is scrollock as on.
		/// </summary>
		private bool IsScrollLockActive = false;
		#endregion

		#region Constructor
		/// <summary>
		/// Sizes the window to the console screen and fills the screen-specific controls. It also
		/// creates the history, registers this window with the device manager and builds the pages
		/// kept in the public fields.
		/// </summary>
		internal Menu(CentreSurfaceDm dm)
            : base(dm)
		{
			InitializeComponent();
			// Must run before the size properties are read, because they come from it.
			BaseObject.GetConsoleSize();
			Height = BaseObject.CentralScrenHeight;
			Width = BaseObject.CentralScreenWidth;
			// The content area sits below the notification bar. For example, a 1080 high screen
			// with a 40 high bar gives a 1040 high container pushed down by a 40 top margin.
			MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
			MetaContainer.Width = BaseObject.CentralScreenWidth;
			MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
			if (BaseObject.CDC_Consoletype == BaseObject.eCDC_ConsoleType.ECO5)
			{
				Topmost = true;
			}
			else
			{
				Topmost = false;
			}
			Logger.Write("Menu window loading...");

            // Created before anything can call AddWindow or UpdateBackButtonLED, because both go
            // through this object.
            WindowsBackHistory = new CcWindowHistory(this);
            timer = new DispatcherTimer();
            
            MyDeviceManager = dm;
            DM = dm;

			DM.CentralWindows.Add(this);

            DragEnter += (sender, e) => MessageBox.Show("Clck");
            
            EcoProp.RaiseCurrentShowNameEvent += (sender, e) => { };
            // Kept in the static field localMachineName; the server name comes from the /Server
            // command line argument.
            localMachineName = Dns.GetHostName();
            var serverName = (string)App.CommandLineArgs[STR_Server];
            // When the server argument names the local host the name is replaced with "."; any
            // other server makes the window borderless and fixed in size.
            if (serverName == Globals.STR_localHostName)
            {
                serverName = ".";
            }
            else
			{  // EraConsole
				WindowStyle = WindowStyle.None;                          
				ResizeMode = ResizeMode.NoResize;
			}//EraConsole


            // These pages are created up front through their factories, and the menu handlers call
            // the same factories again when they open them.
            MeterOptionsWindow = MeterOptions.Factory(App.ScreenIndex, DM);
            MuteGroupWindow = UserDefinedButtonsWindow.Factory(App.ScreenIndex, DM);

            solosWindow = SolosWindow.Factory(App.ScreenIndex, DM);
			
			UserLayerPage = UserDefinedLayers.Factory(App.ScreenIndex, DM);
			#region Sets console identification picture

			System.Windows.Media.Imaging.BitmapImage logo = new System.Windows.Media.Imaging.BitmapImage();
			logo.BeginInit();

			// Picks the console logo resource from the console type, with the ECO8 logo as the
			// fallback for unknown types. ECO6S and ECO7S also reveal the DelayGroupSettings
			// button.
			switch (BaseObject.CDC_Consoletype)
			{
				case BaseObject.eCDC_ConsoleType.ECO5: logo.UriSource = (new Uri("/Etype_CentreSurface;component/Logos/CDC five blue on white.png", UriKind.Relative)); break;
				case BaseObject.eCDC_ConsoleType.ECO6: logo.UriSource = (new Uri("/Etype_CentreSurface;component/Logos/CDC six blue on white.png", UriKind.Relative)); break;
				case BaseObject.eCDC_ConsoleType.ECO6S: DelayGroupSettings.Visibility = Visibility.Visible; logo.UriSource = (new Uri("/Etype_CentreSurface;component/Logos/CDC six-s white.png", UriKind.Relative)); break;
				case BaseObject.eCDC_ConsoleType.ECO7: logo.UriSource = (new Uri("/Etype_CentreSurface;component/Logos/CDC seven on white.png", UriKind.Relative)); break;
				case BaseObject.eCDC_ConsoleType.ECO7S: DelayGroupSettings.Visibility = Visibility.Visible; logo.UriSource = (new Uri("/Etype_CentreSurface;component/Logos/CDC sevens on white.png", UriKind.Relative)); break;
				case BaseObject.eCDC_ConsoleType.ECO8: AES3.Visibility = Visibility.Collapsed; logo.UriSource = (new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative)); break;
				default: logo.UriSource = (new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative)); break;
			}
			logo.EndInit();
			CDC_Ident.Source = logo;
			#endregion
			AES3.Visibility = Visibility.Visible;
			_Aes3ConfigDataModel = Aes3ConfigDataModel.Factory(App.ScreenIndex, DM);
			TalkbackWindow = Etype_CentreSurface.TalkBackSettings.Factory(App.ScreenIndex, DM);
			// Under the condition of Both console mode or analog console mode disable MicAutonull.
			if (MyDeviceManager.ConsoleMode == 1)
            {
                MicAutoNull.Visibility = Visibility.Collapsed;
            }
            else
            {
                // MicAutoNull stays visible only when ConsoleMode is not 1 and HeadAmpConsoleMode
                // is not 2.
                if (MyDeviceManager.HeadAmpConsoleMode == 2)
                {
                    MicAutoNull.Visibility = Visibility.Collapsed;
                }
                else
                {
                    MicAutoNull.Visibility = Visibility.Visible;
                }         
            }

		}
		private CentreSurfaceDm MyDeviceManager
		{
			get;
			set;
		}

		#endregion Constructor
		/// <summary>
		/// Shows and activates the menu window.
		/// </summary>
		public void DisplayMenuWindow()
		{
			// Show is called only when the window is hidden; Activate always runs so the menu
			// comes to the front either way.
			if (Visibility != System.Windows.Visibility.Visible) this.Show();
			Activate();
			if (DM.MenuEx != null)
			{
				// Only runs once DM.MenuEx exists.
				DM.MenuEx.MoveCentralWindows(false, false);
			}
			CheckifUserLayeridOpen();
            this.WindowsBackHistory.AddWindow(this);// To fix the bottom bar not displaying.
            this.Topmost = true;
            // The cue actions window is hidden and dropped from topmost so it cannot cover the
            // menu.
            CueActionsWindow.Reference.Topmost = false;
            CueActionsWindow.Reference.Hide();
            // The notification bar is raised and activated last, so it ends up above the menu that
            // was just made topmost.
            DM.notifactionBar.Topmost = true;
            DM.notifactionBar.Activate();
		}

		#region Factory
		/// <summary>
		/// Creates the menu on the first call and returns the same instance afterwards. Later calls
		/// ignore their dm argument.
		/// </summary>
		public static Menu Factory(CentreSurfaceDm dm)
		{
			return instance ?? (instance = new Menu(dm));
		}
		#endregion
		#region Static Helper Functions
		/// <summary>
		/// Clears the menu and Back flags and pushes them to the hardware switches, then clears the
		/// VCA and mute flags. It uses the static DM, so a Menu must already have been built.
		/// </summary>
		public static void DisableButtonsWhileKeyboardDisplayed()
		{
			DM.CentreScreenStatus.isMenuButtonEnabled = false;
			DM.CentreScreenStatus.Back = false;
            DM.UpdateHWSwitches();

            DM.CentreScreenStatus.VcaEnabled = false;
            DM.CentreScreenStatus.MuteEnabled = false;
		}

		/// <summary>
		/// Undoes DisableButtonsWhileKeyboardDisplayed. The Back flag is recomputed from the
		/// history depth instead of being forced on.
		/// </summary>
		public static void ReEnableButtonsAfterKeyboard()
		{
			DM.CentreScreenStatus.isMenuButtonEnabled = true;

			// MenuDisplay is set true when it was already true or when the cue list is not shown;
			// if only the cue list is shown it stays false.
			if (DM.CentreScreenStatus.MenuDisplay || !DM.CentreScreenStatus.CueListDisplay)
				DM.CentreScreenStatus.MenuDisplay = true;

			// Reaches the private UpdateBackButtonLED through the menu instance held by the cue
			// controller, which works here because the caller is in the same class.
			DM.CueController.Local_mn.UpdateBackButtonLED();

			DM.UpdateHWSwitches();

            DM.CentreScreenStatus.VcaEnabled = true;
            DM.CentreScreenStatus.MuteEnabled = true;
		}
		#endregion Static Helper Functions

		#region Public Methods
		/// <summary>
		/// Dispatcher.Invoke runs GoBackDispatched on the UI thread and blocks the caller until it
		/// has finished.
		/// </summary>
		public void GoBack()
		{
			//The dispatch is nessesary to prevent a cross threading exception. When the main window calls clearbackecreens
			Application.Current.Dispatcher.Invoke(() => GoBackDispatched());
		}

		/// <summary>
		/// Returns to the previous window in the history, and whatever happens, resets the show
		/// store state and refreshes the Back LED. For example, with [C, B, A], B is shown and
		/// activated, A is hidden and B is pushed again, leaving [B, A] with Back lit.
		/// </summary>
		private void GoBackDispatched()
		{
			// Navigation is skipped while a modal dialog, such as the snapshot confirmations
			// below, is running on this thread.
			if (ComponentDispatcher.IsThreadModal == false)
			{
                Window win;
                // A null result means fewer than two entries, so there is nowhere to go back to.
                if ((win = WindowsBackHistory.GetBackWindow()) != null)
                {
                    // Windows still in the history after GetBackWindow are the ones to hide.
                    List<Window> WindowList = WindowsBackHistory.GetBackList();

                    while (WindowList.Remove(win)) ;    // Remove all open windows in the back list

                    CheckifUserLayeridOpen();
					if (win.Visibility!=Visibility.Visible) win.Show();
					win.Activate();
                    DM.CueController.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
                    win.Topmost = true;
                    HideWindows(WindowList); // Must hide windows before we add win window back to the list.  Otherwise the win windows gets hidden and cannot be reopended.
                    WindowsBackHistory.AddWindow(win);  // Here we add the window back to the back list.
                }
			}
            DM.CueController.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
            UpdateBackButtonLED();
		}

		/// <summary>
		/// Iterate through all the windows in the windowlist and hide all those windows.
		/// </summary>
		/// <param name="WindowList"></param>
        private static void HideWindows(List<Window> WindowList)
		{
			foreach (Window win in WindowList)
			{
				win.Hide();
			}
		}

		/// <summary>
		/// Back is lit only when the history holds at least two entries, which is exactly when
		/// GetBackWindow can return a window. One entry, the current window, leaves it off.
		/// </summary>
		private void UpdateBackButtonLED()
		{
			if (WindowsBackHistory.Count > 1)
			{
				DM.CentreScreenStatus.Back = true;
			}
			else
			{
				DM.CentreScreenStatus.Back = false;
			}
			DM.UpdateHWSwitches();
		}

		#endregion Public Methods

		#region Helper Methods

		     /// <summary>
		     /// Logs each window type in the given list and then an end marker; like
		     /// WinListDebugHelper it exists only in DEBUG builds.
		     /// </summary>
		     [Conditional("DEBUG")]
		     private static void BackListDebugHelper(LinkedList<Window> WindowList)
		    {

		      foreach (Window win in WindowList)
                  Logger.Write(String.Format("WINDOW: {0}", win.GetType().ToString()));

              Logger.Write(String.Format("### End of LIST ###"));
             }

		/// <summary>
		/// Used to update all State variables that rely on the 'EcoProp' property
		/// This function should be caled every time the console opens
		/// </summary>
		private static void UpdateSVsFromEcoProp()
		{
			// Passed as the third argument of both SetStringValue calls.
			const Boolean YesAllActive = true;

			// Copies the active project location and the active show name from EcoProp into the
			// centre surface string state variables.
			CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveProjectLoc, EcoProp.ProjectActiveLocation, YesAllActive);
			CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ActiveShowInfo, EcoProp.ShowActiveName, YesAllActive);    // Notify Projects and Cues page
		}

		/// <summary>
		/// Refreshes the EcoProp-based state variables first, so subscribers read current values
		/// when the AutomationEditor switch goes to 1.
		/// </summary>
		private void AutomationEditor()
		{
			UpdateSVsFromEcoProp();
			MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.AutomationEditor, 1);
		}

		/// <summary>
		/// When the window recorded as Lastclosed is the user layer page, LayerPage_openSv is set
		/// to 0 and its subscribers are notified. Lastclosed is not cleared here, so every later
		/// call repeats this until GetBackWindow records another window.
		/// </summary>
		private void CheckifUserLayeridOpen()
		{
			
				
				if (WindowsBackHistory.GetClosingWindow() == UserLayerPage)
				{
					DM.LayerPage_openSv.Data = 0;
					DM.LayerPage_openSv.NotifySubscriber();
				}
			
			
		}

		#endregion Helper Methods

		#region Button Handling

		/// <summary>
		/// Sets the bus setup option state variable to 3 and notifies it before opening the bus
		/// setup screen. The map must hold this id as a StateVarsSwitch; if it is missing, sv is
		/// null and the cast leaves a null reference.
		/// </summary>
		private void BusSettings_Click(object sender, RoutedEventArgs e)
		{
			StateVars sv;
			MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BusSatupScreenOptions, out sv);
			((StateVarsSwitch)sv).Data = 3;
			sv.NotifySubscriber();

			BusSettingsCall();
		}

		/// <summary>
		/// Same pattern as the other page buttons: get the page from its factory, show it, push it
		/// on the history, then mark the menu as displayed and update the hardware switches.
		/// </summary>
		public void ConfigBridge_ButtonClick()
		{
			BridgeSettingsPage = Etype_CentreSurface.BridgeSettingsPage.Factory(App.ScreenIndex, DM);
			BridgeSettingsPage.Show();
            this.WindowsBackHistory.AddWindow(BridgeSettingsPage);


			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		/// <summary>
		/// Raises the delay group setup hardware event with a one-byte payload of 1 through the
		/// device manager's hardware event entry point.
		/// </summary>
		private void DelayGroupSettings_Click(object sender, RoutedEventArgs e)
		{
            ((DeviceManager)DM).HardwareEventFunction(new byte[] { 1 }, BaseObject.HardwareEventIds.HardwareDelayGrpSetup);
		}

		private void CentreWindowBase_Loaded(object sender, RoutedEventArgs e)
		{
			Logger.Write("...Menu window loaded.");
		}

		/// <summary>
		/// Whenever the menu window itself gets focus, the status is switched from menu to cue list
		/// display and sent to the hardware.
		/// </summary>
		private void CentreWindowBase_Activated(object sender, System.EventArgs e)
		{
			if (DM != null)
			{
				DM.CentreScreenStatus.MenuDisplay = false;
				DM.CentreScreenStatus.CueListDisplay = true;
				DM.UpdateHWSwitches();
			}
		}

		/// <summary>
		/// Sets the bus setup option to 4, unlike 3 for the bus and talkback buttons, then raises
		/// the channel setup screen.
		/// </summary>
		private void ChannelSettings_Click(object sender, RoutedEventArgs e)
		{
			StateVars sv;
			MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BusSatupScreenOptions, out sv);
			((StateVarsSwitch)sv).Data = 4;
			sv.NotifySubscriber();

			ChannelSettingsCall();
		}

		/// <summary>
		/// Opens the bus setup window by state. When DisplayBusSetupScreen is 0 or above 1 it is
		/// reset to 0, given to the window, notified, and the window slides to the top of the
		/// screen. A value of 1 only re-notifies the subscribers. Negative values do nothing.
		/// </summary>
		public void BusSettingsCall()
		{
			StateVars sv;
			MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.DisplayBusSetupScreen, out sv);
			int x = ((StateVarsSwitch)(sv)).Data;
			if (x == 0 || x > 1)
			{
				((StateVarsSwitch)(sv)).Data = 0;
				// Hands the window the same switch instance, so it can clear or restore that
				// switch while a keyboard is shown.
				MyDeviceManager.busesSetupWnd.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = ((StateVarsSwitch)(sv));
				sv.NotifySubscriber();
				MyDeviceManager.busesSetupWnd.Show();
				// Animates Window.Top to 0 over 0.2 seconds, starting from wherever the window is
				// placed.
				var animation = new System.Windows.Media.Animation.DoubleAnimation { To = 0, Duration = new Duration(TimeSpan.FromSeconds(0.2)) };
				MyDeviceManager.busesSetupWnd.BeginAnimation(Window.TopProperty, animation);
				MyDeviceManager.busesSetupWnd.Activate();
				MyDeviceManager.busesSetupWnd.IsOnLeftScreen = true;
			}
			else if (x == 1)
			{
				sv.NotifySubscriber();
			}
		}

		/// <summary>
		/// Rebuilds TalkbackWindow from its factory each time it opens, then follows the usual
		/// show, history and status steps.
		/// </summary>
		public void TalkSettingsCall()
		{
			TalkbackWindow = Etype_CentreSurface.TalkBackSettings.Factory(App.ScreenIndex, DM);
			TalkbackWindow.Show();
			this.WindowsBackHistory.AddWindow(TalkbackWindow);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		/// <summary>
		/// Sets the channel setup switch to 1 and notifies its subscribers. This window is not
		/// added to the back history.
		/// </summary>
		public void ChannelSettingsCall()
		{
			StateVars sv;
			MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.DisplayChannelSetupScreen, out sv);
			((StateVarsSwitch)(sv)).Data = 1;
			sv.NotifySubscriber();
		}

		/// <summary>
		/// The AES3 page is reached through its data model, and the model's MyWindow is what gets
		/// shown and recorded in the history.
		/// </summary>
		private void AES3_Click(object sender, RoutedEventArgs e)
		{
			_Aes3ConfigDataModel = Aes3ConfigDataModel.Factory(App.ScreenIndex, DM);
			_Aes3ConfigDataModel.MyWindow.Show();
	        // Activate is called only when the window is not active already.
	        if (!_Aes3ConfigDataModel.MyWindow.IsActive) _Aes3ConfigDataModel.MyWindow.Activate();
			WindowsBackHistory.AddWindow(_Aes3ConfigDataModel.MyWindow);
			DM.CentreScreenStatus.MenuDisplay = true; 
            DM.UpdateHWSwitches();
		}
		/// <summary>
		/// About, brightness, reset and mic auto null all follow the same steps: factory, Show,
		/// history push, MenuDisplay true, hardware update.
		/// </summary>
		private void ConfigAbout_ButtonClick(object sender, RoutedEventArgs e)
		{
			About aboutPage = About.Factory(App.ScreenIndex, DM);
			aboutPage.Show();
			WindowsBackHistory.AddWindow(aboutPage);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		private void ConfigBrightness_ButtonClick(object sender, RoutedEventArgs e)
		{
			BrightnessWindow brightnessWnd = BrightnessWindow.Factory(App.ScreenIndex, DM);
			brightnessWnd.Show();
			WindowsBackHistory.AddWindow(brightnessWnd);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		public void ConfigReset_ButtonClick()
		{
			ResetWindow resetWnd = ResetWindow.Factory(App.ScreenIndex, DM);
			resetWnd.Show();
			this.WindowsBackHistory.AddWindow(resetWnd);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}
		
		private void MicAutoNull_ButtonClick(object sender, RoutedEventArgs e)
		{
			MicNullWindow micNull = MicNullWindow.Factory(App.ScreenIndex, DM);
			micNull.Show();
			WindowsBackHistory.AddWindow(micNull);
			DM.CentreScreenStatus.MenuDisplay = true; 
            DM.UpdateHWSwitches();
		}

		// Projects
		private void ProjectEdit_ButtonClick(object sender, RoutedEventArgs e)
		{
			// Project edit is requested by setting its switch to 1, and then the bus setup
			// window's current control is reset.
			MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectToEdit, 1);

			MyDeviceManager.busesSetupWnd.ResetCurrentControl();
		}

		/// <summary>
		/// Acts only while ProjectSondBoxDisplayed is 0 and sets it to 1 itself, so a second press
		/// does nothing until other code clears the flag.
		/// </summary>
		private void ProjectNew_ButtonClick(object sender, RoutedEventArgs e)
		{
			if (MyDeviceManager.GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectSondBoxDisplayed) == 0)
			{
				MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.NameAndOpenSaveProjX, 1);
				MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectSondBoxDisplayed, 1);

				MyDeviceManager.busesSetupWnd.ResetCurrentControl();
			}
		}

		/// <summary>
		/// Loads the default snapshot only after the user confirms in a topmost modal dialog.
		/// </summary>
		private void DefaultProject_ButtonClick(object sender, RoutedEventArgs e)
		{
			UserSnapshotYesNo dialog = new UserSnapshotYesNo();
			dialog.Topmost = true;
			// ShowDialog returns a nullable bool; a closed or cancelled dialog gives false or
			// null, and both skip the load.
			bool? temp = dialog.ShowDialog();

			if (temp == true)
			{
				AutoSnapshots.LoadDefaultSnapShot(MyDeviceManager);
			}
		}

		private void Load_UserSnapShot1_ButtonClick(object sender, RoutedEventArgs e)
		{
			UserSnapshotYesNo dialog = new UserSnapshotYesNo();
			dialog.Topmost = true;
			bool? temp = dialog.ShowDialog();

			if (temp == true)
			{
				AutoSnapshots.LoadUser1SnapShot(MyDeviceManager);
			}
		}

		private void Load_UserSnapShot2_ButtonClick(object sender, RoutedEventArgs e)
		{
			UserSnapshotYesNo dialog = new UserSnapshotYesNo();
			dialog.Topmost = true;
			bool? temp = dialog.ShowDialog();

			if (temp == true)
			{
				AutoSnapshots.LoadUser2SnapShot(MyDeviceManager);
			}
		}

		/// <summary>
		/// When no user 1 snapshot exists yet it is saved at once with false. When one exists the
		/// user must confirm, and only then is it saved with true.
		/// </summary>
		private void Save_UserSnapShot1_ButtonClick(object sender, RoutedEventArgs e)
		{
				if (AutoSnapshots.TestUser1Snapshot() == false)
				{
					AutoSnapshots.SaveUser1Snapshot(MyDeviceManager.AutomationController, false);
				}
				else
				{
					UserSnapshotReq dialog = new UserSnapshotReq();
					dialog.Topmost = true;
					bool? result = dialog.ShowDialog();

					if (result == true)
					{
						AutoSnapshots.SaveUser1Snapshot(MyDeviceManager.AutomationController, true);
					}
				}
		}

		/// <summary>
		/// Same steps as the user 1 save, for snapshot slot 2.
		/// </summary>
		private void Save_UserSnapShot2_ButtonClick(object sender, RoutedEventArgs e)
		{
				if (AutoSnapshots.TestUser2Snapshot() == false)
				{
					AutoSnapshots.SaveUser2Snapshot(MyDeviceManager.AutomationController, false);
				}
				else
				{
					UserSnapshotReq dialog = new UserSnapshotReq();
					dialog.Topmost = true;
					bool? result = dialog.ShowDialog();

					if (result == true)
					{
						AutoSnapshots.SaveUser2Snapshot(MyDeviceManager.AutomationController, true);
					}
				}
		}

		//Cues
		private void CueFilters_ButtonClick(object sender, RoutedEventArgs e)
		{
			// Each cue button sets its own switch to 1 and then resets the bus setup window's
			// current control.
			MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.AddCueFilter, 1);

			MyDeviceManager.busesSetupWnd.ResetCurrentControl();
		}

		private void CueListEditor_ButtonClick(object sender, RoutedEventArgs e)
		{
			MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.EditCueList, 1);

			MyDeviceManager.busesSetupWnd.ResetCurrentControl();
		}

		private void CueEventEditor_ButtonClick(object sender, RoutedEventArgs e)
		{
			MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.SaveCurrentEditAsX, 1);

			MyDeviceManager.busesSetupWnd.ResetCurrentControl();
		}

		/// <summary>
		/// A new SolosVM from its factory becomes the data context every time the solos window
		/// opens.
		/// </summary>
		private void SolosSettings_Click(object sender, RoutedEventArgs e)
		{
			solosWindow = SolosWindow.Factory(App.ScreenIndex, DM);
			solosWindow.DataContext = SolosVM.Factory();
			solosWindow.Show();
			WindowsBackHistory.AddWindow(solosWindow);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		/// <summary>
		/// Opens the recall safe page with the usual show, history and status steps.
		/// </summary>
		private void UserConfigPage1_ButtonClick(object sender, RoutedEventArgs e)
		{
			RecallSafewindowIsat = RecallSafeWindow.Factory(App.ScreenIndex, DM);
			RecallSafewindowIsat.Show();
			this.WindowsBackHistory.AddWindow(RecallSafewindowIsat);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		private void UserConfigPage2_ButtonClick(object sender, RoutedEventArgs e)
		{
			UserOptionPage = UserOptionsPage.Factory(App.ScreenIndex, DM);
			UserOptionPage.Show();
			WindowsBackHistory.AddWindow(UserOptionPage);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

	    private void UserConfigPage3_ButtonClick(object sender, RoutedEventArgs e)
		{
			OpenUserLayerPage();
		}

        /// <summary>
        /// Opens the user layer page and records it in the history. LayerPage_openSv is set to 1
        /// and notified, and the cue list and menu flags are turned on before the hardware update.
        /// </summary>
        public void OpenUserLayerPage()
        {
            UserLayerPage = UserDefinedLayers.Factory(App.ScreenIndex, DM);
            UserLayerPage.Show();
            this.WindowsBackHistory.AddWindow(UserLayerPage);
	        // Pointing Lastclosed at the layer page here means any later CheckifUserLayeridOpen
	        // resets LayerPage_openSv to 0 until GetBackWindow replaces Lastclosed. That later
	        // call can come from DisplayMenuWindow, GoBack or AddToBackWindowList.
	        this.WindowsBackHistory.Lastclosed = UserLayerPage;
            DM.LayerPage_openSv.Data = 1;
            DM.LayerPage_openSv.NotifySubscriber();
            if (DM.CentreScreenStatus.CueListDisplay == false)
            {
                DM.CentreScreenStatus.CueListDisplay = true;
            }
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }
		/// <summary>
		/// cheks whether the window is the latest window in the back list
		/// </summary>
		/// <param name="OpenWindow"></param>
		/// <returns></returns>
		public bool CheckWindowisOpen(Window OpenWindow)
		{
			bool IsWindowOpen = false;
            List<Window> WindowList = WindowsBackHistory.GetBackList();
	        // Because GetBackList returns top first, index 0 is the window now on top, so true
	        // only for the newest history entry.
	        if (WindowList.Count > 0 && WindowList[0] == OpenWindow)
	        {
	            IsWindowOpen = true;
	        }

		    return IsWindowOpen;
		}

		/// <summary>
		/// Meter options follows the usual show, history and status steps.
		/// </summary>
		private void UserConfigPage4_ButtonClick(object sender, RoutedEventArgs e)
		{
			MeterOptionsWindow = MeterOptions.Factory(App.ScreenIndex, DM);
			MeterOptionsWindow.Show();
			this.WindowsBackHistory.AddWindow(MeterOptionsWindow);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		private void UserConfigPage5_ButtonClick(object sender, RoutedEventArgs e)
		{
			// Every console type except ECO5 gets the user defined buttons page through the
			// history. ECO5 instead asks the device manager to show the large user button window,
			// which does not touch the history or the status flags.
			if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.ECO5)
			{
				MuteGroupWindow = UserDefinedButtonsWindow.Factory(App.ScreenIndex, DM);
				MuteGroupWindow.Show();
				WindowsBackHistory.AddWindow(MuteGroupWindow);
				DM.CentreScreenStatus.MenuDisplay = true;
				DM.UpdateHWSwitches();
			}
			else
			{
				//The Big Red Button window should rerepenced (don't create new instance each time)
				(DM).ShowLargeUserButtonWindow(true);
			}
		}

		/// <summary>
		/// Power, maintenance, surface data and rack data windows are stored on the device manager,
		/// so other code can reach the open instance.
		/// </summary>
		public void ConfigPower_ButtonClick()
		{
			DM.PwrCtrlWnd = PowerControlWindow.Factory(App.ScreenIndex, DM);
			DM.PwrCtrlWnd.Show();
			WindowsBackHistory.AddWindow(DM.PwrCtrlWnd);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}
		public void Maintenance_ButtonClick()
		{
			DM.MaintenanceCtrlWnd = MaintenanceWindow.Factory(App.ScreenIndex, DM);
			DM.MaintenanceCtrlWnd.Show();
			WindowsBackHistory.AddWindow(DM.MaintenanceCtrlWnd);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}
		public void ViewUSBData_ButtonClick()
		{
			DM.SurfaceDataCtrlWnd = SurfaceDataWindow.Factory(App.ScreenIndex, DM);
			DM.SurfaceDataCtrlWnd.Show();
			WindowsBackHistory.AddWindow(DM.SurfaceDataCtrlWnd);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}
		public void RackData_ButtonClick()
		{
			DM.RackDataCtrlWnd = RackDataWindow.Factory(App.ScreenIndex, DM);
			DM.RackDataCtrlWnd.Show();
			WindowsBackHistory.AddWindow(DM.RackDataCtrlWnd);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		public void ConfigLock_ButtonClick()
		{
			LockPage = LockWnd.Factory(App.ScreenIndex, DM);
			LockPage.Show();
			WindowsBackHistory.AddWindow(LockPage);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}
		private void ConfigSettings_ButtonClick(object sender, RoutedEventArgs e)
		{
			SystemSettingsPage = SystemSettings.Factory(App.ScreenIndex, DM);
			SystemSettingsPage.Show();
			WindowsBackHistory.AddWindow(SystemSettingsPage);
			DM.CentreScreenStatus.MenuDisplay = true;
			DM.UpdateHWSwitches();
		}

		/// <summary>
		/// Hands shutdown entirely to the device manager.
		/// </summary>
		private void ConfigShutDown_ButtonClick(object sender, RoutedEventArgs e)
		{
			DM.Shutdown();
		}

		/// <summary>
		/// Empties the whole history, current window included, and turns off the Back LED.
		/// </summary>
		public void ClearBackWindowList()
		{
			WindowsBackHistory.ClearBackWindows();
		}

		/// <summary>
		/// Entry point for other code to add a window. Data defaults to 0, so such entries carry
		/// tag 0 rather than null.
		/// </summary>
		public void AddToBackWindowList(Window Win, int Data = 0)
		{
			WindowsBackHistory.AddWindow(Win, Data);
			// AddWindow sets Topmost only when it pushes a new entry; here it is set for any
			// non-null window, including one already on top.
			if (Win != null)
			{
				Win.Topmost = true;
			}
			CheckifUserLayeridOpen();
		}

		/// <summary>
		/// Sets the bus setup option to 3, the same value as the bus settings button, then opens
		/// the talkback page.
		/// </summary>
		private void TalkbackSettings_Click(object sender, RoutedEventArgs e)
		{
			StateVars sv;
			MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.BusSatupScreenOptions, out sv);
			((StateVarsSwitch)sv).Data = 3;
			sv.NotifySubscriber();

			TalkSettingsCall();
		}

		/// <summary>
		/// XAML click handlers forward to the public parameterless methods, so other code can open
		/// these pages without a routed event.
		/// </summary>
		private void ConfigReset_ButtonClick(object sender, RoutedEventArgs e)
		{
			ConfigReset_ButtonClick();
		}

		private void ConfigPower_ButtonClick(object sender, RoutedEventArgs e)
		{
			ConfigPower_ButtonClick();
		}

		private void BridgeSettings_Click(object sender, RoutedEventArgs e)
		{
			ConfigBridge_ButtonClick();
		}

		private void ConfigLock_ButtonClick(object sender, RoutedEventArgs e)
		{
			ConfigLock_ButtonClick();
		}
		private void maintenance_ButtonClick(object sender, RoutedEventArgs e)
		{
			Maintenance_ButtonClick();
		}
		private void ScrollLock_ButtonClick(object sender, RoutedEventArgs e)
		{
			StateVars svLeft;
			StateVars svRight;
			DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.ScrollLeft, out svLeft);
			DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.ScrollRight, out svRight);
			// Moves one step through ScrollPoint and wraps to Scroll after NoScroll; the step
			// happens for every console type, even where only on and off are used.
			if (scrollnumber == ScrollPoint.NoScroll)
				scrollnumber = ScrollPoint.Scroll;
			else
				scrollnumber = scrollnumber + 1;
			// Console types 0, 10 and 11 use the four-state cycle. For example, the first press
			// moves from Scroll to NoLeftScroll, which sets left to 1 and right to 0 and shows
			// "Left Screen". Other console types only toggle both screens together.
			if ((DM.ConsoleType == 0) ||
				(DM.ConsoleType == 10) ||
				(DM.ConsoleType == 11))
			{
				switch (scrollnumber)
				{
					case ScrollPoint.Scroll:
						IsScrollLockActive = false;
						ScrollLockOn.Visibility = System.Windows.Visibility.Hidden;
						ScrollLock.Foreground = System.Windows.Media.Brushes.White;
						((StateVarsSwitch)svLeft).Data = 0;
						((StateVarsSwitch)svRight).Data = 0;
						break;
					case ScrollPoint.NoLeftScroll:
						IsScrollLockActive = true;
						ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
						ScrollLock.Foreground = System.Windows.Media.Brushes.Red;
						ScrollLockOn.Text = "Left Screen";
						ScrollLockOn.FontSize = 27;
						((StateVarsSwitch)svLeft).Data = 1;
						((StateVarsSwitch)svRight).Data = 0;
						break;
					case ScrollPoint.NoRightScroll:
						IsScrollLockActive = true;
						ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
						ScrollLock.Foreground = System.Windows.Media.Brushes.Red;
						ScrollLockOn.Text = "Right Screen";
						ScrollLockOn.FontSize = 27;
						((StateVarsSwitch)svLeft).Data = 0;
						((StateVarsSwitch)svRight).Data = 1;
						break;
					case ScrollPoint.NoScroll:
						IsScrollLockActive = true;
						ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
						ScrollLock.Foreground = System.Windows.Media.Brushes.Red;
						ScrollLockOn.Text = "Both Screens";
						ScrollLockOn.FontSize = 27;
						((StateVarsSwitch)svLeft).Data = 1;
						((StateVarsSwitch)svRight).Data = 1;
						break;
				}
			}
			else
			{
				// IsScrollLockActive alone decides the next state here, so both switches turn on
				// or off together.
				if (IsScrollLockActive)
				{
					IsScrollLockActive = false;
					ScrollLockOn.Visibility = System.Windows.Visibility.Hidden;
					ScrollLock.Foreground = System.Windows.Media.Brushes.White;
					((StateVarsSwitch)svLeft).Data = 0;
					((StateVarsSwitch)svRight).Data = 0;
				}
				else
				{
					IsScrollLockActive = true;
					ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
					ScrollLock.Foreground = System.Windows.Media.Brushes.Red;
					((StateVarsSwitch)svLeft).Data = 1;
					((StateVarsSwitch)svRight).Data = 1;
				}
			}
			// Both switches are notified after every press, even when a value did not change.
			// ScrollLeft and ScrollRight must exist as switches in the map.
			svLeft.NotifySubscriber();
			svRight.NotifySubscriber();
		}

		//To fix the invalid back event if a key will be pressed accidentally twice
		private void DumpKey(object sender, KeyEventArgs e)
		{
			// Marking the key as handled stops it from routing any further, so it reaches no other
			// handler.
			e.Handled = true;
			Key pressedVk = e.Key; 
		}
		#endregion Button Handling
	}
}
