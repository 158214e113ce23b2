/*
 * Central-screen settings menu whose button handlers forward to the matching MainMenu methods on
 * the device manager. The scroll-lock button cycles which screens are blocked from scrolling.
 * Factory keeps one shared window. Each scroll-lock press updates the ScrollLock button colour and
 * the ScrollLockOn text. It writes 0 or 1 into the BlockScrollLeft and BlockScrollRight switch
 * state variables, then notifies their subscribers.
 */
using System;
using System.Timers;
using Galritra.Properties;
using System.Windows;
using GalritraDatabaseLib;
using System.Windows.Input;
using Galritra.DataVariables;
using System.Windows.Media;
using Galritra.Objects;
using System.Windows.Controls;

namespace Etype_CentreSurface
{
    public partial class SystemSettings : System.Windows.Window
    {
        /// <summary>
        /// Presses step through the members in their declared order: Scroll, NoLeftScroll,
        /// NoRightScroll, NoScroll, then back to Scroll. Reordering the members changes that cycle.
        /// </summary>
        private enum ScrollPoint
        {
            Scroll, NoLeftScroll, NoRightScroll, NoScroll
        }

        #region Fields
        private static SystemSettings instance;

        private CentreSurfaceDm MyCentreDm;

        /// <summary>
        /// True while any side is blocked; it drives the two-state toggle used by console types
        /// other than 0, 10 and 11.
        /// </summary>
        private Boolean IsScrollLockActive = false;
        /// <summary>
        /// Starts at Scroll, the enum's default value, so the first press moves to NoLeftScroll.
        /// </summary>
        ScrollPoint scrollnumber;
        #endregion

        #region Default Space Factory/Ctors/Dtors

        /// <summary>
        /// Sizes the window to the central screen, puts the content area under the notification bar
        /// and adds the window to CentralWindows.
        /// </summary>
        public SystemSettings(int screenNumber, CentreSurfaceDm cdm)
        {
            this.InitializeComponent();
            this.MyCentreDm = cdm;

            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            this.MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight;
            this.MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            this.MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            this.Top        = App.CentralTop;
            this.Left       = App.CentralLeft; 
            this.WindowStyle= WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;

            MyCentreDm.CentralWindows.Add(this);

        }

        /// <summary>
        /// Creates the window on the first call only. Later calls reuse it, ignore their arguments
        /// and bring it to the front.
        /// </summary>
        public static SystemSettings Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (SystemSettings.instance == null)
            {
                SystemSettings.instance = new SystemSettings(screenNumber, cdm);
            }

            SystemSettings.instance.Activate();

            return (SystemSettings.instance);
        }
      
        #endregion

        #region Mouse events

        /// <summary>
        /// sets the configuration for the console reset
        /// </summary>
        private void ConfigReset_ButtonClick(object o, RoutedEventArgs i)
        {
            MyCentreDm.MainMenu.ConfigReset_ButtonClick();
        }

        /// <summary>
        /// Sets the configuration for the power settings
        /// </summary>
        private void ConfigPower_ButtonClick(object o, RoutedEventArgs i)
        {
            MyCentreDm.MainMenu.ConfigPower_ButtonClick();
        }
        /// <summary>
        /// Forwards to the bridge configuration handler on MainMenu; this window does no work of
        /// its own here.
        /// </summary>
        private void BridgeSettings_Click(object o, RoutedEventArgs i)
        {
            MyCentreDm.MainMenu.ConfigBridge_ButtonClick();
        }

        /// <summary>
        /// sets the configuration for the windows lock feature
        /// </summary>
        private void ConfigLock_ButtonClick(object o, RoutedEventArgs i)
        {
            MyCentreDm.MainMenu.ConfigLock_ButtonClick();
        }
        /// <summary>
        /// Forwards to MainMenu's maintenance handler.
        /// </summary>
        private void maintenance_ButtonClick(object o, RoutedEventArgs i)
        {
            MyCentreDm.MainMenu.Maintenance_ButtonClick();
        }

