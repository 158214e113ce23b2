using System.Threading;
using System.Windows;
using System.Windows.Controls;
using SharedResources;

namespace ConsoleInstaller
{
    /// <summary>
    /// Interaction logic for SplashWindow.xaml
    /// </summary>
    public partial class SplashWindow : Window
    {
        public delegate void GuiDelegate();
        GuiDelegate gui;

        public SplashWindow(int scr)
        {
            InitializeComponent();
            Width = ScreenData.W(scr);
            Height = ScreenData.H(scr);
            Top = ScreenData.Y(scr);
            Left = ScreenData.X(scr);
        }

        /// <summary>
        /// Despite its name, this first plays a 30 second progress animation: 300 steps of 100 ms.
        /// It blocks the calling thread for that time, so it must not be called on the UI thread.
        /// </summary>
        public void CloseWindow()
	    {
            // Every UI change is marshalled through the Dispatcher at Send priority because this
            // method runs off the UI thread.
            gui = () => { InstallProgress.Maximum = 300.0; InstallProgress.Visibility = System.Windows.Visibility.Visible; };
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, gui);

            //This is only a visual indicator, major timing delay occurs on service restarts during pause
            for (int i = 0; i < 300; i++)
            {
                gui = () => { InstallProgress.Value++; };
                Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, gui);

                Thread.Sleep(100);
            }

            // Close is queued after all the progress updates, so the bar reaches its maximum
            // first.
            gui = () => { Close(); };
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, gui);
	    }
    }
}
