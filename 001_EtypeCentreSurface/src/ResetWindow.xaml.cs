/*
 * A confirm-and-reset screen for the centre surface that fills the central screen below the
 * notification bar. It offers three resets: user settings, safe settings and factory defaults.
 * Each asks for confirmation in a modal message box before doing anything. On OK, a background
 * task sets the matching switch state variable in the CentreSurfaceDm's SvMap to 1 and notifies
 * its subscriber. The user and safe resets raise a busy flag around that work, and data binding
 * turns the flag into a spinner; the factory reset instead shows a please-wait panel once the
 * shutdown test passes.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;

using Galritra.Objects.StateVariablesIds;
using Galritra.Objects;
using LorroFen;
using SharedUserControls;
using MelriRa.GUIControls;
using MultiLang;


namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for ResetWindow.xaml
    /// </summary>
    public partial class ResetWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Private constructor for a new Reset window
        /// </summary>
        /// <param name="ScreenNumber">screen number (not used)</param>
        private ResetWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            // The container is shortened by the notification bar height and pushed down by the
            // same amount, so the bar stays visible above the window's content.
            InitializeComponent();

            this.Height = (double)BaseObject.CentralScrenHeight;
            this.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0.0, BaseObject.NotificationbarHeight, 0.0, 0.0);

            // Each spinner binds to this window, so the ResetProgress and SafeProgress setters
            // drive it through PropertyChanged.
            ResetBusy.DataContext = this;
            ResetProgress = false;

            SafeBusy.DataContext = this;
            SafeProgress = false;

            this.Top = App.CentralTop;
            this.Left = App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            myCdm = cdm;

            // Registering with the CentreSurfaceDm lets it see this window among its central
            // windows.
            myCdm.CentralWindows.Add(this);
        }


        //----------- Singleton Factory for the Reset window --------------
        /// <summary>
        /// Factory method for creating the Reset window
        /// </summary>
        /// <param name="screenNumber"> The sceen to display the window </param>
        public static ResetWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // ignore the screenNumber if the window is already showing
            if (instance == null)
            {
                // Only the first call builds the window. Later calls reuse that same instance and
                // ignore both the screen number and the CentreSurfaceDm passed in.
                instance = new ResetWindow(screenNumber, cdm);
            }

            instance.Activate();
            return instance;
        }
         
        private static ResetWindow instance;
        public bool UserResetPressed = false;
        private CentreSurfaceDm myCdm;
      

        private void btnUserReset_Click(object sender, RoutedEventArgs e)
        {
            // ShowDialog blocks until the user answers, so nothing is reset unless OK is chosen.
            MessageBoxWnd dlg = MessageBoxWnd.GetMessagWnd();
            dlg.MessageBoxWind(App.ScreenIndex, Localizer.ml_string(160, "Confirm"), Localizer.ml_string(159, "Reset User Settings?"), MessageBoxButton.OKCancel);
            dlg.ShowDialog();
            if (dlg.Result == MessageBoxResult.OK)
            {
                // The settings-folder reset, the switch update and the one-second pause all run
                // off the UI thread, so the window stays responsive while the spinner shows.
                Task.Run(() =>
                    {
                        ResetProgress = true;
                        UserSettingsFolder.ResetUserSettingsFolder();
                        StateVars sv;

                        // Setting the switch to 1 and calling NotifySubscriber passes the reset
                        // request on to whatever subscribes to UserResetSwitch.
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.UserResetSwitch, out sv);
                        (sv as StateVarsSwitch).Data = 0x1;
                        sv.NotifySubscriber();
                        // The one-second sleep keeps the spinner visible for at least that long,
                        // even when the work itself finishes almost at once.
                        System.Threading.Thread.Sleep(1000);
                        ResetProgress = false;
                    }
                );
            }
        }

        #region Busy Spinner on reset progress

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// These strings must match the property names exactly, or bound controls will not pick up
        /// the change.
        /// </summary>
        const string STR_ResetProgress = "ResetProgress";
        const string STR_SafeProgress = "SafeProgress";

        bool resetProgress;
        public bool ResetProgress
        {
            get { return resetProgress; }
            private set
            {
                this.resetProgress = value;
                NotifyPropertyChanged(STR_ResetProgress);
            }
        }

        bool safeProgress;
        public bool SafeProgress
        {
            get { return safeProgress; }
            private set
            {
                this.safeProgress = value;
                NotifyPropertyChanged(STR_SafeProgress);
            }
        }

        private void NotifyPropertyChanged(string PropertyName)
        {
            // With no subscribers the event is null, so the check stops the call from throwing.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        #endregion

        private void btnUserResetFactorySettings_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWnd dlg = MessageBoxWnd.GetMessagWnd();
            dlg.MessageBoxWind(App.ScreenIndex, Localizer.ml_string(160, "Confirm"), Localizer.ml_string(158, "Resetting to Factory Settings will Shutdown Console"), MessageBoxButton.OKCancel);
            dlg.ShowDialog();
            if (dlg.Result == MessageBoxResult.OK)
            {
                // The factory reset goes ahead only when BaseObject.TestShutDown() returns true.
                // Otherwise the confirmed request does nothing at all.
                if (BaseObject.TestShutDown() == true)
                {
                    // The please-wait panel is shown and never hidden again here, because the
                    // message warns that the console will shut down.
                    PleaseWait.Visibility = Visibility.Visible;
                    Task.Run(() =>
                        {
                            StateVars sv;

                            myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.RestoreFactoryDefaults, out sv);
                            (sv as StateVarsSwitch).Data = 0x1;
                            sv.NotifySubscriber();
                        }
                    );
                }
            }
        }

        private void btnSafeReset_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWnd dlg = MessageBoxWnd.GetMessagWnd();
            dlg.MessageBoxWind(App.ScreenIndex, Localizer.ml_string(160, "Confirm"), Localizer.ml_string(167, "Reset Safe Settings?"), MessageBoxButton.OKCancel);
            dlg.ShowDialog();
            if (dlg.Result == MessageBoxResult.OK)
            {
                Task.Run(() =>
                {
                    // This follows the same steps as the user reset, but it has no settings-folder
                    // step and it sets SafeResetSwitch instead.
                    SafeProgress = true;
                    StateVars sv;

                    myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.SafeResetSwitch, out sv);
                    (sv as StateVarsSwitch).Data = 0x1;
                    sv.NotifySubscriber();
                    System.Threading.Thread.Sleep(1000);
                    SafeProgress = false;
                });

            }
        }
  
        #region Keypress handlers

        private void DumpKey(object sender, KeyEventArgs e)
        {
            Key key;
            // Marking every key event as handled stops the routed key event from reaching other
            // handlers.
            e.Handled = true;
            key = e.Key;
        }
        #endregion
    }
}
