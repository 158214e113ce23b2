/*
 * Shows the central-screen reset page with three actions: reset user settings, reset safe settings
 * and reset to factory settings. Each action asks for confirmation in a modal message box. On OK,
 * it sets the matching switch state variable in the data model to 0x01 and publishes it with
 * NotifySubscriber on a background task. The user and safe resets raise ResetProgress and
 * SafeProgress around that work, which ResetBusy and SafeBusy can bind to through their
 * DataContext. The factory reset also needs BaseObject.TestShutDown to pass and then shows
 * PleaseWait.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Galritra.Objects;
using Galritra.Objects.StateVariablesIds;
using GalritraAppLib;
using MultiLang;
using SharedResources;
using SharedUserControls;

namespace Etype_CentreSurface
{
    public partial class ResetWindow : Window, INotifyPropertyChanged
    {
        public bool UserResetPressed;
        private const string STR_ResetProgress = "ResetProgress";
        private const string STR_SafeProgress = "SafeProgress";

        private CentreSurfaceDm myCdm;
        private static ResetWindow instance;
        private bool resetProgress;
        private bool safeProgress;

        private ResetWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();
            Height = (double)BaseObject.CentralScrenHeight;
            Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Height = (double)(BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight);
            MetaContainer.Width = (double)BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, BaseObject.NotificationbarHeight, 0, 0);
            // ResetBusy and SafeBusy take this window as DataContext, so they can bind to
            // ResetProgress and SafeProgress; both properties are then set to false, which raises
            // PropertyChanged.
            ResetBusy.DataContext = this;
            ResetProgress = false;
            SafeBusy.DataContext = this;
            SafeProgress = false;
            Top = App.CentralTop;
            Left = App.CentralLeft;
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            this.myCdm = cdm;

            // Registers the window with the data model's CentralWindows list, once, because only
            // Factory's first call runs the constructor.
            myCdm.CentralWindows.Add(this);
        }

        /// <summary>
        /// Creates the window only on the first call; later calls reuse it, ignore their arguments,
        /// and activate it.
        /// </summary>
        public static ResetWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            if (instance == null)
            {
                instance = new ResetWindow(screenNumber, cdm);
            }
            instance.Activate();
            return instance;
        }

        private void btnUserReset_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWnd messageBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            messageBox.MessageBoxWind(App.ScreenIndex, ml.ml_string(160, "Confirm"), ml.ml_string(159, "Reset User Settings?"),
                MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.Normal, false);
            // ShowDialog blocks until the box closes; only an OK result starts the reset.
            messageBox.ShowDialog();
            if (messageBox.Result == MessageBoxResult.OK)
            {
                // Runs on a pool thread so the UI keeps responding during the folder reset and the
                // one-second wait; ResetProgress and its PropertyChanged are therefore raised from
                // that thread.
                Task.Run(() =>
                {
                    ResetProgress = true;
                    // The settings folder is reset before the ResetUser switch is published, so
                    // subscribers are notified only after this call returns.
                    LorroFen.UserSettingsFolder.ResetUserSettingsFolder();
                    // ResetUser must be in the map as a StateVarsSwitch; Data is set to 0x01 and
                    // never cleared here, so each confirmed reset publishes 0x01 again.
                    myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.ResetUser, out StateVars sv);
                    ((StateVarsSwitch)sv).Data = 0x01;
                    sv.NotifySubscriber();
                    // Keeps ResetProgress true for at least one second after publishing, so the
                    // busy state stays visible even when the reset returns at once.
                    Thread.Sleep(1000);
                    ResetProgress = false;
                });
            }
        }

        public bool ResetProgress
        {
            get
            {
                return resetProgress;
            }
            private set
            {
                resetProgress = value;
                NotifyPropertyChanged(STR_ResetProgress);
            }
        }

        public bool SafeProgress
        {
            get
            {
                return safeProgress;
            }
            private set
            {
                safeProgress = value;
                NotifyPropertyChanged(STR_SafeProgress);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void NotifyPropertyChanged(String PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }

        private void btnUserResetFactorySettings_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWnd messageBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            messageBox.MessageBoxWind(App.ScreenIndex, ml.ml_string(160, "Confirm"), ml.ml_string(158, "Resetting to Factory Settings will Shutdown Console"),
                MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.Normal, false);
            messageBox.ShowDialog();
            if (messageBox.Result == MessageBoxResult.OK)
            {
                // If TestShutDown returns false, nothing further happens after the confirmation.
                if (BaseObject.TestShutDown())
                {
                    // PleaseWait is shown on the UI thread before the task starts and is not
                    // hidden again in this class.
                    PleaseWait.Visibility = Visibility.Visible;
                    Task.Run(() =>
                    {
                        myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.ResetFactory, out StateVars sv);
                        ((StateVarsSwitch)sv).Data = 0x01;
                        sv.NotifySubscriber();
                    });
                }
            }
        }

        private void btnSafeReset_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWnd messageBox = MessageBoxWnd.GetMessagWnd(200, 0, 2);
            messageBox.MessageBoxWind(App.ScreenIndex, ml.ml_string(160, "Confirm"), ml.ml_string(167, "Reset Safe Settings?"),
                MessageBoxButton.OKCancel, MessageBoxWnd.MessageType.Normal, false);
            messageBox.ShowDialog();
            if (messageBox.Result == MessageBoxResult.OK)
            {
                // Same pattern as the user reset, using SafeProgress and the ResetSafe switch, but
                // with no folder reset.
                Task.Run(() =>
                {
                    SafeProgress = true;
                    myCdm.SvMap.TryGetValue(StateVariableIDs.CentreSurfaceDeviceIDs.ResetSafe, out StateVars sv);
                    ((StateVarsSwitch)sv).Data = 0x01;
                    sv.NotifySubscriber();
                    Thread.Sleep(1000);
                    SafeProgress = false;
                });

            }
        }

        /// <summary>
        /// Swallows every key by marking it handled; NumLock and all other keys take the same
        /// break.
        /// </summary>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Low level key pressed handler
            e.Handled = true;

            switch (e.Key)
            {
                case Key.NumLock:
                default:
                    break;
            }
        }
    }
}
