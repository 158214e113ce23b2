using System;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Ionic.Zip;
using System.Windows.Media.Effects;
using Microsoft.Surface.Presentation.Controls;
using Galritra;
using Galritra.Objects;
using SharedResources;
using Galritra.Data;
using MelriRa;

namespace Etype_CentreSurface
{
    public partial class CueActionsWindow : CentreWindowBase
    {
        /// <summary>
        /// Shared single instance. Only Factory assigns it, and nothing in this class sets it back
        /// to null.
        /// </summary>
        private static CueActionsWindow _Instance;

        #region Data

        private CentreSurfaceDm DM;

        #endregion

        #region Startup

        /// <summary>
        /// Private constructor, so instances come only from Factory. The window fills the central
        /// screen, and MetaContainer is shifted below the notification bar by that bar's height.
        /// For example, with a screen height of 1080 and a bar of 40, the container is 1040 high
        /// with a top margin of 40.
        /// </summary>
        CueActionsWindow(CentreSurfaceDm cdm)
        {
            InitializeComponent();
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);

            DM = cdm;

            // Registers this window with the data model. Because Factory constructs only once,
            // this registration happens once.
            DM.CentralWindows.Add(this);
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
        }

        public static CueActionsWindow Reference
        {
            get { return _Instance; }
        }

        string _CurrentCueName = null;

        /// <summary>
        /// Setting the name also pushes it into lblCurrentCue, so the label always shows the last
        /// value assigned.
        /// </summary>
        public string CurrentCueName
        {
            get { return this._CurrentCueName; }
            set
            {
                this._CurrentCueName = value;
                this.lblCurrentCue.Content = _CurrentCueName;
            }
        }

        /// <summary>
        /// The first call builds the window with the given model. Later calls ignore cdm and reuse
        /// the existing instance. Every call brings the window to the front.
        /// </summary>
        public static CueActionsWindow Factory(CentreSurfaceDm cdm)
        {
            if (_Instance == null)
            {
                _Instance = new CueActionsWindow( cdm);
            }
            _Instance.Activate();
            return _Instance;
        }

        /// <summary>
        /// When locked, updating is disabled and the lock button's caption offers the opposite
        /// action ("Unlock Cue"). Unlocking restores both.
        /// </summary>
        public void CueIsLocked(Boolean lockFlag)
        {
            if (lockFlag)
            {
                this.btnUpdateCue.IsEnabled = false;
                this.btnLockCue.Content = "Unlock Cue";
            }
            else
            {
                this.btnUpdateCue.IsEnabled = true;
                this.btnLockCue.Content = "Lock Cue";
            }
        }

        private void OnRenameCue(object sender, RoutedEventArgs e)
        {

            // Forwards the click unchanged to whichever cue window the controller currently marks
            // as active.
            DM.CueController.ActiveCueWindow.RenameCue(sender, e);
        }

        public void CueHasAutoFade(Boolean AutoFadeFlag)
        {
            if (AutoFadeFlag)
            {
                this.btnAutoFade.Visibility = Visibility.Visible;
            }
            else
            {
                // Collapsed removes the button from layout, so the neighbouring controls close the
                // gap.
                this.btnAutoFade.Visibility = Visibility.Collapsed;
            }
        }

        #region Button handlers

        public void ShowDeleteButton(Boolean showVal)
        {
            // True gives an orange add-to-end button with the delete button shown. False restores
            // the green fill (RGB 89, 244, 23) and removes the delete button from layout.
            btnAddToEnd.Background = showVal ? Brushes.Orange : new SolidColorBrush(Color.FromRgb(89, 244, 23));
            btnDeleteCue.Visibility = showVal ? Visibility.Visible : Visibility.Collapsed;           
        }

        public void ShowConfigButtons(Boolean showVal)
        {
            // Save and load always share the same colour and visibility: purple and visible, or
            // black and collapsed.
            btnSaveConfig.Background = showVal ? Brushes.Purple : new SolidColorBrush(Color.FromRgb(0, 0, 0));
            btnLoadConfig.Background = showVal ? Brushes.Purple : new SolidColorBrush(Color.FromRgb(0, 0, 0));
            btnSaveConfig.Visibility = showVal ? Visibility.Visible : Visibility.Collapsed;
            btnLoadConfig.Visibility =  showVal ? Visibility.Visible : Visibility.Collapsed; 
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marks every key event routed here as handled, so no later handler in the route acts
            // on it.
            e.Handled = true;
        }
        #endregion

        #endregion
    } // End class

    #region CueLocked window

    public partial class CuelockedWarning : Window
    {
        /// <summary>
        /// Milliseconds the warning stays on screen before closing itself.
        /// </summary>
        private const int DISPLAY_DURATION = 1300;
        DispatcherTimer dispatcherTimer = new System.Windows.Threading.DispatcherTimer();

        public CuelockedWarning(int screenNumber)
        {
            InitializeComponent();
 
            // Centres the window on the chosen screen. For example, with screen X 1920, width 1920
            // and window width 400, Left = 1920 + 960 − 200 = 2680.
            Left = ScreenData.X(screenNumber) + (ScreenData.W(screenNumber) / 2 - this.Width / 2);
            Top = ScreenData.Y(screenNumber) + (ScreenData.H(screenNumber) / 2 - this.Height / 2);
            this.Opacity = 0.5;
            this.Visibility = Visibility.Visible;
            Topmost = true;

            // One-shot timer: the first tick closes the window.
            dispatcherTimer.Tick += dispatcherTimer_Tick;
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, DISPLAY_DURATION);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, System.EventArgs e)
        {
            // Stopping before Close keeps the timer from firing again on the closed window.
            dispatcherTimer.Stop();
            dispatcherTimer = null;
            this.Close();
          }

    } // End class

    #endregion

    #region Cue Update Confirm

    public partial class CueUpdateConfirm : Window
    {
        public CueUpdateConfirm(int ScreenNumber)
        {
            InitializeComponent();
            // Uses the same central-screen sizing and notification-bar offset as CueActionsWindow.
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
        }

        /// <summary>
        /// Write-only: it only fills the text shown in the dialog.
        /// </summary>
        public string  CueName
        {
            set { this.CueNameText.Text = value; }
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            // For a window opened with ShowDialog, this value becomes ShowDialog's return value,
            // true here and false on cancel.
            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

    } // End class

    #endregion
}
