/*
 * Shows a half-transparent, topmost warning centred on a chosen screen and closes it after 1300
 * ms. A DispatcherTimer started in the constructor fires once to close the window.
 */
namespace Etype_CentreSurface
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using SharedResources;

    /// <summary>
    /// Interaction logic for CuelockedWarning.xaml
    /// </summary>
    public partial class CuelockedWarning : Window
    {

        private const int DISPLAY_DURATION = 1300; // in milliseconds
        DispatcherTimer dispatcherTimer = new DispatcherTimer();

        public CuelockedWarning(int screenNumber)
        {
            InitializeComponent();
            
            // Example: with screen X 1920, screen width 1920 and window width 400, Left is 1920 +
            // 960 - 200 = 2680.
            Left = ScreenData.X(screenNumber) + (ScreenData.W(screenNumber) / 2 - Width / 2);
            Top = ScreenData.Y(screenNumber) + (ScreenData.H(screenNumber) / 2 - Height / 2);
            Opacity = 0.5;
            Visibility = Visibility.Visible;
            Topmost = true;

            dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
            dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, DISPLAY_DURATION);
            dispatcherTimer.Start();
        }

        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first means it fires only once before the window closes.
            dispatcherTimer.Stop();
            dispatcherTimer = null;
            Close();
        }
    }
}
