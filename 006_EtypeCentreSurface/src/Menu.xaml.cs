/*
 * A single Menu window, built once through Factory and cached in a static field, sizes itself to
 * the central screen, picks a logo and extra buttons by console type, and opens the settings pages
 * behind its buttons. Most page handlers get the page from its own Factory for the current screen,
 * show it, push it onto the CcWindowHistory back stack, set MenuDisplay and refresh the hardware
 * switches. CcWindowHistory keeps a locked stack of windows with optional integer tags, and GoBack
 * pops it to reach the previous window, hides the rest and sets the Back LED from the stack count.
 * Other handlers only write state variables in the device manager and notify their subscribers.
 * The static DM field is set in the constructor, so the static methods need a Menu to exist first.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Documents;
using System.Windows.Threading;
using Galritra;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using Dranono.Objects;
using System.Net;
using Galritra.Properties;
using MelriRa; 
using LorroFen;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Etype_CentreSurface.ViewModel;
using static Galritra.Globals;
using System.Collections.Generic;
using Microsoft.VisualBasic.FileIO;

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for Menu.xaml
    /// </summary>
    public partial class Menu : CentreWindowBase
    {
        /// <summary>
        /// Back stack of opened windows; it holds this Menu as parent so every change can refresh
        /// the Back button LED.
        /// </summary>
        public CcWindowHistory WindowsBackHistory { get; set; }

        public WaveDisplay WavesSoundgridControl = new WaveDisplay();

        /// <summary>
        /// Internal, so other code gets the one shared window through Factory. The window takes the
        /// full central screen size, and MetaContainer is shortened by the notification bar height
        /// and pushed down by the same amount. For example, a 1080 high screen with a 60 high bar
        /// gives a 1020 high container with a 60 top margin.
        /// </summary>
        internal Menu(CentreSurfaceDm dm) : base(dm)
        {
            InitializeComponent();
            // Runs before any of the BaseObject screen size fields below are read.
            BaseObject.GetConsoleSize();

            this.Height = BaseObject.CentralScrenHeight;
            this.Width = Convert.ToInt32(BaseObject.CentralScreenWidth);

            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = Convert.ToInt32(BaseObject.CentralScreenWidth);
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            // Only the CDC_FIVE console keeps the menu above other windows from the start;
            // DisplayMenuWindow sets Topmost on every console anyway.
            if (BaseObject.CDC_Consoletype == Galritra.Objects.BaseObject.eCDC_ConsoleType.CDC_FIVE)
            {
                 Topmost = true;
            }
            else
            {
                Topmost = false;
            }
            Logger.Write("Menu window loading...");
            // UpdateBackButtonLED reads the static DM, so the history must not be used before DM
            // is assigned a few lines below.
            WindowsBackHistory = new CcWindowHistory(this);
            timer = new DispatcherTimer();

            // Both references point to the same device manager; the static one is also read by the
            // static methods of this class.
            MyDeviceManager = dm;
            DM = dm;
            DM.CentralWindows.Add(this);

            DragEnter += delegate (object sender, DragEventArgs e) 
            {  
                MessageBox.Show ("Clck"); 
            };

            EcoProp.RaiseCurrentShowNameEvent += delegate
            {
            };

            localMachineName = Dns.GetHostName();
            // When the /Server argument names anything other than STR_localHostName, the window
            // loses its border and can't be resized.
            if ((string)App.CommandLineArgs[STR_Server] != STR_localHostName)
            {
                WindowStyle = WindowStyle.None;
                ResizeMode = ResizeMode.NoResize;
            }

            // These pages are created up front through their factories; the click handlers call
            // the same factories again and reassign the fields before showing them.
            MeterOptionsWindow = MeterOptions.Factory(App.ScreenIndex, DM);
            MuteGroupWindow = UserDefinedButtonsWindow.Factory(App.ScreenIndex, DM);
            solosWindow = SolosWindow.Factory(App.ScreenIndex, DM);
            UserLayerPage = UserDefinedLayers.Factory(App.ScreenIndex, DM);

            #region Switch logo here!!!

            {
                // BitmapImage properties may only be set between BeginInit and EndInit, so
                // UriSource is chosen inside that bracket.
                var logo = new System.Windows.Media.Imaging.BitmapImage();
                logo.BeginInit();

                // Each console type gets its own logo, and any type not listed falls back to the
                // eight logo. The seven and seven-plus-S cases also make the DelayGroupSettings
                // button visible.
                switch (Galritra.Objects.BaseObject.CDC_Consoletype)
                {
                    case BaseObject.eCDC_ConsoleType.CDC_FIVE:
                            logo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC five blue on white.png", UriKind.Relative);
                        break;
                    case BaseObject.eCDC_ConsoleType.CDC_Six:
                            logo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC six blue on white.png", UriKind.Relative);
                        break;
                    case BaseObject.eCDC_ConsoleType.cdc_seven:
                        {
                            DelayGroupSettings.Visibility = Visibility.Visible;
                            logo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC six-s white.png", UriKind.Relative);
                            break;
                        }
                    case BaseObject.eCDC_ConsoleType.CDC_SEVEN_PLUS:
                            logo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC seven on white.png", UriKind.Relative);
                        break;
                    case BaseObject.eCDC_ConsoleType.CDC_SEVEN_PLUS_S:
                        {
                            DelayGroupSettings.Visibility = Visibility.Visible;
                            logo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC sevens on white.png", UriKind.Relative);
                            break;
                        }
                    case BaseObject.eCDC_ConsoleType.cdc_eight:
                        {
                            AES3.Visibility = Visibility.Hidden;
                            logo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
                            break;
                        }

                    default:
                        logo.UriSource = new Uri("/Etype_CentreSurface;component/Logos/CDC eight blue on white.png", UriKind.Relative);
                        break;
                }
                // The image is completed before it is handed to CDC_Ident.
                logo.EndInit();
                CDC_Ident.Source = logo;
            }
            AES3.Visibility = Visibility.Visible;   // Always show it

            #endregion

            _Aes3ConfigDataModel = Aes3ConfigDataModel.Factory(App.ScreenIndex, DM);

            TalkbackWindow = Etype_CentreSurface.TalkBackSettings.Factory(App.ScreenIndex, DM);

            // ConsoleMode is tested first, so ConsoleMode 1 hides the button whatever
            // HeadAmpConsoleMode is; otherwise HeadAmpConsoleMode 2 hides it. For example,
            // ConsoleMode 0 with HeadAmpConsoleMode 2 gives Hidden, and ConsoleMode 0 with
            // HeadAmpConsoleMode 0 gives Visible.
            if (MyDeviceManager.ConsoleMode == 1)
            {
                MicAutoNull.Visibility = Visibility.Hidden;
            }
            else if (MyDeviceManager.HeadAmpConsoleMode == 2)
            {
                MicAutoNull.Visibility = Visibility.Hidden;
            }
            else
            {
                MicAutoNull.Visibility = Visibility.Visible;
            }

        }

        /// <summary>
        /// Format text with three placeholders: method name, line and message.
        /// </summary>
        private const string STR_ExceptionMsg = "Unexpected exception in method: '{0} (line: {1})', message: '{2}'.";
        /// <summary>
        /// Shared by the instance and the static methods; it stays null until the first Menu is
        /// constructed.
        /// </summary>
        static CentreSurfaceDm DM;
        private readonly DispatcherTimer timer;
        /// <summary>
        /// Cached single window returned by Factory.
        /// </summary>
        static Menu instance;
        private static String localMachineName;
        private Aes3ConfigDataModel _Aes3ConfigDataModel;

        const String STR_DevUser = "DevUser";
        const String STR_DevUserPC = "DevUser-PC";
        /// <summary>
        /// Key used to look up the server name in App.CommandLineArgs.
        /// </summary>
        const String STR_Server = "/Server";

        public UserDefinedLayers UserLayerPage;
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
        /// Same object as the static DM, kept for the instance handlers.
        /// </summary>
        private CentreSurfaceDm MyDeviceManager { get; set; }

        /// <summary>
        /// Factory use this to Display the menu window
        /// </summary>
        public void DisplayMenuWindow()
        {
            // The window is shown only if hidden but activated every time. CheckifUserLayeridOpen
            // runs before this Menu is pushed, so it still sees the window most recently popped or
            // set as Lastclosed. The notification bar is activated last and ends up with focus
            // above the menu.
            if (Visibility != Visibility.Visible)
            {
                Show();
            }
            Activate();
            // MoveCentralWindows is skipped when MenuEx is null.
            DM.MenuEx?.MoveCentralWindows();
            CheckifUserLayeridOpen();
            WindowsBackHistory.AddWindow(this);
            Topmost = true;
             CueActionsWindow.Reference.Topmost = false;
            CueActionsWindow.Reference.Hide();
            DM.notifactionBar.Topmost = true;
  
            DM.notifactionBar.Activate();
        }

        /// <summary>
        /// Factory method to create Menu object and open it
        /// </summary>
        /// <param name="dm">deviceMAnager object</param>
        /// <returns>the opened window</returns>
        public static Menu Factory(CentreSurfaceDm dm)
        {
            // The first call builds the window; later calls return the same window and ignore
            // their dm argument.
            var f = instance ?? (instance = new Menu(dm));
            return (f);
        }

        /// <summary>
        /// static method to disable the Menu button
        /// </summary>
        public static void DisableButtonsWhileKeyboardDisplayed()
        {
            // Reads the static DM, so it needs a constructed Menu. VcaEnabled and MuteEnabled are
            // cleared after the UpdateHWSwitches call.
            DM.CentreScreenStatus.isMenuButtonEnabled = false;
            DM.CentreScreenStatus.Back = false;
            DM.UpdateHWSwitches();
            DM.CentreScreenStatus.VcaEnabled = false;
            DM.CentreScreenStatus.MuteEnabled = false;
        }

        /// <summary>
        /// static method to Reenable the Menu button
        /// </summary>
        public static void ReEnableButtonsAfterKeyboard()
        {
            // MenuDisplay is forced true unless the menu is off and the cue list is on. For
            // example, MenuDisplay false with CueListDisplay true stays false, while both false
            // turns MenuDisplay true. The Back LED is restored through the cue controller's own
            // UpdateBackButtonLED.
            DM.CentreScreenStatus.isMenuButtonEnabled = true;
            if (DM.CentreScreenStatus.MenuDisplay || !DM.CentreScreenStatus.CueListDisplay)
            {
                DM.CentreScreenStatus.MenuDisplay = true;
            }
            DM.CueController.Local_mn.UpdateBackButtonLED();
            DM.UpdateHWSwitches();
            DM.CentreScreenStatus.VcaEnabled = true;
            DM.CentreScreenStatus.MuteEnabled = true;
        }

        /// <summary>
        /// Back stack whose top entry is the current window. Every access takes lockObj. A window
        /// is refused only when it is already on top, so the same window can appear more than once
        /// further down.
        /// </summary>
        public class CcWindowHistory
        {
            /// <summary>
            /// A struct, so Peek and Pop return copies; changing a tag means popping the entry and
            /// pushing a changed copy.
            /// </summary>
            private struct WindowData
            {
                public Window win;
                public Nullable<int> tag;
            }

            private Stack<WindowData> _windowList;
            private readonly Menu _parent;

            /// <summary>
            /// Set by GetBackWindow to the window just popped off the top, and by
            /// OpenUserLayerPage; CheckifUserLayeridOpen compares against it.
            /// </summary>
            public Window Lastclosed;

            private readonly object lockObj = new object();

            public CcWindowHistory(Menu parent)
            {
                _windowList = new Stack<WindowData>();
                _parent = parent;
            }

            /// <summary>
            /// A null window pushes nothing but still refreshes the LED. If the window is already
            /// on top, nothing changes and its Tag is ignored. For example, the stack [Menu] plus
            /// AddWindow(About) gives [About, Menu], and a second AddWindow(About) leaves it as is.
            /// </summary>
            public void AddWindow(Window Win, Nullable<int> Tag = null)
            {
                WindowData WData = new WindowData();
                if (Win != null)
                {
                    //Check if window already in back list
                    lock (lockObj)
                    {
                        if (_windowList.Count > 0)
                        {
                            WData = _windowList.Peek();
                        }
                        else
                        {
                            // On an empty stack the comparison target is null, so any non-null
                            // window is pushed.
                            WData.win = null;
                            WData.tag = null;
                        }

                        if (WData.win != Win)
                        {
                            WData.win = Win;
                            WData.tag = Tag;
                            _windowList.Push(WData);
                            Win.Topmost = true;
                        }
                    }
                }
                //update LED
                _parent.UpdateBackButtonLED();
            }

            /// <summary>
            /// Changes the tag only when Win is the current top window; otherwise it does nothing.
            /// </summary>
            public void UpdateTag(Window Win, Nullable<int> Tag)
            {
                lock (lockObj)
                {
                    if (_windowList.Count > 0)
                    {
                        WindowData WData = _windowList.Peek();
                        if (WData.win == Win)
                        {
                            _windowList.Pop();
                            WData.tag = Tag;
                            _windowList.Push(WData);
                        }
                    }
                }
            }

            /// <summary>
            /// UpdateBackButtonLED reads Count, which takes the same lock again; this works because
            /// Monitor locks are re-entrant on the same thread.
            /// </summary>
            public void ClearBackWindows()
            {
                lock (lockObj)
                {
                    _windowList.Clear();
                    //update LED
                    _parent.UpdateBackButtonLED();
                }
            }


            /// <summary>
            /// Needs at least two entries. It pops the current window into Lastclosed and pops the
            /// one below, then copies that entry's tag onto the returned window's Tag. Both are off
            /// the stack afterwards, so the caller must push the returned window again. For
            /// example, [About, Menu] gives Lastclosed About, returns Menu and leaves the stack
            /// empty. With fewer than two entries it returns null and leaves Lastclosed unchanged.
            /// </summary>
            public Window GetBackWindow()
            {
                WindowData WData;
                Window WinRetv = null;
                lock (lockObj)
                {
                    if (_windowList.Count > 1)
                    {
                        Lastclosed = _windowList.Peek().win;
                        _windowList.Pop();
                        WData = _windowList.Pop();
                        WinRetv = WData.win;
                        WinRetv.Tag = WData.tag;
                    }
                    //update LED
                    _parent.UpdateBackButtonLED();
                }
                return WinRetv;
            }

            public Window GetClosingWindow()
            {
                // Null until a back step or OpenUserLayerPage has set it.
                return Lastclosed;
            }

            public Int32 Count
            {
                get
                {
                    Int32 TheCount;
                    lock (lockObj)
                    {
                        // Read under the lock so it matches the stack while other threads add or
                        // pop.
                        TheCount = _windowList.Count;
                    }
                    return TheCount;
                }
            }

            /// <summary>
            /// A snapshot copy: Stack enumeration runs from top to bottom, so index 0 is the
            /// current window.
            /// </summary>
            public List<Window> GetBackList()
            {
                List<Window> ReturnList;
                lock (lockObj)
                {
                    ReturnList = new List<Window>();
                    foreach (WindowData WData in _windowList)
                    {
                        ReturnList.Add(WData.win);
                    }
                }
                return ReturnList;
            }

            // Debug only : used to check what is really on the list.
            [System.Diagnostics.Conditional("DEBUG")]
            private void WinListDebugHelper()
            {
                // Calls are compiled only in DEBUG builds; it logs each entry, top first, with its
                // index.
                lock (lockObj)
                {
                    
                    int i = 0;
                    Logger.Write("############################ WINDOWS HISTORY ################## ");
                    foreach( WindowData WData in _windowList)
                    {
                        { Logger.Write(string.Format("({0}) Window: {1}", i++, WData.win.GetType().ToString()));  }
                    }
                    Logger.Write("############################ END OF WINDOWS HISTORY ##################");
                }
            }
        }


        /// <summary>
        /// Go up one level in the menus which will close thecurrent menu.
        /// Do not do this if we have a cue window open
        /// </summary>
        public void GoBack()
        {
            // Dispatcher.Invoke runs the step synchronously on the UI thread, so callers on other
            // threads block until it is done.
            Application.Current.Dispatcher.Invoke(() =>
            {
                GoBackDispatched();
            });
        }

        void GoBackDispatched()
        {
            // Nothing is navigated while a modal dialog runs on this thread, such as the snapshot
            // confirmation dialogs.
            if ( !System.Windows.Interop.ComponentDispatcher.IsThreadModal)
            {
                Window winBack;
                if ((winBack = WindowsBackHistory.GetBackWindow()) != null)
                {
                    // This is what remains below after both pops. Every copy of winBack is removed
                    // so it isn't hidden. The window that was on top is already off the stack, so
                    // it is not in this list and HideWindows leaves it alone.
                    List<Window> CloseList = WindowsBackHistory.GetBackList();
                    while(CloseList.Remove(winBack)){ }
                    // Runs after GetBackWindow has set Lastclosed, so leaving the user layer page
                    // clears its open state variable.
                    CheckifUserLayeridOpen();
                    if (winBack.Visibility != Visibility.Visible)
                    {
                        winBack.Show();
                    }
                    winBack.Activate();
                    DM.CueController.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;
                    winBack.Topmost = true;
                    HideWindows(CloseList);
                    // Pushing winBack again makes it the top entry. For example, [About, Menu]
                    // ends as [Menu], so the Back LED goes off.
                    WindowsBackHistory.AddWindow(winBack);
                }
            }
            // Reset even when no back step happened or a modal dialog was open.
            DM.CueController.ShowModel.StoreState = ShowViewModel.StoreStates.WaitingForFirstPress;                
            UpdateBackButtonLED();
        }

        /// <summary>
        /// Hides every window in the given list.
        /// </summary>
        private static void HideWindows(List<Window> WindowList)
        {
            foreach (Window win in WindowList)
            {
                win.Hide();
            }
        }

        void UpdateBackButtonLED()
        {
            // Lit only with more than one entry, which is also the count GetBackWindow needs to
            // step back. For example, [Menu] alone gives false.
            DM.CentreScreenStatus.Back = WindowsBackHistory.Count > 1;
            DM.UpdateHWSwitches();
        }
        
        /// <summary>
        /// DEBUG only; logs each window type and then an end marker.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        static void BackListDebugHelper(LinkedList<Window> WindowList)
        {
            foreach (Window win in WindowList)
            {
                { Logger.Write(string.Format("WINDOW: {0}", win.GetType().ToString())); }
            }

            Logger.Write(string.Format("### End of LIST ###"));
        }

        // static method so we can send the values to the firmware in the same way as when we load a file.
        static void UpdateSVsFromEcoProp()
        {
            // Writes go through the static CentreSurfaceDm.DM rather than this class's DM field:
            // project location first, then show name.
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProjectActiveName, EcoProp.ProjectActiveLocation, true);
            CentreSurfaceDm.DM.SetStringValue(StateVariableIDs.CentreSurfaceDeviceIDs.ShowActiveName, EcoProp.ShowActiveName, true);

        }

        private void AutomationEditor()
        {
            // The project and show names are sent before the switch that opens the editor is set.
            UpdateSVsFromEcoProp();
            // open the Eoil Project editor
            MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLclOpenCDCProject, 1);

        }

        private void CheckifUserLayeridOpen()
        {
            // Pairs with OpenUserLayerPage, which writes 1. Lastclosed is not reset here, so every
            // call writes 0 again until another window becomes Lastclosed.
            Window Checkwindow = WindowsBackHistory.GetClosingWindow();
            if (Checkwindow == UserLayerPage)
            {
                DM.LayerPage_openSv.Data = 0;
                DM.LayerPage_openSv.NotifySubscriber();
            }
        }

        private void BusSettings_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // GeneralCallXover is set to 3 and notified before the bus setup window is requested.
            // Channel settings use 4, and talkback uses 3 as well.
            MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.GeneralCallXover, out sv);
            ((StateVarsSwitch)sv).Data = (Byte)3;
            sv.NotifySubscriber();

            BusSettingsCall();
        }

        public void ConfigBridge_ButtonClick()
        {
            // Pattern shared by the page handlers: get the page for this screen, show it, push it
            // so Back can return, then set MenuDisplay and refresh the hardware switches last.
            BridgeSettingsPage = BridgeSettingsPage.Factory(App.ScreenIndex, DM);
            BridgeSettingsPage.Show();
            WindowsBackHistory.AddWindow(BridgeSettingsPage);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        private void DelayGroupSettings_Click(object sender, RoutedEventArgs e)
        {
            // Sends a one-byte payload with a raw event id cast to HardwareEventIds.
            byte[] sendBytes = { 0x01 };

            MyDeviceManager.HardwareEventFunction(
                sendBytes,
                (BaseObject.HardwareEventIds)0x208);

        }

        private void CentreWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            // Pairs with the "loading" message written in the constructor.
            Logger.Write("...Menu window loaded.");
        }

        private void CentreWindowBase_Activated(object sender, EventArgs e)
        {
            // DM is static and may still be null. Activating the menu clears MenuDisplay and sets
            // CueListDisplay, while opening a page from it sets MenuDisplay again.
            if (DM != null)
            {
                DM.CentreScreenStatus.MenuDisplay = false;
                DM.CentreScreenStatus.CueListDisplay = true;
                DM.UpdateHWSwitches();
            }
        }

        private void ChannelSettings_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // Sets the GeneralCallXover value 4, then asks for the channel setup view.
            MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.GeneralCallXover, out sv);
            ((StateVarsSwitch)sv).Data = (Byte)4;
            sv.NotifySubscriber();

            ChannelSettingsCall();
        }

        public void BusSettingsCall()
        {
            // A value of 0 or above 1 resets the switch to 0, hands it to the bus setup window,
            // shows that window and slides it to the top. A value of 1 only notifies subscribers
            // again and shows nothing here. For example, 2 becomes 0 and opens the window.
            StateVars sv;
            MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLclShowBusesSetup, out sv);
            Int32 sVar = ((StateVarsSwitch)sv).Data;

            if ((sVar == 0) || (sVar > 1))
            {
                ((StateVarsSwitch)sv).Data = 0;
                MyDeviceManager.busesSetupWnd.StateVarsSwitchDisable_ReEnableButtonsWhileKeyboard = (StateVarsSwitch)sv;
                sv.NotifySubscriber();

                MyDeviceManager.busesSetupWnd.Show();

                // With only a target and a duration, the animation starts from the window's
                // current Top. Once finished it keeps holding Top at 0, so later local Top
                // assignments don't take effect while it is attached.
                DoubleAnimation moveWindow = new DoubleAnimation(0, new Duration(TimeSpan.FromSeconds(0.2)));

                MyDeviceManager.busesSetupWnd.BeginAnimation(Window.TopProperty, moveWindow);
                MyDeviceManager.busesSetupWnd.Activate();

                // Busssetup window is on the  screen
                MyDeviceManager.busesSetupWnd.IsOnLeftScreen = true;
            }
            else if (sVar == 1)
            {
                sv.NotifySubscriber();
            }
        }

        public void TalkSettingsCall()
        {
            // Same open-and-push pattern as the other pages, for the talkback settings.
            TalkbackWindow = Etype_CentreSurface.TalkBackSettings.Factory(App.ScreenIndex, DM);
            TalkbackWindow.Show();
            WindowsBackHistory.AddWindow(TalkbackWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        public void ChannelSettingsCall()
        {
            StateVars sv;
            // Writes 1 and notifies; this method shows no window itself.
            MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLclShowChannelSetup, out sv);
            ((StateVarsSwitch)sv).Data = 1;
            sv.NotifySubscriber();
        }

        private void AES3_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other pages, the factory returns a data model, and its MyWindow is what
            // gets shown and pushed. Activate is skipped when the window is already active.
            _Aes3ConfigDataModel = Aes3ConfigDataModel.Factory(App.ScreenIndex, DM);

            _Aes3ConfigDataModel.MyWindow.Show();
            if (!_Aes3ConfigDataModel.MyWindow.IsActive)
            {
                _Aes3ConfigDataModel.MyWindow.Activate();
            }

            WindowsBackHistory.AddWindow(_Aes3ConfigDataModel.MyWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        private void ConfigAbout_ButtonClick(object sender, RoutedEventArgs e)
        {
            About aboutWindow = About.Factory(App.ScreenIndex, DM);
            aboutWindow.Show();
            WindowsBackHistory.AddWindow(aboutWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        private void ConfigBrightness_ButtonClick(object sender, RoutedEventArgs e)
        {
            BrightnessWindow brightnessWindow = BrightnessWindow.Factory(App.ScreenIndex, DM);
            brightnessWindow.Show();
            WindowsBackHistory.AddWindow(brightnessWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        public void ConfigReset_ButtonClick()
        {
            ResetWindow resetWindow = ResetWindow.Factory(App.ScreenIndex, DM);
            resetWindow.Show();
            WindowsBackHistory.AddWindow(resetWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        private void MicAutoNull_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Follows the same open-and-push pattern as the other pages.
            MicNullWindow micNullWindow = MicNullWindow.Factory(App.ScreenIndex, DM);
            micNullWindow.Show();
            WindowsBackHistory.AddWindow(micNullWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        private void ProjectEdit_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Requests the working project through its switch, then resets the bus setup window's
            // current control.
            MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.lclOpenWorkingProject, 0x01);
            MyDeviceManager.busesSetupWnd.ResetCurrentControl();
        }

        private void ProjectNew_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Acts only while ProductionModeInUse is 0 and then sets it to 1, so later presses do
            // nothing until something else clears it.
            if (MyDeviceManager.GetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProductionModeInUse) == 0)
            {
                MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.NewProject, 0x01);
                MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.ProductionModeInUse, 0x01);

                MyDeviceManager.busesSetupWnd.ResetCurrentControl();
            }
        }

        private void DefaultProject_ButtonClick(object sender, RoutedEventArgs e)
        {
            UserSnapshotYesNo MyMessage = new UserSnapshotYesNo
            {
                Topmost = true
            };
            // ShowDialog returns true, false or null; only true loads, and closing the dialog any
            // other way does nothing.
            Boolean? result = MyMessage.ShowDialog();
            if (result == true)
            {
                AutoSnapshots.LoadDefaultSnapShot(MyDeviceManager);
            }
        }

        private void Load_UserSnapShot1_ButtonClick(object sender, RoutedEventArgs e)
        {
            UserSnapshotYesNo MyMessage = new UserSnapshotYesNo
            {
                Topmost = true
            };
            Boolean? result = MyMessage.ShowDialog();
            if (result == true)
            {
               // Loads the first user snapshot only after the dialog returns true.
               AutoSnapshots.LoadUser1SnapShot(MyDeviceManager);
            }
        }

        private void Load_UserSnapShot2_ButtonClick(object sender, RoutedEventArgs e)
        {
            UserSnapshotYesNo MyMessage = new UserSnapshotYesNo
            {
                Topmost = true
            };
            Boolean? result = MyMessage.ShowDialog();
            if (result == true)
            {
                // Same confirmation as the first user snapshot, for the second one.
                AutoSnapshots.LoadUser2SnapShot(MyDeviceManager);
            }
        }

        private void Save_UserSnapShot1_ButtonClick(object sender, RoutedEventArgs e)
        {
            // With no existing first user snapshot it saves at once with false; otherwise it asks
            // first and saves with true only on a true result.
            if (!AutoSnapshots.TestUser1Snapshot())
            {
                AutoSnapshots.SaveUser1Snapshot(MyDeviceManager.AutomationController, false);
            }
            else
            { 
                UserSnapshotReq MyMessage = new UserSnapshotReq
                {
                    Topmost = true
                };
                Boolean? result = MyMessage.ShowDialog();
                if (result == true)
                {
                   AutoSnapshots.SaveUser1Snapshot(MyDeviceManager.AutomationController, true);
                }
            }
        }

        private void Save_UserSnapShot2_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Same flow as the first user snapshot, using the second snapshot's test and save.
            if (!AutoSnapshots.TestUser2Snapshot())
            {
                AutoSnapshots.SaveUser2Snapshot(MyDeviceManager.AutomationController, false);
            }
            else
            {
                UserSnapshotReq MyMessage = new UserSnapshotReq
                {
                    Topmost = true
                };
                Boolean? result = MyMessage.ShowDialog();
                if (result == true)
                {
                    AutoSnapshots.SaveUser2Snapshot(MyDeviceManager.AutomationController, true);
                }
            }
        }

        private void CueFilters_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Like the other editor buttons, it sets a switch to 1 and resets the bus setup
            // window's current control.
            MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLclOpenCueFilters, 0x01);
            MyDeviceManager.busesSetupWnd.ResetCurrentControl();
        }

        private void CueListEditor_ButtonClick(object sender, RoutedEventArgs e)
        {
            MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLclcueListEditor, 0x01);
            MyDeviceManager.busesSetupWnd.ResetCurrentControl();
        }

        private void CueEventEditor_ButtonClick(object sender, RoutedEventArgs e)
        {
            MyDeviceManager.SetSwitchValue(StateVariableIDs.CentreSurfaceDeviceIDs.OpenCueEditor, 1);
            MyDeviceManager.busesSetupWnd.ResetCurrentControl();
        }



        private void SolosSettings_Click(object sender, RoutedEventArgs e)
        {
            solosWindow = SolosWindow.Factory(App.ScreenIndex, DM);
            // A view model from SolosVM.Factory is attached on every open.
            solosWindow.DataContext = SolosVM.Factory();
            solosWindow.Show();
            WindowsBackHistory.AddWindow(solosWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        private void UserConfigPage1_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Same open-and-push pattern as the other pages, for the recall safe window.
            RecallSafewindowIsat = RecallSafeWindow.Factory(App.ScreenIndex, DM);
            RecallSafewindowIsat.Show();
            WindowsBackHistory.AddWindow(RecallSafewindowIsat);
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
        /// Called to open the user Layers page
        /// It is also called after a snapshot load that causes the layout page to be opened.
        /// </summary>
        public void OpenUserLayerPage()
        {
            // Besides the usual pattern, it writes 1 to LayerPage_openSv and makes the page
            // Lastclosed. The next CheckifUserLayeridOpen, for example from DisplayMenuWindow or
            // AddToBackWindowList, then writes 0.
            UserLayerPage = UserDefinedLayers.Factory(App.ScreenIndex, DM);
            UserLayerPage.Show();
            WindowsBackHistory.AddWindow(UserLayerPage);
            WindowsBackHistory.Lastclosed = UserLayerPage;
            DM.LayerPage_openSv.Data = 1;
            DM.LayerPage_openSv.NotifySubscriber();
            if (!DM.CentreScreenStatus.CueListDisplay)
            {
                // here the menu was displayed via a GPI so we need to enable the cue display
                DM.CentreScreenStatus.CueListDisplay = true;
            }
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        public Boolean CheckWindowisOpen(Window OpenWindow)
        {
            // True only when the window is the top of the back stack; deeper entries and an empty
            // stack give false.
            Boolean Answer = false;
            List<Window> backList = WindowsBackHistory.GetBackList();
            if (backList.Count > 0 && backList[0] == OpenWindow)
            {
                Answer = true;
            }
            return Answer;
        }

        private void UserConfigPage4_ButtonClick(object sender, RoutedEventArgs e)
        {
            MeterOptionsWindow = MeterOptions.Factory(App.ScreenIndex, DM);
            MeterOptionsWindow.Show();
            WindowsBackHistory.AddWindow(MeterOptionsWindow);
            DM.CentreScreenStatus.MenuDisplay = true;
            DM.UpdateHWSwitches();
        }

        private void UserConfigPage5_ButtonClick(object sender, RoutedEventArgs e)
        {
            // On CDC_FIVE the large user button window opens instead and nothing is pushed to the
            // back stack.
            if (BaseObject.CDC_Consoletype != BaseObject.eCDC_ConsoleType.CDC_FIVE)
            {
                MuteGroupWindow = UserDefinedButtonsWindow.Factory(App.ScreenIndex, DM);
                MuteGroupWindow.Show();
                WindowsBackHistory.AddWindow(MuteGroupWindow);
                DM.CentreScreenStatus.MenuDisplay = true;
                DM.UpdateHWSwitches();
            }
            else
            {
                DM.ShowLargeUserButtonWindow(true);
            }
        }

        public void ConfigPower_ButtonClick()
        {
            // The opened window is also stored on DM; Maintenance, USB data and rack data do the
            // same below.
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

        private void ConfigShutDown_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Shutdown is left entirely to the device manager.
            DM.Shutdown();
        }

        public void ClearBackWindowList()
        {
            // Afterwards Count is 0, so the Back LED is off and GoBack does nothing until two
            // windows are pushed.
            WindowsBackHistory.ClearBackWindows();
        }

        public void AddToBackWindowList(Window Win, int Data = 0)
        {
            // Data defaults to 0 rather than null, so an entry pushed here always carries a tag.
            // Topmost is set even when AddWindow pushed nothing because the window was already on
            // top.
            WindowsBackHistory.AddWindow(Win, Data);
            if (Win != null)
            {
                Win.Topmost = true;
            }
            CheckifUserLayeridOpen();
        }

        private void TalkbackSettings_Click(object sender, RoutedEventArgs e)
        {
            StateVars sv;
            // Uses the same GeneralCallXover value 3 as bus settings before opening talkback
            // settings.
            MyDeviceManager.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.GeneralCallXover, out sv);
            ((StateVarsSwitch)sv).Data = (Byte)3;
            sv.NotifySubscriber();

            TalkSettingsCall();
        }

        private void ConfigReset_ButtonClick(object sender, RoutedEventArgs e)
        {
            // Event handlers in this block forward to the public parameterless overloads, so other
            // code can open these pages without a routed event.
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

        /// <summary>
        /// Used only by the two-state scroll lock on consoles outside types 0, 10 and 11.
        /// </summary>
        Boolean IsScrollLockActive = false;
        enum MainMenuIndex { Project, Configuration, Settings, UserOptions }
        /// <summary>
        /// The order matters: ScrollLock_ButtonClick steps through these values by adding 1.
        /// </summary>
        enum ScrollPoint { Scroll, NoLeftScroll, NoRightScroll, NoScroll}

        /// <summary>
        /// Starts at NoScroll, so the first press moves to Scroll.
        /// </summary>
        ScrollPoint scrollnumber = ScrollPoint.NoScroll;


        private void ScrollLock_ButtonClick(object sender, RoutedEventArgs e)
        {
                StateVars Cmd1;
                DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLclEnableScrollLock, out Cmd1);
                StateVars Cmd2;
                DM.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.CentreLclDisableScrollLock, out Cmd2);

                // The cycle runs Scroll, NoLeftScroll, NoRightScroll, NoScroll and back to Scroll;
                // NoScroll wraps by assignment instead of adding 1.
                if (scrollnumber == ScrollPoint.NoScroll)
                {
                    scrollnumber = ScrollPoint.Scroll;
                }
                else
                {
                    scrollnumber += 1;
                }
                // Console types 0, 10 and 11 use all four states. Cmd1 and Cmd2 become 0,0 for
                // Scroll, 1,0 for Left Screen, 0,1 for Right Screen and 1,1 for Both Screens.
                if ((DM.ConsoleType == 0) || (DM.ConsoleType == 10) || (DM.ConsoleType == 11))
                {
                    switch (scrollnumber)
                    {
                        case ScrollPoint.Scroll:
                            IsScrollLockActive = false;
                            ScrollLockOn.Visibility = Visibility.Hidden;
                            ScrollLock.Foreground = Brushes.White;

                            ((StateVarsSwitch)Cmd1).Data = 0;
                            ((StateVarsSwitch)Cmd2).Data = 0;

                            break;
                        case ScrollPoint.NoLeftScroll:
                            IsScrollLockActive = true;
                            ScrollLockOn.Visibility = Visibility.Visible;
                            ScrollLock.Foreground = Brushes.Red;
                            ScrollLockOn.Text = "Left Screen";
                            ScrollLockOn.FontSize = 27;

                            ((StateVarsSwitch)Cmd1).Data = 1;
                            ((StateVarsSwitch)Cmd2).Data = 0;


                            break;
                        case ScrollPoint.NoRightScroll:
                            IsScrollLockActive = true;
                            ScrollLockOn.Visibility = Visibility.Visible;
                            ScrollLock.Foreground = Brushes.Red;
                            ScrollLockOn.Text = "Right Screen";
                            ScrollLockOn.FontSize = 27;

                            ((StateVarsSwitch)Cmd1).Data = 0;
                            ((StateVarsSwitch)Cmd2).Data = 1;
                            break;
                        case ScrollPoint.NoScroll:
                            IsScrollLockActive = true;
                            ScrollLockOn.Visibility = Visibility.Visible;
                            ScrollLock.Foreground = Brushes.Red;
                            ScrollLockOn.Text = "Both Screens";
                            ScrollLockOn.FontSize = 27;

                            ((StateVarsSwitch)Cmd1).Data = 1;
                            ((StateVarsSwitch)Cmd2).Data = 1;

                            break;
                    }
                }
                else
                {
                    // Other consoles toggle between off (0,0) and both locked (1,1); scrollnumber
                    // still advances but isn't read here.
                    if (IsScrollLockActive)
                    {
                        IsScrollLockActive = false;
                        ScrollLockOn.Visibility = Visibility.Hidden;
                        ScrollLock.Foreground = Brushes.White;

                        ((StateVarsSwitch)Cmd1).Data = 0;
                        ((StateVarsSwitch)Cmd2).Data = 0;
                    }
                    else
                    {
                        IsScrollLockActive = true;
                        ScrollLockOn.Visibility = Visibility.Visible;
                        ScrollLock.Foreground = Brushes.Red;

                        ((StateVarsSwitch)Cmd1).Data = 1;
                        ((StateVarsSwitch)Cmd2).Data = 1;
                    }
                }

            // Both switches are notified after either branch, even when a value didn't change.
            Cmd1.NotifySubscriber();
                Cmd2.NotifySubscriber();
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Every key event reaching this handler is marked handled and goes no further along
            // its route; the switch has only an empty default.
            e.Handled = true;
            switch (e.Key)
            {
                default:
                    break;
            }
        }
    }
}
