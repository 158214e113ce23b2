/*
 * Provides one full-screen cue actions window for the central screen, created on the first Factory
 * call and reused after that through Reference. The constructor sizes the window and its
 * MetaContainer from BaseObject screen dimensions, leaving a notification-bar-high strip at the
 * top. It also registers the window in the supplied CentreSurfaceDm's CentralWindows list. Other
 * code reflects cue state here by changing labels, button text, colours and visibility, while
 * renaming is passed on to the DM's active cue window.
 */
namespace Etype_CentreSurface
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Interop;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for CueActionsWindow.xaml
    /// </summary>

    public partial class CueActionsWindow : CentreWindowBase
    {
        /// <summary>
        /// Holds the single instance that Factory returns; Reference stays null until Factory has
        /// run once.
        /// </summary>
        static CueActionsWindow _Instance;
        CentreSurfaceDm DM;
        private string _CurrentCueName;
        /// <summary>
        /// Private, so instances can only come from Factory.
        /// </summary>
        private CueActionsWindow(CentreSurfaceDm cdm)
        {
            InitializeComponent();
            this.Height = Galritra.Objects.BaseObject.CentralScrenHeight;
            this.Width = Galritra.Objects.BaseObject.CentralScreenWidth;

            // Example: with a screen height of 1080 and a bar height of 40, the container is 1040
            // tall and the margin below pushes it down by 40.
            MetaContainer.Height = Galritra.Objects.BaseObject.CentralScrenHeight - Galritra.Objects.BaseObject.NotificationbarHeight;
            MetaContainer.Width = Galritra.Objects.BaseObject.CentralScreenWidth;
            MetaContainer.Margin = new Thickness(0, Galritra.Objects.BaseObject.NotificationbarHeight, 0, 0);

            DM = cdm;
            // Factory builds at most one instance, so this registration happens only once.
            DM.CentralWindows.Add(this);

            Top = App.CentralTop;
            Left = App.CentralLeft;

            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
        }

        public static CueActionsWindow Reference => _Instance;

        public string  CurrentCueName
        {
            get => _CurrentCueName;
            set {
                // The label is kept in step, so assigning the name updates the display at once.
                _CurrentCueName = value;
                lblCurrentCue.Content = _CurrentCueName;
            }
        }

        /// <summary>
        /// The cdm argument is used only on the first call; later calls ignore it and just activate
        /// the existing window.
        /// </summary>
        public static CueActionsWindow Factory(CentreSurfaceDm cdm)
        {
            if (_Instance == null)
            {
                _Instance = new CueActionsWindow(cdm);
            }
            _Instance.Activate();

            return _Instance;
        }

        public void CueIsLocked(bool lockFlag)
        {
            if (lockFlag)
            {
                // While locked, updating is disabled and the lock button offers the opposite
                // action.
                btnUpdateCue.IsEnabled = false;
                btnLockCue.Content = "Unlock Cue";
            }
            else
            {
                btnUpdateCue.IsEnabled = true;
                btnLockCue.Content = "Lock Cue";
            }

        }

        private void OnRenameCue(object sender, RoutedEventArgs e)
        {
            // Passes the same sender and event args on to whatever cue window the controller
            // currently holds as active.
            DM.CueController.ActiveCueWindow.RenameCue(sender, e);
        }

        public void CueHasAutoFade(bool AutoFadeFlag)
        {
            if (AutoFadeFlag)
            {
                btnAutoFade.Visibility = Visibility.Visible;
            }
            else
            {
                btnAutoFade.Visibility = Visibility.Collapsed;
            }

        }

        public void ShowDeleteButton(bool showVal)
        {
            // Orange when delete is shown, otherwise RGB 89,244,23.
            btnAddToEnd.Background = showVal == true ? Brushes.Orange : new
                SolidColorBrush(System.Windows.Media.Color.FromRgb(89, 244, 23));
            btnDeleteCue.Visibility = showVal == true ? Visibility.Visible : Visibility.Collapsed;
        }

        public void ShowConfigButtons(bool showVal)
        {
            // Both config buttons share one colour rule: purple when shown, black otherwise.
            btnSaveConfig.Background = showVal == true ? Brushes.Purple : new
                SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
            btnLoadConfig.Background = showVal == true ? Brushes.Purple : new
                SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 0, 0));
            btnSaveConfig.Visibility = showVal == true ? Visibility.Visible : Visibility.Collapsed;
            btnLoadConfig.Visibility = showVal == true ? Visibility.Visible : Visibility.Collapsed;
        }

        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Marking the key as handled stops the routed key event from reaching later handlers.
            e.Handled = true;
            Key k = e.Key;
        }
    }
}
