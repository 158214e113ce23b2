using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace CommandControl
{
    /// <summary>
    /// Interaction logic for PleaseWaitProgress.xaml
    /// </summary>
    public partial class PleaseWaitProgress : Window
    {
        public PleaseWaitProgress(string txt, bool ShowExit = false)
        {
            InitializeComponent();
            WhatsInstallingText = txt;
            // Hidden rather than Collapsed keeps the button's row height, so the window layout
            // stays the same either way.
            if (ShowExit == true) { ExitButton.Visibility = Visibility.Visible; }
            else { ExitButton.Visibility = Visibility.Hidden; }
        }

        /// <summary>
        /// The wait window of the automation surface: its caller centres it on this screen and
        /// shows it modally. Once shown, the bar takes a step a second and the window closes
        /// itself when the bar is full.
        /// </summary>
        public PleaseWaitProgress(int screenNumber) : this(string.Empty)
        {
            this.screenNumber = screenNumber;
            SetProgressLength(WaitSteps);
            DispatcherTimer timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            timer.Tick += (sender, e) =>
            {
                UpdateBarStatus();
                if (PleaseWaitBar.Value >= PleaseWaitBar.Maximum)
                {
                    timer.Stop();
                    Done();
                }
            };
            Loaded += (sender, e) => timer.Start();
            Closed += (sender, e) => timer.Stop();
        }
        private const int WaitSteps = 4;
        public int screenNumber;
        private int progress = 0;
        public delegate void UpdateProgressStatus();
        /// <summary>
        /// Post-increment shows the old count, so the first call sets the bar to 0 and the bar
        /// reaches Maximum only on call Maximum+1; WPF clamps values past Maximum.
        /// </summary>
        public void UpdateBarStatus() => PleaseWaitBar.Value = progress++;

        public delegate void ClearProgressStatus();
        public delegate void CloseWaitScreen();
        public void Done() => Close();

        /// <summary>
        /// Set before advancing; the bar's Minimum is 0.
        /// </summary>
        public void SetProgressLength(int howlong) => PleaseWaitBar.Maximum = howlong;   // set the length of the progress bar

        public string WhatsInstallingText
        {
            get => Installing_Text.Text;
            set { Installing_Text.Text = value; }
        }

        private void ExitPleaseWait(object sender, RoutedEventArgs e)  // the exit button
        {
            Done();         // allow the user to bail out
        }
    }
}
