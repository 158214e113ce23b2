#region UsingDirectives

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Galritra.Objects;
using System.Windows.Media.Animation;
using System.Windows.Media;

#endregion UsingDirectives

namespace Etype_CentreSurface
{
    /// <summary>
    /// Interaction logic for MicNullWindow.xaml
    /// </summary>
    public partial class MicNullWindow : Window, INotifyPropertyChanged
    {
        #region local variables
        /// <summary>
        /// Single shared window. Only Factory creates it, so it is added to CentralWindows once.
        /// </summary>
        private static MicNullWindow instance;
        private CentreSurfaceDm myCdm;
        #endregion local variables

        #region public properties
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion public properties

        #region private properties

        #endregion private properties

        #region MicNullWindow
        /// <summary>
        /// Local copy of the tracking state. It starts off, so the first press of DisableTracking
        /// turns tracking on.
        /// </summary>
        private bool AutoMicTracking = false;

        /// <summary>
        /// Constructor for the Window.
        /// </summary>
        /// <remarks>Note: xaml window is design size, not actually screen size.</remarks>
        private MicNullWindow(int ScreenNumber, CentreSurfaceDm cdm)
        {
            InitializeComponent();

            // Size to central screen width and height.
            Height = BaseObject.CentralScrenHeight;
            Width = BaseObject.CentralScreenWidth;

            // But size yellow panel to be white screen height, to avoid a yellow sliver at bottom of screen
            MetaContainer.Height = BaseObject.CentralScrenHeight - BaseObject.NotificationbarHeight;
            MetaContainer.Width = BaseObject.CentralScreenWidth;

            // Move the viewbox below the Notification bar
            MetaContainer.Margin = new Thickness(0.0, BaseObject.NotificationbarHeight, 0.0, 0.0); ;

            Top = App.CentralTop;
            Left = App.CentralLeft;

            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;

            // Centresurface copies for local use
            myCdm = cdm;

            // Keep a track of windoes to bring them all forward
            myCdm.CentralWindows.Add(this);
        }
        /// <summary>
        /// Instantiator for instance of this window.
        /// </summary>
        /// <param name="screenNumber">The number of the screen that the window is to appear on.</param>
        /// <param name="cdm">Centresurfacedm copy to make assoiation with the state vars.</param>
        /// <returns>Instance of this window.</returns>
        public static MicNullWindow Factory(int screenNumber, CentreSurfaceDm cdm)
        {
            // Later calls reuse the first window and its cdm. The arguments only matter on the
            // first call.
            if (instance == null)
            {
                instance = new MicNullWindow(screenNumber, cdm);
            }

            instance.Activate();
            return instance;
        }
        #endregion MicNullWindow
        #region public methods

        /// <summary>
        /// Notify when the property has changed.
        /// </summary>
        /// <param name="PropertyName"></param>
        private void NotifyPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
            }
        }
        #endregion public methods

        #region General Window Methods

        /// <summary>
        /// Temporary method to see what key is being pressed on the test keyboai
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DumpKey(object sender, KeyEventArgs e)
        {
            // Every key is marked handled in the preview pass, so no control in this window
            // receives keyboard input.
            e.Handled = true;

            Key key = e.Key;
        }
        private void DisableTracking_Click(object sender, RoutedEventArgs e)
        {
            // Turning tracking off also paints AutoNull red. Turning it on only recolours
            // DisableTracking.
            if (AutoMicTracking == true)
                {
                    AutoMicTracking = !AutoMicTracking;
                    DisableTracking.Background = Brushes.Red;
                    AutoNull.Background = Brushes.Red;
                    // MicTracking takes 1 for on and 0 for off, matching AutoMicTracking.
                    myCdm.MicTracking = 0;

                }
                else
                {
                    AutoMicTracking = !AutoMicTracking;
                    DisableTracking.Background = Brushes.Green;
                    myCdm.MicTracking = 1;
                }
        }
        private void AutoNull_Click(object sender, RoutedEventArgs e)
        {
            // Every press writes the same value whatever the tracking state.
            myCdm.MicAutoNull = 65535;
            ColorAnimation coloranimation = new ColorAnimation();
            coloranimation.From = Colors.Green;
            coloranimation.To = Colors.Red;
            coloranimation.Duration = new Duration(TimeSpan.FromSeconds(1));
            // A new brush is needed because the shared Brushes colours are frozen and cannot be
            // animated. The flash starts green, fades to red over one second, then stays red.
            AutoNull.Background = new SolidColorBrush(Colors.Green);
            AutoNull.Background.BeginAnimation(SolidColorBrush.ColorProperty, coloranimation);
        }
        #endregion General Window Methods
    }
}