        /// <summary>
        /// Both BlockScroll IDs must be in SvMap. If one is missing, its variable stays null and
        /// the Data write throws NullReferenceException. Both variables are notified after every
        /// press, whichever branch ran.
        /// </summary>
        private void ScrollLock_ButtonClick(object o, RoutedEventArgs e)
        {
            StateVars scrollL;
            StateVars scrollR;
            this.MyCentreDm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.BlockScrollLeft, out scrollL);
            this.MyCentreDm.SvMap.TryGetValue(StateVariablesIds.StateVariableIDs.CentreSurfaceDeviceIDs.BlockScrollRight, out scrollR);

            // Advances the cycle and wraps NoScroll back to Scroll. For example, three presses
            // from the start give NoLeftScroll, NoRightScroll and NoScroll, and a fourth gives
            // Scroll again.
            if (scrollnumber == ScrollPoint.NoScroll) { scrollnumber = ScrollPoint.Scroll; }
            else { scrollnumber++;}

            // Console types 0, 10 and 11 get the four-step cycle with separate left and right
            // blocking; every other type toggles both sides together.
            if (this.MyCentreDm.ConsoleType == 0  || this.MyCentreDm.ConsoleType == 10 || this.MyCentreDm.ConsoleType == 11)
            {     
                    switch (scrollnumber)
                    {
                        // Scroll clears both blocks, hides the ScrollLockOn text and turns the
                        // button back to white.
                        case ScrollPoint.Scroll:
                            this.IsScrollLockActive = false;
                            this.ScrollLockOn.Visibility = System.Windows.Visibility.Hidden;
                            ScrollLock.Foreground = Brushes.White;
                            ((StateVarsSwitch)scrollL).Data = 0;
                            ((StateVarsSwitch)scrollR).Data = 0;
                           break;
                        // Each blocking state shows ScrollLockOn with the blocked screen's name,
                        // turns the button red and sets the matching variables to 1: left only,
                        // right only, or both.
                        case ScrollPoint.NoLeftScroll:
                            this.IsScrollLockActive = true;
                            this.ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
                            ScrollLock.Foreground = Brushes.Red;
                            ScrollLockOn.Text = "Left Screen";
                            ScrollLockOn.FontSize = 27;
                            ((StateVarsSwitch)scrollL).Data = 1;
                            ((StateVarsSwitch)scrollR).Data = 0;
                            break;
                        case ScrollPoint.NoRightScroll:
                            this.IsScrollLockActive = true;
                            this.ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
                            ScrollLock.Foreground = Brushes.Red;
                            ScrollLockOn.Text = "Right Screen";
                            ScrollLockOn.FontSize = 27;
                            ((StateVarsSwitch)scrollL).Data = 0;
                            ((StateVarsSwitch)scrollR).Data = 1;
                           break;
                        case ScrollPoint.NoScroll:
                            this.IsScrollLockActive = true;
                            this.ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
                            ScrollLock.Foreground = Brushes.Red;
                            ScrollLockOn.Text = "Both Screens";
                            ScrollLockOn.FontSize = 27;
                            ((StateVarsSwitch)scrollL).Data = 1;
                            ((StateVarsSwitch)scrollR).Data = 1;
                            break;
                          default:
                              break;
                   }
            }
            else
            {
                
                // This toggle reads IsScrollLockActive, not scrollnumber, although scrollnumber
                // still advances above. If the console type later changes, the cycle resumes from
                // wherever scrollnumber has reached.
                if (this.IsScrollLockActive)
                {
                    this.IsScrollLockActive = false;
                    this.ScrollLockOn.Visibility = System.Windows.Visibility.Hidden;
                    ScrollLock.Foreground = Brushes.White;
                    ((StateVarsSwitch)scrollL).Data = 0;
                    ((StateVarsSwitch)scrollR).Data = 0;
                }
                else
                {
                    // Turning the lock on blocks both sides and leaves the ScrollLockOn text as it
                    // was, since this branch never sets it.
                    this.IsScrollLockActive = true;
                    this.ScrollLockOn.Visibility = System.Windows.Visibility.Visible;
                    ScrollLock.Foreground = Brushes.Red;
                    ((StateVarsSwitch)scrollL).Data = 1; 
                    ((StateVarsSwitch)scrollR).Data = 1;
                }
            }
            ((StateVarsSwitch)scrollL).NotifySubscriber();
            ((StateVarsSwitch)scrollR).NotifySubscriber();
            
        }

        #endregion
    }
}
